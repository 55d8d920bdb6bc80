/*
 * Builds a planar grid of rectangular cells on a base plane, with cell size (w, h) and counts (ex,
 * ey) measured along the plane's x and y directions. SolveInstance walks ex + 1 columns of ey + 1
 * corner points and adds a rectangle at each corner that is not on the far x or far y edge, which
 * gives ex × ey cells. Each column is one branch in both outputs, so the points tree has one more
 * branch than the cells tree. Init code typed on placement seeds the two extent inputs.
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
    public class Component_RectangularGrid : GH_Component, IGH_InitCodeAware
    {
        #region constructor

        public Component_RectangularGrid()
          : base("Rectangular", "RecGrid",
              "2D grid with rectangular cells",
              "Vector", "Grid")
        {
        }

        #endregion

        #region init code
        /// <summary>
        /// Sets initial default values for Number inputs as per Init Code.
        /// </summary>
        /// <param name="code">Code captured in Init Box.</param>
        public void SetInitCode(string code)
        {
            // Indices 3 and 4 are Extent X and Extent Y; the size inputs keep their defaults.
            AssignInitCodeToInputParameter(3, code);
            AssignInitCodeToInputParameter(4, code);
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
            pManager.AddRectangleParameter("Cells", "C", "Grid cell outlines", GH_ParamAccess.item);
            pManager.AddPointParameter("Points", "P", "Points at grid corners", GH_ParamAccess.tree);
            // Hides the corner-point preview so that only cell outlines draw by default.
            pManager.HideParameter(1);
        }


        #endregion
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }
        public override Guid ComponentGuid
        {
            // Saved documents find the component by this Guid, so it must not change.
            get { return new Guid("{1A25AAE0-0B56-497a-85B2-CC5BF7E4B96B}"); }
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

            // An extent of 0 would yield points but no cells, so it is rejected with an error; w
            // and h are not range-checked.
            if (ex < 1 || ey < 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid extents cannot be less than 1.");
                return;
            }


            // lists for data tree
            GH_Structure<GH_Rectangle> cells = new GH_Structure<GH_Rectangle>();
            GH_Structure<GH_Point> points = new GH_Structure<GH_Point>();

            GH_Path path = new GH_Path(DA.ParameterTargetPath(0));
            // Offsets branches by the plane input's path and index, so each plane in a list gets
            // its own sub-tree; path {0} index 1 gives column branches {0;1;0}, {0;1;1}, and so
            // on.
            path = path.AppendElement(DA.ParameterTargetIndex(0)); // offset for tree path


            int count = -1;
            // The bound is inclusive: column ex holds only the far-edge corner points.
            for (int i = 0; i <= ex; i++)
            {
                count++;
                // Offsets are plane coordinates, so cell i spans x from i·w to (i+1)·w; with w =
                // 1, cell 3 spans 3 to 4.
                double sx0 = i * w;
                double sx1 = sx0 + w;

                // lists for passing to DA
                List<GH_Rectangle> cellSquares = new List<GH_Rectangle>();
                List<GH_Point> cornerPts = new List<GH_Point>();

                for (int j = 0; j <= ey; j++)
                {
                    double sy0 = j * h;
                    double sy1 = sy0 + h;


                    // Skips the last row and column, which close the grid with points only; for
                    // example, ex = 2 and ey = 1 give 6 points but 2 cells.
                    if (i < ex && j < ey)// last points only required only for cornerpts
                    {
                        Rectangle3d rect = new Rectangle3d(gridBasePlane, new Interval(sx0, sx1), new Interval(sy0, sy1));
                        cellSquares.Add(new GH_Rectangle(rect));
                    }

                    // corner points
                    cornerPts.Add(new GH_Point(gridBasePlane.PointAt(sx0, sy0)));
                }

                // append
                points.AppendRange(cornerPts, path.AppendElement(count));
                // Guarded so that the final, cell-less column adds nothing to the cells tree.
                if (i < ex) cells.AppendRange(cellSquares, path.AppendElement(count));
            }


            // assign final output
            DA.SetDataTree(0, cells);
            DA.SetDataTree(1, points);
        }
#endregion
    }
}
