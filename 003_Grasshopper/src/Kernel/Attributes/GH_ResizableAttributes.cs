using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Undo.Actions;

namespace Grasshopper.Kernel.Attributes
{
  /// <summary>
  /// Attributes of an object whose box the user can resize by dragging one of its edges. Derived
  /// classes name the minimum and maximum size and how wide the grab band along each edge is; an
  /// edge with a zero band cannot be dragged. Bounds keep the new size and are stored by the base
  /// class, so Layout should start from the current Bounds.
  /// </summary>
  public abstract class GH_ResizableAttributes<T> : GH_Attributes<T> where T : IGH_DocumentObject
  {
    [Flags]
    private enum ResizeEdge
    {
      None = 0,
      Left = 1,
      Top = 2,
      Right = 4,
      Bottom = 8
    }

    private ResizeEdge m_resizing = ResizeEdge.None;
    private PointF m_resizeStart;
    private RectangleF m_resizeBounds;

    protected GH_ResizableAttributes(T owner) : base(owner)
    {
    }

    /// <summary>
    /// The smallest size the box can be dragged to.
    /// </summary>
    protected abstract Size MinimumSize { get; }
    /// <summary>
    /// The largest size the box can be dragged to. Unlimited (in practice) by default.
    /// </summary>
    protected virtual Size MaximumSize
    {
      get { return new Size(int.MaxValue / 2, int.MaxValue / 2); }
    }
    /// <summary>
    /// Width of the grab band inside each edge of the box.
    /// </summary>
    protected abstract Padding SizingBorders { get; }

    private ResizeEdge EdgeAt(PointF point)
    {
      RectangleF box = Bounds;
      if (!box.Contains(point)) return ResizeEdge.None;

      Padding border = SizingBorders;
      ResizeEdge edge = ResizeEdge.None;
      if (border.Left > 0 && point.X <= box.Left + border.Left) edge |= ResizeEdge.Left;
      if (border.Right > 0 && point.X >= box.Right - border.Right) edge |= ResizeEdge.Right;
      if (border.Top > 0 && point.Y <= box.Top + border.Top) edge |= ResizeEdge.Top;
      if (border.Bottom > 0 && point.Y >= box.Bottom - border.Bottom) edge |= ResizeEdge.Bottom;
      return edge;
    }
    private static Cursor CursorFor(ResizeEdge edge)
    {
      bool horizontal = (edge & (ResizeEdge.Left | ResizeEdge.Right)) != 0;
      bool vertical = (edge & (ResizeEdge.Top | ResizeEdge.Bottom)) != 0;
      if (horizontal && vertical)
      {
        bool falling = edge == (ResizeEdge.Left | ResizeEdge.Top) || edge == (ResizeEdge.Right | ResizeEdge.Bottom);
        return falling ? Cursors.SizeNWSE : Cursors.SizeNESW;
      }
      if (horizontal) return Cursors.SizeWE;
      if (vertical) return Cursors.SizeNS;
      return Cursors.Default;
    }

    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        ResizeEdge edge = EdgeAt(e.CanvasLocation);
        if (edge != ResizeEdge.None)
        {
          m_resizing = edge;
          m_resizeStart = e.CanvasLocation;
          m_resizeBounds = Bounds;
          Owner.RecordUndoEvent("Resize", new GH_LayoutAction(Owner));
          return GH_ObjectResponse.Capture;
        }
      }
      return base.RespondToMouseDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (m_resizing == ResizeEdge.None)
      {
        // Hovering over a grab band shows the matching sizing cursor.
        ResizeEdge hover = EdgeAt(e.CanvasLocation);
        if (hover != ResizeEdge.None)
        {
          sender.Cursor = CursorFor(hover);
          return GH_ObjectResponse.Handled;
        }
        return base.RespondToMouseMove(sender, e);
      }

      float dx = e.CanvasLocation.X - m_resizeStart.X;
      float dy = e.CanvasLocation.Y - m_resizeStart.Y;
      Size min = MinimumSize;
      Size max = MaximumSize;

      float left = m_resizeBounds.Left, top = m_resizeBounds.Top;
      float right = m_resizeBounds.Right, bottom = m_resizeBounds.Bottom;
      if ((m_resizing & ResizeEdge.Right) != 0)
        right = left + Clamp(m_resizeBounds.Width + dx, min.Width, max.Width);
      if ((m_resizing & ResizeEdge.Left) != 0)
        left = right - Clamp(m_resizeBounds.Width - dx, min.Width, max.Width);
      if ((m_resizing & ResizeEdge.Bottom) != 0)
        bottom = top + Clamp(m_resizeBounds.Height + dy, min.Height, max.Height);
      if ((m_resizing & ResizeEdge.Top) != 0)
        top = bottom - Clamp(m_resizeBounds.Height - dy, min.Height, max.Height);

      // Moving the left or top edge moves the pivot with it.
      Pivot = new PointF(Pivot.X + (left - Bounds.Left), Pivot.Y + (top - Bounds.Top));
      Bounds = RectangleF.FromLTRB(left, top, right, bottom);
      sender.Cursor = CursorFor(m_resizing);
      ExpireLayout();
      sender.Refresh();
      return GH_ObjectResponse.Handled;
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (m_resizing != ResizeEdge.None)
      {
        m_resizing = ResizeEdge.None;
        sender.Cursor = Cursors.Default;
        Owner.OnDisplayExpired(true);
        return GH_ObjectResponse.Release;
      }
      return base.RespondToMouseUp(sender, e);
    }

    private static float Clamp(float value, float min, float max)
    {
      return Math.Max(min, Math.Min(max, value));
    }
  }
}
