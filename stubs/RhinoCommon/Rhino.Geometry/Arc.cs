// Plain stand-in of the host's API type Rhino.Geometry.Arc (a circle and an angle domain), written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Arc : IEquatable<Arc>
{
  private Plane m_plane;
  private double m_radius;
  private Interval m_angle;

  public Arc(Circle circle, Interval angleIntervalRadians)
  {
    m_plane = circle.Plane;
    m_radius = circle.Radius;
    m_angle = angleIntervalRadians;
  }

  public Arc(Plane plane, double radius, double angleRadians)
  {
    m_plane = plane;
    m_radius = radius;
    m_angle = new Interval(0.0, angleRadians);
  }

  /// <summary>Arc through three points, from the start point through the interior point to the end point.</summary>
  public Arc(Point3d startPoint, Point3d pointOnInterior, Point3d endPoint)
  {
    this = Unset;
    var c = new Circle(startPoint, pointOnInterior, endPoint);
    if (!c.IsValid) return;
    c.ClosestParameter(pointOnInterior, out double tm);
    c.ClosestParameter(endPoint, out double te);
    // the circle's X axis points at the start point; the arc runs counter-clockwise, so the interior
    // point must come before the end point, otherwise flip the plane around the X axis.
    if (tm > te)
    {
      var p = c.Plane;
      p.YAxis = -p.YAxis;
      p.ZAxis = -p.ZAxis;
      c.Plane = p;
      c.ClosestParameter(endPoint, out te);
    }
    m_plane = c.Plane;
    m_radius = c.Radius;
    m_angle = new Interval(0.0, te);
  }

  /// <summary>Arc from the start point, leaving in the tangent direction, ending at the end point.</summary>
  public Arc(Point3d pointA, Vector3d tangentA, Point3d pointB)
  {
    this = Unset;
    var chord = pointB - pointA;
    var tan = tangentA;
    if (!tan.Unitize() || chord.IsTiny()) return;
    var n = Vector3d.CrossProduct(tan, chord);
    if (!n.Unitize()) return;
    // center lies on the line from A perpendicular to the tangent, in the plane
    var toCenter = Vector3d.CrossProduct(n, tan);
    double d = toCenter * chord;
    if (Math.Abs(d) <= 0.0) return;
    double r = 0.5 * (chord * chord) / d;
    var center = pointA + toCenter * r;
    var x = pointA - center;
    var y = Vector3d.CrossProduct(n, x);
    m_plane = new Plane(center, x, y);
    m_radius = x.Length;
    var c = new Circle { Plane = m_plane, Radius = m_radius };
    c.ClosestParameter(pointB, out double te);
    if (te <= 0.0) te = 2.0 * Math.PI;
    m_angle = new Interval(0.0, te);
  }

  public static Arc Unset => new Arc { m_plane = Plane.Unset, m_radius = RhinoMath.UnsetValue, m_angle = Interval.Unset };

  public Plane Plane { get => m_plane; set => m_plane = value; }
  public double Radius { get => m_radius; set => m_radius = value; }
  public Point3d Center { get => m_plane.Origin; set => m_plane.Origin = value; }

  public Interval AngleDomain { get => m_angle; set => m_angle = value; }
  public double StartAngle { get => m_angle.T0; set => m_angle.T0 = value; }
  public double EndAngle { get => m_angle.T1; set => m_angle.T1 = value; }
  public double Angle { get => m_angle.Length; }
  public double StartAngleDegrees { get => RhinoMath.ToDegrees(StartAngle); set => StartAngle = RhinoMath.ToRadians(value); }
  public double EndAngleDegrees { get => RhinoMath.ToDegrees(EndAngle); set => EndAngle = RhinoMath.ToRadians(value); }
  public double AngleDegrees { get => RhinoMath.ToDegrees(Angle); }

  public bool IsValid =>
    RhinoMath.IsValidDouble(m_radius) && m_radius > 0.0 && m_plane.IsValid && m_angle.IsValid &&
    m_angle.IsIncreasing && m_angle.Length <= 2.0 * Math.PI + RhinoMath.ZeroTolerance;

  public bool IsCircle => Math.Abs(Math.Abs(Angle) - 2.0 * Math.PI) <= RhinoMath.ZeroTolerance;

  public double Length => Math.Abs(Angle * m_radius);

  public Point3d StartPoint => PointAt(StartAngle);
  public Point3d MidPoint => PointAt(m_angle.Mid);
  public Point3d EndPoint => PointAt(EndAngle);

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

  /// <summary>Parameter (angle) of the point on the arc nearest the test point.</summary>
  public double ClosestParameter(Point3d testPoint)
  {
    m_plane.ClosestParameter(testPoint, out double u, out double v);
    if (u == 0.0 && v == 0.0) return m_angle.T0;
    double t = Math.Atan2(v, u);
    double t0 = m_angle.T0, t1 = m_angle.T1;
    while (t < t0) t += 2.0 * Math.PI;
    while (t >= t0 + 2.0 * Math.PI) t -= 2.0 * Math.PI;
    if (t <= t1) return t;
    // outside the domain: nearest end
    return (PointAt(t0).DistanceTo(testPoint) <= PointAt(t1).DistanceTo(testPoint)) ? t0 : t1;
  }

  public Point3d ClosestPoint(Point3d testPoint)
  {
    return PointAt(ClosestParameter(testPoint));
  }

  public bool Trim(Interval domain)
  {
    if (!domain.IsIncreasing || domain.Length > 2.0 * Math.PI + RhinoMath.ZeroTolerance) return false;
    m_angle = domain;
    return true;
  }

  /// <summary>Runs the arc the other way: the plane is flipped around its X axis so the end becomes the start.</summary>
  public void Reverse()
  {
    var a = m_angle;
    m_plane.YAxis = -m_plane.YAxis;
    m_plane.ZAxis = -m_plane.ZAxis;
    m_angle = new Interval(-a.T1, -a.T0);
  }

  public bool Transform(Transform xform)
  {
    var c = new Circle(m_plane, m_radius);
    if (!c.Transform(xform)) return false;
    m_plane = c.Plane;
    m_radius = c.Radius;
    return true;
  }

  public BoundingBox BoundingBox()
  {
    var rc = new BoundingBox(new[] { StartPoint, EndPoint });
    var x = m_plane.XAxis; var y = m_plane.YAxis;
    for (int i = 0; i < 3; i++)
    {
      // angles where the i-th coordinate is extreme: tan t = y[i]/x[i]
      double a = Math.Atan2(y[i], x[i]);
      for (int k = -4; k <= 4; k++)
      {
        double t = a + k * Math.PI;
        if (t > m_angle.T0 && t < m_angle.T1) rc.Union(PointAt(t));
      }
    }
    return rc;
  }

  public NurbsCurve ToNurbsCurve()
  {
    return NurbsCurve.CreateFromArc(this);
  }

  public bool Equals(Arc other) { return m_plane == other.m_plane && m_radius == other.m_radius && m_angle == other.m_angle; }
  public override bool Equals(object obj) { return obj is Arc a && Equals(a); }
  public override int GetHashCode() { return m_plane.GetHashCode() ^ m_radius.GetHashCode() ^ m_angle.GetHashCode(); }

  public override string ToString()
  {
    return string.Format(CultureInfo.InvariantCulture, "Arc (R={0}, A={1})", m_radius, m_angle.Length);
  }
}
