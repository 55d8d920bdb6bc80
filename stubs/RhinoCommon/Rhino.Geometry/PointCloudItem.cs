// Plain stand-in of the host's API type Rhino.Geometry.PointCloudItem, written from the callers.
using System;
using System.Drawing;

namespace Rhino.Geometry;

/// <summary>One point of a point cloud (a view on the cloud's lists).</summary>
public class PointCloudItem
{
  readonly PointCloud m_cloud;
  readonly int m_index;

  internal PointCloudItem(PointCloud cloud, int index)
  {
    m_cloud = cloud;
    m_index = index;
  }

  public int Index { get { return m_index; } }

  public Point3d Location
  {
    get { return m_cloud.m_points[m_index]; }
    set { m_cloud.m_points[m_index] = value; }
  }

  public double X { get { return Location.X; } }
  public double Y { get { return Location.Y; } }
  public double Z { get { return Location.Z; } }

  public Color Color
  {
    get { return m_cloud.m_colors.Count > m_index ? m_cloud.m_colors[m_index] : Color.Empty; }
    set { m_cloud.EnsureColors(); m_cloud.m_colors[m_index] = value; }
  }

  public Vector3d Normal
  {
    get { return m_cloud.m_normals.Count > m_index ? m_cloud.m_normals[m_index] : new Vector3d(0, 0, 0); }
    set { m_cloud.EnsureNormals(); m_cloud.m_normals[m_index] = value; }
  }
}
