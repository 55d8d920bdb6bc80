// Plain stand-in of the host's API type Rhino.Geometry.ControlPoint, written from the callers.
using System;

namespace Rhino.Geometry;

/// <summary>A control point: a location and its weight.</summary>
[Serializable]
public struct ControlPoint
{
  Point3d m_location;
  double m_weight;

  public ControlPoint(double x, double y, double z) : this(new Point3d(x, y, z), 1.0) { }
  public ControlPoint(double x, double y, double z, double weight) : this(new Point3d(x, y, z), weight) { }
  public ControlPoint(Point3d pt) : this(pt, 1.0) { }
  public ControlPoint(Point3d pt, double weight)
  {
    m_location = pt;
    m_weight = weight;
  }

  public Point3d Location
  {
    get { return m_location; }
    set { m_location = value; }
  }

  public double Weight
  {
    get { return m_weight; }
  }

  public double X { get { return m_location.X; } }
  public double Y { get { return m_location.Y; } }
  public double Z { get { return m_location.Z; } }
}
