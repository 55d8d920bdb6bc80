// Plain stand-in of the host's API type Rhino.Geometry.Point4d (homogeneous point), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Point4d : IEquatable<Point4d>
{
  private double m_x, m_y, m_z, m_w;

  public Point4d(double x, double y, double z, double w) { m_x = x; m_y = y; m_z = z; m_w = w; }

  public double X { get => m_x; set => m_x = value; }
  public double Y { get => m_y; set => m_y = value; }
  public double Z { get => m_z; set => m_z = value; }
  public double W { get => m_w; set => m_w = value; }

  public bool Equals(Point4d other) { return m_x == other.m_x && m_y == other.m_y && m_z == other.m_z && m_w == other.m_w; }
  public override bool Equals(object obj) { return obj is Point4d p && Equals(p); }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919) ^ (m_w.GetHashCode() * 31); }
  public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3}", m_x, m_y, m_z, m_w); }
}
