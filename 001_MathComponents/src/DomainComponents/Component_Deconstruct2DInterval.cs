using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.DomainComponents
{
    /// <summary>
    /// Component to Deconstruct a two-dimensional domain into a pair of one-dimensional domains.
    /// </summary>
    public class Component_Deconstruct2DInterval : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_Deconstruct2DInterval class.
        /// </summary>
        public Component_Deconstruct2DInterval()
          : base("Deconstruct Domain²", "DeDom2",
              "Deconstruct a two-dimensional domain into its component parts",
              "Maths", "Domain")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Use the pManager object to register your input parameters.
            // You can often supply default values when creating parameters.
            // All parameters must have the correct access type. If you want 
            // to import lists or trees of values, modify the ParamAccess flag.
            pManager.AddInterval2DParameter("Domain", "I", "Base domain", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Use the pManager object to register your output parameters.
            // Output parameters do not have default values, but they too must have the correct access type.
            pManager.AddIntervalParameter("U component", "U", "{u} component of domain", GH_ParamAccess.item);
            pManager.AddIntervalParameter("V component", "V", "{v} component of domain", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get Value
            GH_Interval2D ival = null;

            // With no domain available, the solve stops and both outputs stay empty.
            if (!DA.GetData(0, ref ival)) { return; }

            // Valid input domains
            if (ival.IsValid == false) { return; }

            // Set outcome
            DA.SetData(0, ival.Value.U);
            // U and V are output exactly as stored, including any reversal, so they round-trip
            // with the construct components.
            DA.SetData(1, ival.Value.V);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.Decompose2DInterval_24x24; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved documents refer to this component by this ID, so it must stay fixed.
            get { return new Guid("{F0ADFC96-B175-46a6-80C7-2B0EE17395C4}"); }
        }
    }
}
