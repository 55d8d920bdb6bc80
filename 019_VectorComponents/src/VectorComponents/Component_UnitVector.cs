using System;
using System.Linq;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.VectorComponents
{
    public class Component_UnitVector : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_UnitVector()
          : base("Unit Vector", "Unit", "Unitize vector.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Base vector", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Unit vector", GH_ParamAccess.item);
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

            if (!DA.GetData(0, ref vector))
                return;

            // An invalid input gives no output instead of an attempt to unitize an Unset vector.
            if (!vector.IsValid)
                return;

            // The return value of Unitize is ignored, so a zero vector passes through unchanged
            // rather than being reported.
            vector.Unitize();

            DA.SetData(0, vector);
        }

        /// <summary>
        /// This method defines the exposure of this component in the Toolbar.
        /// Can be hidden, top level, sub level or leaf node. Changed naming of levels to expose their meaning.
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Secondary together with obscure places the component in the second group and shows
            // it only in the obscure section of the toolbar.
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.VectorUnitize_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{D2DA1306-259A-4994-85A4-672D8A4C7805}"); }
        }
    }
}
