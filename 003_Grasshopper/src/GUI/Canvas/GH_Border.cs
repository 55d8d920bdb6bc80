/*
 * Cuts a rectangle into thin hit regions at its corners and along its sides, each tagged with a
 * GH_BorderTopology that also picks the matching resize cursor. GH_ResizeBorder turns one such
 * region into a drag-resize solver. Setup stores the starting shape, pivot, cursor and size
 * limits, and fixes an anchor on the opposite side. Solve is then called with each new cursor
 * position and returns the shape and pivot scaled about that anchor, so Setup has to run first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas
{
  public class GH_Border
  {
    private RectangleF m_area;
    private readonly GH_BorderTopology m_topo;

    public GH_Border(RectangleF rectangle, GH_BorderTopology topology)
    {
      m_area = rectangle;
      m_topo = topology;
    }

    public RectangleF Region
    {
      get { return m_area; }
    }

    public GH_BorderTopology Topology
    {
      get { return m_topo; }
    }

    public bool Contains(PointF pt)
    {
      return m_area.Contains(pt);
    }

    /// <summary>
    /// Opposite corners share a diagonal cursor, so TopLeft and BottomRight both get NWSE; All gets
    /// the four-way cursor and any topology not listed falls back to the default arrow.
    /// </summary>
    public Cursor Size_Cursor
    {
      get
      {
        switch (m_topo)
        {
          case GH_BorderTopology.Top:
          case GH_BorderTopology.Bottom:
            return Cursors.SizeNS;

          case GH_BorderTopology.Left:
          case GH_BorderTopology.Right:
            return Cursors.SizeWE;

          case GH_BorderTopology.TopLeft:
          case GH_BorderTopology.BottomRight:
            return Cursors.SizeNWSE;

          case GH_BorderTopology.TopRight:
          case GH_BorderTopology.BottomLeft:
            return Cursors.SizeNESW;

          case GH_BorderTopology.All:
            return Cursors.SizeAll;

          default:
            return Cursors.Default;
        }
      }
    }

    public static List<GH_Border> CreateBorders(RectangleF box, int borderSize)
    {
      return CreateBorders(box, borderSize, borderSize, borderSize, borderSize);
    }

    public static List<GH_Border> CreateBorders(RectangleF box, int borderWidth, int borderHeight)
    {
      return CreateBorders(box, borderWidth, borderWidth, borderHeight, borderHeight);
    }

    public static List<GH_Border> CreateBorders(RectangleF box, Padding padding)
    {
      return CreateBorders(box, padding.Left, padding.Right, padding.Top, padding.Bottom);
    }

    /// <summary>
    /// Corner regions sit flush with the box corners and edge regions fill the gaps between them,
    /// so no regions overlap when the borders fit. For a box at (0,0) sized 100×50 with every
    /// border 5, TopRight is (95,0,5,5), Top is (5,0,90,5) and Left is (0,5,5,40).
    /// </summary>
    public static List<GH_Border> CreateBorders(RectangleF box, int borderLeft, int borderRight, int borderTop, int borderBottom)
    {
      var rc = new List<GH_Border>();
      int horSize = borderLeft + borderRight;
      int verSize = borderTop + borderBottom;

      #region Corners
      // A corner is made only when both of its sides are thicker than zero; a zero or negative
      // thickness drops that side's edge and both of its corners.
      if ((borderRight > 0) && (borderTop > 0)) rc.Add(new GH_Border(new RectangleF(box.Right - borderRight, box.Top, borderRight, borderTop), GH_BorderTopology.TopRight));
      if ((borderLeft > 0) && (borderTop > 0)) rc.Add(new GH_Border(new RectangleF(box.Left, box.Top, borderLeft, borderTop), GH_BorderTopology.TopLeft));
      if ((borderLeft > 0) && (borderBottom > 0)) rc.Add(new GH_Border(new RectangleF(box.Left, box.Bottom - borderBottom, borderLeft, borderBottom), GH_BorderTopology.BottomLeft));
      if ((borderRight > 0) && (borderBottom > 0)) rc.Add(new GH_Border(new RectangleF(box.Right - borderRight, box.Bottom - borderBottom, borderRight, borderBottom), GH_BorderTopology.BottomRight));
      #endregion

      #region Edges
      // Edge lengths subtract both neighbouring borders, so borders wider than the box give an
      // edge with negative size.
      if (borderTop > 0) rc.Add(new GH_Border(new RectangleF(box.Left + borderLeft, box.Top, box.Width - horSize, borderTop), GH_BorderTopology.Top));
      if (borderLeft > 0) rc.Add(new GH_Border(new RectangleF(box.Left, box.Top + borderTop, borderLeft, box.Height - verSize), GH_BorderTopology.Left));
      if (borderBottom > 0) rc.Add(new GH_Border(new RectangleF(box.Left + borderLeft, box.Bottom - borderBottom, box.Width - horSize, borderBottom), GH_BorderTopology.Bottom));
      if (borderRight > 0) rc.Add(new GH_Border(new RectangleF(box.Right - borderRight, box.Top + borderTop, borderRight, box.Height - verSize), GH_BorderTopology.Right));
      #endregion

      return rc;
    }
  }

  public class GH_ResizeBorder : GH_Border
  {
    private RectangleF m_initial_shape;
    private PointF m_initial_pivot;
    private PointF m_initial_cursor;
    /// <summary>
    /// Fixed point that the shape and pivot are scaled about, on the side opposite the grabbed
    /// border.
    /// </summary>
    private PointF m_size_anchor;
    private SizeF m_limit_min;
    private SizeF m_limit_max;

    public GH_ResizeBorder(RectangleF region, GH_BorderTopology topology) : base(region, topology)
    {
      m_initial_shape = RectangleF.Empty;
      m_initial_pivot = PointF.Empty;
      m_initial_cursor = PointF.Empty;
      m_size_anchor = PointF.Empty;

      m_limit_min = SizeF.Empty;
      m_limit_max = new SizeF(float.MaxValue, float.MaxValue);
    }
    public GH_ResizeBorder(GH_Border borders) : base(borders.Region, borders.Topology)
    {
      m_initial_shape = RectangleF.Empty;
      m_initial_pivot = PointF.Empty;
      m_initial_cursor = PointF.Empty;
      m_size_anchor = PointF.Empty;

      m_limit_min = SizeF.Empty;
      m_limit_max = new SizeF(float.MaxValue, float.MaxValue);
    }

    /// <summary>
    /// Setup overwrites this value, so a custom anchor only affects Solve if it is assigned after
    /// Setup.
    /// </summary>
    public PointF Anchor
    {
      get { return m_size_anchor; }
      set { m_size_anchor = value; }
    }

    public void Setup(RectangleF ShapeRegion, PointF ShapePivot, PointF MouseCursor)
    {
      Setup(ShapeRegion, ShapePivot, MouseCursor, new SizeF(0, 0), new SizeF(float.MaxValue, float.MaxValue));
    }
    public void Setup(RectangleF ShapeRegion, PointF ShapePivot, PointF MouseCursor, SizeF MinSize)
    {
      Setup(ShapeRegion, ShapePivot, MouseCursor, MinSize, new SizeF(float.MaxValue, float.MaxValue));
    }
    public void Setup(IGH_Attributes att, PointF MouseCursor)
    {
      Setup(att.Bounds, att.Pivot, MouseCursor, new SizeF(0, 0), new SizeF(float.MaxValue, float.MaxValue));
    }
    public void Setup(IGH_Attributes att, PointF MouseCursor, SizeF MinSize)
    {
      Setup(att.Bounds, att.Pivot, MouseCursor, MinSize, new SizeF(float.MaxValue, float.MaxValue));
    }
    public void Setup(IGH_Attributes att, PointF MouseCursor, SizeF MinSize, SizeF MaxSize)
    {
      Setup(att.Bounds, att.Pivot, MouseCursor, MinSize, MaxSize);
    }
    /// <summary>
    /// All other Setup overloads end here, with a zero minimum and float.MaxValue maximum when
    /// limits are omitted.
    /// </summary>
    public void Setup(System.Drawing.RectangleF ShapeRegion, System.Drawing.PointF ShapePivot, System.Drawing.PointF MouseCursor, SizeF MinSize, SizeF MaxSize)
    {
      m_initial_shape = ShapeRegion;
      m_initial_pivot = ShapePivot;
      m_initial_cursor = MouseCursor;
      m_limit_min = MinSize;
      m_limit_max = MaxSize;

      // Edge borders reuse a corner's anchor; the coordinate along the edge does not matter,
      // because Solve zeroes movement along it and keeps that factor at 1.
      switch (Topology)
      {
        case GH_BorderTopology.TopLeft:
        case GH_BorderTopology.Top:
        case GH_BorderTopology.Left:
          m_size_anchor = new PointF(ShapeRegion.Right, ShapeRegion.Bottom);
          break;

        case GH_BorderTopology.BottomRight:
        case GH_BorderTopology.Bottom:
        case GH_BorderTopology.Right:
          m_size_anchor = new PointF(ShapeRegion.Left, ShapeRegion.Top);
          break;

        case GH_BorderTopology.TopRight:
          m_size_anchor = new PointF(ShapeRegion.Left, ShapeRegion.Bottom);
          break;

        case GH_BorderTopology.BottomLeft:
          m_size_anchor = new PointF(ShapeRegion.Right, ShapeRegion.Top);
          break;

        default:
          // Topologies with no opposite side, such as All, have no anchor and abort the drag.
          throw (new Exception("Resizing operation cannot be started on an ambiguous edge"));
      }
    }

    /// <summary>
    /// Always starts from the Setup values, so repeated calls do not accumulate.
    /// </summary>
    public void Solve(PointF nCursor, ref RectangleF new_shape, ref PointF new_pivot)
    {
      #region Initialize return values
      new_shape = m_initial_shape;
      new_pivot = m_initial_pivot;
      #endregion

      #region Calculate dxy
      // The offset is start minus current, so moving right or down gives a negative value; edge
      // borders keep only the axis across them.
      float dx = m_initial_cursor.X - nCursor.X;
      float dy = m_initial_cursor.Y - nCursor.Y;
      switch (Topology)
      {
        case GH_BorderTopology.Left:
        case GH_BorderTopology.Right:
          dy = 0;
          break;
        case GH_BorderTopology.Top:
        case GH_BorderTopology.Bottom:
          dx = 0;
          break;
      }

      // Left and top borders grow when the cursor moves away from the anchor. Dragging Left 10
      // units left gives dx 10, which is flipped to -10, so the width grows by 10.
      switch (Topology)
      {
        case GH_BorderTopology.Left:
        case GH_BorderTopology.TopLeft:
        case GH_BorderTopology.BottomLeft:
          dx *= -1;
          break;
      }

      switch (Topology)
      {
        case GH_BorderTopology.Top:
        case GH_BorderTopology.TopLeft:
        case GH_BorderTopology.TopRight:
          dy *= -1;
          break;
      }
      #endregion

      // A Right border dragged 20 units right gives dx -20 and a new width of Width + 20.
      float new_w = m_initial_shape.Width - dx;
      float new_h = m_initial_shape.Height - dy;

      // The minimum is applied before the maximum, so if the minimum exceeds the maximum, the
      // maximum wins.
      new_w = Math.Max(new_w, m_limit_min.Width);
      new_w = Math.Min(new_w, m_limit_max.Width);
      new_h = Math.Max(new_h, m_limit_min.Height);
      new_h = Math.Min(new_h, m_limit_max.Height);

      // A zero initial width or height makes these factors infinite or NaN.
      float factor_x = new_w / m_initial_shape.Width;
      float factor_y = new_h / m_initial_shape.Height;

      PointF A = new PointF(m_initial_shape.Left, m_initial_shape.Top);
      PointF B = new PointF(m_initial_shape.Right, m_initial_shape.Bottom);

      // Take shape (0,0,100,50) grabbed at Right, with anchor (0,0). A width of 120 gives factor_x
      // 1.2, so B moves to (120,50) while A stays put.
      A = Scale(A, m_size_anchor, factor_x, factor_y);
      B = Scale(B, m_size_anchor, factor_x, factor_y);

      // Building from the smaller and larger coordinates keeps width and height non-negative
      // whichever way the corners land.
      new_shape = RectangleF.FromLTRB(Math.Min(A.X, B.X), Math.Min(A.Y, B.Y), Math.Max(A.X, B.X), Math.Max(A.Y, B.Y));
      // In the example above, a pivot at (10,10) becomes (12,10).
      new_pivot = Scale(new_pivot, m_size_anchor, factor_x, factor_y);
    }

    private static PointF Scale(PointF initial, PointF anchor, float factor_x, float factor_y)
    {
      float scale_x = Scale(initial.X, anchor.X, factor_x);
      float scale_y = Scale(initial.Y, anchor.Y, factor_y);

      return new PointF(scale_x, scale_y);
    }

    private static float Scale(float initial, float anchor, float factor)
    {
      // Anchor 100, initial 40 and factor 0.5 give 70.
      float scaled = anchor + (factor * (initial - anchor));
      return scaled;
    }
  }
}
