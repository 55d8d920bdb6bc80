/*
 * Builds a hexagonal layout of cells on a plane and outputs the cells' corner points, outlines and
 * centre planes. SolveInstance reads the plane, a ring count and the cell size. It places one
 * hexagon at the plane origin, then for each further ring divides a larger hexagon to find
 * positions for the cells in that ring. AddHexagonToLists copies each placed hexagon into the
 * three output lists, so all three lists grow in step.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace VectorComponents.PointComponents
{
    public class Component_PointGridHexagonal_OBSOLETE : GH_Component
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of the 'Hexagonal Point Grid' component.
        /// </summary>
        public Component_PointGridHexagonal_OBSOLETE()
            : base("Grid Hexagonal [OBSOLETE]", "HexGrid", "Generate a hexagonal grid of points.", "Vector", "Point")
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
            pManager.AddIntegerParameter("Radius", "R", "Radius (in grid cells) of the grid.", GH_ParamAccess.item, 3);
            pManager.AddNumberParameter("Grid Size", "S", "Distance between points", GH_ParamAccess.item, 1.0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Grid", "G", "Resulting point grid", GH_ParamAccess.list);
            pManager.AddCurveParameter("Cells", "C", "Cell outlines of the grid", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Centers", "M", "Center plane for each cell", GH_ParamAccess.list);

            // The Centers output stays hidden in the viewport by default, though it still carries
            // data.
            pManager.HideParameter(2);
        }

        protected override void SolveInstance(IGH_DataAccess iData)
        {
            // Declare placeholder variables and assign initial invalid data.
            // This way, if the input parameters fail to supply valid data, we know when to abort.

            Plane plane = Plane.Unset;
            // A zero ring count is the value that makes the component abort below, so zero here
            // means no usable input yet.
            int iterations = 0;
            double gridSize = 0.0;

            // Attempt to fetch data
            if (!iData.GetData(0, ref plane)) { return; }
            if (!iData.GetData(1, ref iterations)) { return; }
            if (!iData.GetData(2, ref gridSize)) { return; }

            // Abort on an invalid plane or a zero radius.
            if (!plane.IsValid) { return; }

            // A radius of zero gives no output at all, while a radius of 1 gives only the central
            // hexagon: six points, one outline and one plane.
            if (iterations == 0) { return; }

            // A negative radius behaves like its absolute value, so -3 and 3 give the same grid.
            int radiusMax = Math.Abs(iterations);

            List<GH_Point> grid = new List<GH_Point>();
            List<GH_Curve> cells = new List<GH_Curve>();
            List<GH_Plane> midPts = new List<GH_Plane>();

            // One GH_Hexagon object is reset and reused for every cell; its corners, outline and
            // plane are added to the lists right after each reset.
            GH_Hexagon hex0 = new GH_Hexagon();

            hex0.HorizontalHexagon(plane, new Point3d(0, 0, 0), gridSize);
            AddHexagonToLists(hex0, grid, cells, midPts);

            if (radiusMax > 1) {
                for (int i = 2; i <= radiusMax; i++) {
                    // Ring i sits farther out in steps of three cell sizes; for example, with
                    // gridSize 1, ring 2 gives circR = 3 and ring 3 gives circR = 6.
                    double circR = 3 * (i - 1) * gridSize;

                    GH_Hexagon circHex = new GH_Hexagon();

                    // Multiplying circR by tan(30°) ≈ 0.577 gives the size passed for the ring
                    // hexagon; for example, 3 × 0.577 ≈ 1.732.
                    circHex.VerticalHexagon(plane, new Point3d(0, 0, 0), circR * Math.Tan(Math.PI / 6));

                    // The ring hexagon is divided into i - 1 parts, and each point returned
                    // becomes the centre of one cell in that ring.
                    List<Point3d> circHexPts = circHex.Divide(i - 1);

                    foreach (Point3d cornerPt in circHexPts) {
                        double uCp = 0, vCp = 0;
                        // The centre point is turned into plane coordinates, because
                        // HorizontalHexagon takes its position in plane space, just as the central
                        // cell uses (0, 0, 0).
                        plane.ClosestParameter(cornerPt, out uCp, out vCp);

                        hex0.HorizontalHexagon(plane, new Point3d(uCp, vCp, 0), gridSize);

                        AddHexagonToLists(hex0, grid, cells, midPts);
                    }
                }
            }

            iData.SetDataList(0, grid);
            iData.SetDataList(1, cells);
            iData.SetDataList(2, midPts);
        }

        /// <summary>
        /// Each call adds exactly six corner points, one closed outline and one plane. Corners
        /// shared by neighbouring cells are therefore repeated in the point list and are not
        /// merged.
        /// </summary>
        protected void AddHexagonToLists(GH_Hexagon hex, List<GH_Point> hex_pt, List<GH_Curve> hex_cl, List<GH_Plane> hex_fr)
        {
            for (int i = 0; i <= 5; i++) { hex_pt.Add(new GH_Point(hex.Corner(i))); }

            hex_cl.Add(new GH_Curve(new PolylineCurve(hex.Hexagon())));
            hex_fr.Add(new GH_Plane(hex.BasePlane()));
            return;
        }

        #endregion

        #region IGH_Component

        public override Guid ComponentGuid
        {
            get { return new Guid("{8CE6A747-6D36-4bd4-8AF0-9A1081DF417D}"); }
        }

        #endregion
    }
}
