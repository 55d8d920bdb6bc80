// Plain stand-in of the host's API type Rhino.Geometry.BoundingBox (world aligned box Min..Max), written from the callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry;

[Serializable]
public struct BoundingBox : IEquatable<BoundingBox>
{
  private Point3d m_min, m_max;

  public BoundingBox(Point3d min, Point3d max) { m_min = min; m_max = max; }

  public BoundingBox(IEnumerable<Point3d> points)
  {
    this = Empty;
    if (points == null) return;
    foreach (var p in points)
      Union(p);
  }

  public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
  public static BoundingBox Unset => new BoundingBox(Point3d.Unset, Point3d.Unset);

  public Point3d Min { get => m_min; set => m_min = value; }
  public Point3d Max { get => m_max; set => m_max = value; }

  public bool IsValid => m_min.X <= m_max.X && m_min.Y <= m_max.Y && m_min.Z <= m_max.Z && m_min.IsValid && m_max.IsValid;

  public Vector3d Diagonal => m_max - m_min;
  public Point3d Center => 0.5 * (m_max + m_min);

  /// <summary>Point at normalized parameters (0 at Min, 1 at Max) along each axis.</summary>
  public Point3d PointAt(double tx, double ty, double tz)
  {
    return new Point3d(
      (1.0 - tx) * m_min.X + tx * m_max.X,
      (1.0 - ty) * m_min.Y + ty * m_max.Y,
      (1.0 - tz) * m_min.Z + tz * m_max.Z);
  }

  public Point3d Corner(bool minX, bool minY, bool minZ)
  {
    return new Point3d(minX ? m_min.X : m_max.X, minY ? m_min.Y : m_max.Y, minZ ? m_min.Z : m_max.Z);
  }

  /// <summary>The eight corners: bottom (min Z) counter-clockwise from Min, then the top in the same order.</summary>
  public Point3d[] GetCorners()
  {
    if (!IsValid) return null;
    return new[]
    {
      new Point3d(m_min.X, m_min.Y, m_min.Z), new Point3d(m_max.X, m_min.Y, m_min.Z),
      new Point3d(m_max.X, m_max.Y, m_min.Z), new Point3d(m_min.X, m_max.Y, m_min.Z),
      new Point3d(m_min.X, m_min.Y, m_max.Z), new Point3d(m_max.X, m_min.Y, m_max.Z),
      new Point3d(m_max.X, m_max.Y, m_max.Z), new Point3d(m_min.X, m_max.Y, m_max.Z)
    };
  }

  /// <summary>Whether the point is inside or on the box.</summary>
  public bool Contains(Point3d point)
  {
    if (!point.IsValid || !IsValid) return false;
    return m_min.X <= point.X && point.X <= m_max.X && m_min.Y <= point.Y && point.Y <= m_max.Y && m_min.Z <= point.Z && point.Z <= m_max.Z;
  }

  public void Inflate(double amount) { Inflate(amount, amount, amount); }

  public void Inflate(double xAmount, double yAmount, double zAmount)
  {
    if (!IsValid) return;
    m_min = new Point3d(m_min.X - xAmount, m_min.Y - yAmount, m_min.Z - zAmount);
    m_max = new Point3d(m_max.X + xAmount, m_max.Y + yAmount, m_max.Z + zAmount);
  }

  /// <summary>Swaps inverted coordinates so that Min is below Max on every axis.</summary>
  public bool MakeValid()
  {
    if (!m_min.IsValid || !m_max.IsValid) return false;
    bool changed = false;
    for (int i = 0; i < 3; i++)
    {
      if (m_min[i] > m_max[i])
      {
        double t = m_min[i];
        m_min[i] = m_max[i];
        m_max[i] = t;
        changed = true;
      }
    }
    return changed;
  }

  /// <summary>The point of the box (inside or on it) nearest the test point.</summary>
  public Point3d ClosestPoint(Point3d point)
  {
    return new Point3d(
      Math.Max(m_min.X, Math.Min(m_max.X, point.X)),
      Math.Max(m_min.Y, Math.Min(m_max.Y, point.Y)),
      Math.Max(m_min.Z, Math.Min(m_max.Z, point.Z)));
  }

  public Point3d FurthestPoint(Point3d point)
  {
    return new Point3d(
      (point.X - m_min.X >= m_max.X - point.X) ? m_min.X : m_max.X,
      (point.Y - m_min.Y >= m_max.Y - point.Y) ? m_min.Y : m_max.Y,
      (point.Z - m_min.Z >= m_max.Z - point.Z) ? m_min.Z : m_max.Z);
  }

  public void Union(BoundingBox other)
  {
    this = UnionOf(this, other);
  }

  public void Union(Point3d point)
  {
    this = UnionOf(this, point);
  }

  private static BoundingBox UnionOf(BoundingBox a, BoundingBox b)
  {
    if (!a.IsValid) return b.IsValid ? b : a;
    if (!b.IsValid) return a;
    return new BoundingBox(
      new Point3d(Math.Min(a.m_min.X, b.m_min.X), Math.Min(a.m_min.Y, b.m_min.Y), Math.Min(a.m_min.Z, b.m_min.Z)),
      new Point3d(Math.Max(a.m_max.X, b.m_max.X), Math.Max(a.m_max.Y, b.m_max.Y), Math.Max(a.m_max.Z, b.m_max.Z)));
  }

  private static BoundingBox UnionOf(BoundingBox box, Point3d point)
  {
    if (!point.IsValid) return box;
    return UnionOf(box, new BoundingBox(point, point));
  }

  public bool Equals(BoundingBox other) { return m_min == other.m_min && m_max == other.m_max; }
  public override bool Equals(object obj) { return obj is BoundingBox b && Equals(b); }
  public override int GetHashCode() { return m_min.GetHashCode() ^ (m_max.GetHashCode() * 397); }

  public override string ToString()
  {
    return string.Format(CultureInfo.InvariantCulture, "{0} - {1}", m_min, m_max);
  }
}
