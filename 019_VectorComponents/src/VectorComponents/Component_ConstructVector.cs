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
    public class Component_ConstructVector : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_ConstructVector()
          : base("Vector XYZ", "Vec", "Create a vector from {xyz} components.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Each component defaults to 0, so leaving all three unconnected gives the zero vector
            // with length 0.
            pManager.AddNumberParameter("X component", "X", "Vector {x} component", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Y component", "Y", "Vector {y} component", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Z component", "Z", "Vector {z} component", GH_ParamAccess.item, 0.0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Vector construct", GH_ParamAccess.item);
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
            var x = double.NaN;
            var y = double.NaN;
            var z = double.NaN;

            // A failed read ends the solve before any output is set, so the outputs stay empty for
            // that pass.
            if (!DA.GetData(0, ref x))
                return;

            if (!DA.GetData(1, ref y))
                return;

            if (!DA.GetData(2, ref z))
                return;

            // A value that is read but is not a valid number (NaN, infinite or unset) ends the
            // solve with no output instead of building a broken vector.
            if (!Rhino.RhinoMath.IsValidDouble(x))
                return;

            if (!Rhino.RhinoMath.IsValidDouble(y))
                return;

            if (!Rhino.RhinoMath.IsValidDouble(z))
                return;

            var vector = new Vector3d(x, y, z);

            DA.SetData(0, vector);
            // The length is worked out from the built vector; for example, (3, 4, 0) gives 5.
            DA.SetData(1, vector.Length);
        }

        /// <summary>
        /// This method defines the exposure of this component in the Toolbar.
        /// Can be hidden, top level, sub level or leaf node. Changed naming of levels to expose their meaning.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.VectorFromXYZ_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{56B92EAB-D121-43f7-94D3-6CD8F0DDEAD8}"); }
        }

        public override IEnumerable<string> Keywords
        {
            get
            {
                // These keywords let the component be found by searching for "XYZ" as well as by
                // its name.
                return new string[] { "XYZ" };
            }
        }
    }
}
