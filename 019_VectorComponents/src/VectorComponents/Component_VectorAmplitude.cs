using System;
using System.Linq;
using System.Drawing;

using Rhino.Geometry;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.VectorComponents
{
    public class Component_VectorAmplitude : GH_Component, IGH_InitCodeAware
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public Component_VectorAmplitude()
          : base("Amplitude", "Amp", "Set the amplitude (length) of a vector.", "Vector", "Vector")
        {
        }

        /// <summary>
        /// Init code typed when the component is placed is sent to the Amplitude input, index 1.
        /// </summary>
        public void SetInitCode(string code)
        {
            this.AssignInitCodeToInputParameter(1, code);
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Base vector", GH_ParamAccess.item);
            // The amplitude defaults to 1, so an unconnected input yields the unit vector.
            pManager.AddNumberParameter("Amplitude", "A", "Amplitude (length) value", GH_ParamAccess.item, 1.0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddVectorParameter("Vector", "V", "Resulting vector", GH_ParamAccess.item);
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
            double amplitude = double.NaN;

            // Get my data
            if (!DA.GetData(0, ref vector))
                return;

            if (!DA.GetData(1, ref amplitude))
                return;

            if (!vector.IsValid)
                return;

            // A NaN or infinite amplitude gives no output rather than an invalid vector.
            if (!Rhino.RhinoMath.IsValidDouble(amplitude))
                return;

            // The vector is unitized first so that scaling sets its length exactly; for example,
            // (3,4,0) with amplitude 10 gives (6,8,0).
            vector.Unitize();
            // A negative amplitude reverses the direction, and a zero input vector stays zero
            // because Unitize fails on it.
            vector *= amplitude;

            DA.SetData(0, vector);
        }

        /// <summary>
        /// This method defines the exposure of this component in the Toolbar.
        /// Can be hidden, top level, sub level or leaf node. Changed naming of levels to expose their meaning.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.VectorAmplitude_24x24; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{6EC39468-DAE7-4ffa-A766-F2AB22A2C62E}"); }
        }
    }
}
