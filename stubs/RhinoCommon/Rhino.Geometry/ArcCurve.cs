// Plain stand-in of the host's API type Rhino.Geometry.ArcCurve, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A circular arc (or full circle) evaluated exactly; the domain maps onto the angles.</summary>
[Serializable]
public class ArcCurve : Curve
{
  Point3d m_origin;
  Vector3d m_x, m_y;
  double m_radius;
  Interval m_angle;
  Interval m_domain;

  public ArcCurve(Arc arc) : this(arc.Plane, arc.Radius, arc.AngleDomain) { }
  public ArcCurve(Circle circle) : this(circle.Plane, circle.Radius, new Interval(0.0, 2.0 * Math.PI)) { }
  public ArcCurve(ArcCurve other)
  {
    m_origin = other.m_origin; m_x = other.m_x; m_y = other.m_y;
    m_radius = other.m_radius; m_angle = other.m_angle; m_domain = other.m_domain;
  }

  ArcCurve(Plane plane, double radius, Interval angle)
  {
    m_origin = plane.Origin;
    m_x = plane.XAxis;
    m_y = plane.YAxis;
    m_radius = radius;
    m_angle = angle;
    m_domain = angle;
  }

  Plane ArcPlane { get { return new Plane(m_origin, m_x, m_y); } }

  public Arc Arc { get { return new Arc(new Circle(ArcPlane, m_radius), m_angle); } }
  internal double AngleRadians { get { return m_angle.T1 - m_angle.T0; } }
  internal bool IsCompleteCircle { get { return Math.Abs(Math.Abs(AngleRadians) - 2.0 * Math.PI) <= 1e-12; } }

  public override Interval Domain
  {
    get { return m_domain; }
    set { m_domain = value; }
  }

  public override bool IsValid { get { return m_radius > 0.0 && AngleRadians != 0.0 && m_domain.T0 != m_domain.T1; } }
  public override bool IsClosed { get { return IsCompleteCircle; } }
  public override int Degree { get { return 2; } }

  double Angle(double t)
  {
    double len = m_domain.T1 - m_domain.T0;
    double s = len == 0.0 ? 0.0 : (t - m_domain.T0) / len;
    return m_angle.T0 + s * (m_angle.T1 - m_angle.T0);
  }

  public override Point3d PointAt(double t)
  {
    double a = Angle(t);
    double c = m_radius * Math.Cos(a), s = m_radius * Math.Sin(a);
    return new Point3d(m_origin.X + c * m_x.X + s * m_y.X, m_origin.Y + c * m_x.Y + s * m_y.Y, m_origin.Z + c * m_x.Z + s * m_y.Z);
  }

  internal override Vector3d FirstDerivative(double t)
  {
    double a = Angle(t);
    double len = m_domain.T1 - m_domain.T0;
    double f = len == 0.0 ? 0.0 : m_radius * (m_angle.T1 - m_angle.T0) / len;
    double c = -Math.Sin(a) * f, s = Math.Cos(a) * f;
    return new Vector3d(c * m_x.X + s * m_y.X, c * m_x.Y + s * m_y.Y, c * m_x.Z + s * m_y.Z);
  }

  internal override double LengthBetween(double t0, double t1)
  {
    return Math.Abs(Angle(t1) - Angle(t0)) * m_radius;
  }

  public override bool ClosestPoint(Point3d testPoint, out double t)
  {
    Vector3d d = GeoMath.Sub(testPoint, m_origin);
    double a = Math.Atan2(GeoMath.Dot(d, m_y), GeoMath.Dot(d, m_x));
    double lo = Math.Min(m_angle.T0, m_angle.T1), hi = Math.Max(m_angle.T0, m_angle.T1);
    while (a < lo) a += 2.0 * Math.PI;
    while (a > lo + 2.0 * Math.PI) a -= 2.0 * Math.PI;
    if (a > hi)
    {
      double toHi = a - hi, toLo = lo + 2.0 * Math.PI - a;
      a = toHi < toLo ? hi : lo;
    }
    double span = m_angle.T1 - m_angle.T0;
    t = span == 0.0 ? m_domain.T0 : m_domain.T0 + (a - m_angle.T0) / span * (m_domain.T1 - m_domain.T0);
    return true;
  }

  public override bool TryGetArc(out Arc arc, double tolerance)
  {
    arc = Arc;
    return true;
  }

