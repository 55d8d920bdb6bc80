using System;

using Rhino.Geometry;

namespace CurveComponents
{
  /// <summary>
  /// Shared arc construction for the arc and fillet components.
  /// </summary>
  public static class Component_PolyArc
  {
    /// <summary>
    /// Arc from a start point, leaving along the given tangent, ending at the end point.
    /// When the tangent runs along the chord (or either is zero) no arc exists and the result is
    /// not valid; callers test IsValid.
    /// </summary>
    public static Arc ARC_SED(Point3d start, Point3d end, Vector3d tangent)
    {
      return new Arc(start, tangent, end);
    }
  }
}
