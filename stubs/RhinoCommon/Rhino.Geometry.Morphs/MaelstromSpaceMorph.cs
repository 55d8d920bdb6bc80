// Plain stand-in of the host's API type Rhino.Geometry.Morphs.MaelstromSpaceMorph, written from the callers.
using System;
using Rhino.Geometry;

namespace Rhino.Geometry.Morphs;

/// <summary>
/// Turns space about the plane's normal: by the full angle inside radius0, fading to nothing
/// at radius1.
/// </summary>
public class MaelstromSpaceMorph : SpaceMorph
{
  readonly Plane m_plane;
  readonly double m_r0, m_r1, m_angle;

  public MaelstromSpaceMorph(Plane plane, double radius0, double radius1, double angle)
  {
    m_plane = plane;
    m_r0 = radius0;
    m_r1 = radius1;
    m_angle = angle;
  }

  public override Point3d MorphPoint(Point3d point)
  {
    Vector3d d = new Vector3d(point.X - m_plane.Origin.X, point.Y - m_plane.Origin.Y, point.Z - m_plane.Origin.Z);
    double x = d.X * m_plane.XAxis.X + d.Y * m_plane.XAxis.Y + d.Z * m_plane.XAxis.Z;
    double y = d.X * m_plane.YAxis.X + d.Y * m_plane.YAxis.Y + d.Z * m_plane.YAxis.Z;
    double r = Math.Sqrt(x * x + y * y);
    double lo = Math.Min(m_r0, m_r1), hi = Math.Max(m_r0, m_r1);
    double f;
    if (r <= lo) f = 1.0;
    else if (r >= hi) f = 0.0;
    else f = (hi - r) / (hi - lo);
    if (m_r0 > m_r1) f = 1.0 - f;
    return MorphMath.Rotate(point, m_plane.Origin, m_plane.ZAxis, f * m_angle);
  }
}