  public override bool TryGetPlane(out Plane plane, double tolerance)
  {
    plane = ArcPlane;
    return true;
  }

  public override bool Reverse()
  {
    m_y = new Vector3d(-m_y.X, -m_y.Y, -m_y.Z);
    m_angle = new Interval(-m_angle.T1, -m_angle.T0);
    m_domain = new Interval(-m_domain.T1, -m_domain.T0);
    return true;
  }

  public override Curve Trim(double t0, double t1)
  {
    if (t0 == t1) return null;
    ArcCurve c = new ArcCurve(this);
    c.m_angle = new Interval(Angle(t0), Angle(t1));
    c.m_domain = new Interval(t0, t1);
    return c;
  }

  /// <summary>A copy lengthened along its circle by the given lengths before the start and after the end.</summary>
  internal ArcCurve ExtendedBy(double atStart, double atEnd)
  {
    double sign = m_angle.T1 >= m_angle.T0 ? 1.0 : -1.0;
    ArcCurve c = new ArcCurve(this);
    c.m_angle = new Interval(m_angle.T0 - sign * atStart / m_radius, m_angle.T1 + sign * atEnd / m_radius);
    if (Math.Abs(c.m_angle.T1 - c.m_angle.T0) > 2.0 * Math.PI) return null;
    c.m_domain = c.m_angle;
    return c;
  }

  /// <summary>The exact rational quadratic form, in pieces of at most a quarter turn.</summary>
  public override NurbsCurve ToNurbsCurve()
  {
    double sweep = m_angle.T1 - m_angle.T0;
    int n = Math.Max(1, (int)Math.Ceiling(Math.Abs(sweep) / (Math.PI / 2.0) - 1e-9));
    double step = sweep / n;
    double w = Math.Cos(step / 2.0);
    NurbsCurve c = new NurbsCurve(3, true, 3, 2 * n + 1);
    for (int i = 0; i <= n; i++)
    {
      double a = m_angle.T0 + i * step;
      c.Points[2 * i] = new ControlPoint(OnCircle(a, m_radius), 1.0);
      if (i < n)
        c.Points[2 * i + 1] = new ControlPoint(OnCircle(a + step / 2.0, m_radius / w), w);
    }
    for (int i = 0; i < n; i++)
    {
      c.Knots[2 * i] = i;
      c.Knots[2 * i + 1] = i;
    }
    c.Knots[2 * n] = n;
    c.Knots[2 * n + 1] = n;
    c.Domain = m_domain;
    return c;
  }

  Point3d OnCircle(double a, double r)
  {
    double c = r * Math.Cos(a), s = r * Math.Sin(a);
    return new Point3d(m_origin.X + c * m_x.X + s * m_y.X, m_origin.Y + c * m_x.Y + s * m_y.Y, m_origin.Z + c * m_x.Z + s * m_y.Z);
  }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    // The ends and the points where the arc turns in a world direction bound it exactly.
    List<Point3d> pts = new List<Point3d> { OnCircle(m_angle.T0, m_radius), OnCircle(m_angle.T1, m_radius) };
    double lo = Math.Min(m_angle.T0, m_angle.T1), hi = Math.Max(m_angle.T0, m_angle.T1);
    double[][] axes = { new[] { m_x.X, m_y.X }, new[] { m_x.Y, m_y.Y }, new[] { m_x.Z, m_y.Z } };
    foreach (double[] k in axes)
    {
      double a0 = Math.Atan2(k[1], k[0]);
      for (int j = -4; j <= 4; j++)
      {
        double a = a0 + j * Math.PI;
        if (a >= lo && a <= hi) pts.Add(OnCircle(a, m_radius));
      }
    }
    return pts;
  }

  internal override bool TransformHeld(Transform xform)
  {
    Point3d o = GeoMath.Apply(xform, m_origin);
    Vector3d x = GeoMath.Sub(GeoMath.Apply(xform, m_origin + m_x * m_radius), o);
    Vector3d y = GeoMath.Sub(GeoMath.Apply(xform, m_origin + m_y * m_radius), o);
    double r = GeoMath.Len(x);
    if (r <= 0.0) return false;
    m_origin = o;
    m_x = GeoMath.Unit(x);
    m_y = GeoMath.Unit(y);
    m_radius = r;
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new ArcCurve(this);
  }
}
