// Plain stand-in of the host's API type Rhino.Geometry.Vector3f (single precision vector), written from the callers.
using System;

namespace Rhino.Geometry;

[Serializable]
public struct Vector3f : IEquatable<Vector3f>
{
  private float m_x, m_y, m_z;

  public Vector3f(float x, float y, float z) { m_x = x; m_y = y; m_z = z; }

  public static Vector3f Unset => new Vector3f((float)RhinoMath.UnsetValue, (float)RhinoMath.UnsetValue, (float)RhinoMath.UnsetValue);

  /// <summary>
  /// X, Y and Z are read-only in this stub, unlike RhinoCommon, where each has a setter.
  /// </summary>
  public float X { get => m_x; }
  public float Y { get => m_y; }
  public float Z { get => m_z; }

  public double Length => Math.Sqrt((double)m_x * m_x + (double)m_y * m_y + (double)m_z * m_z);

  public static float operator *(Vector3f a, Vector3f b) { return a.m_x * b.m_x + a.m_y * b.m_y + a.m_z * b.m_z; }
  public static Vector3f operator *(Vector3f a, float t) { return new Vector3f(a.m_x * t, a.m_y * t, a.m_z * t); }
  public static bool operator ==(Vector3f a, Vector3f b) { return a.m_x == b.m_x && a.m_y == b.m_y && a.m_z == b.m_z; }
  public static bool operator !=(Vector3f a, Vector3f b) { return !(a == b); }

  public bool Equals(Vector3f other) { return this == other; }
  public override bool Equals(object obj) { return obj is Vector3f v && this == v; }
  public override int GetHashCode() { return m_x.GetHashCode() ^ (m_y.GetHashCode() * 397) ^ (m_z.GetHashCode() * 7919); }
  public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", m_x, m_y, m_z); }
}
