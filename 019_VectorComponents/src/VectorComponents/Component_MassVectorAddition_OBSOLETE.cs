using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.VectorComponents
{
    public class Component_MassVectorAddition_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_MassVectorAddition_OBSOLETE()
          : base("Mass Addition", "MassAdd", "Perform mass addition on a collection of vectors.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // List access passes the whole list in one solve instead of one item per call.
            pManager.AddVectorParameter("Vectors", "V", "Vectors to add", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Unitize", "U", "Unitize vectors prior to addition", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Total vector", GH_ParamAccess.item);
        }

        /// <summary>
        /// 
        /// 
        ///   This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        ///   The DA object can be used to retrieve data from input parameters and to store data in output parameters.
        /// </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var list = new List<GH_Vector>();
            var unitize = false;

            if (!DA.GetDataList(0, list))
                return;

            if (!DA.GetData(1, ref unitize))
                return;

            // An empty list gives no output, not a zero vector.
            if (list.Count == 0)
                return;

            var vectors = new List<Vector3d>(list.Count);
            for (var i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                    continue;
                Vector3d v = list[i].Value;
                // Invalid vectors in the list are skipped, so they add nothing to the sum instead
                // of spoiling it.
                if (!v.IsValid)
                    continue;

                // Each vector is unitized before adding, so the sum counts directions only; for
                // example, (2,0,0) and (0,3,0) give (1,1,0).
                if (unitize)
                    v.Unitize();

                vectors.Add(v);
            }

            // The sum starts at zero, so a list in which every entry is invalid gives the zero
            // vector.
            var sum = new Vector3d();
            for (var i = 0; i < vectors.Count; i++)
                sum += vectors[i];

            DA.SetData(0, sum);
        }

        /// <summary>
        /// This method defines the exposure of this component in the Toolbar.
        /// Can be hidden, top level, sub level or leaf node. Changed naming of levels to expose their meaning.
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Hidden keeps this block off the toolbar, although files that already hold it still
            // load it by its Guid.
            get { return GH_Exposure.hidden; }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.VectorMassAddition_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{B7F1178F-4222-47fd-9766-5D06E869362B}"); }
        }
    }
}
