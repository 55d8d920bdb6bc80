// Plain stand-in of the host's API type Rhino.Geometry.Extrusion, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A profile curve swept along a straight path: u along the profile, v along the path.</summary>
[Serializable]
public class Extrusion : Surface
{
  Curve m_profile;
  Vector3d m_path;
  bool m_cap;

  Extrusion(Curve profile, Vector3d path, bool cap)
  {
    m_profile = profile;
    m_path = path;
    m_cap = cap;
  }

  public override bool IsValid { get { return m_profile.IsValid && GeoMath.Len(m_path) > 0.0; } }
  public override Interval Domain(int direction) { return direction == 0 ? m_profile.Domain : new Interval(0.0, GeoMath.Len(m_path)); }

  internal override void SetDomainCore(int direction, Interval domain)
  {
    if (direction == 0) m_profile.Domain = domain;
  }

  public override Point3d PointAt(double u, double v)
  {
    double s = v / GeoMath.Len(m_path);
    return m_profile.PointAt(u) + new Vector3d(m_path.X * s, m_path.Y * s, m_path.Z * s);
  }

  /// <summary>The side surface as a Brep (caps need planar trimming, which the host's kernel does).</summary>
  public Brep ToBrep()
  {
    return Brep.CreateFromSurface(this);
  }

  internal override IEnumerable<Point3d> HeldPoints()
  {
    foreach (Point3d p in m_profile.HeldPoints())
    {
      yield return p;
      yield return p + m_path;
    }
  }

  internal override bool TransformHeld(Transform xform)
  {
    Point3d s = m_profile.PointAtStart;
    Point3d e = GeoMath.Apply(xform, s + m_path);
    if (!m_profile.Transform(xform)) return false;
    m_path = GeoMath.Sub(e, m_profile.PointAtStart);
    return true;
  }

  internal override GeometryBase DuplicateCore()
  {
    return new Extrusion(m_profile.DuplicateCurve(), m_path, m_cap);
  }
}
