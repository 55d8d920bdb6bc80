using System;
using System.Windows.Forms;
using System.Drawing;

namespace Grasshopper.GUI.Canvas.Interaction
{
  /// <summary>
  /// This interaction is created whenever a Pan operation is requested.
  /// </summary>
  public class GH_PanInteraction : Grasshopper.GUI.Canvas.Interaction.GH_AbstractInteraction
  {
    /// <summary>
    /// Viewport target at the start of the interaction.
    /// </summary>
    protected Point m_originalTarget;

    /// <summary>
    /// Control location at which the pan started.
    /// </summary>
    protected Point m_panStart;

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
    /// Instantiate a new Pan interaction.
    /// </summary>
    /// <param name="iParent">Owner of the interaction.</param>
    /// <param name="mEvent">Mouse event that initiated the interaction.</param>
    public GH_PanInteraction(GH_Canvas iParent, GH_CanvasMouseEvent mEvent) : base(iParent, mEvent, true)
    {
      m_panStart = mEvent.ControlLocation;
      m_originalTarget = iParent.Viewport.Target;
    }

    /// <summary>
    /// Wrap the cursor in the canvas, while respect multiple monitors.
    /// This method is called during the mouse move method.
    /// </summary>
    protected void WrapCursor()
    {
      // Cursor warping is skipped on Mac and Unix, so there panning stops at the window edge.
      if (Environment.OSVersion.Platform == PlatformID.MacOSX || Environment.OSVersion.Platform == PlatformID.Unix) { return; }

      // Setting Cursor.Position raises a mouse move; this flag makes RespondToMouseMove ignore it.
      m_preventUpdate = true;

      Point SPb = Canvas.PointToScreen(new Point(0, 0));
      Rectangle Srec = new Rectangle(SPb.X, SPb.Y, Canvas.Width, Canvas.Height);

      // Make sure mouse cannot escape Grasshopper Window rectangle.
      Screen CScreen = Screen.FromPoint(Cursor.Position);
      // The canvas rectangle is clipped to the monitor under the cursor, so a canvas spanning
      // screens wraps at the visible edge.
      Rectangle CLimit = CScreen.Bounds;

      // Re-fit to multi-screen
      Srec = Rectangle.FromLTRB(Math.Max(Srec.Left, CLimit.Left), Math.Max(Srec.Top, CLimit.Top), Math.Min(Srec.Right, CLimit.Right), Math.Min(Srec.Bottom, CLimit.Bottom));

      // Determine if mouse position is at extents.
      // If it is, adjust position and pan origin as to ensure continuity.
      if (Cursor.Position.X <= Srec.Left)
      {
        // Jumping to the far side moves the start point by the same width minus the 5-pixel
        // margin, so dx stays continuous and the view does not jump.
        Cursor.Position = new Point(Srec.Right - 5, Cursor.Position.Y);
        m_panStart.X += Srec.Width - 5;
      }
      // The minus 1 is needed because Rectangle.Right is exclusive and the cursor can never reach
      // it.
      if (Cursor.Position.X >= Srec.Right - 1)
      {
        Cursor.Position = new Point(Srec.Left + 5, Cursor.Position.Y);
        m_panStart.X -= Srec.Width - 5;
      }
      if (Cursor.Position.Y <= Srec.Top)
      {
        Cursor.Position = new Point(Cursor.Position.X, Srec.Bottom - 5);
        m_panStart.Y += Srec.Height - 5;
      }
      if (Cursor.Position.Y >= Srec.Bottom - 1)
      {
        Cursor.Position = new Point(Cursor.Position.X, Srec.Top + 5);
        m_panStart.Y -= Srec.Height - 5;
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
      // Panning is driven by the right button; releasing it or pressing another ends the tool.
      if (e.Button != MouseButtons.Right) { return GH_ObjectResponse.Release; }

      if (!IsActive) { base.RespondToMouseMove(sender, e); }
      if (!m_active) { return GH_ObjectResponse.Ignore; }

      if (m_preventUpdate) { return GH_ObjectResponse.Ignore; }

      if (!m_newCursor)
      {
        Instances.CursorServer.AttachCursor(sender, "GH_HandPan");
        m_newCursor = true;
      }

      // The offset is taken before WrapCursor changes m_panStart, so this move still uses the old
      // origin.
      int dx = e.ControlX - m_panStart.X;
      int dy = e.ControlY - m_panStart.Y;
      WrapCursor();

      // The target is always recomputed from the start target plus the total offset, so rounding
      // does not accumulate across moves.
      sender.Viewport.Tx = m_originalTarget.X + dx;
      sender.Viewport.Ty = m_originalTarget.Y + dy;

      sender.Refresh();
      sender.OnViewportChanged();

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
      // Any button release ends the pan and restores the cursor.
      Instances.CursorServer.ResetCursor(sender);
      return GH_ObjectResponse.Release;
    }
  }
}
