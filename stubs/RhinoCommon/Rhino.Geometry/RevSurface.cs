// Plain stand-in of the host's API type Rhino.Geometry.RevSurface, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A curve revolved about an axis: u runs along the angle, v along the curve.</summary>
[Serializable]
public class RevSurface : Surface
{
  Curve m_curve;
  Line m_axis;
  Interval m_angle;
  Interval m_du;

  RevSurface(Curve curve, Line axis, Interval angle)
  {
    m_curve = curve;
    m_axis = axis;
    m_angle = angle;
    m_du = angle;
  }

  public static RevSurface Create(Curve revoluteCurve, Line axisOfRevolution, double startAngleRadians, double endAngleRadians)
  {
    if (revoluteCurve == null || !revoluteCurve.IsValid || axisOfRevolution.Length <= 0.0 || startAngleRadians == endAngleRadians) return null;
    return new RevSurface(revoluteCurve.DuplicateCurve(), axisOfRevolution, new Interval(startAngleRadians, endAngleRadians));
  }

  public static RevSurface Create(Line revoluteLine, Line axisOfRevolution, double startAngleRadians, double endAngleRadians)
  {
    return Create(new LineCurve(revoluteLine), axisOfRevolution, startAngleRadians, endAngleRadians);
  }

  public override bool IsValid { get { return m_curve.IsValid && m_axis.Length > 0.0; } }
  public override Interval Domain(int direction) { return direction == 0 ? m_du : m_curve.Domain; }

  internal override void SetDomainCore(int direction, Interval domain)
  {
    if (direction == 0) m_du = domain; else m_curve.Domain = domain;
  }

  Point3d Rotate(Point3d p, double angle)
  {
    Vector3d k = GeoMath.Unit(GeoMath.Sub(m_axis.To, m_axis.From));
    Vector3d v = GeoMath.Sub(p, m_axis.From);
    double c = Math.Cos(angle), s = Math.Sin(angle);
    Vector3d kxv = GeoMath.Cross(k, v);
    double kv = GeoMath.Dot(k, v) * (1.0 - c);
    return new Point3d(
      m_axis.From.X + v.X * c + kxv.X * s + k.X * kv,
      m_axis.From.Y + v.Y * c + kxv.Y * s + k.Y * kv,
      m_axis.From.Z + v.Z * c + kxv.Z * s + k.Z * kv);
  }

  public override Point3d PointAt(double u, double v)
  {
    return Rotate(m_curve.PointAt(v), m_angle.ParameterAt(m_du.NormalizedParameterAt(u)));
  }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    List<Point3d> pts = new List<Point3d>();
    foreach (Point3d p in m_curve.HeldPoints())
      for (int i = 0; i <= 32; i++)
        pts.Add(Rotate(p, m_angle.ParameterAt(i / 32.0)));
    return pts;
  }

  internal override bool TransformHeld(Transform xform)
  {
    if (!m_curve.Transform(xform)) return false;
    m_axis = new Line(GeoMath.Apply(xform, m_axis.From), GeoMath.Apply(xform, m_axis.To));
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    RevSurface r = new RevSurface(m_curve.DuplicateCurve(), m_axis, m_angle);
    r.m_du = m_du;
    return r;
  }
}
