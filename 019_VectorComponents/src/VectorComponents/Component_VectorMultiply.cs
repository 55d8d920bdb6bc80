using System;
using System.Linq;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.VectorComponents
{
    public class Component_VectorMultiply : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_VectorMultiply()
          : base("Multiply", "VMul", "Perform vector-scalar multiplication.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Base vector", GH_ParamAccess.item);
            // The factor defaults to 1, so an unconnected factor passes the vector through
            // unchanged.
            pManager.AddNumberParameter("Factor", "F", "Multiplication factor", GH_ParamAccess.item, 1.0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Multiplied vector", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "L", "Vector length", GH_ParamAccess.item);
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
            Vector3d vector = Vector3d.Unset;
            double factor = double.NaN;

            if (!DA.GetData(0, ref vector))
                return;

            if (!DA.GetData(1, ref factor))
                return;

            if (!vector.IsValid)
                return;

            // A NaN or infinite factor gives no output rather than a vector of invalid numbers.
            if (!Rhino.RhinoMath.IsValidDouble(factor))
                return;

            // Each component is scaled, so (1,2,2) times 2 gives (2,4,4) with length 6; a negative
            // factor flips the direction.
            var result = vector * factor;
            DA.SetData(0, result);
            DA.SetData(1, result.Length);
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
            get { return global::VectorComponents.Resources.VectorMultiply_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{63FFF845-7C61-4dfb-BA12-44D481B4BF0F}"); }
        }
    }
}
