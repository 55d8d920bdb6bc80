/*
 * Builds the same rectangular grid as the rectangle-output component, but outputs each cell as a
 * closed polyline curve in a tree. SolveInstance walks ex + 1 columns of ey + 1 plane-space
 * corners and traces a five-point outline for each cell away from the far edges. It appends one
 * branch per column to both trees, so the points tree ends with one extra branch. It shares its
 * display name and nickname with the rectangle-output component and is told apart only by its
 * Guid.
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
    public class Component_RectangularGrid_OBSOLETE : GH_Component
    {
        #region constructor

        public Component_RectangularGrid_OBSOLETE()
          : base("Rectangular", "RecGrid",
              "2D grid with rectangular cells",
              "Vector", "Grid")
        {
        }

        #endregion

        #region inputs & outputs

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Base plane for grid", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddNumberParameter("Size X", "Sx", "Size of grid cells in base plane x-direction", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Size Y", "Sy", "Size of grid cells in base plane y-direction", GH_ParamAccess.item, 2);
            pManager.AddIntegerParameter("Extent X", "Ex", "Number of grid cells in base plane x direction", GH_ParamAccess.item, 10);
            pManager.AddIntegerParameter("Extent Y", "Ey", "Number of grid cells in base plane y direction", GH_ParamAccess.item, 5);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Curve output with tree access, matching the GH_Curve tree set at the end of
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
                // Hidden exposure keeps the component off the toolbar, while its Guid still lets
                // documents that contain it load.
                return GH_Exposure.hidden;
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{FDEDCD0A-AD40-4307-959D-D2891E2F533E}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return global::VectorComponents.Resources.RectangularGrid_24x24;
            }
        }

        #region main solver

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane gridBasePlane = Plane.Unset;
            double w = 0, h = 0;
            int ex = 0, ey = 0;

            if (!DA.GetData(0, ref gridBasePlane)) return;
            if (!DA.GetData(1, ref w)) return;
            if (!DA.GetData(2, ref h)) return;
            if (!DA.GetData(3, ref ex)) return;
            if (!DA.GetData(4, ref ey)) return;

            if (!gridBasePlane.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane for Grid");
                return;
            }

            // An extent of 0 would leave points but no cells, so it raises an error; sizes are not
            // range-checked.
            if (ex < 1 || ey < 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid extents cannot be less than 1.");
                return;
            }


            // lists for data tree
            GH_Structure<GH_Curve> cells = new GH_Structure<GH_Curve>();
            GH_Structure<GH_Point> points = new GH_Structure<GH_Point>();

            GH_Path path = new GH_Path(DA.ParameterTargetPath(0));
            // Each plane input item gets its own sub-tree under its path and index; for example,
            // {0} at index 1 gives {0;1;n} for column n.
            path = path.AppendElement(DA.ParameterTargetIndex(0)); // offset for tree path


            int count = -1;
            for (int i = 0; i <= ex; i++)
            {
                count++;
                double sx0 = i * w;
                double sx1 = sx0 + w;

                // lists for passing to DA
                List<GH_Curve> cellSquares = new List<GH_Curve>();
                List<GH_Point> cornerPts = new List<GH_Point>();

                for (int j = 0; j <= ey; j++)
                {
                    double sy0 = j * h;
                    double sy1 = sy0 + h;


                    // Outlines exist only for corners below the far edges: ex = 3 and ey = 2 give
                    // 12 points and 6 cells.
                    if (i < ex && j < ey)// last points only required only for cornerpts
                    {
                        // Capacity is 5 because the outline repeats its start point to close; the
                        // order (x0,y0), (x1,y0), (x1,y1), (x0,y1) runs counterclockwise about the
                        // plane normal when w and h are positive.
                        Polyline pp = new Polyline(5); // closed polyline - 5pts
                        pp.Add(gridBasePlane.PointAt(sx0, sy0));
                        pp.Add(gridBasePlane.PointAt(sx1, sy0));
                        pp.Add(gridBasePlane.PointAt(sx1, sy1));
                        pp.Add(gridBasePlane.PointAt(sx0, sy1));
                        // Repeating the first point makes the PolylineCurve closed.
                        pp.Add(gridBasePlane.PointAt(sx0, sy0));

                        cellSquares.Add(new GH_Curve(new PolylineCurve(pp)));
                    }

                    // corner points
                    cornerPts.Add(new GH_Point(gridBasePlane.PointAt(sx0, sy0)));
                }

                // append
                points.AppendRange(cornerPts, path.AppendElement(count));
                // Guarded so that the final column, which has no outlines, adds nothing to the
                // cells tree.
                if (i < ex) cells.AppendRange(cellSquares, path.AppendElement(count));
            }


            // assign final output
            DA.SetDataTree(0, cells);
            DA.SetDataTree(1, points);
        }

        #endregion
    }
}
