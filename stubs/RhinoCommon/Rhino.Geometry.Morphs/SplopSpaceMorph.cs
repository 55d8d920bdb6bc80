// Plain stand-in of the host's API type Rhino.Geometry.Morphs.SplopSpaceMorph, written from the callers.
using System;
using Rhino.Geometry;

namespace Rhino.Geometry.Morphs;

/// <summary>
/// Moves space from the plane onto the surface: the point's plane coordinates, turned by the
/// angle and scaled, step across the surface from the given parameter (by the surface's own
/// rate of change there) and its height is laid along the surface normal.
/// </summary>
public class SplopSpaceMorph : SpaceMorph
{
  readonly Plane m_plane;
  readonly Surface m_surface;
  readonly Point2d m_param;
  readonly double m_scale, m_angle;

  public SplopSpaceMorph(Plane plane, Surface surface, Point2d surfaceParam, double scale, double angle)
  {
    m_plane = plane;
    m_surface = surface;
    m_param = surfaceParam;
    m_scale = scale;
    m_angle = angle;
  }

  public override Point3d MorphPoint(Point3d point)
  {
    if (m_surface == null) return point;
    Vector3d d = new Vector3d(point.X - m_plane.Origin.X, point.Y - m_plane.Origin.Y, point.Z - m_plane.Origin.Z);
    double x = d.X * m_plane.XAxis.X + d.Y * m_plane.XAxis.Y + d.Z * m_plane.XAxis.Z;
    double y = d.X * m_plane.YAxis.X + d.Y * m_plane.YAxis.Y + d.Z * m_plane.YAxis.Z;
    double z = d.X * m_plane.ZAxis.X + d.Y * m_plane.ZAxis.Y + d.Z * m_plane.ZAxis.Z;
    double c = Math.Cos(m_angle), s = Math.Sin(m_angle);
    double xr = (x * c - y * s) * m_scale, yr = (x * s + y * c) * m_scale, zr = z * m_scale;
    Vector3d su, sv;
    m_surface.Partials(m_param.X, m_param.Y, out su, out sv);
    double lu = su.Length, lv = sv.Length;
    if (lu <= 0.0 || lv <= 0.0) return point;
    Interval du = m_surface.Domain(0), dv = m_surface.Domain(1);
    double u = Math.Max(du.Min, Math.Min(du.Max, m_param.X + xr / lu));
    double v = Math.Max(dv.Min, Math.Min(dv.Max, m_param.Y + yr / lv));
    Point3d p = m_surface.PointAt(u, v);
    Vector3d n = m_surface.NormalAt(u, v);
    return new Point3d(p.X + n.X * zr, p.Y + n.Y * zr, p.Z + n.Z * zr);
  }
}
