/*
 * Shared base for the triangle-centre components. SolveInstance reads three corner points, then
 * builds the edge lines AB, BC and CA and a plane through the corners. It calls the abstract
 * SolveTriangle only once these pass the checks below. Subclasses turn the edges into three
 * construction lines, may stretch them with Extend, and reduce them to one point with TripleMeet.
 */
using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace XformComponents {
    public abstract class AbstractTriangle : GH_Component {
        private const double Sixth = 1.0 / 6.0;

        #region Constructor
        protected AbstractTriangle(string name, string nickname, string description) : base(name, nickname, description, "Maths", "Trig") {
        }
        #endregion

        public override GH_Exposure Exposure {
            get {
                return GH_Exposure.quinary | GH_Exposure.obscure;
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddPointParameter("Point A", "A", "First triangle corner", GH_ParamAccess.item);
            pManager.AddPointParameter("Point B", "B", "Second triangle corner", GH_ParamAccess.item);
            pManager.AddPointParameter("Point C", "C", "Third triangle corner", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Point3d a = Point3d.Unset;
            Point3d b = Point3d.Unset;
            Point3d c = Point3d.Unset;

            if (!DA.GetData(0, ref a)) { return; }
            if (!DA.GetData(1, ref b)) { return; }
            if (!DA.GetData(2, ref c)) { return; }

            Line ab = new Line(a, b);
            Line bc = new Line(b, c);
            Line ca = new Line(c, a);

            // A Line whose two ends coincide is invalid, so two equal corners end the solve here
            // with no output and no message.
            if (!ab.IsValid) { return; }
            if (!bc.IsValid) { return; }
            if (!ca.IsValid) { return; }

            Plane plane = new Plane(a, b, c);

            if (!plane.IsValid) { return; }

            // IsParallelTo returns 0 only for vectors that are not parallel. With a 0.01 degree
            // tolerance, near-colinear corners are caught here and reported as an error, rather
            // than ending silently.
            if (ab.Direction.IsParallelTo(bc.Direction, RhinoMath.ToRadians(0.01)) != 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Triangle corners cannot be colinear.");
                return;
            }

           SolveTriangle(DA, a, b, c, ab, bc, ca, plane);
        }

        protected abstract void SolveTriangle(IGH_DataAccess DA, Point3d a, Point3d b, Point3d c,
            Line ab, Line bc, Line ca, Plane plane);

        /// <summary>
        /// LineLine intersects the unbounded lines, so a hit may lie outside the ray's own span.
        /// The result keeps ray.From and ends at whichever hit on boundary0 or boundary1 is nearer,
        /// judged by distance alone.
        /// </summary>
        protected Line Extend(Line ray, Line boundary0, Line boundary1) {
            double a;
            double b;
            double ignore;

            Intersection.LineLine(ray, boundary0, out a, out ignore);
            Intersection.LineLine(ray, boundary1, out b, out ignore);

            Point3d p0 = ray.PointAt(a);
            Point3d p1 = ray.PointAt(b);

            double d0 = ray.From.DistanceTo(p0);
            double d1 = ray.From.DistanceTo(p1);

            if (d0 < d1) {
                return new Line(ray.From, p0);
            } else {
                return new Line(ray.From, p1);
            }
        }

        protected Line Extend(Line ray, Line boundary) {
            double a;
            double ignore;
            Intersection.LineLine(ray, boundary, out a, out ignore);
            return new Line(ray.From, ray.PointAt(a));
        }

        /// <summary>
        /// Intersects each pair of lines and averages all six closest points with weight Sixth.
        /// When the three lines meet at one point, every pair gives that same point, so that point
        /// is returned.
        /// </summary>
        protected Point3d TripleMeet(Line l0, Line l1, Line l2) {
            double a;
            double b;

            Intersection.LineLine(l0, l1, out a, out b);
            Point3d e = l0.PointAt(a);
            Point3d f = l1.PointAt(b);

            Intersection.LineLine(l1, l2, out a, out b);
            Point3d g = l1.PointAt(a);
            Point3d h = l2.PointAt(b);

            Intersection.LineLine(l2, l0, out a, out b);
            Point3d i = l2.PointAt(a);
            Point3d j = l0.PointAt(b);

            return Sixth * e + Sixth * f + Sixth * g + Sixth * h + Sixth * i + Sixth * j;
        }
    }
}
