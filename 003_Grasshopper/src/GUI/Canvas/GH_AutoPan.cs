/*
 * Pans a canvas while a mouse button is held and the cursor is outside an inner band of the
 * canvas. It does this by polling on a 40 ms WinForms timer, which each tick shifts the viewport
 * toward the cursor and turns itself off once no button is down or the canvas or viewport is
 * missing.
 */
using System;
using System.Drawing;

namespace Grasshopper.GUI.Canvas
{
  class GH_AutoPan
  {
    GH_Canvas m_canvas;
    System.Windows.Forms.Timer m_timer;

    public GH_AutoPan(GH_Canvas owner)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");
      m_canvas = owner;
    }

    /// <summary>
    /// Enabled depends only on whether a timer exists. Enabling twice does nothing, and disabling
    /// disposes the timer rather than just stopping it.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return (m_timer != null);
      }
      set
      {
        if (value == Enabled)
          return;

        if (value == true)
        {
          m_timer = new System.Windows.Forms.Timer();
          m_timer.Tick += TimerTick;
          m_timer.Interval = 40;
          m_timer.Start();
        }
        else
        {
          if (m_timer != null)
          {
            m_timer.Tick -= TimerTick;
            m_timer.Stop();
            m_timer.Dispose();
            m_timer = null;
          }
        }
      }
    }

    private void TimerTick(object sender, System.EventArgs e)
    {
      try
      {
        var canvas = m_canvas;
        if (canvas == null)
        {
          Enabled = false;
          return;
        }

        if (System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.None)
        {
          Enabled = false;
          return;
        }

        var viewport = canvas.Viewport;
        if (viewport == null)
        {
          Enabled = false;
          return;
        }

        var cursor = System.Windows.Forms.Cursor.Position;
        var position = canvas.PointToClient(cursor);

        var locale = canvas.RectangleToScreen(canvas.ClientRectangle);
        var screen = System.Windows.Forms.Screen.FromRectangle(locale).Bounds;
        var margin = 50;
        // The band is the canvas rectangle pulled at least 50 pixels inside the screen bounds.
        // This lets panning start even when the canvas reaches the screen edge, which the cursor
        // cannot cross.
        var region = Rectangle.FromLTRB(Math.Max(locale.Left, screen.Left + margin), Math.Max(locale.Top, screen.Top + margin),
          Math.Min(locale.Right, screen.Right - margin), Math.Min(locale.Bottom, screen.Bottom - margin));
        var bounds = canvas.RectangleToClient(region);

        if (bounds.Contains(position))
          return;

        int nx = 0, ny = 0;
        if (position.X < bounds.Left)
          nx = bounds.Left - position.X;
        else if (position.X > bounds.Right)
          nx = bounds.Right - position.X;
        if (position.Y < bounds.Top)
          ny = bounds.Top - position.Y;
        else if (position.Y > bounds.Bottom)
          ny = bounds.Bottom - position.Y;

        // The distances point back toward the band. For example, a cursor 40 px left of it gives
        // nx = 40, so Tx grows by 10 each tick; Convert.ToInt32 rounds halves to even, so 2.5
        // becomes 2.
        viewport.Tx += Convert.ToInt32(nx * 0.25);
        viewport.Ty += Convert.ToInt32(ny * 0.25);

        canvas.OnViewportChanged();
        canvas.Refresh();
      }
      catch (Exception)
      {
      }
    }
  }
}
