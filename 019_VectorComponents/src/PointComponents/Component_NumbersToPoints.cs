/*
 * Turns a flat list of numbers into points by reading them in groups, where the group size and the
 * axis each number goes to come from a coordinate mask. SolveInstance first reads the numbers and
 * the mask, then checks that the count of numbers is a whole multiple of the mask's length. Only
 * after that check does it walk the list and build one point per group. Axes that the mask leaves
 * out stay at zero. The points are written as one ordered list.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace VectorComponents.PointComponents
{
    public class Component_NumbersToPoints : GH_Component
    {
        #region Constructor

        public Component_NumbersToPoints()
            : base("Numbers to Points", "Num2Pt", "Convert a list of numbers to a list of points", "Vector", "Point")
        {
        }

        #endregion

        #region UI methods

        protected override Bitmap Icon
        {
            get { return global::VectorComponents.Resources.NumbersToPoints_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary | GH_Exposure.obscure; }
        }

        #endregion

        #region IGH_Component

        public override System.Guid ComponentGuid
        {
            get { return new Guid("{0AE07DA9-951B-4b9b-98CA-D312C252374D}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            Param_Number numberParam = new Param_Number();
            // With the default mask of XYZ, these three numbers form one point at (1, 2, 3) when
            // the input has no wire.
            numberParam.SetPersistentData(1.0, 2.0, 3.0);

            CoordinateMaskParam maskParam = new CoordinateMaskParam();
            // XYZ is the default mask, so each run of three numbers becomes one point unless the
            // user picks another mask.
            maskParam.SetPersistentData(new object[] { CoordinateMask.XYZ });

            pManager.AddParameter(numberParam, "Numbers", "N", "Numbers to merge into points", GH_ParamAccess.list);
            pManager.AddParameter(maskParam, "Mask", "M", "Mask for coordinate composition", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Ordered list of points", GH_ParamAccess.list);
        }

        /// <summary>
        /// The mask is read with item access, so a single mask applies to the whole numbers list of
        /// this solve.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<double> coordinates = new List<double>();
            CoordinateMask mask = CoordinateMask.XYZ;

            // If fetching either input fails, the component returns at once and sets no output.
            if (!DA.GetDataList(0, coordinates))
            {
                return;
            }

            if (!DA.GetData(1, ref mask))
            {
                return;
            }

            // Check coordinate count against mask.
            switch (mask)
            {
                // A single-axis mask takes one number per point, so every count divides evenly.
                case CoordinateMask.X:
                case CoordinateMask.Y:
                case CoordinateMask.Z:
                    // No need for error checking.
                    break;
                // Two-axis masks take two numbers per point; an odd count would leave the last
                // point with an index past the end of the list.
                case CoordinateMask.XY:
                case CoordinateMask.XZ:
                case CoordinateMask.YX:
                case CoordinateMask.YZ:
                case CoordinateMask.ZX:
                case CoordinateMask.ZY:
                    if (coordinates.Count % 2 != 0)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The amount of numbers must be a multiple of two.");
                        return;
                    }
                    break;
                // Three-axis masks take three numbers per point; for example, seven numbers fail
                // here because 7 % 3 = 1.
                case CoordinateMask.XYZ:
                case CoordinateMask.XZY:
                case CoordinateMask.YXZ:
                case CoordinateMask.YZX:
                case CoordinateMask.ZXY:
                case CoordinateMask.ZYX:
                    if (coordinates.Count % 3 != 0)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "The amount of numbers must be a multiple of three.");
                        return;
                    }
                    break;
                // Any mask value not listed above is reported as an error, and no output is set.
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid coordinate mask.");
                    return;
            }

            // The earlier checks mean every group read below fits inside the list, so no index in
            // the loop can run past the end.
            List<Point3d> points = new List<Point3d>();

            // The counter is not advanced in the loop header; each case advances it by the number
            // of values it consumes.
            for (int i = 0; i < coordinates.Count; )
            {
                // A new Point3d starts at (0, 0, 0), so any axis the mask leaves out stays zero.
                Point3d currentPoint = new Point3d();

                switch (mask)
                {
                    case CoordinateMask.X:
                    currentPoint.X = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.XY:
                    currentPoint.X = coordinates[i];
                    i++;
                    currentPoint.Y = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.XZ:
                    currentPoint.X = coordinates[i];
                    i++;
                    currentPoint.Z = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.XYZ:
                    currentPoint.X = coordinates[i];
                    i++;
                    currentPoint.Y = coordinates[i];
                    i++;
                    currentPoint.Z = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.XZY:
                    currentPoint.X = coordinates[i];
                    i++;
                    currentPoint.Z = coordinates[i];
                    i++;
                    currentPoint.Y = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.Y:
                    currentPoint.Y = coordinates[i];
                    i++;
                    break;
                // Order matters: with YX, the numbers 1, 2, 3, 4 give the points (2, 1, 0) and (4,
                // 3, 0).
                case CoordinateMask.YX:
                    currentPoint.Y = coordinates[i];
                    i++;
                    currentPoint.X = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.YZ:
                    currentPoint.Y = coordinates[i];
                    i++;
                    currentPoint.Z = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.YXZ:
                    currentPoint.Y = coordinates[i];
                    i++;
                    currentPoint.X = coordinates[i];
                    i++;
                    currentPoint.Z = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.YZX:
                    currentPoint.Y = coordinates[i];
                    i++;
                    currentPoint.Z = coordinates[i];
                    i++;
                    currentPoint.X = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.Z:
                    currentPoint.Z = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.ZX:
                    currentPoint.Z = coordinates[i];
                    i++;
                    currentPoint.X = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.ZY:
                    currentPoint.Z = coordinates[i];
                    i++;
                    currentPoint.Y = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.ZXY:
                    currentPoint.Z = coordinates[i];
                    i++;
                    currentPoint.X = coordinates[i];
                    i++;
                    currentPoint.Y = coordinates[i];
                    i++;
                    break;
                case CoordinateMask.ZYX:
                    currentPoint.Z = coordinates[i];
                    i++;
                    currentPoint.Y = coordinates[i];
                    i++;
                    currentPoint.X = coordinates[i];
                    i++;
                    break;
                default:
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid coordinate mask.");
                    return;
                }
                
                // Each pass adds one point, so the output holds count / mask-length points; an
                // empty input list gives an empty output list.
                points.Add(currentPoint);
            }

            // The points keep the order of their groups in the input list.
            DA.SetDataList(0, points);
        }

        #endregion
    }
}
