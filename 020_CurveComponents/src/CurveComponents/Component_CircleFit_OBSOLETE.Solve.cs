using System;

using Rhino.Geometry;

namespace CurveComponents
{
  public partial class Component_CircleFit_OBSOLETE
  {
    /// <summary>
    /// The two circles of radius Rc that touch both A and B from outside, one on each side of the
    /// line between their centres. B is expected in A's plane (the caller rebuilds it there).
    /// </summary>
    public static bool SolveFilletCircles(Circle cA, Circle cB, double radius, out Circle circle_a, out Circle circle_b, out string failure)
    {
      circle_a = Circle.Unset;
      circle_b = Circle.Unset;

      // The frame of SolveFilletCircle: A's centre at the origin, B's centre on +X.
      double Bx = cA.Center.DistanceTo(cB.Center);
      Vector3d x = cB.Center - cA.Center;
      if (!x.Unitize()) x = cA.Plane.XAxis;
      Vector3d y = Vector3d.CrossProduct(cA.Plane.ZAxis, x);
      Plane frame = new Plane(cA.Center, x, y);

      double Cx, Cy;
      if (!SolveFilletCircle(Bx, cA.Radius, cB.Radius, radius, out Cx, out Cy, out failure))
        return false;

      circle_a = new Circle(cA.Plane, frame.PointAt(Cx, Cy), radius);
      circle_b = new Circle(cA.Plane, frame.PointAt(Cx, -Cy), radius);
      return true;
    }
  }
}
