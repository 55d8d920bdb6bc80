/*
 * Builds a grid of hexagonal cell outlines and their center points on a chosen plane, and outputs
 * both as data trees with the same branch layout. SolveInstance reads the plane, the circumradius
 * and two counts. It rejects an invalid plane or a count under 1, then walks columns along the
 * plane x axis and, inside each column, cells along its y axis. Each hexagon has corners on its
 * local x axis and flat edges parallel to it. Columns therefore sit 1.5 radii apart, and every odd
 * column is lifted by half a row so it interlocks with its neighbours.
 */
using System;
using System.Collections.Generic;

// Grasshopper module.
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

// General modules.
using Rhino;
using Rhino.Geometry;

namespace VectorComponents.GridComponents
{
    public class Component_HexagonalGrid : GH_Component
    {
        #region Component Params

        // Register name, abbreviation, description.
        // Set category (under Vector tab) and subcategory.
        public Component_HexagonalGrid()
            : base("Hexagonal", "HexGrid", "2D grid with hexagonal cells", "Vector", "Grid")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Base plane for grid", GH_ParamAccess.item, Plane.WorldXY);
            // The size is the circumradius, the distance from a cell center to each corner. No
            // range check is made on it, and it scales every offset below.
            pManager.AddNumberParameter("Size", "S", "Size of hexagon radius", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Extent X", "Ex", "Number of grid cells in base plane x directions", GH_ParamAccess.item, 5);
            pManager.AddIntegerParameter("Extent Y", "Ey", "Number of grid cells in base plane y directions", GH_ParamAccess.item, 5);

        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Cells", "C", "Grid cell outlines", GH_ParamAccess.tree);
            pManager.AddPointParameter("Points", "P", "Points at grid centers", GH_ParamAccess.tree);
            // Hides the viewport preview of the Points output at index 1, so only the cell
            // outlines are drawn by default.
            pManager.HideParameter(1);
        }

        /// <summary>
        /// Exposure.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }

        /// <summary>
        /// The unique ID for this component. Never change this ID.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{125DC122-8544-4617-945E-BB9A0C101C50}"); } }

        /// <summary>
        /// The icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Resources.HexagonalGrid_24x24; } }

        #endregion

        #region Solution Method
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Variable declarations.
            Plane plane = Plane.Unset;
            double size = 0;
            int extent_x = 0;
            int extent_y = 0;

            // Access inputs.
            if (!DA.GetData(0, ref plane)) return;
            // Any missing input ends the solution before outputs are set.
            if (!DA.GetData(1, ref size)) return;
            if (!DA.GetData(2, ref extent_x)) return;
            if (!DA.GetData(3, ref extent_y)) return;

            // Valid check.
            if (!plane.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane for Grid"); return; }
            if (extent_x < 1 || extent_y < 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid extents cannot be less than 1."); return; }

            // Algo.
            var side = size * (Math.Sqrt(0.75));
            // Two corners lie sideX from the center on the local x axis; the other four are sideY
            // along x and one apothem along y.
            var sideX = size;
            var sideY = size * 0.5;

            var cells = new GH_Structure<GH_Curve>();
            var points = new GH_Structure<GH_Point>();
            // Each branch path starts with the target path and index of the Plane input for this
            // iteration, so each solution gets its own sub-tree keyed by where its plane came
            // from.
            var path = new GH_Path(DA.ParameterTargetPath(0));
            path = path.AppendElement(DA.ParameterTargetIndex(0));
            // count starts at -1 and is incremented at the top of each column, so it always equals
            // i and names that column's branch.
            var count = -1;

            for (int i = 0; i <= extent_x - 1; i++)
            {
                count += 1;
                // Odd columns are shifted up by one apothem. For example, with size 1, column 1
                // has offset 0.866.
                var offset = Grasshopper.Utility.TernaryIf(i % 2 == 0, 0.0, side);
                // Columns are 1.5 radii apart: the corner-to-corner width of 2 radii minus the
                // half radius that interlocking columns share. At size 1, column 2 sits at u = 3.
                var u = 1.5 * i * size;
                var row_cells = new List<GH_Curve>();
                var row_points = new List<GH_Point>();

                for (int j = 0; j <= extent_y - 1; j++)
                {
                    // Trace with size 1, i = 1, j = 1: v = 1 × 1.732 + 0.866 = 2.598.
                    var v = j * (2 * side) + offset;
                    // Seven vertices: six corners counterclockwise from the +x corner, then the
                    // first again so the polyline is closed.
                    var pline = new Polyline(7);
                    pline.Add(plane.PointAt(u + sideX, v));
                    pline.Add(plane.PointAt(u + sideY, v + side));
                    pline.Add(plane.PointAt(u - sideY, v + side));
                    pline.Add(plane.PointAt(u - sideX, v));
                    pline.Add(plane.PointAt(u - sideY, v - side));
                    pline.Add(plane.PointAt(u + sideY, v - side));
                    pline.Add(plane.PointAt(u + sideX, v));
                    row_cells.Add(new GH_Curve(new PolylineCurve(pline)));
                    // Centers are added in the same order as the outlines, so item k of a points
                    // branch belongs to item k of the matching cells branch.
                    row_points.Add(new GH_Point(plane.PointAt(u, v)));
                }
                // One branch per column, holding extent_y cells in increasing y.
                cells.AppendRange(row_cells, path.AppendElement(count));
                points.AppendRange(row_points, path.AppendElement(count));
            }

            // Set outputs.
            DA.SetDataTree(0, cells);
            DA.SetDataTree(1, points);

        }
        #endregion

    }
}
