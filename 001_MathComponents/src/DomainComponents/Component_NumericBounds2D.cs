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
    /// Component NumericBounds2D calculates the minimum and maximum of a list of two-dimensional coordinates.
    /// </summary>
    public class Component_NumericBounds2D : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_NumericBounds2D class.
        /// </summary>
        public Component_NumericBounds2D()
          : base("Bounds 2D", "Bnd",
              "Create a numeric two-dimensional domain which encompasses a list of coordinates.",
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

            pManager.AddPointParameter("Coordinates", "C", "Two dimensional coordinates to include in Bounds", GH_ParamAccess.list);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Use the pManager object to register your output parameters.
            // Output parameters do not have default values, but they too must have the correct access type.
            pManager.AddInterval2DParameter("Domain", "I", "Numeric two-dimensional domain between the lowest and highest numbers in {N.x ; N.y}", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA"> The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Point> _Coordinates = new List<GH_Point>();

            if (!DA.GetDataList(0, _Coordinates)) { return; }

            // Ensure there are numbers to process
            if (_Coordinates.Count == 0) { return; }

            // Init result
            double minX = double.MaxValue;
            // The four bounds start at opposite extremes so that the first valid point sets all of
            // them. The Z coordinate is ignored.
            double maxX = double.MinValue;
            double minY = double.MaxValue;
            double maxY = double.MinValue;

            // Unlike the 1D bounds component, there is no success flag here. If every point is
            // null or invalid, the domain is built from the untouched MaxValue/MinValue seeds.
            foreach (GH_Point item in _Coordinates)
            {
                // Test for null
                if (item == null) { continue; }

                // Test for numeric value
                if (item.IsValid == false) { continue; }

                // Calculate new bounds
                minX = Math.Min(minX, item.Value.X);
                minY = Math.Min(minY, item.Value.Y);
                maxX = Math.Max(maxX, item.Value.X);
                // X and Y are tracked separately, so the corners of the result need not be input
                // points. For (0,5) and (3,1), the result is U [0,3] and V [1,5].
                maxY = Math.Max(maxY, item.Value.Y);
            }

            // Set data
            DA.SetData(0, new UVInterval(new Interval(minX, maxX), new Interval(minY, maxY)));
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.quarternary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return MathComponents.Properties.Resources.CoordinateBounds_24x24; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved documents refer to this component by this ID, so it must stay fixed.
            get { return new Guid("{DD53B24C-003A-4a04-B185-A44D91633CBE}"); }
        }
    }
}
