// Plain stand-in of the host's API type Rhino.Geometry.Ellipse (a plane and two radii), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Ellipse
{
  private Plane m_plane;
  private double m_radius1;
  private double m_radius2;

  public Ellipse(Plane plane, double radius1, double radius2)
  {
    m_plane = plane;
    m_radius1 = radius1;
    m_radius2 = radius2;
  }

  private bool IsValid => m_plane.IsValid && RhinoMath.IsValidDouble(m_radius1) && RhinoMath.IsValidDouble(m_radius2) && m_radius1 > 0.0 && m_radius2 > 0.0;

  /// <summary>The unit circle's NURBS form scaled along the plane's axes by the two radii.</summary>
  public NurbsCurve ToNurbsCurve()
  {
    if (!IsValid) return null;
    var crv = NurbsCurve.CreateFromCircle(new Circle(m_plane, 1.0));
    if (crv == null) return null;
    crv.Transform(Transform.Scale(m_plane, m_radius1, m_radius2, 1.0));
    return crv;
  }
}
