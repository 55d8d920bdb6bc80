// Plain stand-in of the host's API type Rhino.Geometry.Point3d, written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Point3d : IEquatable<Point3d>, IComparable<Point3d>, IComparable
{
  private double m_x, m_y, m_z;

  public Point3d(double x, double y, double z) { m_x = x; m_y = y; m_z = z; }
  public Point3d(Point3d point) { m_x = point.m_x; m_y = point.m_y; m_z = point.m_z; }
  public Point3d(Vector3d vector) { m_x = vector.X; m_y = vector.Y; m_z = vector.Z; }
  public Point3d(Point3f point) { m_x = point.X; m_y = point.Y; m_z = point.Z; }

  public static Point3d Origin => new Point3d(0, 0, 0);
  public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);

  public double X { get => m_x; set => m_x = value; }
  public double Y { get => m_y; set => m_y = value; }
  public double Z { get => m_z; set => m_z = value; }

  public double this[int index]
  {
    get
    {
      switch (index)
      {
        case 0: return m_x;
        case 1: return m_y;
        case 2: return m_z;
      }
      throw new IndexOutOfRangeException();
    }
    set
    {
      switch (index)
      {
        case 0: m_x = value; break;
        case 1: m_y = value; break;
        case 2: m_z = value; break;
        default: throw new IndexOutOfRangeException();
      }
    }
  }

  public bool IsValid => RhinoMath.IsValidDouble(m_x) && RhinoMath.IsValidDouble(m_y) && RhinoMath.IsValidDouble(m_z);

  public double DistanceTo(Point3d other)
  {
    double dx = other.m_x - m_x, dy = other.m_y - m_y, dz = other.m_z - m_z;
    return Math.Sqrt(dx * dx + dy * dy + dz * dz);
  }

  public void Transform(Transform xform)
  {
    double w = xform.M30 * m_x + xform.M31 * m_y + xform.M32 * m_z + xform.M33;
    if (w != 0.0) w = 1.0 / w; else w = 1.0;
    double x = w * (xform.M00 * m_x + xform.M01 * m_y + xform.M02 * m_z + xform.M03);
    double y = w * (xform.M10 * m_x + xform.M11 * m_y + xform.M12 * m_z + xform.M13);
    double z = w * (xform.M20 * m_x + xform.M21 * m_y + xform.M22 * m_z + xform.M23);
    m_x = x; m_y = y; m_z = z;
  }

  public static Point3d operator +(Point3d a, Point3d b) { return new Point3d(a.m_x + b.m_x, a.m_y + b.m_y, a.m_z + b.m_z); }
  public static Point3d operator +(Point3d a, Vector3d b) { return new Point3d(a.m_x + b.X, a.m_y + b.Y, a.m_z + b.Z); }
  public static Point3d operator +(Vector3d a, Point3d b) { return new Point3d(a.X + b.m_x, a.Y + b.m_y, a.Z + b.m_z); }
  public static Vector3d operator -(Point3d a, Point3d b) { return new Vector3d(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z); }
  public static Point3d operator -(Point3d a, Vector3d b) { return new Point3d(a.m_x - b.X, a.m_y - b.Y, a.m_z - b.Z); }
  public static Point3d operator *(Point3d a, double t) { return new Point3d(a.m_x * t, a.m_y * t, a.m_z * t); }
  public static Point3d operator *(double t, Point3d a) { return new Point3d(a.m_x * t, a.m_y * t, a.m_z * t); }
  public static Point3d operator /(Point3d a, double t) { return new Point3d(a.m_x / t, a.m_y / t, a.m_z / t); }
  public static bool operator ==(Point3d a, Point3d b) { return a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z; }
  public static bool operator !=(Point3d a, Point3d b) { return !(a == b); }

  public static implicit operator Point3d(Point3f point) { return new Point3d(point.X, point.Y, point.Z); }

  public int CompareTo(Point3d other)
  {
    if (m_x < other.m_x) return -1;
    if (m_x > other.m_x) return 1;
    if (m_y < other.m_y) return -1;
    if (m_y > other.m_y) return 1;
    if (m_z < other.m_z) return -1;
    if (m_z > other.m_z) return 1;
    return 0;
  }

  int IComparable.CompareTo(object obj)
  {
    if (obj is Point3d p) return CompareTo(p);
    throw new ArgumentException("Input must be of type Point3d", nameof(obj));
  }

  public bool Equals(Point3d other) { return this == other; }
  public override bool Equals(object obj) { return obj is Point3d p && this == p; }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919); }

  public override string ToString()
  {
    var c = CultureInfo.InvariantCulture;
    return string.Format("{0},{1},{2}", m_x.ToString(c), m_y.ToString(c), m_z.ToString(c));
  }
}
