/*
 * Builds a rectangular grid of points on a plane, centred on the plane origin, along with the
 * outline and centre plane of each square cell between those points. SolveInstance reads the
 * plane, the X and Y step counts and the spacing. It writes the point list first, then loops again
 * over one fewer step in each direction to build the cells. Points and cells are both ordered with
 * x in the outer loop and y in the inner loop.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;


namespace VectorComponents.PointComponents
{
    public class Component_PointGridRectangular_OBSOLETE : GH_Component
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of the 'Rectangular Point Grid' component.
        /// </summary>
        public Component_PointGridRectangular_OBSOLETE()
            : base("Grid Rectangular [OBSOLETE]", "RecGrid", "Generate a rectangular grid.", "Vector", "Point")
        {
        }

        #endregion

        #region UI methods

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        #endregion

        #region IO Handling

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Base plane", "P", "Base plane of point grid", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddIntegerParameter("X count", "X", "Number of steps along the plane X direction", GH_ParamAccess.item, 5);
            pManager.AddIntegerParameter("Y count", "Y", "Number of steps along the plane Y direction", GH_ParamAccess.item, 5);
            pManager.AddNumberParameter("Grid Size", "S", "Distance between points", GH_ParamAccess.item, 1.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Grid", "G", "Resulting point grid", GH_ParamAccess.list);
            pManager.AddCurveParameter("Cells", "C", "Grid cell outlines", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Centers", "M", "Grid cell centers", GH_ParamAccess.list);

            // The Centers output stays hidden in the viewport by default, though it is still
            // filled.
            pManager.HideParameter(2);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">
        /// The DA argument allows you to retrieve input data and assign output data.
        /// </param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Declare placeholder variables and assign initial invalid data.
            // This way, if the input parameters fail to supply valid data, we know when to abort.
            Plane plane = Plane.Unset;
            int xCount = 0, yCount = 0;
            double gridSize = 0.0;

            // Attempt to fetch data
            if (!DA.GetData(0, ref plane)) { return; }
            if (!DA.GetData(1, ref xCount)) { return; }
            if (!DA.GetData(2, ref yCount)) { return; }
            if (!DA.GetData(3, ref gridSize)) { return; }

            // Abort on an invalid plane.
            if (!plane.IsValid) { return; }

            // Counts are mirrored to both sides of the origin, so a negative count acts like its
            // absolute value.
            int xRangeMax = Math.Abs(xCount);
            int yRangeMax = Math.Abs(yCount);

            List<GH_Point> grid = new List<GH_Point>();

            // The loop runs from -count to +count, giving (2X + 1) × (2Y + 1) points; the default
            // counts of 5 and 5 give 11 × 11 = 121 points.
            for (int x = -xRangeMax; x <= xRangeMax; x++) {
                for (int y = -yRangeMax; y <= yRangeMax; y++) {
                    double xUnitRel = x * gridSize;
                    double yUnitRel = y * gridSize;

                    // PointAt maps plane coordinates to world space, so the grid follows the base
                    // plane's origin and axes. A negative spacing mirrors the grid, and a spacing
                    // of zero stacks every point at the origin.
                    grid.Add(new GH_Point(plane.PointAt(xUnitRel, yUnitRel)));
                }
            }

            // The points are written before any cell is built, so the point output does not depend
            // on the cell loops.
            DA.SetDataList(0, grid);

            List<GH_Curve> cells = new List<GH_Curve>();
            List<GH_Plane> midPts = new List<GH_Plane>();

            // The cell loop runs from -count to count - 1, giving 2X × 2Y cells, or 100 with the
            // defaults. A count of zero gives a line or a single point, with no cells at all.
            for (int x = -xRangeMax; x <= xRangeMax - 1; x++) { // We loop to -1 because of the nature of cell outline generation.
                for (int y = -yRangeMax; y <= yRangeMax - 1; y++) {
                    Polyline grCell = new Polyline();

                    grCell.Add(plane.PointAt(x * gridSize, y * gridSize));
                    grCell.Add(plane.PointAt((x + 1) * gridSize, y * gridSize));
                    grCell.Add(plane.PointAt((x + 1) * gridSize, (y + 1) * gridSize));
                    grCell.Add(plane.PointAt(x * gridSize, (y + 1) * gridSize));
                    // Adding the first corner again closes the outline, so each cell is a
                    // five-point polyline.
                    grCell.Add(grCell.First());

                    cells.Add(new GH_Curve(new PolylineCurve(grCell)));

                    // Plane is a value type, so cen is a copy that keeps the base plane's axes;
                    // changing its origin leaves the base plane as it was.
                    Plane cen = plane;

                    // The centre lies half a step past the cell's lower corner; for example, the
                    // cell at x = 0, y = 0 with spacing 1 is centred at plane (0.5, 0.5).
                    cen.Origin = plane.PointAt((x + 0.5) * gridSize, (y + 0.5) * gridSize);

                    midPts.Add(new GH_Plane(cen));
                }
            }

            DA.SetDataList(1, cells);
            DA.SetDataList(2, midPts);
        }

        #endregion

        #region IGH_Component

        public override Guid ComponentGuid
        {
            get { return new Guid("{99F1E47C-978D-468f-BB3D-A3DF44552A8E}"); }
        }

        #endregion

    }
}
