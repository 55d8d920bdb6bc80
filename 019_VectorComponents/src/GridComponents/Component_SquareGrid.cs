/*
 * Builds a planar grid of square cells with one side length on a base plane, with counts ex and ey
 * along the plane's x and y directions. SolveInstance walks ex + 1 columns of ey + 1 corner points
 * and adds a rectangle for each corner not on a far edge. It appends one branch per column to both
 * trees, giving ex × ey cells and (ex + 1) × (ey + 1) points. Init code typed on placement seeds
 * the two extent inputs.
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
    public class Component_SquareGrid : GH_Component, IGH_InitCodeAware
    {
        #region constructor

        public Component_SquareGrid()
          : base("Square", "SqGrid",
              "2D grid with square cells",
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
            // Indices 2 and 3 are Extent X and Extent Y; Size keeps its default.
            AssignInitCodeToInputParameter(2, code);
            AssignInitCodeToInputParameter(3, code);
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
            get { return new Guid("{717A1E25-A075-4530-BC80-D43ECC2500D9}"); } 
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

            // An extent of 0 would give points but no cells, so it raises an error; sqsize is not
            // range-checked.
            if (ex < 1 || ey < 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Grid extents cannot be less than 1.");
                return;
            }


            // lists for data tree
            GH_Structure<GH_Rectangle> cells = new GH_Structure<GH_Rectangle>();
            GH_Structure<GH_Point> points = new GH_Structure<GH_Point>();

            GH_Path path = new GH_Path(DA.ParameterTargetPath(0));
            // Branches are nested under the plane input's path and index, so several planes yield
            // separate sub-trees; for example, {0} at index 2 gives {0;2;n}.
            path = path.AppendElement(DA.ParameterTargetIndex(0)); // offset for tree path

            int count = -1;
            for (int i = 0; i <= ex; i++)
            {
                count++;
                // The same size drives both axes, so with sqsize = 1.5, cell (2, 1) spans x from 3
                // to 4.5 and y from 1.5 to 3.
                double sx0 = i * sqsize;
                double sx1 = sx0 + sqsize;

                // lists for passing to DA
                List<GH_Rectangle> cellSquares = new List<GH_Rectangle>();
                List<GH_Point> cornerPts = new List<GH_Point>();

                for (int j = 0; j <= ey; j++)
                {
                    double sy0 = j * sqsize;
                    double sy1 = sy0 + sqsize;


                    // The last row and column add only corner points: ex = ey = 5 gives 36 points
                    // and 25 cells.
                    if (i < ex && j < ey)// last points only required for cornerpts
                    {
                        // The intervals are in plane coordinates, so the rectangle's corners lie
                        // at the base plane's points for the interval ends.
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
