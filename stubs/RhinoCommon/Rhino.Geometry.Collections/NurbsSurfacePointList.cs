// Plain stand-in of the host's API type Rhino.Geometry.Collections.NurbsSurfacePointList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The control point grid of a NurbsSurface (a view on the surface's own list).</summary>
public class NurbsSurfacePointList : IEnumerable<ControlPoint>
{
  readonly List<ControlPoint> m_points;
  readonly int m_count_u, m_count_v;

  readonly NurbsSurface m_owner;

  internal NurbsSurfacePointList(NurbsSurface owner, List<ControlPoint> points, int countU, int countV)
  {
    m_owner = owner;
    m_points = points;
    m_count_u = countU;
    m_count_v = countV;
  }

  public int CountU { get { return m_count_u; } }
  public int CountV { get { return m_count_v; } }

  public ControlPoint GetControlPoint(int u, int v)
  {
    return m_points[u * m_count_v + v];
  }

  public bool SetControlPoint(int u, int v, ControlPoint cp)
  {
    if (u < 0 || v < 0 || u >= m_count_u || v >= m_count_v) return false;
    m_points[u * m_count_v + v] = cp;
    return true;
  }

  /// <summary>The Greville parameters (knot averages) of control point (u, v).</summary>
  public Point2d GetGrevillePoint(int u, int v)
  {
    return new Point2d(m_owner.Greville(0, u), m_owner.Greville(1, v));
  }

  public IEnumerator<ControlPoint> GetEnumerator()
  {
    return m_points.GetEnumerator();
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
