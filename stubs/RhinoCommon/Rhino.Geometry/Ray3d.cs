// Plain stand-in of the host's API type Rhino.Geometry.Ray3d (a position and a direction), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Ray3d : IEquatable<Ray3d>
{
  private Point3d m_p;
  private Vector3d m_v;

  public Ray3d(Point3d position, Vector3d direction)
  {
    m_p = position;
    m_v = direction;
  }

  public Point3d Position => m_p;
  public Vector3d Direction => m_v;

  public Point3d PointAt(double t) { return m_p + t * m_v; }

  public bool Equals(Ray3d other) { return m_p == other.m_p && m_v == other.m_v; }
  public override bool Equals(object obj) { return obj is Ray3d r && Equals(r); }
  public override int GetHashCode() { return m_p.GetHashCode() ^ (m_v.GetHashCode() * 397); }
}
