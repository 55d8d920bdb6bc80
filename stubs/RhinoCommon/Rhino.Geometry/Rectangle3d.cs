// Plain stand-in of the host's API type Rhino.Geometry.Rectangle3d (a plane and two intervals), written from the callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Rectangle3d : IEquatable<Rectangle3d>
{
  private Plane m_plane;
  private Interval m_x, m_y;

  public Rectangle3d(Plane plane, double width, double height)
    : this(plane, new Interval(0.0, width), new Interval(0.0, height))
  {
  }

  public Rectangle3d(Plane plane, Interval width, Interval height)
  {
    m_plane = plane;
    m_x = width;
    m_y = height;
  }

  public static Rectangle3d Unset => new Rectangle3d(Plane.Unset, Interval.Unset, Interval.Unset);

  public Plane Plane { get => m_plane; set => m_plane = value; }
  public Interval X { get => m_x; set => m_x = value; }
  public Interval Y { get => m_y; set => m_y = value; }
  public double Width => Math.Abs(m_x.Length);
  public double Height => Math.Abs(m_y.Length);
  public double Area => Width * Height;
  public double Circumference => 2.0 * (Width + Height);
  public Point3d Center => m_plane.PointAt(m_x.Mid, m_y.Mid);

  public bool IsValid => m_plane.IsValid && m_x.IsValid && m_y.IsValid;

  public BoundingBox BoundingBox => new BoundingBox(new[] { Corner(0), Corner(1), Corner(2), Corner(3) });

  /// <summary>Corners counter-clockwise: (x0,y0), (x1,y0), (x1,y1), (x0,y1).</summary>
  public Point3d Corner(int index)
  {
    switch (index)
    {
      case 0: return m_plane.PointAt(m_x.T0, m_y.T0);
      case 1: return m_plane.PointAt(m_x.T1, m_y.T0);
      case 2: return m_plane.PointAt(m_x.T1, m_y.T1);
      case 3: return m_plane.PointAt(m_x.T0, m_y.T1);
    }
    return Point3d.Unset;
  }

  /// <summary>Point at normalized parameters along X and Y.</summary>
  public Point3d PointAt(double x, double y)
  {
    return m_plane.PointAt(m_x.ParameterAt(x), m_y.ParameterAt(y));
  }

  public Point3d ClosestPoint(Point3d point) { return ClosestPoint(point, true); }

  public Point3d ClosestPoint(Point3d point, bool includeInterior)
  {
    m_plane.ClosestParameter(point, out double s, out double t);
    double cs = Math.Max(m_x.Min, Math.Min(m_x.Max, s));
    double ct = Math.Max(m_y.Min, Math.Min(m_y.Max, t));
    if (!includeInterior && cs == s && ct == t)
    {
      double d0 = s - m_x.Min, d1 = m_x.Max - s, d2 = t - m_y.Min, d3 = m_y.Max - t;
      double m = Math.Min(Math.Min(d0, d1), Math.Min(d2, d3));
      if (m == d0) cs = m_x.Min;
      else if (m == d1) cs = m_x.Max;
      else if (m == d2) ct = m_y.Min;
      else ct = m_y.Max;
    }
    return m_plane.PointAt(cs, ct);
  }

  /// <summary>Where the projection of the point onto the plane lies relative to the rectangle.</summary>
  public PointContainment Contains(Point3d pt)
  {
    m_plane.ClosestParameter(pt, out double s, out double t);
    return Contains(s, t);
  }

  private PointContainment Contains(double x, double y)
  {
    if (!IsValid) return PointContainment.Unset;
    if (x < m_x.Min || x > m_x.Max || y < m_y.Min || y > m_y.Max) return PointContainment.Outside;
    if (x == m_x.Min || x == m_x.Max || y == m_y.Min || y == m_y.Max) return PointContainment.Coincident;
    return PointContainment.Inside;
  }

  /// <summary>Moves the plane origin to the point (projected onto the plane) keeping the rectangle in place.</summary>
  public void RecenterPlane(Point3d origin)
  {
    m_plane.ClosestParameter(origin, out double s, out double t);
    m_plane.Origin = m_plane.PointAt(s, t);
    m_x = new Interval(m_x.T0 - s, m_x.T1 - s);
    m_y = new Interval(m_y.T0 - t, m_y.T1 - t);
  }

  /// <summary>Transforms the plane and measures the transformed corners in it.</summary>
  public bool Transform(Transform xform)
  {
    var c0 = Corner(0); var c2 = Corner(2);
    c0.Transform(xform); c2.Transform(xform);
    var plane = m_plane;
    if (!plane.Transform(xform)) return false;
    plane.ClosestParameter(c0, out double x0, out double y0);
    plane.ClosestParameter(c2, out double x1, out double y1);
    m_plane = plane;
    m_x = new Interval(x0, x1);
    m_y = new Interval(y0, y1);
    return true;
  }

  public Polyline ToPolyline()
  {
    return new Polyline(5) { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) };
  }

  public NurbsCurve ToNurbsCurve()
  {
    return NurbsCurve.Create(false, 1, ToPolyline());
  }

  /// <summary>Rectangle through the first four points of a polyline (corner 0, 1 and 3 fix the plane).</summary>
  public static Rectangle3d CreateFromPolyline(IEnumerable<Point3d> polyline)
  {
    if (polyline == null) return Unset;
    var pts = new List<Point3d>(polyline);
    if (pts.Count < 4) return Unset;
    var plane = new Plane(pts[0], pts[1] - pts[0], pts[3] - pts[0]);
    if (!plane.IsValid) return Unset;
    return new Rectangle3d(plane, pts[0].DistanceTo(pts[1]), pts[0].DistanceTo(pts[3]));
  }

  public bool Equals(Rectangle3d other) { return m_plane == other.m_plane && m_x == other.m_x && m_y == other.m_y; }
  public override bool Equals(object obj) { return obj is Rectangle3d r && Equals(r); }
  public override int GetHashCode() { return m_plane.GetHashCode() ^ m_x.GetHashCode() ^ (m_y.GetHashCode() * 397); }

  public override string ToString()
  {
    return string.Format(CultureInfo.InvariantCulture, "Rectangle ({0} x {1})", Width, Height);
  }
}
