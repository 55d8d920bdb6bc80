/*
 * Tests whether a 2D point lies inside a closed polygon by counting how many edges an upward
 * vertical ray from the point crosses. The constructor copies the vertices and caches their
 * bounding box, which Contains uses to reject far points before the crossing count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel.Geometry
{
  public class Region2
  {
    #region members
    private List<Node2> m_nodes = new List<Node2>();
    private double x0, x1, y0, y1;
    #endregion

    #region constructors
    public Region2(IEnumerable<Node2> nodes)
    {
      m_nodes.AddRange(nodes);
      // Starting from opposite extremes lets the first vertex set all four bounds; with no
      // vertices the box stays inverted and Contains rejects every point.
      x0 = double.MaxValue; x1 = double.MinValue;
      y0 = double.MaxValue; y1 = double.MinValue;
      for (int i = 0; i < m_nodes.Count; i++)
      {
        x0 = Math.Min(x0, m_nodes[i].x);
        x1 = Math.Max(x1, m_nodes[i].x);
        y0 = Math.Min(y0, m_nodes[i].y);
        y1 = Math.Max(y1, m_nodes[i].y);
      }
    }
    #endregion

    #region containment
    public bool Contains(Node2 node)
    {
      if (node.x < x0) { return false; }
      if (node.x > x1) { return false; }
      if (node.y < y0) { return false; }
      if (node.y > y1) { return false; }
      Line2 ray = new Line2(node, new Node2(node.x, node.y + 10.0));
      int intersections = 0;
      for (int i = 0; i < m_nodes.Count; i++)
      {
        // The modulo wraps the last vertex back to the first, closing the polygon.
        Line2 A = new Line2(m_nodes[i], m_nodes[(i + 1) % m_nodes.Count]);
        double A_param = 0.0, A_ray_param = 0.0;
        if(Line2.Intersect(ray,A,ref A_ray_param,ref A_param)==LineX.Point)
        {
          if (A_ray_param < 0.0) { continue; }
          if (A_param < 0.0) { continue; }
          // The half-open range [0,1) counts a crossing at a shared vertex once, not twice; an odd
          // total means inside.
          if (A_param >= 1.0) { continue; }
          intersections = intersections + 1;
        }
      }
      return (intersections % 2) == 1;
    }
    #endregion
  }
}
