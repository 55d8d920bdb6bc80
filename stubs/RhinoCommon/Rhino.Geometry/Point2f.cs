// Plain stand-in of the host's API type Rhino.Geometry.Point2f, written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Point2f : IEquatable<Point2f>
{
  private float m_x, m_y;

  public Point2f(double x, double y) { m_x = (float)x; m_y = (float)y; }

  /// <summary>
  /// Read-only here, unlike RhinoCommon, whose X and Y can be set.
  /// </summary>
  public float X { get => m_x; }
  public float Y { get => m_y; }

  public bool Equals(Point2f other) { return m_x == other.m_x && m_y == other.m_y; }
  public override bool Equals(object obj) { return obj is Point2f p && Equals(p); }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397); }
  public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", m_x, m_y); }
}
