using System;
using Rhino.Geometry;

namespace CurveComponents
{
  public sealed partial class BiArc
  {
    /// <summary>
    /// Fits two tangent-continuous arcs from pA (leaving along tA) to pB (arriving along tB).
    /// The arcs meet on the segment between the two tangent-line points P1 = pA + d1·tA and
    /// P2 = pB - d2·tB, with |P1 - P2| = d1 + d2. The factor sets the ratio d1/d2 (see ToRatio),
    /// so 0.5 gives equal tangent lengths and a larger factor a longer first arc.
    /// </summary>
    public static bool Solve(Point3d pA, Vector3d tA, Point3d pB, Vector3d tB, double factor, out Arc segment_A, out Arc segment_B, out Curve solution)
    {
      segment_A = Arc.Unset;
      segment_B = Arc.Unset;
      solution = null;

      if (!tA.Unitize()) return false;
      if (!tB.Unitize()) return false;

      Vector3d v = pB - pA;
      if (v.IsTiny(1e-12)) return false;

      // d2 = k·d1. Substituting into |v - d1·tA - d2·tB|² = (d1 + d2)² gives
      // 2k(tA·tB - 1)·d1² - 2(v·(tA + k·tB))·d1 + v·v = 0.
      double k = 1.0 / ToRatio(factor);
      Vector3d t = tA + k * tB;
      double a = 2.0 * k * (tA * tB - 1.0);
      double b = -2.0 * (v * t);
      double c = v * v;

      double d1;
      if (Math.Abs(a) < 1e-12)
      {
        // Parallel tangents: the equation is linear.
        if (Math.Abs(b) < 1e-12) return false;
        d1 = -c / b;
      }
      else
      {
        // a < 0 and c > 0, so the roots have opposite signs; take the positive one.
        double disc = b * b - 4.0 * a * c;
        if (disc < 0.0) return false;
        d1 = (-b - Math.Sqrt(disc)) / (2.0 * a);
      }
      if (!(d1 > 0.0) || double.IsInfinity(d1)) return false;
      double d2 = k * d1;

      Point3d p1 = pA + d1 * tA;
      Point3d p2 = pB - d2 * tB;
      Vector3d p12 = p2 - p1;
      if (!p12.Unitize()) return false;
      Point3d joint = p1 + d1 * p12;

      // The second arc is built backwards from pB, JoinArcs turns it around.
      segment_A = new Arc(pA, tA, joint);
      segment_B = new Arc(pB, -tB, joint);
      if (!segment_A.IsValid || !segment_B.IsValid)
      {
        segment_A = Arc.Unset;
        segment_B = Arc.Unset;
        return false;
      }

      Arc B = segment_B;
      B.Reverse();
      solution = JoinArcs(segment_A, segment_B);
      segment_B = B;
      return true;
    }
  }
}
