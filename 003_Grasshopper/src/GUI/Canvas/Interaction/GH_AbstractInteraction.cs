using System;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI.Canvas.Interaction
{
  /// <summary>
  /// Base class of the canvas interactions. It remembers the canvas and the mouse-down location,
  /// and an interaction started as inactive switches itself on once the mouse has been dragged
  /// further than the system drag size from the mouse-down location.
  /// </summary>
  public abstract class GH_AbstractInteraction : IGH_MouseInteraction
  {
    /// <summary>
    /// Canvas that owns this interaction; null once the interaction has been destroyed.
    /// </summary>
    protected GH_Canvas m_canvas;

    /// <summary>
    /// True once the interaction is active.
    /// </summary>
    protected bool m_active;

    /// <summary>
    /// Mouse-down location in canvas units.
    /// </summary>
    protected PointF m_canvas_mousedown;

    /// <summary>
    /// Mouse-down location in control pixels.
    /// </summary>
    protected Point m_control_mousedown;

    /// <param name="canvas">Owner of the interaction.</param>
    /// <param name="mouseEvent">Mouse event that started the interaction.</param>
    /// <param name="activateOnDrag">True to start inactive and activate on the first drag, false to start active.</param>
    protected GH_AbstractInteraction(GH_Canvas canvas, GH_CanvasMouseEvent mouseEvent, bool activateOnDrag)
    {
      m_canvas = canvas;
      m_active = !activateOnDrag;
      m_canvas_mousedown = mouseEvent.CanvasLocation;
      m_control_mousedown = mouseEvent.ControlLocation;
    }

    public GH_Canvas Canvas
    {
      get { return m_canvas; }
    }
    public GH_Canvas Owner
    {
      get { return m_canvas; }
    }
    public bool IsActive
    {
      get { return m_active; }
    }
    public Point ControlPointDown
    {
      get { return m_control_mousedown; }
    }
    public PointF CanvasPointDown
    {
      get { return m_canvas_mousedown; }
    }
    public virtual bool DeactivateOnFocusLoss
    {
      get { return true; }
    }

    /// <summary>
    /// Releases the interaction from its canvas.
    /// </summary>
    public virtual void Destroy()
    {
      m_canvas = null;
      m_active = false;
    }

    #region mouse and key handlers
    public virtual GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (!m_active)
      {
        Size drag = SystemInformation.DragSize;
        if (Math.Abs(e.ControlX - m_control_mousedown.X) > drag.Width / 2 ||
            Math.Abs(e.ControlY - m_control_mousedown.Y) > drag.Height / 2)
          m_active = true;
      }
      return GH_ObjectResponse.Ignore;
    }
    public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }
    public virtual GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }
    public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }
    public virtual GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
        return GH_ObjectResponse.Release;
      return GH_ObjectResponse.Ignore;
    }
    public virtual GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }
    #endregion

    #region tooltips
    public virtual bool TooltipEnabled
    {
      get { return false; }
    }
    public virtual bool IsTooltipRegion(PointF canvasPoint)
    {
      return false;
    }
    public virtual void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
    {
    }
    #endregion
  }
}
