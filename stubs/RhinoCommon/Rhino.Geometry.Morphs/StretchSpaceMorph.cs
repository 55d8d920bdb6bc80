// Plain stand-in of the host's API type Rhino.Geometry.Morphs.StretchSpaceMorph, written from the callers.
using System;
using Rhino.Geometry;

namespace Rhino.Geometry.Morphs;

/// <summary>Scales space along the axis so that the axis start-end becomes the given length.</summary>
public class StretchSpaceMorph : SpaceMorph
{
  readonly Point3d m_start, m_end;
  readonly double m_length;

  public StretchSpaceMorph(Point3d start, Point3d end, double length)
  {
    m_start = start;
    m_end = end;
    m_length = length;
  }

  public override Point3d MorphPoint(Point3d point)
  {
    double l = m_start.DistanceTo(m_end);
    if (l <= 0.0) return point;
    double t = MorphMath.AxisParameter(m_start, m_end, point);
    double shift = t * (m_length - l) / l;
    return new Point3d(point.X + (m_end.X - m_start.X) * shift, point.Y + (m_end.Y - m_start.Y) * shift, point.Z + (m_end.Z - m_start.Z) * shift);
  }
}
