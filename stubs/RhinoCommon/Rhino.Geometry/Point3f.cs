// Plain stand-in of the host's API type Rhino.Geometry.Point3f (single precision point), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Point3f : IEquatable<Point3f>
{
  private float m_x, m_y, m_z;

  public Point3f(float x, float y, float z) { m_x = x; m_y = y; m_z = z; }


  /// <summary>
  /// Only Z can be set here; RhinoCommon lets X, Y and Z be set.
  /// </summary>
  public float X { get => m_x; }
  public float Y { get => m_y; }
  public float Z { get => m_z; set => m_z = value; }

  public bool Equals(Point3f other) { return m_x == other.m_x && m_y == other.m_y && m_z == other.m_z; }
  public override bool Equals(object obj) { return obj is Point3f p && Equals(p); }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919); }
  public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", m_x, m_y, m_z); }
}
