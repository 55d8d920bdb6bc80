using System;

using Rhino.Geometry;

namespace CurveComponents
{
  public partial class Component_TangentArcs
  {
    /// <summary>
    /// The two arcs of radius Rc that run from their tangent point on A to their tangent point on
    /// B, touching both circles from outside, one on each side of the line between the centres.
    /// B is expected in A's plane (the caller rebuilds it there).
    /// </summary>
    public static bool SolveFilletArcs(Circle cA, Circle cB, double radius, out Arc arc_a, out Arc arc_b, out string failure)
    {
      arc_a = Arc.Unset;
      arc_b = Arc.Unset;

      // The frame of SolveFilletArc: A's centre at the origin, B's centre on +X.
      double Bx = cA.Center.DistanceTo(cB.Center);
      Vector3d x = cB.Center - cA.Center;
      if (!x.Unitize()) x = cA.Plane.XAxis;
      Vector3d y = Vector3d.CrossProduct(cA.Plane.ZAxis, x);
      Plane frame = new Plane(cA.Center, x, y);

      double Cx, Cy;
      if (!SolveFilletArc(Bx, cA.Radius, cB.Radius, radius, out Cx, out Cy, out failure))
        return false;

      arc_a = FilletArc(cA.Center, cB.Center, frame.PointAt(Cx, Cy), radius);
      arc_b = FilletArc(cA.Center, cB.Center, frame.PointAt(Cx, -Cy), radius);
      if (!arc_a.IsValid || !arc_b.IsValid)
      {
        failure = "Tangent points coincide.";
        return false;
      }
      return true;
    }

    /// <summary>
    /// The part of the circle around C that faces both base centres: from the point towards A to
    /// the point towards B, through the point halfway between those directions.
    /// </summary>
    private static Arc FilletArc(Point3d centerA, Point3d centerB, Point3d center, double radius)
    {
      Vector3d toA = centerA - center;
      Vector3d toB = centerB - center;
      toA.Unitize();
      toB.Unitize();
      Vector3d mid = toA + toB;
      if (!mid.Unitize()) return Arc.Unset;
      return new Arc(center + radius * toA, center + radius * mid, center + radius * toB);
    }
  }
}
