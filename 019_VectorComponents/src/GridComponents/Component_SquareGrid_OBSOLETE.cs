/*
 * Builds the same square grid as the rectangle-output square component, but outputs each cell as a
 * closed five-point polyline curve. SolveInstance walks ex + 1 columns of ey + 1 corners spaced
 * sqsize apart in the base plane. It adds an outline for each corner not on a far edge and appends
 * one branch per column to both trees. It shares its display name and nickname with the
 * rectangle-output component, and only its Guid tells them apart.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Rhino.Collections;
using Rhino.Geometry;

namespace VectorComponents.GridComponents
{
    public class Component_SquareGrid_OBSOLETE : GH_Component
    {
        #region constructor

        public Component_SquareGrid_OBSOLETE()
          : base("Square", "SqGrid",
              "2D grid with square cells",
              "Vector", "Grid")
        {
        }

        #endregion

        #region inputs & outputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Base plane for grid", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Size", "S", "Size of grid cells", GH_ParamAccess.item, 1.0);
            pManager.AddIntegerParameter("Extent X", "Ex", "Number of grid cells in base plane x direction", GH_ParamAccess.item, 5);
            pManager.AddIntegerParameter("Extent Y", "Ey", "Number of grid cells in base plane y direction", GH_ParamAccess.item, 5);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Tree-access curve output, matching the GH_Curve structure set at the end of
            // SolveInstance.
            pManager.AddCurveParameter("Cells", "C", "Grid cell outlines", GH_ParamAccess.tree);
            pManager.AddPointParameter("Points", "P", "Points at grid corners", GH_ParamAccess.tree);
            pManager.HideParameter(1);
        }

        #endregion

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden exposure keeps this component off the toolbar; its Guid still lets
                // documents that contain it load.
                return GH_Exposure.hidden;
            }
        }


        public override Guid ComponentGuid
        {
            // Documents refer to the component by this Guid, so changing it would break loading
            // them.
            get { return new Guid("{40EFEA60-1902-4c28-8020-27ABBB7A1449}"); }
        }


        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return global::VectorComponents.Resources.SquareGrid_24x24;
            }
        }

        #region main solver

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane gridBasePlane = Plane.Unset;
            double sqsize = 0;
            int ex = 0, ey = 0;

            if (!DA.GetData(0, ref gridBasePlane)) return;
            if (!DA.GetData(1, ref sqsize)) return;
            if (!DA.GetData(2, ref ex)) return;
            if (!DA.GetData(3, ref ey)) return;

            if (!gridBasePlane.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid grid plane");
                return;
            }

            // An extent of 0 yields points but no cells and is rejected; sqsize is not checked.
            if (ex < 1 || ey < 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid extents cannot be less than 1.");
                return;
            }


            // lists for data tree
            GH_Structure<GH_Curve> cells = new GH_Structure<GH_Curve>();
            GH_Structure<GH_Point> points = new GH_Structure<GH_Point>();

            GH_Path path = new GH_Path(DA.ParameterTargetPath(0));
            // Each plane item gets its own sub-tree: {0} at index 1 gives column branches {0;1;0},
            // {0;1;1}, and so on.
            path = path.AppendElement(DA.ParameterTargetIndex(0)); // offset for tree path

            int count = -1;
            for (int i = 0; i <= ex; i++)
            {
                count++;
                double sx0 = i * sqsize;
                double sx1 = sx0 + sqsize;

                // lists for passing to DA
                List<GH_Curve> cellSquares = new List<GH_Curve>();
                List<GH_Point> cornerPts = new List<GH_Point>();

                for (int j = 0; j <= ey; j++)
                {
                    double sy0 = j * sqsize;
                    double sy1 = sy0 + sqsize;


                    // Far-edge corners get no outline; for example, ex = 2 and ey = 3 give 12
                    // points and 6 cells.
                    if (i < ex && j < ey)// last points only required for cornerpts
                    {
                        // Five points are needed because the outline returns to its start to
                        // close; with a positive sqsize it winds counterclockwise about the plane
                        // normal.
                        Polyline pp = new Polyline(5); // closed polyline - 5pts
                        pp.Add(gridBasePlane.PointAt(sx0, sy0));
                        pp.Add(gridBasePlane.PointAt(sx1, sy0));
                        pp.Add(gridBasePlane.PointAt(sx1, sy1));
                        pp.Add(gridBasePlane.PointAt(sx0, sy1));
                        pp.Add(gridBasePlane.PointAt(sx0, sy0));

                        cellSquares.Add(new GH_Curve(new PolylineCurve(pp)));
                    }

                    // corner points
                    cornerPts.Add(new GH_Point(gridBasePlane.PointAt(sx0, sy0)));
                }

                // append
                points.AppendRange(cornerPts, path.AppendElement(count));
                // The final column has no outlines, so only the points tree gets a branch for it.
                if (i < ex) cells.AppendRange(cellSquares, path.AppendElement(count));

            }


            // assign final output
            DA.SetDataTree(0, cells);
            DA.SetDataTree(1, points);
        }

        #endregion
    }
}
