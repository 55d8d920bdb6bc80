// Plain stand-in of the host's API type Rhino.Geometry.Collections.NurbsCurvePointList, written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.Geometry.Collections;

/// <summary>The control points of a NurbsCurve (a view on the curve's own list).</summary>
public class NurbsCurvePointList : IEnumerable<ControlPoint>
{
  readonly List<ControlPoint> m_points;

  internal NurbsCurvePointList(List<ControlPoint> points)
  {
    m_points = points;
  }

  public int Count { get { return m_points.Count; } }

  public ControlPoint this[int index]
  {
    get { return m_points[index]; }
    set { m_points[index] = value; }
  }

  public bool SetPoint(int index, Point3d point, double weight)
  {
    if (index < 0 || index >= m_points.Count) return false;
    m_points[index] = new ControlPoint(point, weight);
    return true;
  }

  public bool SetPoint(int index, double x, double y, double z, double weight)
  {
    return SetPoint(index, new Point3d(x, y, z), weight);
  }

  public Polyline ControlPolygon()
  {
    List<Point3d> pts = new List<Point3d>();
    foreach (ControlPoint p in m_points) pts.Add(p.Location);
    return new Polyline(pts);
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
