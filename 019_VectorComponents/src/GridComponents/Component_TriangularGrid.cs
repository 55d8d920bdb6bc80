/*
 * Builds a grid of alternating up- and down-pointing equilateral triangle outlines with their
 * centroids on a chosen plane, output as two data trees with one branch per column. SolveInstance
 * reads the plane, the edge length and two counts. It rejects an invalid plane or a count under 1,
 * then loops columns along the plane x axis and triangles along its y axis. Each column is one
 * edge wide but starts only half an edge after the previous one. The parity of column plus row
 * decides the orientation, so neighbouring triangles share edges and tile without gaps.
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
using Rhino.Geometry.Intersect;

namespace VectorComponents.GridComponents
{
    public class Component_TriangularGrid : GH_Component
    {
        #region Component Params

        // Register name, abbreviation, description.
        // Set category (under Vector tab) and subcategory.
        public Component_TriangularGrid()
            : base("Triangular", "TriGrid", "2D grid with triangular cells", "Vector", "Grid")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Base plane for grid", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Size", "S", "Size of triangle edges", GH_ParamAccess.item, 1);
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
            pManager.HideParameter(1);
        }

        /// <summary>
        /// Exposure.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }

        /// <summary>
        /// The unique ID for this component. Never change this ID.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{86A9944B-DEA5-4126-9433-9E95FF07927A}"); } }

        /// <summary>
        /// The icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Resources.TriangularGrid_24x24; } }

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
            if (!DA.GetData(1, ref size)) return;
            if (!DA.GetData(2, ref extent_x)) return;
            if (!DA.GetData(3, ref extent_y)) return;

            // Valid check.
            if (!plane.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane for Grid"); return; }
            if (extent_x < 1 || extent_y < 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid extents cannot be less than 1."); return; }

            // Algo.
            var side = size * (Math.Sqrt(0.75));
            var sideX = size;
            var sideY = size * 0.5;

            var cells = new GH_Structure<GH_Curve>();
            var points = new GH_Structure<GH_Point>();
            var path = new GH_Path(DA.ParameterTargetPath(0));
            path = path.AppendElement(DA.ParameterTargetIndex(0));
            // count is incremented before use, so it equals i and names the column's branch.
            var count = -1;

            for (int i = 0; i <= extent_x - 1; i++)
            {
                count += 1;
                // Column i starts at i·size/2 and spans one edge from u1 to u2; u is the midpoint,
                // where the apex sits. For size 1, column 1 spans 0.5 to 1.5 with u = 1.
                var u1 = i * 0.5 * size;
                var u2 = u1 + size;
                var u = 0.5 * (u1 + u2);

                var row_cells = new List<GH_Curve>();
                var row_points = new List<GH_Point>();

                for (int j = 0; j <= extent_y - 1; j++)
                {
                    // Row j spans one triangle height, from v1 to v2.
                    var v1 = j * side;
                    var v2 = v1 + side;
                    var pt = 0.0;

                    // Four vertices: three corners plus the first repeated to close.
                    var pline = new Polyline(4);
                    
                    // If i+j is even, the base is on v1 and the apex points up to v2; if odd, the
                    // apex is on v1 and the base is on v2. With size 1, cell (0,0) is
                    // (0,0),(1,0),(0.5,0.866), and cell (1,0) is (1,0),(1.5,0.866),(0.5,0.866);
                    // the two share the edge from (1,0) to (0.5,0.866).
                    if ((i + j) % 2 == 0)
                    {
                        pline.Add(plane.PointAt(u1, v1));
                        pline.Add(plane.PointAt(u2, v1));
                        pline.Add(plane.PointAt(u, v2));
                        pline.Add(plane.PointAt(u1, v1));
                        // pt sums the three vertex v coordinates. The u coordinates always average
                        // to u, so only v needs this.
                        pt = v1 + v1 + v2;
                    }
                    else
                    {
                        pline.Add(plane.PointAt(u, v1));
                        pline.Add(plane.PointAt(u2, v2));
                        pline.Add(plane.PointAt(u1, v2));
                        pline.Add(plane.PointAt(u, v1));
                        pt = v1 + v2 + v2;
                    }
                    row_cells.Add(new GH_Curve(new PolylineCurve(pline)));
                    // Centroid at pt × 1/3 along v. With size 1, the up triangle at (0,0) gives
                    // (0.5, 0.289) and its down neighbour gives (1, 0.577).
                    row_points.Add(new GH_Point(plane.PointAt(u, 0.333333333333333 * pt)));
                }
                // One branch per column, holding extent_y triangles in increasing y.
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
