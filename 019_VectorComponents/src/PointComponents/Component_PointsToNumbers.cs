/*
 * Does the reverse of turning numbers into points: it flattens a list of points into a list of
 * numbers, keeping only the coordinates a mask names, in the mask's order. SolveInstance reads the
 * points and one mask, then adds the chosen coordinates point by point. Feeding the result into
 * the numbers-to-points component with the same mask rebuilds the named coordinates, and any axis
 * left out comes back as zero.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

namespace VectorComponents.PointComponents
{
    public class Component_PointsToNumbers : GH_Component
    {
        #region Constructor

        public Component_PointsToNumbers()
            : base("Points to Numbers", "Pt2Num", "Convert a list of points to a list of numbers", "Vector", "Point")
        {
        }

        #endregion

        #region UI methods

        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.PointsToNumbers_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        #endregion

        #region IGH_Component

        public override System.Guid ComponentGuid
        {
            get { return new Guid("{D24169CC-9922-4923-92BC-B9222EFC413F}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            CoordinateMaskParam maskParam = new CoordinateMaskParam();

            // XYZ is the default mask, so every coordinate is output in natural order when the
            // user has not chosen a mask.
            maskParam.SetPersistentData(new object[] { CoordinateMask.XYZ });

            // With the default point (1, 2, 3) and mask XYZ, the output with no input wires is 1,
            // 2, 3.
            pManager.AddPointParameter("Points", "P", "Points to parse", GH_ParamAccess.list, new Point3d(1, 2, 3));
            pManager.AddParameter(maskParam, "Mask", "M", "Mask for coordinate extraction", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Numbers", "N", "Ordered list of coordinates", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Point3d> points = new List<Point3d>();
            CoordinateMask mask = CoordinateMask.XYZ;

            if (!DA.GetDataList(0, points))
            {
                return;
            }

            // If either input cannot be fetched, the component returns at once and sets no output.
            if (!DA.GetData(1, ref mask))
            {
                return;
            }

            // The output length is the point count times the number of axes in the mask; for
            // example, 4 points with XY give 8 numbers.
            List<double> coordinates = new List<double>();

            // Points are handled in input order, so the output is grouped point by point and not
            // axis by axis.
            for (int i = 0; i < points.Count; i++)
            {
                // The mask is read once for the solve, but this switch is checked again for each
                // point.
                switch (mask)
                {
                    case CoordinateMask.X:
                        coordinates.Add(points[i].X);
                        break;
                    case CoordinateMask.XY:
                        coordinates.Add(points[i].X);
                        coordinates.Add(points[i].Y);
                        break;
                    case CoordinateMask.XZ:
                        coordinates.Add(points[i].X);
                        coordinates.Add(points[i].Z);
                        break;
                    case CoordinateMask.XYZ:
                        coordinates.Add(points[i].X);
                        coordinates.Add(points[i].Y);
                        coordinates.Add(points[i].Z);
                        break;
                    case CoordinateMask.XZY:
                        coordinates.Add(points[i].X);
                        coordinates.Add(points[i].Z);
                        coordinates.Add(points[i].Y);
                        break;
                    case CoordinateMask.Y:
                        coordinates.Add(points[i].Y);
                        break;
                    // For the point (1, 2, 3), YX adds 2 and then 1, so the first value in each
                    // pair is always the Y coordinate.
                    case CoordinateMask.YX:
                        coordinates.Add(points[i].Y);
                        coordinates.Add(points[i].X);
                        break;
                    case CoordinateMask.YZ:
                        coordinates.Add(points[i].Y);
                        coordinates.Add(points[i].Z);
                        break;
                    case CoordinateMask.YXZ:
                        coordinates.Add(points[i].Y);
                        coordinates.Add(points[i].X);
                        coordinates.Add(points[i].Z);
                        break;
                    case CoordinateMask.YZX:
                        coordinates.Add(points[i].Y);
                        coordinates.Add(points[i].Z);
                        coordinates.Add(points[i].X);
                        break;
                    case CoordinateMask.Z:
                        coordinates.Add(points[i].Z);
                        break;
                    case CoordinateMask.ZX:
                        coordinates.Add(points[i].Z);
                        coordinates.Add(points[i].X);
                        break;
                    case CoordinateMask.ZY:
                        coordinates.Add(points[i].Z);
                        coordinates.Add(points[i].Y);
                        break;
                    case CoordinateMask.ZXY:
                        coordinates.Add(points[i].Z);
                        coordinates.Add(points[i].X);
                        coordinates.Add(points[i].Y);
                        break;
                    case CoordinateMask.ZYX:
                        coordinates.Add(points[i].Z);
                        coordinates.Add(points[i].Y);
                        coordinates.Add(points[i].X);
                        break;
                    // A mask value not named above adds nothing for any point, so the output is an
                    // empty list and no message is shown.
                    default:
                        break;
                }
            }

            // An empty point list also yields an empty number list here.
            DA.SetDataList(0, coordinates);
        }

        #endregion
    }
}
