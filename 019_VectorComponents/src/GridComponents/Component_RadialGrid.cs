/*
 * Produces a polar grid of annular-sector cells and node points around a plane's origin, in two
 * component classes that share inputs, outputs and cell construction. Both classes read a plane, a
 * ring spacing, a ring count and a sector count. They reject an invalid plane, fewer than one ring
 * or fewer than three sectors, then loop rings outward and sectors around each ring. Angles are
 * measured from the plane's y axis toward its x axis. Component_RadialGrid_OBSOLETE places one
 * point at each cell's inner starting corner, so its outermost circle gets no points.
 * Component_RadialGrid runs one extra ring pass to add points on that circle, while producing the
 * same cells.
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
    /// <summary>
    /// Kept off the toolbar by its hidden Exposure. It has its own GUID but the same name and
    /// nickname as Component_RadialGrid.
    /// </summary>
    public class Component_RadialGrid_OBSOLETE : GH_Component
    {
        #region Component Params

        // Register name, abbreviation, description.
        // Set category (under Vector tab) and subcategory.
        public Component_RadialGrid_OBSOLETE()
            : base("Radial", "RadGrid", "2D radial grid", "Vector", "Grid")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Base plane for grid", GH_ParamAccess.item, Plane.WorldXY);
            // Ring i spans radii i·size to (i+1)·size.
            pManager.AddNumberParameter("Size", "S", "Distance between concentric grid loops", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Extent R", "Er", "Number of grid cells in radial direction", GH_ParamAccess.item, 5);
            // Each sector covers 2π/extent_p radians; the default of 20 gives 18° per sector.
            pManager.AddIntegerParameter("Extent P", "Ep", "Number of grid cells in polar direction", GH_ParamAccess.item, 20);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Cells", "C", "Grid cell outlines", GH_ParamAccess.tree);
            pManager.AddPointParameter("Points", "P", "Points at grid nodes", GH_ParamAccess.tree);
            pManager.HideParameter(1);
        }

        /// <summary>
        /// Exposure.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        /// <summary>
        /// The unique ID for this component. Never change this ID.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{773183D0-8C00-4fe4-A38C-F8D2408B7415}"); } }

        /// <summary>
        /// The icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Resources.RadialGrid_24x24; } }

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
            int extent_r = 0;
            int extent_p = 0;

            // Access inputs.
            if (!DA.GetData(0, ref plane)) return;
            if (!DA.GetData(1, ref size)) return;
            if (!DA.GetData(2, ref extent_r)) return;
            if (!DA.GetData(3, ref extent_p)) return;

            // Valid check.
            if (!plane.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane for Grid"); return; }
            if (extent_r < 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid radial extents cannot be less than 1."); return; }
            if (extent_p < 3) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid polar extents cannot be less than 3."); return; }

            // Algo.
            var cells = new GH_Structure<GH_Curve>();
            var points = new GH_Structure<GH_Point>();
            // Branch paths start from the Plane input's target path and index, then get one extra
            // element per ring.
            var path = new GH_Path(DA.ParameterTargetPath(0));
            path = path.AppendElement(DA.ParameterTargetIndex(0));
            var count = -1;

            for (int i = 0; i <= extent_r - 1; i++)
            {
                count += 1;
                // Inner and outer radius of ring i. With size 1, ring 2 runs from 2 to 3.
                var r1 = i * size;
                var r2 = (i + 1) * size;

                var row_cells = new List<GH_Curve>();
                var row_points = new List<GH_Point>();

                for (int j = 0; j <= extent_p - 1; j++)
                {
                    // Sector j spans theta1 to theta2. With 20 sectors, j = 5 spans 90° to 108°.
                    var theta1 = 2 * Math.PI / extent_p * (j);
                    var theta2 = 2 * Math.PI / extent_p * (j + 1);
                    var pline = new Polyline(5);

                    // Sin gives the plane x coordinate and cos the y coordinate. So θ = 0 lies on
                    // the plane's +y axis, and angles grow toward +x, clockwise when seen from the
                    // plane normal. At θ = 90° this corner is at (r1, 0).
                    pline.Add(plane.PointAt(r1 * Math.Sin(theta1), r1 * Math.Cos(theta1)));
                    pline.Add(plane.PointAt(r2 * Math.Sin(theta1), r2 * Math.Cos(theta1)));
                    pline.Add(plane.PointAt(r2 * Math.Sin(theta2), r2 * Math.Cos(theta2)));
                    pline.Add(plane.PointAt(r1 * Math.Sin(theta2), r1 * Math.Cos(theta2)));
                    // Repeats the first corner so the outline is closed.
                    pline.Add(pline[0]);
                    // In ring 0, r1 is zero, so both inner corners sit at the plane origin and the
                    // edge between them has zero length. Deleting segments shorter than 1e-32
                    // turns that cell into a triangular wedge rather than a four-sided outline
                    // with a collapsed edge.
                    if (i == 0) { pline.DeleteShortSegments(1e-32); }
                    row_cells.Add(new GH_Curve(new PolylineCurve(pline)));
                    // The node point is the outline's first vertex, the inner corner at theta1.
                    row_points.Add(new GH_Point(pline[0]));
                }
                // One branch per ring, each holding extent_p cells in angular order.
                cells.AppendRange(row_cells, path.AppendElement(count));
                points.AppendRange(row_points, path.AppendElement(count));
            }

            // Set outputs.
            DA.SetDataTree(0, cells);
            DA.SetDataTree(1, points);

        }
        #endregion

    }

    /// <summary>
    /// Same inputs and cell geometry as Component_RadialGrid_OBSOLETE, but it loops one ring
    /// further so its Points output also covers the outer circle.
    /// </summary>
    public class Component_RadialGrid : GH_Component
    {
        #region Component Params

        // Register name, abbreviation, description.
        // Set category (under Vector tab) and subcategory.
        public Component_RadialGrid()
            : base("Radial", "RadGrid", "2D radial grid", "Vector", "Grid")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Base plane for grid", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Size", "S", "Distance between concentric grid loops", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("Extent R", "Er", "Number of grid cells in radial direction", GH_ParamAccess.item, 5);
            pManager.AddIntegerParameter("Extent P", "Ep", "Number of grid cells in polar direction", GH_ParamAccess.item, 20);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Cells", "C", "Grid cell outlines", GH_ParamAccess.tree);
            pManager.AddPointParameter("Points", "P", "Points at grid nodes", GH_ParamAccess.tree);
            pManager.HideParameter(1);
        }

        /// <summary>
        /// Exposure.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }

        /// <summary>
        /// The unique ID for this component. Never change this ID.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{66EEDC35-187D-4dab-B49B-408491B1255F}"); } }

        /// <summary>
        /// The icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Resources.RadialGrid_24x24; } }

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
            int extent_r = 0;
            int extent_p = 0;

            // Access inputs.
            if (!DA.GetData(0, ref plane)) return;
            if (!DA.GetData(1, ref size)) return;
            if (!DA.GetData(2, ref extent_r)) return;
            if (!DA.GetData(3, ref extent_p)) return;

            // Valid check.
            if (!plane.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane for Grid"); return; }
            if (extent_r < 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid radial extents cannot be less than 1."); return; }
            if (extent_p < 3) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid polar extents cannot be less than 3."); return; }

            // Algo.
            var cells = new GH_Structure<GH_Curve>();
            var points = new GH_Structure<GH_Point>();
            var path = new GH_Path(DA.ParameterTargetPath(0));
            path = path.AppendElement(DA.ParameterTargetIndex(0));
            var count = -1;

            // Runs extent_r + 1 passes. Passes 0 to extent_r − 1 build the rings, and the last
            // pass is kept only for its points. With extent_r 5 and size 1, the last pass puts
            // points on radius 5.
            for (int i = 0; i <= extent_r; i++)
            {
                count += 1;
                var r1 = i * size;
                var r2 = (i + 1) * size;

                var row_cells = new List<GH_Curve>();
                var row_points = new List<GH_Point>();

                for (int j = 0; j <= extent_p - 1; j++)
                {
                    var theta1 = 2 * Math.PI / extent_p * (j);
                    var theta2 = 2 * Math.PI / extent_p * (j + 1);
                    var pline = new Polyline(5);

                    pline.Add(plane.PointAt(r1 * Math.Sin(theta1), r1 * Math.Cos(theta1)));
                    pline.Add(plane.PointAt(r2 * Math.Sin(theta1), r2 * Math.Cos(theta1)));
                    pline.Add(plane.PointAt(r2 * Math.Sin(theta2), r2 * Math.Cos(theta2)));
                    pline.Add(plane.PointAt(r1 * Math.Sin(theta2), r1 * Math.Cos(theta2)));
                    pline.Add(pline[0]);
                    if (i == 0) { pline.DeleteShortSegments(1e-32); }
                    row_cells.Add(new GH_Curve(new PolylineCurve(pline)));
                    row_points.Add(new GH_Point(pline[0]));
                }
                // Cells from the extra pass are dropped. The points tree therefore has one more
                // branch than the cells tree: with extent_r 5, branches 0–5 against 0–4.
                if (i < extent_r) { cells.AppendRange(row_cells, path.AppendElement(count)); }
                // Points are appended on every pass, including the extra one.
                points.AppendRange(row_points, path.AppendElement(count));
            }

            // Set outputs.
            DA.SetDataTree(0, cells);
            DA.SetDataTree(1, points);

        }
        #endregion

    }
}
