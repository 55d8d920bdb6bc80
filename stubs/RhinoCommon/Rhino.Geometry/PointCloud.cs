// Plain stand-in of the host's API type Rhino.Geometry.PointCloud, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Rhino.Geometry;

/// <summary>A list of points with optional colours.</summary>
[Serializable]
public class PointCloud : GeometryBase, IEnumerable<PointCloudItem>
{
  internal List<Point3d> m_points = new List<Point3d>();
  internal List<Color> m_colors = new List<Color>();

  public PointCloud() { }

  public PointCloud(IEnumerable<Point3d> points)
  {
    if (points != null) m_points.AddRange(points);
  }

  public PointCloud(PointCloud other)
  {
    m_points.AddRange(other.m_points);
    m_colors.AddRange(other.m_colors);
  }

  internal void EnsureColors()
  {
    while (m_colors.Count < m_points.Count) m_colors.Add(Color.Black);
  }

  public int Count { get { return m_points.Count; } }
  public PointCloudItem this[int index]
  {
    get
    {
      if (index < 0 || index >= m_points.Count) throw new IndexOutOfRangeException();
      return new PointCloudItem(this, index);
    }
  }

  public void Add(Point3d point, Color color)
  {
    EnsureColors();
    m_points.Add(point);
    m_colors.Add(color);
  }

  public Point3d[] GetPoints() { return m_points.ToArray(); }

  public IEnumerator<PointCloudItem> GetEnumerator()
  {
    for (int i = 0; i < m_points.Count; i++) yield return new PointCloudItem(this, i);
  }

  IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

  internal override IEnumerable<Point3d> HeldPoints() { return m_points; }

  internal override bool TransformHeld(Transform xform)
  {
    for (int i = 0; i < m_points.Count; i++) m_points[i] = GeoMath.Apply(xform, m_points[i]);
    return true;
  }

  internal override bool CanMorph { get { return true; } }

  internal override bool MorphHeld(SpaceMorph morph)
  {
    for (int i = 0; i < m_points.Count; i++) m_points[i] = morph.MorphPoint(m_points[i]);
    return true;
  }

  internal override GeometryBase DuplicateCore() { return new PointCloud(this); }
}
