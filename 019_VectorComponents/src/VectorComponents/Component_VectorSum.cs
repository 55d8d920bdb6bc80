using System;
using System.Linq;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.VectorComponents
{
    public class Component_VectorSum : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_VectorSum()
          : base("Addition", "VAdd", "Perform vector-vector addition.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector A", "A", "First vector", GH_ParamAccess.item);
            pManager.AddVectorParameter("Vector B", "B", "Second vector", GH_ParamAccess.item);
            // The Unitize input defaults to false, so the raw sum is output when it is
            // unconnected.
            pManager.AddBooleanParameter("Unitize", "U", "Unitize output", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Sum vector", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "L", "Sum vector length", GH_ParamAccess.item);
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
            Vector3d a = Vector3d.Unset;
            Vector3d b = Vector3d.Unset;
            bool unitize = false;

            if (!DA.GetData(0, ref a))
                return;

            if (!DA.GetData(1, ref b))
                return;

            if (!DA.GetData(2, ref unitize))
                return;

            // Both vectors must be valid, because one Unset vector would make the whole sum
            // meaningless.
            if (!a.IsValid)
                return;

            if (!b.IsValid)
                return;

            // The sum is taken component by component, so (1,0,0) plus (0,1,0) gives (1,1,0) with
            // length of about 1.414.
            Vector3d v = a + b;
            // Unitizing happens after adding, so the direction is kept but the length output
            // becomes 1, except for a zero sum, which stays zero.
            if (unitize)
                v.Unitize();

            DA.SetData(0, v);
            DA.SetData(1, v.Length);
        }

        /// <summary>
        /// This method defines the exposure of this component in the Toolbar.
        /// Can be hidden, top level, sub level or leaf node. Changed naming of levels to expose their meaning.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.VectorAddition_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{FB012EF9-4734-4049-84A0-B92B85BB09DA}"); }
        }
    }
}
