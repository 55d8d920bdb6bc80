// Plain stand-in of the host's API type Rhino.Geometry.Vector2f, written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Vector2f : IEquatable<Vector2f>
{
  private float m_x, m_y;

  public Vector2f(float x, float y) { m_x = x; m_y = y; }

  public float X { get => m_x; set => m_x = value; }
  public float Y { get => m_y; set => m_y = value; }

  public static bool operator ==(Vector2f a, Vector2f b) { return a.m_x == b.m_x && a.m_y == b.m_y; }
  public static bool operator !=(Vector2f a, Vector2f b) { return !(a == b); }

  public bool Equals(Vector2f other) { return this == other; }
  public override bool Equals(object obj) { return obj is Vector2f v && this == v; }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397); }
  public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1}", m_x, m_y); }
}
