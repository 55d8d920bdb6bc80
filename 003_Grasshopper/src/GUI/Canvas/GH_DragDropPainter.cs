/*
 * Draws the page-curl drop panel on a GH_Canvas while files are dragged over it, with five action
 * tiles (open, insert, group, cluster, examine) in its uncovered area and a cursor overlay for the
 * chosen action. TweenSmall, TweenBig and TweenClose set a target curl tip and a time window. Each
 * PaintDragDropOverlay call interpolates the tip from m_tip0 to m_tip1 by elapsed time, rebuilds
 * m_curl, and keeps scheduling redraws until the tip arrives. While the panel is shown, a 50 ms
 * timer polls the O, I, G, C and E keys and pushes a changed action into both the painter and the
 * canvas. m_state moves from 0 (shown) to 1 (closing) to 2 (closed), and IsAlive turns false only
 * once a closing animation has painted its last frame.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Grasshopper.Kernel;
using Grasshopper.Resources;

namespace Grasshopper.GUI.Canvas
{
  class GH_DragDropPainter
  {
    #region Private Fields

    /// <summary>
    /// The 0-suffixed bitmaps are drawn for the selected action and the 1-suffixed ones for all
    /// others. The m_key_ bitmaps are drawn beside each tile.
    /// </summary>
    static Bitmap m_icon_open0 = Res_DragDrop.Open_Active_24x24;
    static Bitmap m_icon_open1 = Res_DragDrop.Open_Inactive_24x24;
    static Bitmap m_icon_examine0 = Res_DragDrop.Examine_Active_24x24;
    static Bitmap m_icon_examine1 = Res_DragDrop.Examine_Inactive_24x24;
    static Bitmap m_icon_insert0 = Res_DragDrop.Insert_Active_24x24;
    static Bitmap m_icon_insert1 = Res_DragDrop.Insert_Inactive_24x24;
    static Bitmap m_icon_group0 = Res_DragDrop.Group_Active_24x24;
    static Bitmap m_icon_group1 = Res_DragDrop.Group_Inactive_24x24;
    static Bitmap m_icon_cluster0 = Res_DragDrop.Cluster_Active_24x24;
    static Bitmap m_icon_cluster1 = Res_DragDrop.Cluster_Inactive_24x24;

    static Bitmap m_key_open = Res_DragDrop.Shortcut_Open_24x24;
    static Bitmap m_key_examine = Res_DragDrop.Shortcut_Examine_24x24;
    static Bitmap m_key_insert = Res_DragDrop.Shortcut_Insert_24x24;
    static Bitmap m_key_group = Res_DragDrop.Shortcut_Group_24x24;
    static Bitmap m_key_cluster = Res_DragDrop.Shortcut_Cluster_24x24;
    #endregion
    #region PInvoke Definitions

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern short GetKeyState(Keys key);

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    public static extern short GetAsyncKeyState(Keys key);

    const int KEY_PRESSED = -127;
    /// <summary>
    /// TimerTick switches the action only when GetAsyncKeyState returns exactly this value for a
    /// key.
    /// </summary>
    const int KEY_HISTORY = -32767;

    #endregion

    #region Drag and drop fields

    /// <summary>
    /// These are the curl tip at the start (m_tip0) and the end (m_tip1) of the current animation.
    /// (-1,-1) is the target TweenClose retracts to, and it is also the first point passed to every
    /// GH_PageCurl.
    /// </summary>
    private Point m_tip0 = new Point(-1, -1);
    private Point m_tip1 = new Point(-1, -1);

    private GH_DragDropFileAction m_action;

    private GH_Canvas m_canvas;
    /// <summary>
    /// Holds the curl geometry of the most recently painted frame. It is null until the first paint
    /// and is what the hit tests use between paints.
    /// </summary>
    private GH_PageCurl m_curl;

    /// <summary>
    /// The animation window in DateTime ticks (100 ns each). Both values are 0 until the first
    /// tween.
    /// </summary>
    private long m_tick0;
    private long m_tick1;

    /// <summary>
    /// 0 means shown (small or big), 1 means closing and 2 means closed. It starts at 0, so a new
    /// painter already counts as alive.
    /// </summary>
    private int m_state;

    #endregion

    #region Key behaviour

    private Timer m_timer;
    /// <summary>
    /// True while the curl tip is still moving, which keeps PaintDragDropOverlay scheduling further
    /// frames.
    /// </summary>
    private bool m_animate;

    #endregion

    #region Constructors

    public GH_DragDropPainter(GH_Canvas canvas, GH_DragDropFileAction action)
    {
      if (canvas == null) throw new ArgumentNullException("canvas");

      m_canvas = canvas;
      m_action = action;
    }

    #endregion

    #region Properties and shapes

    /// <summary>
    /// The tiles are 24×24 and stacked 28 px apart in a column starting at (6,6): open at y=6,
    /// insert at y=34, group at y=62, cluster at y=90 and examine at y=118.
    /// </summary>
    private Rectangle Action_OpenFilesBox
    {
      get { return new Rectangle(6, 6, 24, 24); }
    }
    private Rectangle Action_InsertFilesBox
    {
      get
      {
        Rectangle box = Action_OpenFilesBox; box.Offset(0, 28);
        return box;
      }
    }
    private Rectangle Action_InsertGroupsBox
    {
      get
      {
        Rectangle box = Action_InsertFilesBox; box.Offset(0, 28);
        return box;
      }
    }
    private Rectangle Action_InsertClusterBox
    {
      get
      {
        Rectangle box = Action_InsertGroupsBox; box.Offset(0, 28);
        return box;
      }
    }
    private Rectangle Action_ExamineFilesBox
    {
      get
      {
        Rectangle box = Action_InsertClusterBox; box.Offset(0, 28);
        return box;
      }
    }

    /// <summary>
    /// Gets or sets the current drag-drop action.
    /// </summary>
    internal GH_DragDropFileAction Action
    {
      get { return m_action; }
      set { m_action = value; }
    }

    internal bool IsAlive
    {
      get { return (m_state == 0 || m_state == 1); }
    }

    /// <summary>
    /// When false, only the cursor overlay is skipped; the curl and the tiles are still drawn.
    /// </summary>
    private bool m_draw_overlay = true;
    internal bool DrawOverlay
    {
      get { return m_draw_overlay; }
      set { m_draw_overlay = value; }
    }

    #endregion

    #region Timer behaviour

    private void StartTimer()
    {
      if (m_timer != null) return;

      // These are needed to reset the key-pressed booleans. Or, in other words, initialise the
      // individual keys to a 'up and reset' state, rather than a 'down' state.

      GetAsyncKeyState(Keys.O);
      GetAsyncKeyState(Keys.I);
      GetAsyncKeyState(Keys.G);
      GetAsyncKeyState(Keys.C);
      GetAsyncKeyState(Keys.E);


      // A WinForms timer raises Tick on the UI thread, so TimerTick can touch the canvas directly.
      m_timer = new Timer();
      m_timer.Tick += new EventHandler(TimerTick);
      m_timer.Interval = 50;
      m_timer.Start();
    }
    /// <summary>
    /// Unhooks, stops and disposes the timer. Resetting it to null lets a later StartTimer create a
    /// fresh one.
    /// </summary>
    private void StopTimer()
    {
      if (m_timer == null) return;

      m_timer.Tick -= new EventHandler(TimerTick);
      m_timer.Stop();
      m_timer.Dispose();
      m_timer = null;
    }

    private void TimerTick(object sender, EventArgs e)
    {
      GH_DragDropFileAction new_action = m_action;

      // Keys are checked in the order O, I, G, C, E and the first match wins. If none match, the
      // current action is kept.
      if (GetAsyncKeyState(Keys.O) == KEY_HISTORY)
        new_action = GH_DragDropFileAction.Open;
      else if (GetAsyncKeyState(Keys.I) == KEY_HISTORY)
        new_action = GH_DragDropFileAction.Insert;
      else if (GetAsyncKeyState(Keys.G) == KEY_HISTORY)
        new_action = GH_DragDropFileAction.Group;
      else if (GetAsyncKeyState(Keys.C) == KEY_HISTORY)
        new_action = GH_DragDropFileAction.Cluster;
      else if (GetAsyncKeyState(Keys.E) == KEY_HISTORY)
        new_action = GH_DragDropFileAction.Examine;

      // Only a real change is copied to the canvas and repainted, so idle ticks cause no redraw.
      if (new_action != m_action)
      {
        m_action = new_action;
        m_canvas.m_dragdrop_action = new_action;
        m_canvas.Refresh();
      }
    }

    #endregion

    #region Drag and drop curl behaviour

    // CLOSED     ->     SMALL     <->     BIG
    internal void TweenClose()
    {
      // Stopping key polling freezes the action while the curl retracts. State 1 lets the paint
      // that finishes the animation move the painter to state 2.
      StopTimer();
      m_state = 1;
      StartCurlAnimation(new Point(-1, -1), 250);
    }
    internal void TweenSmall()
    {
      // Small and big both count as shown (state 0) and differ only in the tip target. StartTimer
      // does nothing if polling is already running.
      StartTimer();
      m_state = 0;
      StartCurlAnimation(new Point(50, 50), 250);
    }
    internal void TweenBig()
    {
      StartTimer();
      m_state = 0;
      StartCurlAnimation(new Point(140, 60), 250);
    }

    private void StartCurlAnimation(Point target, int duration)
    {
      // Asking again for the current target does not restart the animation, so repeated calls
      // during a drag keep their timing.
      if (m_tip1 == target) return;

      // Starting from the last painted tip lets a reversed tween continue from mid-flight. With no
      // curl yet, m_tip0 keeps its previous value.
      if (m_curl != null)
        m_tip0 = GH_Convert.ToPoint(m_curl.CurlTip);

      m_tip1 = target;
      m_tick0 = DateTime.Now.Ticks;
      // Converts milliseconds to ticks, so 250 ms gives 2,500,000 ticks.
      m_tick1 = m_tick0 + (10000L * duration);

      m_animate = true;
      m_canvas.Refresh();
    }

    internal bool IsPointOnCurl(Point pt)
    {
      bool rc = false;

      if (m_curl == null) return rc;

      // Uses m_curl from the last painted frame, so the result is false before the first paint.
      GraphicsPath path = m_curl.CurlInterior;
      rc = path.IsVisible(pt);
      path.Dispose();

      return rc;
    }

    internal bool IsPointOnBackground(Point pt)
    {
      bool rc = false;

      if (m_curl == null) return rc;

      GraphicsPath path = m_curl.BackgroundPath;
      rc = path.IsVisible(pt);
      path.Dispose();

      return rc;
    }

    /// <summary>
    /// A point in the 4 px gap between two tiles, such as (10,31), matches no box and returns None.
    /// </summary>
    internal GH_DragDropFileAction ActionFromPoint(Point pt)
    {
      if (Action_OpenFilesBox.Contains(pt)) return GH_DragDropFileAction.Open;
      if (Action_ExamineFilesBox.Contains(pt)) return GH_DragDropFileAction.Examine;
      if (Action_InsertFilesBox.Contains(pt)) return GH_DragDropFileAction.Insert;
      if (Action_InsertGroupsBox.Contains(pt)) return GH_DragDropFileAction.Group;
      if (Action_InsertClusterBox.Contains(pt)) return GH_DragDropFileAction.Cluster;
      return GH_DragDropFileAction.None;
    }

    #endregion

    #region Paint the overlay

    internal void PaintDragDropOverlay()
    {
      // This is the fraction of the tween that has elapsed; 125 ms into a 250 ms tween gives 0.5.
      // Before any tween both ticks are 0, so the divisor is 0 and the result is positive
      // infinity, which falls into the finished branch.
      var frac = (System.DateTime.Now.Ticks - m_tick0) / (double)(m_tick1 - m_tick0);

      if (frac >= 1.0)
      {
        m_animate = false;
        // When the tween is finished, the curl snaps to the exact target.
        m_curl = new GH_PageCurl(new Point(-1, -1), m_tip1);
      }
      else
      {
        // Linear interpolation: from (50,50) to (140,60) at 0.5 gives (95,55).
        double tx = m_tip0.X + frac * (m_tip1.X - m_tip0.X);
        double ty = m_tip0.Y + frac * (m_tip1.Y - m_tip0.Y);

        Point tip_now = new Point(Convert.ToInt32(tx), Convert.ToInt32(ty));
        // Both points are whole numbers, so this ends the animation once the rounded tip equals
        // the target, which can happen before frac reaches 1.
        if (GH_GraphicsUtil.Distance(tip_now, m_tip1) < 0.25)
        {
          m_animate = false;
        }

        m_curl = new GH_PageCurl(new Point(-1, -1), tip_now);
      }

      Graphics G = m_canvas.Graphics;
      // The overlay is drawn in plain control pixels, ignoring any canvas transform.
      G.ResetTransform();
      G.SmoothingMode = SmoothingMode.HighQuality;

      GraphicsPath pathBack = m_curl.BackgroundPath;
      HatchBrush backBrush = new HatchBrush(HatchStyle.NarrowHorizontal, Color.FromArgb(180, 180, 180), Color.FromArgb(210, 210, 210));

      G.RenderingOrigin = new Point(0, 0);
      G.FillPath(backBrush, pathBack);
      // Clipping to the background keeps the action tiles from showing outside the uncovered area.
      G.SetClip(pathBack);

      G.InterpolationMode = InterpolationMode.NearestNeighbor;
      RenderAction(G, Action_OpenFilesBox, m_icon_open0, m_icon_open1, m_key_open, (m_action == GH_DragDropFileAction.Open));
      RenderAction(G, Action_InsertFilesBox, m_icon_insert0, m_icon_insert1, m_key_insert, (m_action == GH_DragDropFileAction.Insert));
      RenderAction(G, Action_InsertGroupsBox, m_icon_group0, m_icon_group1, m_key_group, (m_action == GH_DragDropFileAction.Group));
      RenderAction(G, Action_InsertClusterBox, m_icon_cluster0, m_icon_cluster1, m_key_cluster, (m_action == GH_DragDropFileAction.Cluster));
      RenderAction(G, Action_ExamineFilesBox, m_icon_examine0, m_icon_examine1, m_key_examine, (m_action == GH_DragDropFileAction.Examine));

      G.ResetClip();
      backBrush.Dispose();
      pathBack.Dispose();

      // Both shadows, then the curl fill, then its black edge are drawn after the tiles, so the
      // curl sits on top of them.
      GraphicsPath pathShadowC = m_curl.CurlShadowPath;
      Brush shadowCBrush = m_curl.CurlShadowBrush;
      G.FillPath(shadowCBrush, pathShadowC);
      shadowCBrush.Dispose();
      pathShadowC.Dispose();

      GraphicsPath pathShadowB = m_curl.BackgroundShadowPath;
      Brush shadowBBrush = m_curl.BackgroundShadowBrush;
      G.FillPath(shadowBBrush, pathShadowB);
      shadowBBrush.Dispose();
      pathShadowB.Dispose();

      GraphicsPath pathCurl = m_curl.CurlPath;
      Brush fillBrush = m_curl.CurlBrush;
      G.FillPath(fillBrush, pathCurl);
      fillBrush.Dispose();
      pathCurl.Dispose();

      GraphicsPath pathEdge = m_curl.CurlEdge;
      G.DrawPath(Pens.Black, pathEdge);
      pathEdge.Dispose();

      // While the tip is moving, another regen is scheduled so the next frame advances it.
      if (m_animate == true)
      {
        m_canvas.ScheduleRegen(20);
      }
      else
      {
        // The first still frame after TweenClose ends the closing phase. State 2 makes IsAlive
        // false, and the extra Refresh lets the canvas repaint with that state.
        if (m_state == 1)
        {
          m_state = 2;
          m_canvas.Refresh();
        }
      }

      // The cursor overlay is shown only while the panel is open, not while it closes.
      if (m_state == 0 && m_draw_overlay == true) RenderOverlay(G);
    }

    /// <summary>
    /// The selected tile gets a filled and framed rectangle, 2 px larger on each side, behind its
    /// icon. The shortcut image is drawn 28 px to the right of the icon.
    /// </summary>
    void RenderAction(Graphics G, Rectangle box, Bitmap image_active, Bitmap image_inactive, Bitmap image_shortcut, bool active)
    {
      if (active)
      {
        Rectangle box2 = box;
        box2.Inflate(2, 2);

        SolidBrush back = new SolidBrush(Color.FromArgb(184, 191, 211));
        Pen frame = new Pen(Color.FromArgb(10, 36, 106));

        G.FillRectangle(back, box2);
        G.DrawRectangle(frame, box2);

        back.Dispose();
        frame.Dispose();
      }

      Rectangle boxtext = box;
      boxtext.Offset(28, 0);

      Bitmap image_back = (active) ? image_active : image_inactive;

      G.DrawImage(image_back, box);
      G.DrawImage(image_shortcut, boxtext);
    }

    void RenderOverlay(Graphics G)
    {
      Bitmap overlay = null;
      switch (m_action)
      {
        case GH_DragDropFileAction.Insert: overlay = Res_DragDrop.Overlay_Insert_48x48; break;
        case GH_DragDropFileAction.Group: overlay = Res_DragDrop.Overlay_Group_48x48; break;
        case GH_DragDropFileAction.Cluster: overlay = Res_DragDrop.Overlay_Cluster_48x48; break;
        case GH_DragDropFileAction.Open: overlay = Res_DragDrop.Overlay_Open_48x48; break;
        case GH_DragDropFileAction.Examine: overlay = Res_DragDrop.Overlay_Examine_48x48; break;
      }
      // None, or any action not listed above, draws no overlay.
      if (overlay == null) return;

      G.ResetTransform();
      G.ResetClip();

      // The overlay is placed relative to the cursor in canvas client coordinates, 18 px left of
      // it and 43 px above it, and drawn at 48×48.
      Point location = m_canvas.PointToClient(Cursor.Position);
      location.X -= 18;
      location.Y -= 43;

      G.InterpolationMode = InterpolationMode.NearestNeighbor;
      G.DrawImage(overlay, location.X, location.Y, 48, 48);
      overlay.Dispose();
    }

    #endregion
  }
}
