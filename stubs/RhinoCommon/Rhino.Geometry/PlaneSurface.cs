// Plain stand-in of the host's API type Rhino.Geometry.PlaneSurface, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A rectangle of a plane: PointAt(u, v) = origin + u * X + v * Y.</summary>
[Serializable]
public class PlaneSurface : Surface
{
  Plane m_plane;
  Interval m_x, m_y;
  Interval m_du, m_dv;

  public PlaneSurface(Plane plane, Interval xExtents, Interval yExtents)
  {
    m_plane = plane;
    m_x = xExtents; m_y = yExtents;
    m_du = xExtents; m_dv = yExtents;
  }
  public PlaneSurface(PlaneSurface other) : this(other.m_plane, other.m_x, other.m_y)
  {
    m_du = other.m_du;
    m_dv = other.m_dv;
  }

  public override bool IsValid { get { return m_plane.IsValid && m_x.Length != 0.0 && m_y.Length != 0.0; } }

  public override Interval Domain(int direction) { return direction == 0 ? m_du : m_dv; }

  internal override void SetDomainCore(int direction, Interval domain)
  {
    if (direction == 0) m_du = domain; else m_dv = domain;
  }

  public override Point3d PointAt(double u, double v)
  {
    double x = m_x.ParameterAt(m_du.NormalizedParameterAt(u));
    double y = m_y.ParameterAt(m_dv.NormalizedParameterAt(v));
    return m_plane.PointAt(x, y);
  }

  public override Vector3d NormalAt(double u, double v)
  {
    return m_plane.ZAxis;
  }

  public override bool ClosestPoint(Point3d testPoint, out double u, out double v)
  {
    double x, y;
    m_plane.ClosestParameter(testPoint, out x, out y);
    x = Math.Max(m_x.Min, Math.Min(m_x.Max, x));
    y = Math.Max(m_y.Min, Math.Min(m_y.Max, y));
    u = m_du.ParameterAt(m_x.NormalizedParameterAt(x));
    v = m_dv.ParameterAt(m_y.NormalizedParameterAt(y));
    return true;
  }

  public override Curve IsoCurve(int direction, double constantParameter)
  {
    Interval d = Domain(direction);
    LineCurve c = direction == 0
      ? new LineCurve(PointAt(d.T0, constantParameter), PointAt(d.T1, constantParameter))
      : new LineCurve(PointAt(constantParameter, d.T0), PointAt(constantParameter, d.T1));
    c.Domain = d;
    return c;
  }

  public override bool TryGetPlane(out Plane plane, double tolerance)
  {
    plane = m_plane;
    return true;
  }

  public override NurbsSurface ToNurbsSurface()
  {
    List<Point3d> pts = new List<Point3d>();
    foreach (double x in new double[] { m_x.T0, m_x.T1 })
      foreach (double y in new double[] { m_y.T0, m_y.T1 })
        pts.Add(m_plane.PointAt(x, y));
    NurbsSurface s = NurbsSurface.CreateFromPoints(pts, 2, 2, 1, 1);
    s.SetDomain(0, m_du);
    s.SetDomain(1, m_dv);
    return s;
  }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    return new Point3d[] { m_plane.PointAt(m_x.T0, m_y.T0), m_plane.PointAt(m_x.T1, m_y.T0), m_plane.PointAt(m_x.T1, m_y.T1), m_plane.PointAt(m_x.T0, m_y.T1) };
  }

  internal override bool TransformHeld(Transform xform)
  {
    Point3d o = GeoMath.Apply(xform, m_plane.Origin);
    Vector3d x = GeoMath.Sub(GeoMath.Apply(xform, m_plane.Origin + m_plane.XAxis), o);
    Vector3d y = GeoMath.Sub(GeoMath.Apply(xform, m_plane.Origin + m_plane.YAxis), o);
    double sx = GeoMath.Len(x), sy = GeoMath.Len(y);
    if (sx <= 0.0 || sy <= 0.0) return false;
    m_plane = new Plane(o, x, y);
    m_x = new Interval(m_x.T0 * sx, m_x.T1 * sx);
    m_y = new Interval(m_y.T0 * sy, m_y.T1 * sy);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new PlaneSurface(this);
  }
}
