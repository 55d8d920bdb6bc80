using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.DomainComponents
{
    /// <summary>
    /// Component to build a two dimensional domain out of two interval domains
    /// </summary>
    public class Component_Construct2DInterval : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_Construct2DInterval class.
        /// </summary>
        public Component_Construct2DInterval()
          : base("Construct Domain²", "Dom²",
              "Create a two-dimensional domain from two simple domains.",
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
            pManager.AddIntervalParameter("Domain U", "U", "Domain in {u} direction", GH_ParamAccess.item, new Interval(0.0, 1.0));
            // Both inputs default to [0,1], so an unconnected component outputs the unit square.
            pManager.AddIntervalParameter("Domain V", "V", "Domain in {v} direction", GH_ParamAccess.item, new Interval(0.0, 1.0));
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Use the pManager object to register your output parameters.
            // Output parameters do not have default values, but they too must have the correct access type.
            pManager.AddInterval2DParameter("2D Domain", "I²", "Two dimensional numeric domain of {u} and {v}", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Setup some local variables
            GH_Interval iu = null, iv = null;

            // Read UV Intervals
            if (!DA.GetData(0, ref iu)) { return; }
            if (!DA.GetData(1, ref iv)) { return; }

            // Valid input domains
            if (iu.IsValid == false) { return; }
            // Reversed or zero-length domains still count as valid here and pass through
            // unchanged.
            if (iv.IsValid == false) { return; }

            // Set data
            DA.SetData(0, new UVInterval(iu.Value, iv.Value));
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.Compose2DInterval_24x24; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved documents refer to this component by this ID, so it must stay fixed.
            get { return new Guid("{8555A743-36C1-42b8-ABCC-06D9CB94519F}"); }
        }
    }
}
