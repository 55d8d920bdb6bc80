// Plain stand-in of the host's API type Rhino.Geometry.Morphs.TaperSpaceMorph, written from the callers.
using System;
using Rhino.Geometry;

namespace Rhino.Geometry.Morphs;

/// <summary>
/// Scales space across the axis from 1 at its start to endRadius / startRadius at its end
/// (one direction only when flat; beyond the ends too when infinite).
/// </summary>
public class TaperSpaceMorph : SpaceMorph
{
  readonly Point3d m_start, m_end;
  readonly double m_r0, m_r1;
  readonly bool m_flat, m_infinite;

  public TaperSpaceMorph(Point3d start, Point3d end, double startRadius, double endRadius, bool bFlat, bool infiniteTaper)
  {
    m_start = start;
    m_end = end;
    m_r0 = startRadius;
    m_r1 = endRadius;
    m_flat = bFlat;
    m_infinite = infiniteTaper;
  }

  public override Point3d MorphPoint(Point3d point)
  {
    if (m_r0 == 0.0 || m_start.DistanceTo(m_end) <= 0.0) return point;
    double t = MorphMath.AxisParameter(m_start, m_end, point);
    if (!m_infinite) t = Math.Max(0.0, Math.Min(1.0, t));
    double f = (m_r0 + t * (m_r1 - m_r0)) / m_r0;
    Plane p = MorphMath.AxisPlane(m_start, m_end);
    Vector3d d = new Vector3d(point.X - m_start.X, point.Y - m_start.Y, point.Z - m_start.Z);
    double x = d.X * p.XAxis.X + d.Y * p.XAxis.Y + d.Z * p.XAxis.Z;
    double y = d.X * p.YAxis.X + d.Y * p.YAxis.Y + d.Z * p.YAxis.Z;
    double z = d.X * p.ZAxis.X + d.Y * p.ZAxis.Y + d.Z * p.ZAxis.Z;
    return p.PointAt(x * f, m_flat ? y : y * f, z);
  }
}
