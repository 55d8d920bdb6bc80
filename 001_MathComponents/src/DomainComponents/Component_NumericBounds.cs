using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;


namespace MathComponents.DomainComponents
{
    /// <summary>
    /// Component NumericBounds calculates the minimum and maximum of a list of numeric values.
    /// </summary>
    public class Component_NumericBounds : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_NumericBounds class.
        /// </summary>
        public Component_NumericBounds()
          : base("Bounds", "Bnd",
              "Create a numeric domain which encompasses a list of numbers.",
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

            pManager.AddNumberParameter("Numbers", "N", "Numbers to include in Bounds", GH_ParamAccess.list);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Use the pManager object to register your output parameters.
            // Output parameters do not have default values, but they too must have the correct access type.
            pManager.AddIntervalParameter("Domain", "I", "Numeric Domain between the lowest and highest numbers in {N}", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Number> _Numbers = new List<GH_Number>();

            if (!DA.GetDataList(0, _Numbers)) { return; }

            // Ensure there are numbers to process
            if (_Numbers.Count == 0) { return; }

            // Init result
            double min = double.MaxValue;
            // The min and max start at opposite extremes, so the first valid number replaces both.
            // A single value 3 gives the domain [3,3].
            double max = double.MinValue;
            // Null or invalid items are skipped, so a list with no usable number would otherwise
            // output the untouched MaxValue/MinValue pair as a domain.
            bool success = false;

            foreach (GH_Number item in _Numbers)
            {
                // Test for null
                if (item == null) { continue; }

                // Test for numeric value
                if (!item.IsValid) { continue; }

                // Record success at calculation
                success = true;

                // Calculate new bounds
                min = Math.Min(min, item.Value);
                // Order and duplicates in the list do not matter. Only the extremes survive, so {
                // 5, -2, 5 } gives [-2,5].
                max = Math.Max(max, item.Value);
            }

            // Test for success
            if (success == false)
            {
                // Something went wrong, return empty domain
                DA.SetData(0, new GH_Interval(Interval.Unset));
            }
            else
            {
                // Set data
                DA.SetData(0, new GH_Interval(new Interval(min, max)));
            }
        }

        public override GH_Exposure Exposure
        {
            // The exposure level controls where the component sits on the toolbar. Changing it
            // moves the component in the user interface but does not affect saved documents.
            get { return GH_Exposure.secondary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.NumericBounds_24x24; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved documents refer to this component by this ID, so it must stay fixed.
            get { return new Guid("{F44B92B0-3B5B-493a-86F4-FD7408C3DAF3}"); }
        }
    }
}
