using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI.Canvas.Interaction
{
  /// <summary>
  /// This interaction is created when the user drags over an empty part of the canvas. It draws a
  /// selection window and on mouse up selects the objects inside it. Dragging to the right picks
  /// objects that lie entirely inside the window, dragging to the left picks every object the
  /// window touches. Shift adds to the selection, Control removes from it.
  /// </summary>
  public class GH_WindowSelectInteraction : GH_AbstractInteraction
  {
    /// <summary>
    /// Current corner of the window, opposite the mouse-down location.
    /// </summary>
    private PointF m_point;

    public GH_WindowSelectInteraction(GH_Canvas canvas, GH_CanvasMouseEvent e) : base(canvas, e, true)
    {
      m_point = e.CanvasLocation;
      canvas.CanvasPostPaintObjects += Canvas_DrawWindow;
    }

    public override void Destroy()
    {
      if (m_canvas != null)
        m_canvas.CanvasPostPaintObjects -= Canvas_DrawWindow;
      base.Destroy();
    }

    /// <summary>
    /// Selection window in canvas units.
    /// </summary>
    public RectangleF Window
    {
      get
      {
        return RectangleF.FromLTRB(
          Math.Min(m_canvas_mousedown.X, m_point.X), Math.Min(m_canvas_mousedown.Y, m_point.Y),
          Math.Max(m_canvas_mousedown.X, m_point.X), Math.Max(m_canvas_mousedown.Y, m_point.Y));
      }
    }
    /// <summary>
    /// Window when dragged to the right, Crossing when dragged to the left.
    /// </summary>
    public GH_PickBox Mode
    {
      get { return m_point.X >= m_canvas_mousedown.X ? GH_PickBox.Window : GH_PickBox.Crossing; }
    }

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      base.RespondToMouseMove(sender, e);
      if (!m_active) { return GH_ObjectResponse.Ignore; }

      m_point = e.CanvasLocation;
      sender.Refresh();
      return GH_ObjectResponse.Handled;
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (!m_active) { return GH_ObjectResponse.Release; }
      if (!sender.IsDocument) { return GH_ObjectResponse.Release; }

      m_point = e.CanvasLocation;
      RectangleF window = Window;
      GH_PickBox mode = Mode;
      bool remove = (Control.ModifierKeys & Keys.Control) == Keys.Control;

      foreach (IGH_DocumentObject obj in sender.Document.Objects)
      {
        if (obj.Attributes.IsPickRegion(window, mode))
          obj.Attributes.Selected = !remove;
      }

      Instances.RedrawAll();
      return GH_ObjectResponse.Release;
    }

    private void Canvas_DrawWindow(GH_Canvas sender)
    {
      if (!m_active) { return; }
      RectangleF window = Window;
      if (window.Width <= 0 || window.Height <= 0) { return; }

      using (SolidBrush fill = new SolidBrush(Color.FromArgb(30, Color.Black)))
      using (Pen edge = new Pen(Color.Black, 1.0f / Math.Max(sender.Viewport.Zoom, 0.01f)))
      {
        // A dashed edge marks a crossing window.
        if (Mode == GH_PickBox.Crossing)
          edge.DashStyle = DashStyle.Dash;
        sender.Graphics.FillRectangle(fill, window);
        sender.Graphics.DrawRectangle(edge, window.X, window.Y, window.Width, window.Height);
      }
    }
  }
}
