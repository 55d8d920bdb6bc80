using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
namespace Grasshopper.GUI
{
  /// <summary>
  /// Represents a vertical scroll bar or scroller.
  /// </summary>
  public class GH_VerticalScrollBar : GH_DoubleBufferedPanel
  {
    #region Delegates
    /// <summary>
    /// Represents a scrollbar ratio changed event handler.
    /// </summary>
    /// <param name="sender">The scrollbar object that generated the event.</param>
    /// <param name="ratio">The current scroll ratio. The ration varies between 0.0 and 1.0.</param>
    public delegate void ScrollRatioChangedEventHandler(GH_VerticalScrollBar sender, double ratio);
    #endregion

    #region Members
    /// <summary>
    /// Contains the current scroll ratio.
    /// </summary>
    private double m_target_ratio = 0.0; // Always between 0.0 and 1.0
    /// <summary>
    /// Contains information about the mouse drag (if any) in progress.
    /// </summary>
    private GH_DragInfo m_drag = null;
    /// <summary>
    /// Contians the height of the region to be scrolled through.
    /// </summary>
    private int m_target_height = 100;
    /// <summary>
    /// Contains the height of the window/screen containing the scrolled region.
    /// </summary>
    private int m_screen_height = 100;
    #endregion

    #region Constructor
    /// <summary>
    /// Creates a new scroll bar instance.
    /// </summary>
    public GH_VerticalScrollBar() : base()
    {
      this.SizeChanged += new EventHandler(GH_VerticalScrollBar_SizeChanged);
      this.PaddingChanged += new EventHandler(GH_VerticalScrollBar_PaddingChanged);
      this.MouseUp += new MouseEventHandler(GH_VerticalScrollBar_MouseUp);
      this.MouseMove += new MouseEventHandler(GH_VerticalScrollBar_MouseMove);
      this.MouseDown += new MouseEventHandler(GH_VerticalScrollBar_MouseDown);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets or sets the height of the window being scrolled.
    /// </summary>
    public int TargetHeight
    {
      get { return m_target_height; }
      set
      {
        if (m_target_height == value) { return; }
        m_target_height = value;
        this.Invalidate();
      }
    }
    /// <summary>
    /// Gets or sets the height of the scrolled window/screen.
    /// </summary>
    public int ScreenHeight
    {
      get { return m_screen_height; }
      set
      {
        if (m_screen_height == value) { return; }
        m_screen_height = value;
        this.Invalidate();
      }
    }
    /// <summary>
    /// Gets or sets a scroll ratio. If scrolling is impossible, then this field will always be set to zero.
    /// </summary>
    public double TargetRatio
    {
      get { return m_target_ratio; }
      set
      {
        if (value < 0.0) { value = 0.0; }
        if (value > 1.0) { value = 1.0; }
        // The clamping comes before the equality check, so setting 1.5 when the ratio is already
        // 1.0 raises no event.
        if (m_target_ratio == value) { return; }

        m_target_ratio = value;
        this.Invalidate();

        // Handlers run after the field is stored, so they read the new ratio.
        OnScrollRatioChanged();
      }
    }
    /// <summary>
    /// Gets or sets the vertical "offset" of the scrolled window relative to its screen.
    /// </summary>
    public int ImpliedVerticalOffset
    {
      get
      {
        if (m_target_height <= m_screen_height) { return 0; }

        int range = m_target_height - m_screen_height;
        // Rounds to the nearest pixel, so with a range of 300 and a ratio of 0.5 the offset is
        // -150. The result is always zero or negative.
        int floor = Convert.ToInt32(range * m_target_ratio);
        return -floor;
      }
      set
      {
        if (m_target_height <= m_screen_height) { this.TargetRatio = 0.0; return; }

        // Offsets run from 0 down to -(target - screen). Values outside that band are clamped
        // before being turned into a ratio.
        value = Math.Min(value, 0);
        value = Math.Max(value, m_screen_height - m_target_height);

        // With a target of 400, a screen of 100 and an offset of -150, the ratio is 150 / 300 =
        // 0.5.
        this.TargetRatio = (double)(-value) / (m_target_height - m_screen_height);
      }
    }
    /// <summary>
    /// Gets the client rectangle for the scroll bar control along any available padding.
    /// </summary>
    public System.Drawing.Rectangle GripRegion
    {
      get
      {
        Padding pad = this.Padding;
        Rectangle region = this.ClientRectangle;
        region.X += pad.Left;
        region.Y += pad.Top;
        region.Width -= pad.Horizontal;
        region.Height -= pad.Vertical;
        return region;
      }
    }
    /// <summary>
    /// Gets the grip rectangle in the scroll bar control.
    /// </summary>
    public System.Drawing.Rectangle Grip
    {
      get
      {
        Rectangle region = this.GripRegion;
        if (region.IsEmpty) { return Rectangle.Empty; }
        // A region two pixels or less on either side is too small to draw a grip in.
        if (region.Width <= 2) { return Rectangle.Empty; }
        if (region.Height <= 2) { return Rectangle.Empty; }

        // When everything fits, the grip fills the whole region and the bar cannot be dragged.
        if (m_target_height <= m_screen_height) { return region; }
        if (m_target_height <= region.Width) { return region; }

        // With a screen of 110, a target of 400 and a region 200 high, the ratio is 100/400. The
        // grip is then 50 + 10 = 60 pixels.
        double target_ratio = (m_screen_height - 10) / (double)m_target_height;
        int grip_height = Convert.ToInt32(target_ratio * region.Height) + 10;
        // The grip is never shorter than the bar is wide, so it stays at least square.
        grip_height = Math.Max(grip_height, region.Width);

        int free_height = region.Height - grip_height;
        // The grip's top travels over the free height. A ratio of 0.5 with 140 free pixels shifts
        // it down by 70.
        int grip_shift = Convert.ToInt32(m_target_ratio * free_height);

        return new System.Drawing.Rectangle(region.X, region.Top + grip_shift, region.Width, grip_height);
      }
    }
    #endregion

    #region Events
    /// <summary>
    /// Occurs when a new scroll ratio is set.
    /// </summary>
    public event ScrollRatioChangedEventHandler ScrollRatioChanged;

    /// <summary>
    /// Called when the <see cref="TargetRatio"/> has changed.
    /// </summary>
    private void OnScrollRatioChanged()
    {
      if (ScrollRatioChanged != null)
      {
        ScrollRatioChanged(this, m_target_ratio);
      }
    }
    #endregion

    #region Mouse handling
    private void GH_VerticalScrollBar_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // Drags are only started when there is something to scroll.
        if (m_screen_height >= m_target_height) { return; }
        Rectangle grip = this.Grip;
        if (grip.Contains(e.Location) == false) { return; }

        // The grip as it was at mouse down is kept. Its height is used as the fixed grip height
        // for the whole drag.
        m_drag = new GH_DragInfo(e.Location, grip);
        m_drag.Constraint = GH_Constraint.Vertical;
        m_drag.Region = this.GripRegion;
      }
    }
    private void GH_VerticalScrollBar_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        if (m_drag == null) { return; }
        m_drag.Drag(e.Location);

