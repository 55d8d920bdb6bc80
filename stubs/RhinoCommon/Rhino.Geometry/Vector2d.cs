// Plain stand-in of the host's API type Rhino.Geometry.Vector2d, written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Vector2d : IEquatable<Vector2d>
{
  private double m_x, m_y;

  public Vector2d(double x, double y) { m_x = x; m_y = y; }

  /// <summary>
  /// Read-only here; RhinoCommon's Vector2d also lets X and Y be set.
  /// </summary>
  public double X { get => m_x; }
  public double Y { get => m_y; }

  public bool Equals(Vector2d other) { return m_x == other.m_x && m_y == other.m_y; }
  public override bool Equals(object obj) { return obj is Vector2d v && Equals(v); }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397); }

  public override string ToString()
  {
    var c = CultureInfo.InvariantCulture;
    return string.Format("{0},{1}", m_x.ToString(c), m_y.ToString(c));
  }
}
