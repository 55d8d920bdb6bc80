// Plain stand-in of the host's API type Rhino.Geometry.Point4d (homogeneous point), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Point4d : IEquatable<Point4d>
{
  private double m_x, m_y, m_z, m_w;

  public Point4d(double x, double y, double z, double w) { m_x = x; m_y = y; m_z = z; m_w = w; }
  public Point4d(Point3d point) { m_x = point.X; m_y = point.Y; m_z = point.Z; m_w = 1.0; }

  public double X { get => m_x; set => m_x = value; }
  public double Y { get => m_y; set => m_y = value; }
  public double Z { get => m_z; set => m_z = value; }
  public double W { get => m_w; set => m_w = value; }

  public static bool operator ==(Point4d a, Point4d b) { return a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z && a.m_w == b.m_w; }
  public static bool operator !=(Point4d a, Point4d b) { return !(a == b); }

  public bool Equals(Point4d other) { return this == other; }
  public override bool Equals(object obj) { return obj is Point4d p && this == p; }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919) ^ (m_w.GetHashCode() * 31); }
  public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", m_x, m_y, m_z, m_w); }
}
