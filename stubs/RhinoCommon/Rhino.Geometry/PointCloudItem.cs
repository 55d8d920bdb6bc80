// Plain stand-in of the host's API type Rhino.Geometry.PointCloudItem, written from the callers.
using System;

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

  public Point3d Location
  {
    get { return m_cloud.m_points[m_index]; }
  }
}
