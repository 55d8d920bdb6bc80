// Plain stand-in of the host's API (RhinoCommon), written from its callers: the places at which sprites are drawn.
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.Display
{
  public class DisplayBitmapDrawList
  {
    Point3d[] m_points = new Point3d[0];
    public int MaximumCachedSortLists { get; set; }
    internal int Count { get { return m_points.Length; } }
    public void SetPoints(IEnumerable<Point3d> points) { m_points = new List<Point3d>(points).ToArray(); }
    public void SetPoints(IEnumerable<Point3d> points, Color blendColor) { SetPoints(points); }
    Color[] m_colors = new Color[0];
    public void SetPoints(IEnumerable<Point3d> points, IEnumerable<Color> colors) { SetPoints(points); m_colors = new List<Color>(colors).ToArray(); }
  }
}
