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
    /// <summary>The colours only tint the sprites, which are not drawn here.</summary>
    public void SetPoints(IEnumerable<Point3d> points, IEnumerable<Color> colors) { SetPoints(points); }
  }
}
