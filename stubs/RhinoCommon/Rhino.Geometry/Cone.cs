// Plain stand-in of the host's API type Rhino.Geometry.Cone (apex at the plane origin, base along the plane's Z axis), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Cone
{
  private Plane m_plane;
  private double m_height;
  private double m_radius;

  public Cone(Plane plane, double height, double radius)
  {
    m_plane = plane;
    m_height = height;
    m_radius = radius;
  }

  public Plane Plane { get => m_plane; }

  private bool IsValid => m_plane.IsValid && RhinoMath.IsValidDouble(m_height) && RhinoMath.IsValidDouble(m_radius) && m_height != 0.0 && m_radius != 0.0;

  /// <summary>The side as the line from the apex to the base rim revolved around the axis.</summary>
  public RevSurface ToRevSurface()
  {
    if (!IsValid) return null;
    var apex = m_plane.Origin;
    var rim = m_plane.PointAt(m_radius, 0.0, m_height);
    var axis = new Line(apex, m_plane.PointAt(0.0, 0.0, m_height));
    return RevSurface.Create(new Line(apex, rim), axis, 0.0, 2.0 * Math.PI);
  }
}
