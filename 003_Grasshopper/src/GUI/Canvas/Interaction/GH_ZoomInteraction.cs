using System;
using Rhino.Geometry;
using Point = System.Drawing.Point;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI.Canvas.Interaction
{
  /// <summary>
  /// This interaction is created whenever a Zoom operation is requested.
  /// </summary>
  public class GH_ZoomInteraction : GH_AbstractInteraction
  {
    /// <summary>
    /// Vector at initiation of zoom.
    /// </summary>
    protected Vector2f m_targetVector;

    /// <summary>
    /// Point at which zoom operation was initiated.
    /// </summary>
    protected Point m_anchorPoint;

    /// <summary>
    /// Canvas zoom value at the start of the interaction.
    /// </summary>
    protected float m_originalZoom;

    /// <summary>
    /// Vertical control coordinate that corresponds to the original zoom value.
    /// </summary>
    protected int m_zoomLevel;

    /// <summary>
    /// Flag to indicate whether we have already changed the cursor
    /// </summary>
    protected bool m_newCursor;

    /// <summary>
    /// Flag to indicate whether we should prevent updating of the canvas.
    /// This flag is set whenever we move the mouse for wrapping purposes.
    /// </summary>
    protected bool m_preventUpdate;

    /// <summary>
    /// Flag to indicate that the cursor was wrapped around.
    /// This flag filters out the mouse move event that is triggered when we wrap.
    /// </summary>
    protected bool m_wrapped;

    /// <summary>
    /// Instantiate a new Zoom interaction.
    /// </summary>
    /// <param name="iParent">Owner of the interaction.</param>
    /// <param name="mEvent">Mouse event that initiated the interaction.</param>
    public GH_ZoomInteraction(GH_Canvas iParent, GH_CanvasMouseEvent mEvent) : base(iParent, mEvent, true)
    {
      m_originalZoom = iParent.Viewport.Zoom;
      m_zoomLevel = mEvent.ControlLocation.Y;
      m_anchorPoint = mEvent.ControlLocation;

      // Offset from the cursor to the view target; scaling it by the zoom ratio keeps the point
      // under the anchor fixed on screen.
      m_targetVector.X = iParent.Viewport.Tx - mEvent.ControlX;
      m_targetVector.Y = iParent.Viewport.Ty - mEvent.ControlY;
    }

    /// <summary>
    /// Wrap the cursor in the canvas, while respect multiple monitors.
    /// This method is called during the mouse move method.
    /// </summary>
    protected void WrapCursor()
    {
      // Only vertical extents wrap, since zoom depends only on Y.
      m_preventUpdate = true;

      Point SPb = Canvas.PointToScreen(new Point(0, 0));
      Rectangle Srec = new Rectangle(SPb.X, SPb.Y, Canvas.Width, Canvas.Height);

      // Determine if mouse position is at extents.
      // If it is, adjust position and pan origin as to ensure continuity.
      int X = 0; int Y = 0;

      X = Cursor.Position.X;
      Y = Cursor.Position.Y;

      if (Y <= Srec.Top)
      {
        m_wrapped = true;
        // Shifting the reference level by the jump distance keeps zoomChange unchanged across the
        // warp.
        m_zoomLevel += Srec.Height - 5;
        Y = Srec.Bottom - 5;
        Cursor.Position = new Point(X, Y);
      }
      else if (Y >= Srec.Bottom)
      {
        m_wrapped = true;
        m_zoomLevel -= Srec.Height - 5;
        Y = Srec.Top + 5;
        Cursor.Position = new Point(X, Y);
      }

      m_preventUpdate = false;
    }

    /// <summary>
    /// Respond to mouse move events.
    /// </summary>
    /// <param name="sender">Objec that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Zooming is tied to the right button; anything else releases the tool.
      if (e.Button != MouseButtons.Right) { return GH_ObjectResponse.Release; }
      // IsActive is checked twice because the base call may switch it on, e.g. once a drag
      // threshold is passed.
      if (!IsActive) { base.RespondToMouseMove(sender, e); }
      if (!IsActive) { return GH_ObjectResponse.Ignore; }

      if (m_preventUpdate) { return GH_ObjectResponse.Ignore; }

      if (!m_newCursor)
      {
        Instances.CursorServer.AttachCursor(sender, "GH_Zoom");
        m_newCursor = true;
      }

      // Ignore wrap sets.
      if (m_wrapped) { m_wrapped = false; return GH_ObjectResponse.Ignore; }

      float zoomChange = 0f; // Must be calculated each time for decent precision.
      try
      {
        // Every 100 pixels of upward motion doubles the zoom, e.g. 200 pixels up from a zoom of 1
        // gives 4; downward halves it.
        zoomChange = Convert.ToSingle(Math.Pow(2, 0.01 * (m_zoomLevel - e.ControlY)));
      }
      catch (Exception)
      {
        return GH_ObjectResponse.Ignore;
      }

      // Computing from the original zoom rather than the last value keeps the result
      // path-independent.
      float zoom = m_originalZoom * zoomChange;

      // Clamp the zoom value
      if (zoom < 0.05f) { zoom = 0.05f; } // 5% zoom
      if (zoom > 50.0f) { zoom = 50.0f; } // 5000% zoom

      // Magnetic zoom - note that the Viewport.Zoom property also does magnetic zoom.
      // I keep this here becuase it is responsible for the actual zoom level after wrappings.
      if (zoom > 0.95f && zoom < 1.1f) { zoom = 1f; }

      // Clamping or snapping often yields the current zoom; skipping then avoids a needless
      // repaint.
      if (zoom == sender.Viewport.Zoom) { return GH_ObjectResponse.Ignore; }

      // Update the target point.
      Vector2f vector = m_targetVector;
      float factor = zoom / m_originalZoom;
      vector.X *= factor; vector.Y *= factor;

      // For example a -100 offset at zoom 2 from 1 becomes -200, added to the anchor point.
      sender.Viewport.Target = new Point(Convert.ToInt32(m_anchorPoint.X + vector.X), Convert.ToInt32(m_anchorPoint.Y + vector.Y));
      sender.Viewport.Zoom = zoom;

      sender.OnViewportChanged();

      sender.Refresh();

      // Wrapping happens after the update, so this move's zoom is applied first.
      WrapCursor();

      return GH_ObjectResponse.Ignore;
    }
    /// <summary>
    /// Respond to mouse up events.
    /// In this interaction, the mouse up event will always release our tool.
    /// </summary>
    /// <param name="sender">Objec that initiated the event.</param>
    /// <param name="e">Event information.</param>
    /// <returns></returns>
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      Instances.CursorServer.ResetCursor(sender);
      return GH_ObjectResponse.Release;
    }
  }
}
