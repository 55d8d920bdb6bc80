// Plain stand-in of the host's API type Rhino.Geometry.Point3f (single precision point), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Point3f : IEquatable<Point3f>
{
  private float m_x, m_y, m_z;

  public Point3f(float x, float y, float z) { m_x = x; m_y = y; m_z = z; }


  public float X { get => m_x; set => m_x = value; }
  public float Y { get => m_y; set => m_y = value; }
  public float Z { get => m_z; set => m_z = value; }

  public bool IsValid => !float.IsNaN(m_x) && !float.IsNaN(m_y) && !float.IsNaN(m_z) && !float.IsInfinity(m_x) && !float.IsInfinity(m_y) && !float.IsInfinity(m_z);

  public double DistanceTo(Point3f other)
  {
    double dx = other.m_x - m_x, dy = other.m_y - m_y, dz = other.m_z - m_z;
    return Math.Sqrt(dx * dx + dy * dy + dz * dz);
  }

  public static Vector3f operator -(Point3f a, Point3f b) { return new Vector3f(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z); }
  public static Point3f operator +(Point3f a, Vector3f b) { return new Point3f(a.m_x + b.X, a.m_y + b.Y, a.m_z + b.Z); }
  public static bool operator ==(Point3f a, Point3f b) { return a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z; }
  public static bool operator !=(Point3f a, Point3f b) { return !(a == b); }

  public bool Equals(Point3f other) { return this == other; }
  public override bool Equals(object obj) { return obj is Point3f p && this == p; }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919); }
  public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", m_x, m_y, m_z); }
}