        // The dragged box is measured from the top of the region that was captured at mouse down.
        // Later padding changes do not affect a drag already in progress.
        int base_line = m_drag.Box_Drag.Top - m_drag.Region.Top;

        int region_height = m_drag.Region.Height;
        int grip_height = m_drag.Box_Start.Height;
        // Guards against dividing by zero when the grip fills the region. The TargetRatio setter
        // clamps any overshoot to the 0–1 range.
        if (region_height == grip_height) { this.TargetRatio = 0.0; }
        else
        {
          this.TargetRatio = base_line / (double)(region_height - grip_height);
        }

        // Repaints at once rather than waiting for the invalidation, so the grip follows the
        // mouse.
        Refresh();
      }
    }    
    private void GH_VerticalScrollBar_MouseUp(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        m_drag = null;
      }
    }
    #endregion

    #region Property change handling
    private void GH_VerticalScrollBar_PaddingChanged(object sender, EventArgs e)
    {
      this.Invalidate();
    }
    private void GH_VerticalScrollBar_SizeChanged(object sender, EventArgs e)
    {
      this.Invalidate();
    }
    #endregion

    #region Paint handlers
    /// <summary>
    /// Empty on purpose. All drawing happens in OnPaintBackground.
    /// </summary>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
    }
    protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
    {
      e.Graphics.Clear(this.BackColor);
      e.Graphics.SmoothingMode = SmoothingMode.None;

      System.Drawing.Rectangle region = this.GripRegion;
      System.Drawing.Rectangle grip = Grip;

      // Draws a fading etched line down the centre of the region, behind the grip.
      GH_GraphicsUtil.EtchFadingVertical(e.Graphics, region.Top, region.Bottom, Convert.ToInt32(Math.Floor(region.X + region.Width * 0.5) + 1), 255, 50);
      if (grip.IsEmpty) { return; }

      Color grip_start = GH_GraphicsUtil.BlendColour(SystemColors.Control, SystemColors.ControlDark, 0);
      Color grip_end = GH_GraphicsUtil.BlendColour(SystemColors.Control, SystemColors.ControlDark, 0.5);
      LinearGradientBrush grip_shade = new LinearGradientBrush(grip, grip_start, grip_end, LinearGradientMode.Horizontal);
      Pen grip_text = new Pen(SystemColors.ControlText);

      e.Graphics.FillRectangle(grip_shade, grip);
      e.Graphics.DrawRectangle(grip_text, grip);
      grip_shade.Dispose();
      grip_text.Dispose();

      // A white-to-transparent vertical gradient, drawn one pixel inside the outline, gives the
      // grip a highlight on its upper part.
      LinearGradientBrush grip_highlight = new LinearGradientBrush(grip, Color.FromArgb(255, 255, 255, 255), Color.FromArgb(0, 255, 255, 255), LinearGradientMode.Vertical);
      grip_highlight.WrapMode = WrapMode.TileFlipXY;
      Pen grip_pen = new Pen(grip_highlight);
      grip.Inflate(-1, -1);
      e.Graphics.DrawRectangle(grip_pen, grip);
      grip_pen.Dispose();
      grip_highlight.Dispose();

      // The centre is taken after the Inflate call, so the four dots sit on a 3-pixel grid around
      // the middle of the inner grip.
      int grip_x = Convert.ToInt32(grip.X + 0.5 * grip.Width) + 1;
      int grip_y = Convert.ToInt32(grip.Y + 0.5 * grip.Height) + 1;
      PaintDot(e.Graphics, grip_x - 2, grip_y - 2);
      PaintDot(e.Graphics, grip_x + 1, grip_y - 2);
      PaintDot(e.Graphics, grip_x - 2, grip_y + 1);
      PaintDot(e.Graphics, grip_x + 1, grip_y + 1);
    }
    private void PaintDot(Graphics G, int x, int y)
    {
      // Each dot is a 2x2 block: one shaded pixel at the top left and three light pixels.
      SolidBrush cshade = new SolidBrush(Color.FromArgb(80, Color.Black));
      SolidBrush clight = new SolidBrush(Color.FromArgb(200, Color.White));
      G.FillRectangle(cshade, x - 1, y - 1, 1, 1);
      G.FillRectangle(clight, x - 1, y, 1, 1);
      G.FillRectangle(clight, x, y - 1, 1, 1);
      G.FillRectangle(clight, x, y, 1, 1);
      cshade.Dispose();
      clight.Dispose();
    }
    #endregion
  }
}
