// Plain stand-in of the host's API type Rhino.Geometry.Cylinder (a base circle and a height), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Cylinder
{
  private Circle m_base;
  private double m_height;

  /// <summary>Cylinder on the base circle, extruded along its normal by the height (negative goes against it).</summary>
  public Cylinder(Circle baseCircle, double height)
  {
    m_base = baseCircle;
    m_height = height;
  }

  private bool IsValid => m_base.IsValid && RhinoMath.IsValidDouble(m_height) && m_height != 0.0;

  /// <summary>The side as a line parallel to the axis revolved around it.</summary>
  public RevSurface ToRevSurface()
  {
    if (!IsValid) return null;
    var plane = m_base.Plane;
    var p0 = plane.PointAt(m_base.Radius, 0.0, 0.0);
    var p1 = plane.PointAt(m_base.Radius, 0.0, m_height);
    var axis = new Line(plane.Origin, plane.PointAt(0.0, 0.0, m_height));
    return RevSurface.Create(new Line(p0, p1), axis, 0.0, 2.0 * Math.PI);
  }

  /// <summary>The side surface as a Brep; capping the ends needs the kernel and fails here (null).</summary>
  public Brep ToBrep(bool capBottom, bool capTop)
  {
    if (capBottom || capTop) return null;
    var rev = ToRevSurface();
    return rev == null ? null : Brep.CreateFromSurface(rev);
  }
}
