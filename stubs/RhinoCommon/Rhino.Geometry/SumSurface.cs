// Plain stand-in of the host's API type Rhino.Geometry.SumSurface, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>The translational surface A(u) + B(v) - B(v0) of two curves.</summary>
[Serializable]
public class SumSurface : Surface
{
  Curve m_a, m_b;

  SumSurface(Curve a, Curve b)
  {
    m_a = a;
    m_b = b;
  }

  public static SumSurface Create(Curve curveA, Curve curveB)
  {
    if (curveA == null || curveB == null || !curveA.IsValid || !curveB.IsValid) return null;
    return new SumSurface(curveA.DuplicateCurve(), curveB.DuplicateCurve());
  }

  public override bool IsValid { get { return m_a.IsValid && m_b.IsValid; } }
  public override Interval Domain(int direction) { return direction == 0 ? m_a.Domain : m_b.Domain; }

  internal override void SetDomainCore(int direction, Interval domain)
  {
    if (direction == 0) m_a.Domain = domain; else m_b.Domain = domain;
  }

  public override int Degree(int direction) { return direction == 0 ? m_a.Degree : m_b.Degree; }

  public override Point3d PointAt(double u, double v)
  {
    Point3d a = m_a.PointAt(u);
    Vector3d d = GeoMath.Sub(m_b.PointAt(v), m_b.PointAtStart);
    return a + d;
  }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    List<Point3d> pts = new List<Point3d>();
    Point3d b0 = m_b.PointAtStart;
    foreach (Point3d b in m_b.HeldPoints())
      foreach (Point3d a in m_a.HeldPoints())
        pts.Add(a + GeoMath.Sub(b, b0));
    return pts;
  }

  internal override bool TransformHeld(Transform xform)
  {
    Point3d b0 = m_b.PointAtStart;
    if (!m_a.Transform(xform)) return false;
    Transform back = Rhino.Geometry.Transform.Translation(GeoMath.Sub(b0, GeoMath.Apply(xform, b0)));
    return m_b.Transform(xform) && m_b.Transform(back);
  }

  internal override GeometryBase DuplicateCore()
  {
    return new SumSurface(m_a.DuplicateCurve(), m_b.DuplicateCurve());
  }
}
