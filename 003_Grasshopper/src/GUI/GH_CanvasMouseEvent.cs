using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.GUI
{
  /// <summary>
  /// A WinForms mouse event as seen by a canvas: the control location of the event and the same
  /// location unprojected into canvas units through the viewport that was current at the time.
  /// </summary>
  public class GH_CanvasMouseEvent
  {
    private readonly MouseEventArgs m_args;
    private readonly Point m_control;
    private readonly PointF m_canvas;

    /// <summary>
    /// An empty event (no button, zero location), for interactions started without a mouse.
    /// </summary>
    public GH_CanvasMouseEvent()
      : this(null, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0))
    {
    }
    /// <summary>
    /// Wraps a mouse event of a canvas control; the canvas location is unprojected through the
    /// viewport, or equals the control location when there is no viewport.
    /// </summary>
    public GH_CanvasMouseEvent(GH_Viewport viewport, MouseEventArgs e)
    {
      m_args = e;
      m_control = e.Location;
      m_canvas = viewport == null ? new PointF(e.X, e.Y) : viewport.UnprojectPoint(new PointF(e.X, e.Y));
    }

    /// <summary>The original WinForms event.</summary>
    public MouseEventArgs WinFormsEventArgs
    {
      get { return m_args; }
    }

    public MouseButtons Button
    {
      get { return m_args.Button; }
    }
    public int Delta
    {
      get { return m_args.Delta; }
    }

    /// <summary>Location in control (pixel) coordinates.</summary>
    public Point ControlLocation
    {
      get { return m_control; }
    }
    public int ControlX
    {
      get { return m_control.X; }
    }
    public int ControlY
    {
      get { return m_control.Y; }
    }

    /// <summary>Location in canvas units.</summary>
    public PointF CanvasLocation
    {
      get { return m_canvas; }
    }
    public float CanvasX
    {
      get { return m_canvas.X; }
    }
    public float CanvasY
    {
      get { return m_canvas.Y; }
    }
  }
}
