// Plain stand-in of the host's API type Rhino.Geometry.Point2d, written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Point2d : IEquatable<Point2d>
{
  private double m_x, m_y;

  public Point2d(double x, double y) { m_x = x; m_y = y; }
  public Point2d(Point3d point) { m_x = point.X; m_y = point.Y; }

  public static Point2d Origin => new Point2d(0, 0);
  public static Point2d Unset => new Point2d(RhinoMath.UnsetValue, RhinoMath.UnsetValue);

  /// <summary>
  /// X and Y are read-only here, unlike RhinoCommon, where both can be set.
  /// </summary>
  public double X { get => m_x; }
  public double Y { get => m_y; }

  public bool IsValid => RhinoMath.IsValidDouble(m_x) && RhinoMath.IsValidDouble(m_y);

  public double DistanceTo(Point2d other)
  {
    double dx = other.m_x - m_x, dy = other.m_y - m_y;
    return Math.Sqrt(dx * dx + dy * dy);
  }

  public static Point2d operator +(Point2d a, Point2d b) { return new Point2d(a.m_x + b.m_x, a.m_y + b.m_y); }
  public static Point2d operator +(Point2d a, Vector2d b) { return new Point2d(a.m_x + b.X, a.m_y + b.Y); }
  public static Point2d operator *(double t, Point2d a) { return new Point2d(a.m_x * t, a.m_y * t); }

  public bool Equals(Point2d other) { return m_x == other.m_x && m_y == other.m_y; }
  public override bool Equals(object obj) { return obj is Point2d p && Equals(p); }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397); }

  public override string ToString()
  {
    var c = CultureInfo.InvariantCulture;
    return string.Format("{0},{1}", m_x.ToString(c), m_y.ToString(c));
  }
}
