// Plain stand-in of the host's API type Rhino.Geometry.Circle (a plane and a radius), written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Circle : IEquatable<Circle>
{
  private Plane m_plane;
  private double m_radius;

  public Circle(Plane plane, double radius)
  {
    m_plane = plane;
    m_radius = radius;
  }

  public Circle(Point3d center, double radius)
  {
    m_plane = Plane.WorldXY;
    m_plane.Origin = center;
    m_radius = radius;
  }

  /// <summary>Circle in the plane's orientation, centred at the projection of the center onto the plane.</summary>
  public Circle(Plane plane, Point3d center, double radius)
  {
    m_plane = plane;
    m_plane.Origin = plane.ClosestPoint(center);
    m_radius = radius;
  }

  /// <summary>Circle through three points; its X axis points at the first point.</summary>
  public Circle(Point3d point1, Point3d point2, Point3d point3)
  {
    this = Unset;
    if (!TryCircumcenter(point1, point2, point3, out Point3d center, out Vector3d normal)) return;
    var x = point1 - center;
    double r = x.Length;
    var y = Vector3d.CrossProduct(normal, x);
    m_plane = new Plane(center, x, y);
    m_radius = r;
  }

  /// <summary>Circle through the start point, tangent to the direction there, passing through the end point.</summary>
  public Circle(Point3d startPoint, Vector3d tangentAtP, Point3d pointOnCircle)
  {
    var arc = new Arc(startPoint, tangentAtP, pointOnCircle);
    if (arc.Radius > 0.0 && RhinoMath.IsValidDouble(arc.Radius))
    {
      m_plane = arc.Plane;
      m_radius = arc.Radius;
    }
    else
    {
      this = Unset;
    }
  }

  /// <summary>Circle tangent to two curves: a freeform solve the host kernel does; here it fails (Unset).</summary>
  public static Circle TryFitCircleTT(Curve c1, Curve c2, double t1, double t2)
  {
    return Unset;
  }

  /// <summary>Circle tangent to three curves: a freeform solve the host kernel does; here it fails (Unset).</summary>
  public static Circle TryFitCircleTTT(Curve c1, Curve c2, Curve c3, double t1, double t2, double t3)
  {
    return Unset;
  }

  /// <summary>Center and normal of the circle through three points; false when they are collinear.</summary>
  internal static bool TryCircumcenter(Point3d a, Point3d b, Point3d c, out Point3d center, out Vector3d normal)
  {
    center = Point3d.Unset;
    normal = Vector3d.Unset;
    if (!a.IsValid || !b.IsValid || !c.IsValid) return false;
    Vector3d ab = b - a, ac = c - a;
    Vector3d n = Vector3d.CrossProduct(ab, ac);
    double nn = n * n;
    double scale = Math.Max(ab * ab, ac * ac);
    if (scale <= 0.0 || nn <= 1e-24 * scale * scale) return false;
    // center = a + ((|ac|^2 (n x ab)) + (|ab|^2 (ac x n))) / (2 |n|^2)
    Vector3d t = (ac * ac) * Vector3d.CrossProduct(n, ab) + (ab * ab) * Vector3d.CrossProduct(ac, n);
    center = a + t / (2.0 * nn);
    n.Unitize();
    normal = n;
    return true;
  }

  public static Circle Unset => new Circle { m_plane = Plane.Unset, m_radius = RhinoMath.UnsetValue };

  public Plane Plane { get => m_plane; set => m_plane = value; }
  public double Radius { get => m_radius; set => m_radius = value; }
  public Point3d Center { get => m_plane.Origin; set => m_plane.Origin = value; }
  public Vector3d Normal => m_plane.ZAxis;
  public double Circumference { get => Math.Abs(2.0 * Math.PI * m_radius); set => m_radius = value / (2.0 * Math.PI); }

  public bool IsValid => RhinoMath.IsValidDouble(m_radius) && m_radius > 0.0 && m_plane.IsValid;

  public BoundingBox BoundingBox
  {
    get
    {
      var x = m_plane.XAxis; var y = m_plane.YAxis;
      double r = Math.Abs(m_radius);
      var d = new Vector3d(r * Math.Sqrt(x.X * x.X + y.X * y.X), r * Math.Sqrt(x.Y * x.Y + y.Y * y.Y), r * Math.Sqrt(x.Z * x.Z + y.Z * y.Z));
      return new BoundingBox(Center - d, Center + d);
    }
  }

  public Point3d PointAt(double t)
  {
    return m_plane.PointAt(m_radius * Math.Cos(t), m_radius * Math.Sin(t));
  }

  public Vector3d TangentAt(double t)
  {
    var v = -Math.Sin(t) * m_plane.XAxis + Math.Cos(t) * m_plane.YAxis;
    if (m_radius < 0.0) v = -v;
    v.Unitize();
    return v;
  }

  public bool ClosestParameter(Point3d testPoint, out double t)
  {
    t = 0.0;
    if (!m_plane.ClosestParameter(testPoint, out double u, out double v)) return false;
    if (u == 0.0 && v == 0.0) return true;
    t = Math.Atan2(v, u);
    if (t < 0.0) t += 2.0 * Math.PI;
    return true;
  }

  public Point3d ClosestPoint(Point3d testPoint)
  {
    if (!ClosestParameter(testPoint, out double t)) return Point3d.Unset;
    return PointAt(t);
  }

  public bool Transform(Transform xform)
  {
    var p = m_plane;
    var px = Center + m_plane.XAxis * m_radius;
    if (!p.Transform(xform)) return false;
    px.Transform(xform);
    m_plane = p;
    m_radius = p.Origin.DistanceTo(px);
    return true;
  }

  public NurbsCurve ToNurbsCurve()
  {
    return NurbsCurve.CreateFromCircle(this);
  }

  public bool Equals(Circle other) { return m_plane == other.m_plane && m_radius == other.m_radius; }
  public override bool Equals(object obj) { return obj is Circle c && Equals(c); }
  public override int GetHashCode() { return m_plane.GetHashCode() ^ m_radius.GetHashCode(); }

  public override string ToString()
  {
    return string.Format(CultureInfo.InvariantCulture, "Circle (R={0})", m_radius);
  }
}
