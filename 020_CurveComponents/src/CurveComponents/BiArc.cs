/*
 * Helpers for building a two-arc curve. A blend factor is clamped and mapped to a ratio on a
 * logarithmic scale, two arcs are joined into one polycurve, and the short Solve overload passes a
 * factor of 0.5.
 */
using System;
using Rhino.Geometry;

namespace CurveComponents
{
  public sealed partial class BiArc
  {
    private BiArc() { }

    private static double ToRatio(double factor)
    {
      factor = Math.Max(factor, 0.0);
      factor = Math.Min(factor, 1.0);
      // Example: a factor of 0.5 maps to 0.0, so the ratio is 10^0 = 1.
      factor = -3.0 + (factor * 6.0); // Convert [0.0, 1.0] to [-3.0, +3.0]

      // ratio = 10 ^ factor
      // range = [1,000.0 to 0.001]
      return Math.Pow(10.0, factor);
    }

    private static PolyCurve JoinArcs(Arc A, Arc B)
    {
      // Arc is a struct passed by value, so reversing B here leaves the caller's arc unchanged.
      B.Reverse();

      PolyCurve result = new PolyCurve();
      result.Append(A);
      result.Append(B);
      return result;
    }

    public static bool Solve(Point3d pA, Vector3d tA, Point3d pB, Vector3d tB, out Arc segment_A, out Arc segment_B, out Curve solution)
    {
      return BiArc.Solve(pA, tA, pB, tB, 0.500, out segment_A, out segment_B, out solution);
    }
  }
}
