using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace MathComponents.DomainComponents
{
    /// <summary>
    /// Component to express a list of numbers as a number of consecutive domains
    /// </summary>
    public class Component_MakeConsecutiveDomains : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_MakeConsecutiveDomains class.
        /// </summary>
        public Component_MakeConsecutiveDomains()
          : base("Consecutive Domains", "Consec",
              "Create consecutive domains from a list of numbers",
              "Maths", "Domain")
        {
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.ConsecutiveIntervals_24x24; }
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
            // Saved documents refer to this component by this ID, so changing it breaks existing
            // files.
            get { return new Guid("{95992B33-89E1-4d36-BD35-2754A11AF21E}"); }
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
            pManager.AddNumberParameter("Numbers", "N", "Numbers for consecutive domains", GH_ParamAccess.list, new double[] { 0.0, 0.5, 1.0, 1.5, 2.0 });
            // When Additive is true, every number after the first is a step length, not a
            // position. With the default list { 0, 0.5, 1, 1.5, 2 }, additive mode gives [0,0.5],
            // [0.5,1.5], [1.5,3], [3,4.5]. Fixed mode gives [0,0.5], [0.5,1], [1,1.5], [1.5,2].
            pManager.AddBooleanParameter("Additive", "A", "If True, values are added to a sum-total", GH_ParamAccess.item, true);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Use the pManager object to register your output parameters.
            // Output parameters do not have default values, but they too must have the correct access type.
            pManager.AddIntervalParameter("Domains", "D", "Domains describing the spaces between the numbers", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<double> _Numbers = new List<double>();
            Boolean _bAdditive = true;

            if (!DA.GetDataList(0, _Numbers)) { return; }
            if (!DA.GetData(1, ref _bAdditive)) { return; }

            // Test data items are valid
            if (_Numbers.Count == 0) { return; }

            // Build result list
            double start = _Numbers[0];
            // With a single number the loop never runs, so the output is an empty list rather than
            // a zero-length domain.
            double end = start;

            List<Interval> result = new List<Interval>();

            // Each pass closes one domain, so N numbers give N-1 domains, and each domain starts
            // where the previous one ended.
            for (Int32 i = 1; i <= _Numbers.Count - 1; i++)
            {
                // Test for additive flag
                if (_bAdditive)
                {
                    // Additive
                    end = start + _Numbers[i];
                }
                else
                {
                    // Fixed number
                    end = _Numbers[i];
                }

                // Add new interval
                result.Add(new Interval(start, end));

                // Carrying the end forward is what makes the domains consecutive. In additive mode
                // it is also what accumulates the running total.
                start = end;
            }

            // Output result
            DA.SetDataList(0, result);
        }
    }
}
