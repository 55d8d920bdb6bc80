/*
 * Tracks one drag of a rectangle. The start point and box are fixed at construction, and each Drag
 * call moves a copy of the start box by the pointer's offset from the start point. Constraint can
 * lock movement to one axis, and a non-empty Region keeps the box inside it.
 */
using System;
using System.Drawing;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides support for translating shapes.
  /// Represents the current state of a drag & drop operation.
  /// Calculates the boundaries of the shape.
  /// </summary>
  public class GH_DragInfo
  {
    private GH_Constraint m_constraint;

    private Rectangle m_box_0;
    private Rectangle m_box_1;

    private Point m_pt_0;
    private Point m_pt_1;

    private Rectangle m_region = Rectangle.Empty;

    public GH_DragInfo(Point drag_point, Rectangle initial_shape)
    {
      m_pt_0 = drag_point;
      m_pt_1 = drag_point;

      m_box_0 = initial_shape;
      m_box_1 = initial_shape;
    }

    public Rectangle Region
    {
      get { return m_region; }
      set { m_region = value; }
    }
    public GH_Constraint Constraint
    {
      get { return m_constraint; }
      set { m_constraint = value; }
    }

    public Rectangle Box_Start
    {
      get { return m_box_0; }
    }
    public Rectangle Box_Drag
    {
      get { return m_box_1; }
    }

    public Point Point_Start
    {
      get { return m_pt_0; }
    }
    public Point Point_Drag
    {
      get { return m_pt_1; }
    }

    public void Drag(Point new_point)
    {
      m_pt_1 = new_point;

      int dx = m_pt_1.X - m_pt_0.X;
      int dy = m_pt_1.Y - m_pt_0.Y;

      // Horizontal keeps only x movement and Vertical keeps only y movement.
      if (m_constraint == GH_Constraint.Horizontal) dy = 0;
      if (m_constraint == GH_Constraint.Vertical) dx = 0;

      // The offset is applied to the start box each time rather than accumulated, so clamping
      // never drifts.
      m_box_1 = m_box_0;
      m_box_1.Offset(dx, dy);

      // For example, box (10,10,20,20) dragged by (5,-30) inside region (0,0,100,100) lands at
      // (15,0). Min is applied last, so a box larger than the region keeps its right and bottom
      // edges on the region's edges.
      if (m_region.IsEmpty == false)
      {
        m_box_1.X = Math.Max(m_box_1.X, m_region.X);
        m_box_1.Y = Math.Max(m_box_1.Y, m_region.Y);

        m_box_1.X = Math.Min(m_box_1.X, m_region.Right - m_box_1.Width);
        m_box_1.Y = Math.Min(m_box_1.Y, m_region.Bottom - m_box_1.Height);
      }
    }

  }
}
