// Plain stand-in of the host's API type Rhino.Geometry.Vector2d, written from the callers.
using System;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct Vector2d : IEquatable<Vector2d>
{
  private double m_x, m_y;

  public Vector2d(double x, double y) { m_x = x; m_y = y; }

  public double X { get => m_x; set => m_x = value; }
  public double Y { get => m_y; set => m_y = value; }

  public double Length => Math.Sqrt(m_x * m_x + m_y * m_y);

  public static Vector2d operator +(Vector2d a, Vector2d b) { return new Vector2d(a.m_x + b.m_x, a.m_y + b.m_y); }
  public static Vector2d operator -(Vector2d a, Vector2d b) { return new Vector2d(a.m_x - b.m_x, a.m_y - b.m_y); }
  public static Vector2d operator -(Vector2d a) { return new Vector2d(-a.m_x, -a.m_y); }
  public static Vector2d operator *(Vector2d a, double t) { return new Vector2d(a.m_x * t, a.m_y * t); }
  public static Vector2d operator *(double t, Vector2d a) { return new Vector2d(a.m_x * t, a.m_y * t); }
  public static bool operator ==(Vector2d a, Vector2d b) { return a.m_x == b.m_x && a.m_y == b.m_y; }
  public static bool operator !=(Vector2d a, Vector2d b) { return !(a == b); }

  public bool Equals(Vector2d other) { return this == other; }
  public override bool Equals(object obj) { return obj is Vector2d v && this == v; }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397); }

  public override string ToString()
  {
    var c = CultureInfo.InvariantCulture;
    return string.Format("{0},{1}", m_x.ToString(c), m_y.ToString(c));
  }
}
