/*
 * Holds display state for one data tree branch: its path, a label text, and four Bezier points
 * with their bounding rectangle.
 */
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Graphs;

namespace Grasshopper.GUI
{
  public class GH_DataTreeBranchGraphic
  {
    GH_Path m_path;
    /// <summary>
    /// Fixed at four points, the count a single cubic Bezier segment needs.
    /// </summary>
    PointF[] m_bezierPoints = new PointF[4];
    RectangleF m_bezierBounds = new RectangleF();
    string m_text;

    public GH_DataTreeBranchGraphic()
    {
    }

    public void RenderFullBranch(Graphics graphics, Color colour)
    {
    }

    public void RenderPartialBranch(Graphics graphics, Color colour)
    {
    }
  }
}
