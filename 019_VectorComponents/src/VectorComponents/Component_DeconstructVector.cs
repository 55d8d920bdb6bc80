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
    public class Component_DeconstructVector : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_DeconstructVector()
          : base("Deconstruct Vector", "DeVec", "Deconstruct a vector into its component parts.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Input vector", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("X component", "X", "Vector {x} component", GH_ParamAccess.item);
            pManager.AddNumberParameter("Y component", "Y", "Vector {y} component", GH_ParamAccess.item);
            pManager.AddNumberParameter("Z component", "Z", "Vector {z} component", GH_ParamAccess.item);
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
            // This starts as Unset, so if the read leaves it untouched the validity check below
            // rejects it.
            Vector3d vector = Vector3d.Unset;

            if (!DA.GetData(0, ref vector))
                return;

            // An unset or invalid vector gives no output at all rather than Unset component
            // values.
            if (!vector.IsValid)
                return;

            // Output order X, Y, Z matches the order the parameters are registered in, so the
            // indices must follow that order.
            DA.SetData(0, vector.X);
            DA.SetData(1, vector.Y);
            DA.SetData(2, vector.Z);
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
            get { return global::VectorComponents.Resources.VectorComponents_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{A50FCD4A-CF42-4c3f-8616-022761E6CC93}"); }
        }

        public override IEnumerable<string> Keywords
        {
            get
            {
                // These are extra search terms for finding the component.
                return new string[] { "XYZ", "Decompose", "Components" };
            }
        }
    }
}
