// Plain stand-in of the host's API type Rhino.Geometry.Box (a plane and three intervals), written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Box : IEquatable<Box>
{
  private Plane m_plane;
  private Interval m_x, m_y, m_z;

  public Box(Plane basePlane, Interval xSize, Interval ySize, Interval zSize)
  {
    m_plane = basePlane;
    m_x = xSize;
    m_y = ySize;
    m_z = zSize;
  }

  public Box(BoundingBox bbox)
  {
    m_plane = Plane.WorldXY;
    m_x = new Interval(bbox.Min.X, bbox.Max.X);
    m_y = new Interval(bbox.Min.Y, bbox.Max.Y);
    m_z = new Interval(bbox.Min.Z, bbox.Max.Z);
  }

  /// <summary>The box in the plane whose extents are the bounding box measured in plane coordinates
  /// (as GetBoundingBox(plane) gives it).</summary>
  public Box(Plane basePlane, BoundingBox bbox)
  {
    m_plane = basePlane;
    m_x = new Interval(bbox.Min.X, bbox.Max.X);
    m_y = new Interval(bbox.Min.Y, bbox.Max.Y);
    m_z = new Interval(bbox.Min.Z, bbox.Max.Z);
  }

  public static Box Empty => new Box(Plane.WorldXY, Interval.Unset, Interval.Unset, Interval.Unset);
  public static Box Unset => new Box(Plane.Unset, Interval.Unset, Interval.Unset, Interval.Unset);

  public Plane Plane { get => m_plane; set => m_plane = value; }
  public Interval X { get => m_x; set => m_x = value; }
  public Interval Y { get => m_y; set => m_y = value; }
  public Interval Z { get => m_z; set => m_z = value; }

  public bool IsValid => m_plane.IsValid && m_x.IsValid && m_y.IsValid && m_z.IsValid && m_x.IsIncreasing && m_y.IsIncreasing && m_z.IsIncreasing;

  public Point3d Center => m_plane.PointAt(m_x.Mid, m_y.Mid, m_z.Mid);
  public double Volume => Math.Abs(m_x.Length * m_y.Length * m_z.Length);

  public double Area
  {
    get
    {
      double a = Math.Abs(m_x.Length), b = Math.Abs(m_y.Length), c = Math.Abs(m_z.Length);
      return 2.0 * (a * b + b * c + c * a);
    }
  }

  public BoundingBox BoundingBox => new BoundingBox(GetCorners());

  /// <summary>True when the point lies inside the box or on its boundary.</summary>
  public bool Contains(Point3d point)
  {
    if (!IsValid) return false;
    m_plane.RemapToPlaneSpace(point, out Point3d q);
    return m_x.IncludesParameter(q.X) && m_y.IncludesParameter(q.Y) && m_z.IncludesParameter(q.Z);
  }

  /// <summary>Point at normalized parameters along the three intervals.</summary>
  public Point3d PointAt(double x, double y, double z)
  {
    return m_plane.PointAt(m_x.ParameterAt(x), m_y.ParameterAt(y), m_z.ParameterAt(z));
  }

  /// <summary>The eight corners: bottom (z0) counter-clockwise, then the top in the same order.</summary>
  public Point3d[] GetCorners()
  {
    return new[]
    {
      m_plane.PointAt(m_x.T0, m_y.T0, m_z.T0), m_plane.PointAt(m_x.T1, m_y.T0, m_z.T0),
      m_plane.PointAt(m_x.T1, m_y.T1, m_z.T0), m_plane.PointAt(m_x.T0, m_y.T1, m_z.T0),
      m_plane.PointAt(m_x.T0, m_y.T0, m_z.T1), m_plane.PointAt(m_x.T1, m_y.T0, m_z.T1),
      m_plane.PointAt(m_x.T1, m_y.T1, m_z.T1), m_plane.PointAt(m_x.T0, m_y.T1, m_z.T1)
    };
  }

  public Point3d ClosestPoint(Point3d point)
  {
    m_plane.RemapToPlaneSpace(point, out Point3d q);
    return m_plane.PointAt(
      Math.Max(m_x.Min, Math.Min(m_x.Max, q.X)),
      Math.Max(m_y.Min, Math.Min(m_y.Max, q.Y)),
      Math.Max(m_z.Min, Math.Min(m_z.Max, q.Z)));
  }

  public void Inflate(double amount) { Inflate(amount, amount, amount); }

  public void Inflate(double xAmount, double yAmount, double zAmount)
  {
    m_x = new Interval(m_x.Min - xAmount, m_x.Max + xAmount);
    m_y = new Interval(m_y.Min - yAmount, m_y.Max + yAmount);
    m_z = new Interval(m_z.Min - zAmount, m_z.Max + zAmount);
  }

  public bool MakeValid()
  {
    m_x.MakeIncreasing();
    m_y.MakeIncreasing();
    m_z.MakeIncreasing();
    return IsValid;
  }

  /// <summary>Moves the plane origin to the projection of the point, keeping the box in place.</summary>
  public void RepositionBasePlane(Point3d origin)
  {
    m_plane.RemapToPlaneSpace(origin, out Point3d q);
    m_plane.Origin = m_plane.PointAt(q.X, q.Y, q.Z);
    m_x = new Interval(m_x.T0 - q.X, m_x.T1 - q.X);
    m_y = new Interval(m_y.T0 - q.Y, m_y.T1 - q.Y);
    m_z = new Interval(m_z.T0 - q.Z, m_z.T1 - q.Z);
  }

  /// <summary>Transforms the plane and measures two opposite transformed corners in it.</summary>
  public bool Transform(Transform xform)
  {
    var c0 = m_plane.PointAt(m_x.T0, m_y.T0, m_z.T0);
    var c1 = m_plane.PointAt(m_x.T1, m_y.T1, m_z.T1);
    c0.Transform(xform); c1.Transform(xform);
    var plane = m_plane;
    if (!plane.Transform(xform)) return false;
    plane.RemapToPlaneSpace(c0, out Point3d q0);
    plane.RemapToPlaneSpace(c1, out Point3d q1);
    m_plane = plane;
    m_x = new Interval(q0.X, q1.X);
    m_y = new Interval(q0.Y, q1.Y);
    m_z = new Interval(q0.Z, q1.Z);
    return true;
  }

  public Brep ToBrep()
  {
    return Brep.CreateFromBox(this);
  }

  public bool Equals(Box other) { return m_plane == other.m_plane && m_x == other.m_x && m_y == other.m_y && m_z == other.m_z; }
  public override bool Equals(object obj) { return obj is Box b && Equals(b); }
  public override int GetHashCode() { return m_plane.GetHashCode() ^ m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919); }

  public override string ToString()
  {
    return string.Format(CultureInfo.InvariantCulture, "Box ({0} x {1} x {2})", Math.Abs(m_x.Length), Math.Abs(m_y.Length), Math.Abs(m_z.Length));
  }
}
