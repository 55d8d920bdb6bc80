// Plain stand-in of the host's API type Rhino.Geometry.Morphs.FlowSpaceMorph, written from the callers.
using System;
using Rhino.Geometry;

namespace Rhino.Geometry.Morphs;

/// <summary>
/// Carries space from along the first curve to along the second: a point's offset from its
/// closest point on curve 0, measured in that point's perpendicular frame, is laid out in the
/// frame at the same fraction of length on curve 1 (or the same length when not stretching).
/// </summary>
public class FlowSpaceMorph : SpaceMorph
{
  readonly Curve m_c0, m_c1;
  readonly bool m_prevent_stretching;

  public FlowSpaceMorph(Curve curve0, Curve curve1, bool reverseCurve0, bool reverseCurve1, bool preventStretching)
  {
    m_c0 = curve0.DuplicateCurve();
    m_c1 = curve1.DuplicateCurve();
    if (reverseCurve0) m_c0.Reverse();
    if (reverseCurve1) m_c1.Reverse();
    m_prevent_stretching = preventStretching;
  }

  public override Point3d MorphPoint(Point3d point)
  {
    double t0;
    if (!m_c0.ClosestPoint(point, out t0)) return point;
    double along = m_c0.GetLength(new Interval(m_c0.Domain.T0, t0));
    double t1;
    bool ok = m_prevent_stretching
      ? m_c1.LengthParameter(along, out t1)
      : m_c1.NormalizedLengthParameter(m_c0.GetLength() > 0.0 ? along / m_c0.GetLength() : 0.0, out t1);
    if (!ok) return point;
    Plane f0, f1;
    if (!m_c0.PerpendicularFrameAt(t0, out f0) || !m_c1.PerpendicularFrameAt(t1, out f1)) return point;
    Vector3d d = new Vector3d(point.X - f0.Origin.X, point.Y - f0.Origin.Y, point.Z - f0.Origin.Z);
    double x = d.X * f0.XAxis.X + d.Y * f0.XAxis.Y + d.Z * f0.XAxis.Z;
    double y = d.X * f0.YAxis.X + d.Y * f0.YAxis.Y + d.Z * f0.YAxis.Z;
    double z = d.X * f0.ZAxis.X + d.Y * f0.ZAxis.Y + d.Z * f0.ZAxis.Z;
    return f1.PointAt(x, y, z);
  }
}
