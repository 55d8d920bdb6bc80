using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.DomainComponents
{
    /// <summary>
    /// Component Construct2DInterval_Numeric constructs a two dimensional domain from four numeric types that represent the
    /// lower and upper bounds of the two dimensional domain.
    /// </summary>
    public class Component_Construct2DInterval_Numeric : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_Construct2DInterval_Numeric class.
        /// </summary>
        public Component_Construct2DInterval_Numeric()
          : base("Construct Domain²", "Dom²Num",
              "Create a two-dimensinal domain from four numbers.",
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
            pManager.AddNumberParameter("U min", "U0", "Lower limit of domain in {u} direction", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("U max", "U1", "Upper limit of domain in {u} direction", GH_ParamAccess.item, 1.0);
            pManager.AddNumberParameter("V min", "V0", "Lower limit of domain in {v} direction", GH_ParamAccess.item, 0.0);
            // All four numbers default so that an unconnected component gives U [0,1] and V [0,1].
            pManager.AddNumberParameter("V max", "V1", "Upper limit of domain in {v} direction", GH_ParamAccess.item, 1.0);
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
            GH_Number u0 = null, u1 = null, v0 = null, v1 = null;

            // Read UV Intervals
            if (!DA.GetData(0, ref u0)) { return; }
            if (!DA.GetData(1, ref u1)) { return; }
            if (!DA.GetData(2, ref v0)) { return; }
            // The limits are read in the order U0, U1, V0, V1 and used as given. A min larger than
            // its max produces a reversed interval, so U0=2 and U1=1 give [2,1].
            if (!DA.GetData(3, ref v1)) { return; }

            // Valid input domains
            if (u0.IsValid == false) { return; }
            if (u1.IsValid == false) { return; }
            if (v0.IsValid == false) { return; }
            // Any invalid number stops the solve with no output, rather than producing a partial
            // domain.
            if (v1.IsValid == false) { return; }

            // Set data
            DA.SetData(0, new UVInterval(new Interval(u0.Value, u1.Value), new Interval(v0.Value, v1.Value)));
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.Compose2DIntervalNumeric_24x24; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved documents refer to this component by this ID, so it must stay fixed.
            get { return new Guid("{9083B87F-A98C-4e41-9591-077AE4220B19}"); }
        }
    }
}
