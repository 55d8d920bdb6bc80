// Plain stand-in of the host's API type Rhino.Geometry.PointCloud, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Rhino.Geometry;

/// <summary>A list of points with optional colours and normals.</summary>
[Serializable]
public class PointCloud : GeometryBase, IEnumerable<PointCloudItem>
{
  internal List<Point3d> m_points = new List<Point3d>();
  internal List<Color> m_colors = new List<Color>();
  internal List<Vector3d> m_normals = new List<Vector3d>();

  public PointCloud() { }

  public PointCloud(IEnumerable<Point3d> points)
  {
    if (points != null) m_points.AddRange(points);
  }

  public PointCloud(PointCloud other)
  {
    m_points.AddRange(other.m_points);
    m_colors.AddRange(other.m_colors);
    m_normals.AddRange(other.m_normals);
  }

  internal void EnsureColors()
  {
    while (m_colors.Count < m_points.Count) m_colors.Add(Color.Black);
  }

  internal void EnsureNormals()
  {
    while (m_normals.Count < m_points.Count) m_normals.Add(new Vector3d(0, 0, 0));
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

  public void Add(Point3d point)
  {
    m_points.Add(point);
    if (m_colors.Count > 0) m_colors.Add(Color.Black);
    if (m_normals.Count > 0) m_normals.Add(new Vector3d(0, 0, 0));
  }

  public void Add(Point3d point, Color color)
  {
    EnsureColors();
    m_points.Add(point);
    m_colors.Add(color);
    if (m_normals.Count > 0) m_normals.Add(new Vector3d(0, 0, 0));
  }

  public void Add(Point3d point, Vector3d normal)
  {
    EnsureNormals();
    m_points.Add(point);
    m_normals.Add(normal);
    if (m_colors.Count > 0) m_colors.Add(Color.Black);
  }

  public void Add(Point3d point, Vector3d normal, Color color)
  {
    EnsureColors();
    EnsureNormals();
    m_points.Add(point);
    m_colors.Add(color);
    m_normals.Add(normal);
  }

  public void AddRange(IEnumerable<Point3d> points)
  {
    foreach (Point3d p in points) Add(p);
  }

  public void AddRange(IEnumerable<Point3d> points, IEnumerable<Color> colors)
  {
    IEnumerator<Color> c = colors.GetEnumerator();
    foreach (Point3d p in points) Add(p, c.MoveNext() ? c.Current : Color.Black);
  }

  public void Insert(int index, Point3d point)
  {
    m_points.Insert(index, point);
    if (m_colors.Count > 0) m_colors.Insert(index, Color.Black);
    if (m_normals.Count > 0) m_normals.Insert(index, new Vector3d(0, 0, 0));
  }

  public void RemoveAt(int index)
  {
    m_points.RemoveAt(index);
    if (m_colors.Count > index) m_colors.RemoveAt(index);
    if (m_normals.Count > index) m_normals.RemoveAt(index);
  }

  public void Clear()
  {
    m_points.Clear();
    m_colors.Clear();
    m_normals.Clear();
  }

  public Point3d PointAt(int index) { return m_points[index]; }
  public Point3d[] GetPoints() { return m_points.ToArray(); }

  /// <summary>Index of the point nearest to the test point, -1 when empty.</summary>
  public int ClosestPoint(Point3d testPoint)
  {
    int best = -1;
    double d = double.MaxValue;
    for (int i = 0; i < m_points.Count; i++)
    {
      double di = GeoMath.Dist(m_points[i], testPoint);
      if (di < d) { d = di; best = i; }
    }
    return best;
  }

  public IEnumerator<PointCloudItem> GetEnumerator()
  {
    for (int i = 0; i < m_points.Count; i++) yield return new PointCloudItem(this, i);
  }

  IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

  internal override IEnumerable<Point3d> HeldPoints() { return m_points; }

  internal override bool TransformHeld(Transform xform)
  {
    for (int i = 0; i < m_points.Count; i++) m_points[i] = GeoMath.Apply(xform, m_points[i]);
    for (int i = 0; i < m_normals.Count; i++) m_normals[i] = GeoMath.Unit(GeoMath.ApplyVector(xform, m_normals[i]));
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
