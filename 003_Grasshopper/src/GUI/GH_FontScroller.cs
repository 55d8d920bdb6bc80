/*
 * Draws an endlessly looping strip of sample sentences in the control's current font as a live
 * font preview. The sentences are loaded once, shuffled and laid out end to end as boxes whose
 * combined width m_total is the loop length, while m_offset is the scroll position. A
 * System.Timers timer advances the offset and marshals each step to the UI thread; left-drags move
 * the offset by hand, and a small round button pauses or resumes the timer. Resizes and font
 * changes lay the boxes out again but keep the same fraction of the strip centred.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Timers;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Resources;

namespace Grasshopper.GUI
{
  public class GH_FontScroller: GH_DoubleBufferedPanel
  {

#region "Timer"

    /// <summary>
    /// Toggled by clicking the round button; while true the timer is destroyed and mouse-up does
    /// not restart it.
    /// </summary>
    private bool m_paused;

    /// <summary>
    /// Created once the window handle exists and torn down with it, on pause and during drags.
    /// </summary>
    private System.Timers.Timer m_timer;
    /// <summary>
    /// True from the moment a tick queues ThreadSafeTick until that call runs, so a slow UI thread
    /// never gets a backlog of ticks.
    /// </summary>
    private bool m_waiting;

#endregion

    public delegate void PostPaint(Graphics graphics);

    private const string DefaultPangram = "The quick brown fox jumps over the lazy dog.";

    /// <summary>
    /// Sentences in display order and their laid-out boxes at matching indices; GetDisplayPangrams
    /// falls back to the default sentence if the counts differ.
    /// </summary>
    private List<string> m_pangrams;
    private List<Rectangle> m_boxes;
    /// <summary>
    /// Combined width of all boxes in pixels and the loop length of the scroll; at least 10 after
    /// layout, so the wrap loops and divisions always make progress.
    /// </summary>
    private int m_total = 10;

    /// <summary>
    /// Scroll position in pixels from the start of the strip.
    /// </summary>
    private int m_offset;

    /// <summary>
    /// Drag state: m_dragfrom is the offset and m_dragstart the mouse X when the drag began.
    /// </summary>
    private bool m_dragging;
    private int m_dragstart;
    private int m_dragfrom;

    private PostPaint m_postPaintDelegate;

    public GH_FontScroller()
    {
      FontChanged += GH_FontScroller_FontChanged;
      SizeChanged += GH_FontScroller_SizeChanged;

      MouseUp += GH_FontScroller_MouseUp;
      MouseMove += GH_FontScroller_MouseMove;
      MouseDown += GH_FontScroller_MouseDown;

      HandleDestroyed += GH_FontScroller_HandleDestroyed;
      HandleCreated += GH_FontScroller_HandleCreated;
    }

    /// <summary>
    /// A 13×13 square set 3 pixels in from the left, with its bottom edge 3 pixels above the client
    /// bottom; it serves both for hit-testing and for drawing the button.
    /// </summary>
    private Rectangle PauseRegion
    {
      get
      {
        Rectangle r = ClientRectangle;
        r.X += 3;
        r.Y = r.Bottom - 16;
        r.Width = 13;
        r.Height = 13;
        return r;
      }
    }

    #region Timer Mgmt

    private void GH_FontScroller_HandleCreated(object sender, EventArgs e)
    {
      EnsureTimer();
    }

    private void GH_FontScroller_HandleDestroyed(object sender, EventArgs e)
    {
      DestroyTimer();
    }

    private void EnsureTimer()
    {
      if (m_timer != null) return;

      // Fires every 50 ms on a thread-pool thread; TimerTick handles the hop back to the UI
      // thread.
      m_timer = new System.Timers.Timer(50.0);
      m_timer.AutoReset = true;
      m_timer.Start();

      m_timer.Elapsed += TimerTick;
    }

    private void DestroyTimer()
    {
      if (m_timer == null) return;

      m_timer.Elapsed -= TimerTick;
      m_timer.Stop();
      m_timer.Dispose();

      // Clearing the field lets EnsureTimer build a new timer on resume or mouse-up.
      m_timer = null;
    }

    private void TimerTick(object sender, ElapsedEventArgs e)
    {
      // The control can be disposed while the timer still fires, and invoking on it then would
      // fail, so the timer stops itself.
      if (IsDisposed)
      {
        DestroyTimer();
        return;
      }
      if (m_waiting) { return; }

      m_waiting = true;
      // Invoke waits until ThreadSafeTick has run on the UI thread, where the offset is changed
      // and the repaint requested.
      Invoke(new Action(ThreadSafeTick));
    }

    private void ThreadSafeTick()
    {
      m_waiting = false;
      // Larger fonts scroll faster, at 1, 2 or 3 pixels per 50 ms tick (20, 40 or 60 pixels per
      // second), split at 12 and 24 points.
      if (Font.SizeInPoints <= 12.0)
      {
        m_offset += 1;
      }
      else if (Font.SizeInPoints <= 24.0)
      {
        m_offset += 2;
      }
      else
      {
        m_offset += 3;
      }
      WrapOffset();
      Invalidate();
    }
    #endregion

    #region "Tools"

    /// <summary>
    /// Brings m_offset into [0, m_total) by adding or subtracting whole loop lengths; with m_total
    /// 600, -50 becomes 550 and 1250 becomes 50.
    /// </summary>
    private void WrapOffset()
    {
      if (m_offset < 0)
      {
        while (m_offset < 0)
        {
          m_offset += m_total;
        }
      }
      else
      {
        while (m_offset >= m_total)
        {
          m_offset -= m_total;
        }
      }
    }
    /// <summary>
    /// Loads the sentence list once. m_pangrams is assigned before LayoutPangrams runs, so the
    /// EnsurePangrams call inside LayoutPangrams returns at once instead of recursing.
    /// </summary>
    private void EnsurePangrams()
    {
      if (m_pangrams != null) { return; }
      m_pangrams = new List<string>();

      // In the designer the resource text is not read and the default sentence is used.
      if (DesignMode)
      {
        m_pangrams.Add(DefaultPangram);
        LayoutPangrams();
        return;
      }

      string sPangrams = Res_TextData.Pangrams;
      if (sPangrams == null || sPangrams.Length == 0)
      {
        m_pangrams.Add(DefaultPangram);
        LayoutPangrams();
        return;
      }
      // Splitting on each newline character and dropping empty entries keeps CR-LF pairs and blank
      // lines from producing empty sentences.
      string[] pangrams = sPangrams.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      if (pangrams == null || pangrams.Length == 0)
      {
        m_pangrams.Add(DefaultPangram);
        LayoutPangrams();
        return;
      }
      // Sorting random keys with the sentences as the paired array shuffles them, so each newly
      // built list starts in its own order.
      double[] keys = new double[pangrams.Length];
      Random random = new Random();
      for (int i = 0; i <= pangrams.Length - 1; i++)
      {
        keys[i] = random.NextDouble();
      }
      Array.Sort(keys, pangrams);

      foreach (string pangram in pangrams)
      {
        if (string.IsNullOrEmpty(pangram)) { continue; }
        m_pangrams.Add(pangram);
      }
      // Guarantees at least one sentence, so layout always has a box.
      if (m_pangrams.Count == 0)
      {
        m_pangrams.Add(DefaultPangram);
      }

      LayoutPangrams();
    }

    /// <summary>
    /// Places the boxes side by side from x = 0, each as tall as the client area. A 300-pixel
    /// sentence at 10 pt gets a 320-pixel box, which is 10 pixels of margin on each side of the
    /// centred text, and the next box starts at 320.
    /// </summary>
    private void LayoutPangrams()
    {
      EnsurePangrams();

      m_boxes = new List<Rectangle>();
      m_total = 0;
      foreach (string pangram in m_pangrams)
      {
        int w = GH_FontServer.StringWidth(pangram, Font);
        w = w + Convert.ToInt32(Font.SizeInPoints * 2.0f);

        m_boxes.Add(new Rectangle(m_total, ClientRectangle.Top, w, ClientRectangle.Height));
        m_total += w;
      }

      m_total = Math.Max(m_total, 10);
    }

    /// <summary>
    /// Collects the boxes that overlap the client area from three copies of the strip, shifted by
    /// -m_total, 0 and +m_total after the offset, which hides the loop's seam. With boxes [0,300)
    /// and [300,600), offset 500 and width 250, the middle copy shows the second box at [-200,100)
    /// and the right copy the first at [100,400).
    /// </summary>
    private void GetDisplayPangrams(ref List<string> pangrams, ref List<Rectangle> boxes)
    {
      pangrams = new List<string>();
      boxes = new List<Rectangle>();

      // Before layout, or if the two lists disagree, the default sentence is drawn across the
      // whole control.
      if (m_pangrams == null || m_boxes == null ||
        m_pangrams.Count == 0 || m_boxes.Count == 0 ||
        m_pangrams.Count != m_boxes.Count)
      {

        pangrams.Add(DefaultPangram);
        boxes.Add(ClientRectangle);
        return;
      }

      int xleft = ClientRectangle.Left;
      int xright = ClientRectangle.Right;

      for (int i = 0; i <= m_boxes.Count - 1; i++)
      {
        Rectangle b = m_boxes[i];
        b.Offset(-m_offset, 0);
        b.Offset(-m_total, 0);
        if (b.Right <= xleft) { continue; }
        if (b.Left >= xright) { continue; }

        pangrams.Add(m_pangrams[i]);
        boxes.Add(b);
      }
      for (int i = 0; i <= m_boxes.Count - 1; i++)
      {
        Rectangle b = m_boxes[i];
        b.Offset(-m_offset, 0);

        if (b.Right <= xleft) { continue; }
        if (b.Left >= xright) { continue; }

        pangrams.Add(m_pangrams[i]);
        boxes.Add(b);
      }
      for (int i = 0; i <= m_boxes.Count - 1; i++)
      {
        Rectangle b = m_boxes[i];
        b.Offset(-m_offset, 0);
        b.Offset(m_total, 0);
        if (b.Right <= xleft) { continue; }
        if (b.Left >= xright) { continue; }

        pangrams.Add(m_pangrams[i]);
        boxes.Add(b);
      }
    }

    /// <summary>
    /// The strip position under the control's centre as a fraction of m_total, and the setter
    /// inverts it. With width 200 (centre 100), offset 200 and m_total 1000 this gives 0.3; if a
    /// new layout makes m_total 2000, setting 0.3 yields offset 500 and keeps the same text
    /// centred.
    /// </summary>
    private double NormalisedOffset
    {
      get
      {
        double center = 0.5 * (ClientRectangle.Left + ClientRectangle.Right);
        double loc = center + m_offset;
        return (loc / m_total);
      }
      set
      {
        double center = 0.5 * (ClientRectangle.Left + ClientRectangle.Right);
        double val = value * m_total;
        m_offset = Convert.ToInt32(val - center);
      }
    }
    #endregion

    private void GH_FontScroller_MouseDown(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
          // A click on the round button toggles pause and returns, so it never starts a drag.
          if (PauseRegion.Contains(e.Location))
          {
            m_paused = !m_paused;
            if (m_paused)
            {
              DestroyTimer();
            }
            else
            {
              EnsureTimer();
            }
            Invalidate();
            return;
          }
          {
            // Any other left press stops the auto-scroll and records where the drag begins.
            DestroyTimer();
            m_dragging = true;
            m_dragfrom = m_offset;
            m_dragstart = e.X;
          }
          break;
      }
    }

    private void GH_FontScroller_MouseMove(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:

          if (m_dragging)
          {
            // Moving the mouse right lowers the offset, so the text follows the pointer; starting
            // at X 100 with offset 40, X 130 gives offset 10.
            m_offset = m_dragfrom + (m_dragstart - e.X);
            WrapOffset();
            Invalidate();
            return;
          }

          break;

      }
    }

    private void GH_FontScroller_MouseUp(object sender, MouseEventArgs e)
    {
      switch (e.Button)
      {
        case MouseButtons.Left:
          if (m_dragging)
          {
            m_dragging = false;
          }
          // Auto-scroll resumes on release unless the user paused it.
          if (!m_paused)
          {
            EnsureTimer();
          }
          break;
      }
    }

    public PostPaint PostPaintDelegate
    {
      get
      {
        return m_postPaintDelegate;
      }
      set
      {
        // Repaints so the new overlay appears at once.
        m_postPaintDelegate = value;
        Invalidate();
      }
    }

    /// <summary>
    /// A new layout changes m_total, so the centred fraction is saved first and restored afterwards
    /// to keep the same text in view.
    /// </summary>
    private void GH_FontScroller_SizeChanged(object sender, EventArgs e)
    {
      double offset = NormalisedOffset;
      LayoutPangrams();
      NormalisedOffset = offset;
      Invalidate();
    }
    /// <summary>
    /// New font metrics change every box width, so this follows the same save, relayout and restore
    /// steps as a resize.
    /// </summary>
    private void GH_FontScroller_FontChanged(object sender, EventArgs e)
    {
      double offset = NormalisedOffset;
      LayoutPangrams();
      NormalisedOffset = offset;
      Invalidate();
    }

    /// <summary>
    /// Left empty because OnPaint clears the whole client area itself.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }
    protected override void OnPaint(PaintEventArgs e)
    {
      EnsurePangrams();
      e.Graphics.Clear(BackColor);
      // A faint dotted grid in the foreground colour at alpha 30 sits behind the text.
      HatchBrush b = new HatchBrush(HatchStyle.DottedGrid, Color.FromArgb(30, ForeColor), Color.Transparent);
      e.Graphics.FillRectangle(b, ClientRectangle);
      b.Dispose();

      // Text up to 12 points gets a crisp hint, up to 100 points a smooth hint, and anything
      // larger single-bit-per-pixel rendering.
      if (Font.SizeInPoints <= 12.0)
      {
        e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      }
      else if (Font.SizeInPoints <= 100.0)
      {
        e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
      }
      else
      {
        e.Graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
      }

      List<string> pangrams = null;
      List<Rectangle> boxes = null;
      GetDisplayPangrams(ref pangrams, ref boxes);

      StringFormat format = GH_TextRenderingConstants.CenterCenter;
      SolidBrush shadow = new SolidBrush(Color.FromArgb(50, ForeColor));
      SolidBrush brush = new SolidBrush(ForeColor);

      for (int i = 0; i <= pangrams.Count - 1; i++)
      {
        Rectangle box = boxes[i];
        // The shadow is drawn 2 pixels right and down at alpha 50 before the text, so the text
        // paints over it.
        box.Offset(2, 2);
        e.Graphics.DrawString(pangrams[i], Font, shadow, box, format);
        e.Graphics.DrawString(pangrams[i], Font, brush, boxes[i], format);
      }

      shadow.Dispose();
      brush.Dispose();

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      e.Graphics.FillEllipse(SystemBrushes.ControlDarkDark, PauseRegion);
      // While paused the button shows a play triangle; while running it shows two pause bars drawn
      // without antialiasing.
      if (m_paused)
      {
        Point[] triangle = new Point[3];
        Point loc = PauseRegion.Location;
        triangle[0] = new Point(loc.X + 5, loc.Y + 3);
        triangle[1] = new Point(loc.X + 10, loc.Y + 7);
        triangle[2] = new Point(loc.X + 5, loc.Y + 11);
        e.Graphics.FillPolygon(Brushes.White, triangle);
      }
      else
      {
        Point loc = PauseRegion.Location;
        e.Graphics.SmoothingMode = SmoothingMode.None;
        e.Graphics.FillRectangle(Brushes.White, new Rectangle(loc.X + 4, loc.Y + 4, 2, 6));
        e.Graphics.FillRectangle(Brushes.White, new Rectangle(loc.X + 8, loc.Y + 4, 2, 6));
      }

      // The optional overlay is drawn last, above the text and the button.
      if (PostPaintDelegate != null)
      {
        PostPaintDelegate(e.Graphics);
      }
    }
  }
}
