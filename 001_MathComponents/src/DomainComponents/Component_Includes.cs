using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.DomainComponents
{
    /// <summary>
    /// Component Inclusive determines if a number value is included within the domain
    /// </summary>
    public class Component_Includes : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_Includes class.
        /// </summary>
        public Component_Includes()
          : base("Includes", "Inc",
              "Test a numeric value to see if it is included in the domain",
              "Maths", "Domain")
        {
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{F217F873-92F1-47ae-AD71-CA3C5A45C3F8}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.DomainIncludes_24x24; }
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Use the pManager object to register your input parameters.
            pManager.AddNumberParameter("Value", "V", "Value to test for inclusion", GH_ParamAccess.item);
            pManager.AddIntervalParameter("Domain", "D", "Domain to test with", GH_ParamAccess.item, new Interval(0, 1));
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Use the pManager object to register your output parameters.
            pManager.AddBooleanParameter("Includes", "I", "True if the value is included in the domain", GH_ParamAccess.item);
            // The deviation is 0 for values inside the domain. Otherwise it is the distance to the
            // nearer end.
            pManager.AddNumberParameter("Deviation", "D", "Distance between the value and the nearest value inside the domain", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double val = 0.0;
            GH_Interval dom = null;

            if (!DA.GetData(0, ref val)) { return; }
            // The domain input has a default of [0,1], so it normally supplies a value when
            // nothing is connected.
            if (!DA.GetData(1, ref dom)) { return; }

            // Test for inclusion here
            if (dom.Value.IncludesParameter(val))
            {
                // Simple case, Yup it's IN!
                DA.SetData(0, new GH_Boolean(true));
                DA.SetData(1, new GH_Number(0.0));
            }
            else
            {
                // And the lesser of these two is the shortest distance to this domain;
                Double valMin = Math.Abs(val - dom.Value.Min);
                // Min and Max are used rather than T0 and T1, so a reversed domain gives the same
                // distance. For the domain [0,1] and the value 3, the distances are 3 and 2, and
                // the deviation is 2.
                Double valMax = Math.Abs(val - dom.Value.Max);

                DA.SetData(0, new GH_Boolean(false));
                DA.SetData(1, new GH_Number(Math.Min(valMin, valMax)));
            }
        }
    }
}
