using System;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace SurfaceComponents.SolidComponents
{
    public partial class Component_BoxSlits
    {
        public partial class Slab
        {
            /// <summary>
            /// True when the mid-sections of A and B cross. Both slicer planes go through the
            /// middle of the stretch of the crossing line that lies on both sections, and face
            /// along that line in opposite directions, so each board is cut from its own side.
            /// </summary>
            public static bool Intersect(Slab A, Slab B, ref Plane slicerA, ref Plane slicerB)
            {
                Line line;
                if (!Intersection.PlanePlane(A.Section.Plane, B.Section.Plane, out line)) return false;
                Vector3d dir = line.Direction;
                if (!dir.Unitize()) return false;

                double t0 = double.MinValue;
                double t1 = double.MaxValue;
                if (!Clip(A.Section, line.From, dir, ref t0, ref t1)) return false;
                if (!Clip(B.Section, line.From, dir, ref t0, ref t1)) return false;

                Point3d mid = line.From + 0.5 * (t0 + t1) * dir;
                slicerA = new Plane(mid, dir);
                slicerB = new Plane(mid, -dir);
                return true;
            }

            /// <summary>
            /// Narrows t0..t1 to the part of the line (from + t * dir) inside the section rectangle.
            /// </summary>
            private static bool Clip(Rectangle3d section, Point3d from, Vector3d dir, ref double t0, ref double t1)
            {
                Plane plane = section.Plane;
                Vector3d offset = from - plane.Origin;
                if (!ClipAxis(offset * plane.XAxis, dir * plane.XAxis, section.X, ref t0, ref t1)) return false;
                return ClipAxis(offset * plane.YAxis, dir * plane.YAxis, section.Y, ref t0, ref t1);
            }

            private static bool ClipAxis(double start, double rate, Interval range, ref double t0, ref double t1)
            {
                if (Math.Abs(rate) < RhinoMath.ZeroTolerance)
                    return start >= range.Min && start <= range.Max;
                double a = (range.Min - start) / rate;
                double b = (range.Max - start) / rate;
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
                return t0 < t1;
            }
        }
    }
}
