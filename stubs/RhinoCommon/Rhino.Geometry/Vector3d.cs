// Plain stand-in of the host's API type Rhino.Geometry.Vector3d, written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Vector3d : IEquatable<Vector3d>, IComparable<Vector3d>, IComparable
{
  private double m_x, m_y, m_z;

  public Vector3d(double x, double y, double z) { m_x = x; m_y = y; m_z = z; }
  public Vector3d(Point3d point) { m_x = point.X; m_y = point.Y; m_z = point.Z; }
  public Vector3d(Vector3d vector) { m_x = vector.m_x; m_y = vector.m_y; m_z = vector.m_z; }
  public Vector3d(Vector3f vector) { m_x = vector.X; m_y = vector.Y; m_z = vector.Z; }

  public static Vector3d Zero => new Vector3d(0, 0, 0);
  public static Vector3d XAxis => new Vector3d(1, 0, 0);
  public static Vector3d YAxis => new Vector3d(0, 1, 0);
  public static Vector3d ZAxis => new Vector3d(0, 0, 1);
  public static Vector3d Unset => new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);

  public double X { get => m_x; set => m_x = value; }
  public double Y { get => m_y; set => m_y = value; }
  public double Z { get => m_z; set => m_z = value; }

  /// <summary>
  /// Internal in this stub; RhinoCommon's Vector3d indexer is public.
  /// </summary>
  internal double this[int index]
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
  public bool IsZero => m_x == 0.0 && m_y == 0.0 && m_z == 0.0;
  /// <summary>
  /// The parts are squared directly, so parts beyond about 1e154 give infinity here; RhinoCommon
  /// scales by the largest part before squaring.
  /// </summary>
  public double Length => Math.Sqrt(m_x * m_x + m_y * m_y + m_z * m_z);
  public double MaximumCoordinate => Math.Max(Math.Abs(m_x), Math.Max(Math.Abs(m_y), Math.Abs(m_z)));

  public bool IsTiny() { return IsTiny(RhinoMath.ZeroTolerance); }
  public bool IsTiny(double tolerance) { return Math.Abs(m_x) <= tolerance && Math.Abs(m_y) <= tolerance && Math.Abs(m_z) <= tolerance; }

  public bool Unitize()
  {
    double len = Length;
    if (len <= 0.0 || !IsValid) return false;
    m_x /= len; m_y /= len; m_z /= len;
    return true;
  }

  public bool Reverse()
  {
    m_x = -m_x; m_y = -m_y; m_z = -m_z;
    return true;
  }

  public void Transform(Transform transformation)
  {
    double x = transformation.M00 * m_x + transformation.M01 * m_y + transformation.M02 * m_z;
    double y = transformation.M10 * m_x + transformation.M11 * m_y + transformation.M12 * m_z;
    double z = transformation.M20 * m_x + transformation.M21 * m_y + transformation.M22 * m_z;
    m_x = x; m_y = y; m_z = z;
  }

  /// <summary>Rotates the vector by the angle (radians) around the axis.</summary>
  public bool Rotate(double angleRadians, Vector3d rotationAxis)
  {
    if (!RhinoMath.IsValidDouble(angleRadians) || rotationAxis.IsTiny()) return false;
    var xf = Geometry.Transform.Rotation(angleRadians, rotationAxis, Point3d.Origin);
    Transform(xf);
    return true;
  }

  /// <summary>Sets this vector to one perpendicular to the other (for the Z axis it is the X axis).</summary>
  public bool PerpendicularTo(Vector3d other)
  {
    double ax = Math.Abs(other.m_x), ay = Math.Abs(other.m_y), az = Math.Abs(other.m_z);
    int i, j, k;
    if (ay > ax)
    {
      if (az > ay) { i = 2; j = 1; k = 0; }
      else { i = 1; j = 0; k = 2; }
    }
    else if (az > ax) { i = 2; j = 0; k = 1; }
    else { i = 0; j = 1; k = 2; }
    var rc = new Vector3d();
    rc[i] = -other[j];
    rc[j] = other[i];
    rc[k] = 0.0;
    this = rc;
    return other[i] != 0.0;
  }

  /// <summary>1 parallel, -1 antiparallel, 0 not parallel (within the angle tolerance).</summary>
  public int IsParallelTo(Vector3d other) { return IsParallelTo(other, RhinoMath.ToRadians(1.0)); }

  public int IsParallelTo(Vector3d other, double angleTolerance)
  {
    double ll = Length * other.Length;
    if (ll <= 0.0) return 0;
    double cos = (this * other) / ll;
    double cosTol = Math.Cos(angleTolerance);
    if (cos >= cosTol) return 1;
    if (cos <= -cosTol) return -1;
    return 0;
  }

  public static Vector3d CrossProduct(Vector3d a, Vector3d b)
  {
    return new Vector3d(a.m_y * b.m_z - b.m_y * a.m_z, a.m_z * b.m_x - b.m_z * a.m_x, a.m_x * b.m_y - b.m_x * a.m_y);
  }

  /// <summary>Angle between the vectors in radians, 0 to pi.</summary>
  public static double VectorAngle(Vector3d a, Vector3d b)
  {
    if (!a.Unitize() || !b.Unitize()) return RhinoMath.UnsetValue;
    double d = a * b;
    if (d > 1.0) d = 1.0;
    if (d < -1.0) d = -1.0;
    return Math.Acos(d);
  }

  /// <summary>Angle from a to b measured in the plane (counter-clockwise around its normal), 0 to 2pi.</summary>
  public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
  {
    Point3d pA = plane.Origin + a;
    Point3d pB = plane.Origin + b;
    pA = plane.ClosestPoint(pA);
    pB = plane.ClosestPoint(pB);
    a = pA - plane.Origin;
    b = pB - plane.Origin;
    if (!a.Unitize() || !b.Unitize()) return RhinoMath.UnsetValue;
    double dot = a * b;
    if (dot > 1.0) dot = 1.0;
    if (dot < -1.0) dot = -1.0;
    double angle = Math.Acos(dot);
    if (Math.Abs(angle) < 1e-64) return 0.0;
    if (Math.Abs(angle - Math.PI) < 1e-64) return Math.PI;
    Vector3d cross = CrossProduct(a, b);
    if (plane.ZAxis.IsParallelTo(cross) == 1) return angle;
    return 2.0 * Math.PI - angle;
  }

  public static Vector3d operator +(Vector3d a, Vector3d b) { return new Vector3d(a.m_x + b.m_x, a.m_y + b.m_y, a.m_z + b.m_z); }
  public static Vector3d operator -(Vector3d a, Vector3d b) { return new Vector3d(a.m_x - b.m_x, a.m_y - b.m_y, a.m_z - b.m_z); }
  public static Vector3d operator -(Vector3d a) { return new Vector3d(-a.m_x, -a.m_y, -a.m_z); }
  public static double operator *(Vector3d a, Vector3d b) { return a.m_x * b.m_x + a.m_y * b.m_y + a.m_z * b.m_z; }
  public static Vector3d operator *(Vector3d a, double t) { return new Vector3d(a.m_x * t, a.m_y * t, a.m_z * t); }
  public static Vector3d operator *(double t, Vector3d a) { return new Vector3d(a.m_x * t, a.m_y * t, a.m_z * t); }
  public static Vector3d operator /(Vector3d a, double t) { return new Vector3d(a.m_x / t, a.m_y / t, a.m_z / t); }
  public static bool operator ==(Vector3d a, Vector3d b) { return a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z; }
  public static bool operator !=(Vector3d a, Vector3d b) { return !(a == b); }

  public static implicit operator Vector3d(Vector3f vector) { return new Vector3d(vector.X, vector.Y, vector.Z); }

  public int CompareTo(Vector3d other)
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
    if (obj is Vector3d v) return CompareTo(v);
    throw new ArgumentException("Input must be of type Vector3d", nameof(obj));
  }

  public bool Equals(Vector3d other) { return this == other; }
  public override bool Equals(object obj) { return obj is Vector3d v && this == v; }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919); }

  public override string ToString()
  {
    var c = CultureInfo.InvariantCulture;
    return string.Format("{0},{1},{2}", m_x.ToString(c), m_y.ToString(c), m_z.ToString(c));
  }
}
