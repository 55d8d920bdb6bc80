// Plain stand-in of the host's API type Rhino.Geometry.LineCurve, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A straight curve between two points; evaluated exactly.</summary>
[Serializable]
public class LineCurve : Curve
{
  Point3d m_from, m_to;
  Interval m_domain;

  public LineCurve(Point3d from, Point3d to)
  {
    m_from = from;
    m_to = to;
    m_domain = new Interval(0.0, GeoMath.Dist(from, to));
  }
  public LineCurve(Line line) : this(line.From, line.To) { }
  public LineCurve(Point2d from, Point2d to) : this(new Point3d(from.X, from.Y, 0), new Point3d(to.X, to.Y, 0)) { }
  public LineCurve(LineCurve other) : this(other.m_from, other.m_to) { m_domain = other.m_domain; }

  public Line Line
  {
    get { return new Line(m_from, m_to); }
  }

  public override Interval Domain
  {
    get { return m_domain; }
    set { m_domain = value; }
  }

  public override bool IsValid { get { return m_domain.T0 != m_domain.T1 && GeoMath.Dist(m_from, m_to) > 0.0; } }
  public override bool IsClosed { get { return false; } }

  double Normalized(double t)
  {
    double len = m_domain.T1 - m_domain.T0;
    return len == 0.0 ? 0.0 : (t - m_domain.T0) / len;
  }

  public override Point3d PointAt(double t)
  {
    return GeoMath.Lerp(m_from, m_to, Normalized(t));
  }

  internal override Vector3d FirstDerivative(double t)
  {
    double len = m_domain.T1 - m_domain.T0;
    Vector3d d = GeoMath.Sub(m_to, m_from);
    if (len == 0.0) return d;
    return new Vector3d(d.X / len, d.Y / len, d.Z / len);
  }

  internal override double LengthBetween(double t0, double t1)
  {
    return Math.Abs(Normalized(t1) - Normalized(t0)) * GeoMath.Dist(m_from, m_to);
  }

  public override bool ClosestPoint(Point3d testPoint, out double t)
  {
    double s = GeoMath.SegmentParameter(m_from, m_to, testPoint);
    t = m_domain.T0 + s * (m_domain.T1 - m_domain.T0);
    return true;
  }

  public override bool IsLinear(double tolerance) { return IsValid; }

  public override bool TryGetPolyline(out Polyline polyline)
  {
    polyline = new Polyline(new Point3d[] { m_from, m_to });
    return true;
  }

  public override bool Reverse()
  {
    Point3d a = m_from;
    m_from = m_to;
    m_to = a;
    m_domain = new Interval(-m_domain.T1, -m_domain.T0);
    return true;
  }

  public override Curve Trim(double t0, double t1)
  {
    if (t0 == t1) return null;
    LineCurve c = new LineCurve(PointAt(t0), PointAt(t1));
    c.m_domain = new Interval(t0, t1);
    return c;
  }

  public override NurbsCurve ToNurbsCurve()
  {
    NurbsCurve n = NurbsCurve.Create(false, 1, new Point3d[] { m_from, m_to });
    n.Domain = m_domain;
    return n;
  }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    return new Point3d[] { m_from, m_to };
  }

  internal override bool TransformHeld(Transform xform)
  {
    m_from = GeoMath.Apply(xform, m_from);
    m_to = GeoMath.Apply(xform, m_to);
    return true;
  }

  internal override bool CanMorph { get { return true; } }

  internal override bool MorphHeld(SpaceMorph morph)
  {
    m_from = morph.MorphPoint(m_from);
    m_to = morph.MorphPoint(m_to);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new LineCurve(this);
  }
}
