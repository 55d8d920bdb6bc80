// Plain stand-in of the host's API type Rhino.Geometry.Torus (a base plane, major and minor radius), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Torus
{
  private Plane m_plane;
  private double m_major;
  private double m_minor;

  private bool IsValid => m_plane.IsValid && m_major > 0.0 && m_minor > 0.0 && RhinoMath.IsValidDouble(m_major) && RhinoMath.IsValidDouble(m_minor);

  /// <summary>The tube section (a circle around the major circle) revolved around the plane's Z axis.</summary>
  public RevSurface ToRevSurface()
  {
    if (!IsValid) return null;
    var sectionPlane = new Plane(m_plane.PointAt(m_major, 0.0), m_plane.XAxis, m_plane.ZAxis);
    var section = new ArcCurve(new Circle(sectionPlane, m_minor));
    var axis = new Line(m_plane.Origin, m_plane.Origin + m_plane.ZAxis);
    return RevSurface.Create(section, axis, 0.0, 2.0 * Math.PI);
  }
}
