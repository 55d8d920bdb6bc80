/*
 * Places a widget at a fixed fraction of the viewport's size, clamped so it stays inside the
 * viewport, and converts that position to canvas coordinates. Render computes the widget's centre
 * and frame in both control and canvas space and hands all four to the subclass's Render_Internal.
 */
using System;
using System.Drawing;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI.Widgets
{
  public abstract class GH_CanvasWidget_FixedObject : GH_Widget
  {
    /// <summary>
    /// Fractional position in the viewport, where 0 to 1 on each axis places the point inside it.
    /// </summary>
    public abstract SizeF Ratio
    {
      get;
      set;
    }

    public abstract Size Size
    {
      get;
    }

    /// <summary>
    ///gets the padding (minimum distance from the edge of the canvas) of the widget
    /// </summary>
    public abstract int Padding
    {
      get;
    }
    
    /// <summary>
    /// Example: viewport 800x600, Ratio (1,0), Size 40x40, Padding 10 give raw point (800,0) and a
    /// margin of 30, so the result is (770,30). The upper bound is applied last, so in a viewport
    /// narrower than twice the margin the widget sits at width minus margin.
    /// </summary>
    public virtual Point ControlLocation(GH_Viewport vp)
    {
      Point p = new Point(Convert.ToInt32(Ratio.Width * vp.Width),
        Convert.ToInt32(Ratio.Height * vp.Height));

      int min_width = Padding + Size.Width / 2;
      int min_height = Padding + Size.Height / 2;

      p.X = Math.Max(p.X, min_width);
      p.X = Math.Min(p.X, vp.Width - min_width);
      
      p.Y = Math.Max(p.Y, min_height);
      p.Y = Math.Min(p.Y, vp.Height - min_height);
      return p;
    }

    public virtual PointF CanvasLocation(GH_Viewport vp)
    {
      Point control_pt = ControlLocation(vp);
      return vp.UnprojectPoint(control_pt);
    }

    public override void Render(GH_Canvas canvas)
    {
      GH_Viewport vp = canvas.Viewport;

      Point control_center = ControlLocation(vp);
      PointF canvas_center = vp.UnprojectPoint(control_center);

      Rectangle control_frame = new Rectangle(
        control_center.X - Size.Width / 2,
        control_center.Y - Size.Height / 2,
        Size.Width, Size.Height);

      RectangleF canvas_frame = vp.UnprojectRectangle(control_frame);

      Render_Internal(canvas, control_center, canvas_center, control_frame, canvas_frame);
    }

    protected abstract void Render_Internal(GH_Canvas canvas, Point controlAnchor, PointF canvasAnchor, Rectangle controlFrame, RectangleF canvasFrame);
  }
}
