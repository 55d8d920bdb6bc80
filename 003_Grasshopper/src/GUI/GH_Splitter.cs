/*
 * Lets the user resize a sibling control by dragging a thin docked strip, and shows a timed hatch
 * fade while the mouse is over it. FindNeighbour picks the sibling touching the splitter on the
 * side given by Dock and sets the resize cursor. It reruns on load and on dock, location or size
 * changes, except during a drag. A left-button press records the screen cursor and the neighbour's
 * size, mouse moves turn the cursor offset into a new size, and the LimitGrip methods clamp that
 * size before applying it. Mouse enter starts a timer whose ticks raise two alpha values for
 * OnPaintBackground, and mouse leave zeroes them.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
namespace Grasshopper.GUI
{
  public class GH_Splitter : UserControl
  {
    /// <summary>
    /// The sibling being resized. It is null when Dock is Fill or None, when there is no parent, or
    /// when no sibling lines up exactly.
    /// </summary>
    protected Control m_neighbour;

    protected int m_minsize;

    /// <summary>
    /// Starts at int.MaxValue, so only MinSize limits the neighbour until this is set.
    /// </summary>
    protected int m_maxsize = int.MaxValue;

    /// <summary>
    /// Stored in screen coordinates from Cursor.Position, so the splitter moving under the cursor
    /// during a drag does not distort the offset.
    /// </summary>
    protected Point m_mousedown;

    /// <summary>
    /// Neighbour width or height captured at mouse-down. Every drag step measures from this, not
    /// from the previous step.
    /// </summary>
    protected int m_startsize;

    /// <summary>
    /// While true, the layout-change handlers skip FindNeighbour, so the neighbour captured at
    /// mouse-down stays in use while resizing shifts positions.
    /// </summary>
    protected bool m_dragging;

    private DateTime m_fade_start;

    private int m_fade_alpha0;

    private int m_fade_alpha1;

    private Timer withEventsField_m_fade_timer;

    private IContainer components;

    public GH_Splitter()
    {
      MouseLeave += GH_Splitter_MouseLeave;
      MouseEnter += GH_Splitter_MouseEnter;
      MouseUp += GH_Splitter_MouseUp;
      MouseMove += GH_Splitter_MouseMove;
      MouseDown += GH_Splitter_MouseDown;
      SizeChanged += GH_Splitter_SizeChanged;
      LocationChanged += GH_Splitter_LocationChanged;
      DockChanged += GH_Splitter_DockChanged;
      Load += GH_Splitter_Load;
      InitializeComponent();
      // Assigning through the property attaches FadeTimer_Tick to the new timer.
      m_fade_timer = new Timer();
      // Double buffering, with all painting done in WM_PAINT, keeps the fade repaints from
      // flickering.
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
    }

    private void GH_Splitter_Load(object sender, EventArgs e)
    {
      FindNeighbour();
    }

    private void GH_Splitter_DockChanged(object sender, EventArgs e)
    {
      if (!m_dragging)
      {
        FindNeighbour();
      }
    }

    private void GH_Splitter_LocationChanged(object sender, EventArgs e)
    {
      if (!m_dragging)
      {
        FindNeighbour();
      }
    }

    private void GH_Splitter_SizeChanged(object sender, EventArgs e)
    {
      if (!m_dragging)
      {
        FindNeighbour();
      }
    }

    /// <summary>
    /// Setting this clamps the current neighbour at once through HardFix, not only on the next
    /// drag.
    /// </summary>
    [Description("Minimum allowed neighbour size in pixels")]
    [Category("Layout")]
    public int MinSize
    {
      get
      {
        return m_minsize;
      }
      set
      {
        m_minsize = value;
        HardFix();
      }
    }

    [Description("Maximum allowed neighbour size in pixels")]
    [Category("Layout")]
    public int MaxSize
    {
      get
      {
        return m_maxsize;
      }
      set
      {
        m_maxsize = value;
        HardFix();
      }
    }

    /// <summary>
    /// Reading this can trigger a neighbour search. It returns "Name::Text" of the found control or
    /// "No neighbour".
    /// </summary>
    [Description("name of neighbour control")]
    [Category("Layout")]
    public string Neighbour
    {
      get
      {
        if (m_neighbour == null)
        {
          FindNeighbour();
        }
        return m_neighbour == null ? "No neighbour" : $"{m_neighbour.Name}::{m_neighbour.Text}";
      }
    }

    /// <summary>
    /// The neighbour must touch the splitter's edge on the docked side and match its full extent on
    /// the other axis. For example, with Dock Left, the sibling's Right must equal this Left and
    /// its Top and Bottom must match. The first sibling that fits wins.
    /// </summary>
    public void FindNeighbour()
    {
      m_neighbour = null;
      switch (Dock)
      {
        case DockStyle.Left:
        case DockStyle.Right:
          Cursor = Cursors.VSplit;
          break;
        case DockStyle.Top:
        case DockStyle.Bottom:
          Cursor = Cursors.HSplit;
          break;
        // Fill and None give no resize direction, so the search stops with the neighbour left
        // null.
        default:
          Cursor = Cursors.Default;
          return;
      }
      var parent = Parent;
      if (parent == null)
      {
        return;
      }
      switch (Dock)
      {
        case DockStyle.Left:
          foreach (Control control in parent.Controls)
          {
            if (!ReferenceEquals(control, this) && control.Right == Left && control.Top == Top && control.Bottom == Bottom)
            {
              m_neighbour = control;
              break;
            }
          }
          break;
        case DockStyle.Right:
          foreach (Control control in parent.Controls)
          {
            if (!ReferenceEquals(control, this) && control.Left == Right && control.Top == Top && control.Bottom == Bottom)
            {
              m_neighbour = control;
              break;
            }
          }
          break;
        case DockStyle.Top:
          foreach (Control control in parent.Controls)
          {
            if (!ReferenceEquals(control, this) && control.Bottom == Top && control.Left == Left && control.Right == Right)
            {
              m_neighbour = control;
              break;
            }
          }
          break;
        case DockStyle.Bottom:
          foreach (Control control in parent.Controls)
          {
            if (!ReferenceEquals(control, this) && control.Top == Bottom && control.Left == Left && control.Right == Right)
            {
              m_neighbour = control;
              break;
            }
          }
          break;
        default:
          return;
      }
    }

    /// <summary>
    /// Applies the minimum first and then the maximum, so if MinSize exceeds MaxSize the neighbour
    /// ends at MaxSize. Does nothing until a neighbour has been found.
    /// </summary>
    protected void HardFix()
    {
      if (m_neighbour == null)
      {
        return;
      }
      switch (Dock)
      {
        case DockStyle.Left:
        case DockStyle.Right:
          if (m_neighbour.Width < m_minsize)
          {
            m_neighbour.Width = m_minsize;
          }
          if (m_neighbour.Width > m_maxsize)
          {
            m_neighbour.Width = m_maxsize;
          }
          break;
        case DockStyle.Top:
        case DockStyle.Bottom:
          if (m_neighbour.Height < m_minsize)
          {
            m_neighbour.Height = m_minsize;
          }
          if (m_neighbour.Height > m_maxsize)
          {
            m_neighbour.Height = m_maxsize;
          }
          break;
      }
    }

    /// <summary>
    /// Reapplies the limits and any fixed-size snapping to the neighbour's current size, searching
    /// for a neighbour first if none is set.
    /// </summary>
    public void AdjustNeighbour()
    {
      if (m_neighbour == null)
      {
        FindNeighbour();
      }
      if (m_neighbour == null)
      {
        return;
      }
      switch (Dock)
      {
        case DockStyle.Left:
        case DockStyle.Right:
          LimitGrip_Horizontal(m_neighbour.Width);
          break;
        case DockStyle.Top:
        case DockStyle.Bottom:
          LimitGrip_Vertical(m_neighbour.Height);
          break;
      }
    }

    /// <summary>
    /// Clamps to MinSize and then MaxSize, then lets an IGH_FixedSizeControl neighbour snap the
    /// value. The snapped width is applied as given, without a second clamp. The neighbour is
    /// resized and refreshed only when the width actually changes.
    /// </summary>
    private void LimitGrip_Horizontal(int new_width)
    {
      new_width = Math.Max(new_width, m_minsize);
      new_width = Math.Min(new_width, m_maxsize);
      if (m_neighbour is IGH_FixedSizeControl fixedSizeControl)
      {
        new_width = fixedSizeControl.NearestWidth(new_width);
      }
      if (m_neighbour.Width != new_width)
      {
        m_neighbour.Width = new_width;
        m_neighbour.Refresh();
      }
    }

    /// <summary>
    /// Same steps as LimitGrip_Horizontal, applied to height: clamp to MinSize then MaxSize, snap,
    /// and resize only on change.
    /// </summary>
    private void LimitGrip_Vertical(int new_height)
    {
      new_height = Math.Max(new_height, m_minsize);
      new_height = Math.Min(new_height, m_maxsize);
      if (m_neighbour is IGH_FixedSizeControl fixedSizeControl)
      {
        new_height = fixedSizeControl.NearestHeight(new_height);
      }
      if (m_neighbour.Height != new_height)
      {
        m_neighbour.Height = new_height;
        m_neighbour.Refresh();
      }
    }

    /// <summary>
    /// Only the left button starts a drag. Any other button clears the recorded position and the
    /// drag flag.
    /// </summary>
    private void GH_Splitter_MouseDown(object sender, MouseEventArgs e)
    {
      if (m_neighbour == null)
      {
        FindNeighbour();
      }
      if (m_neighbour == null)
      {
        return;
      }
      switch (e.Button)
      {
        case MouseButtons.Left:
          m_mousedown = Cursor.Position;
          m_dragging = true;
          switch (Dock)
          {
            case DockStyle.Left:
            case DockStyle.Right:
              m_startsize = m_neighbour.Width;
              return;
            case DockStyle.Top:
            case DockStyle.Bottom:
              m_startsize = m_neighbour.Height;
              break;
          }
          break;
        default:
          m_mousedown = Point.Empty;
          m_dragging = false;
          break;
      }
    }

    /// <summary>
    /// A move with a button other than the left one cancels the drag, the same way a non-left press
    /// does.
    /// </summary>
    private void GH_Splitter_MouseMove(object sender, MouseEventArgs e)
    {
      if (!m_dragging)
      {
        return;
      }
      if (m_neighbour == null)
      {
        return;
      }
      switch (e.Button)
      {
        case MouseButtons.Left:
          var position = Cursor.Position;
          switch (Dock)
          {
            // The neighbour lies to the left, so moving right grows it. With a start width of 200,
            // down.X 500 and current X 530, delta_x is -30 and the new width is 230.
            case DockStyle.Left:
            {
              int delta_x = m_mousedown.X - position.X;
              LimitGrip_Horizontal(m_startsize - delta_x);
              return;
            }
            // The neighbour lies to the right, so the sign is reversed. The same 30-pixel move to
            // the right shrinks a width of 200 to 170.
            case DockStyle.Right:
            {
              int delta_1 = position.X - m_mousedown.X;
              LimitGrip_Horizontal(m_startsize - delta_1);
              return;
            }
            case DockStyle.Top:
            {
              int delta_y0 = m_mousedown.Y - position.Y;
              LimitGrip_Vertical(m_startsize - delta_y0);
              return;
            }
            case DockStyle.Bottom:
                    {
                        int delta_y = position.Y - m_mousedown.Y;
                        LimitGrip_Vertical(m_startsize - delta_y);
                        break;
                    }
                    default:
                        break;
                       };
          break;
        default:
          m_mousedown = Point.Empty;
          m_dragging = false;
          break;
      }
    }

    private void GH_Splitter_MouseUp(object sender, MouseEventArgs e)
    {
      m_mousedown = Point.Empty;
      m_dragging = false;
    }

    /// <summary>
    /// Restarts the fade from zero elapsed time on each entry. Ticks arrive about every 30 ms.
    /// </summary>
    private void GH_Splitter_MouseEnter(object sender, EventArgs e)
    {
      m_fade_start = DateTime.Now;
      m_fade_timer.Interval = 30;
      m_fade_timer.Start();
    }

    /// <summary>
    /// Zeroing both alphas and repainting returns the background to the plain colour at once.
    /// </summary>
    private void GH_Splitter_MouseLeave(object sender, EventArgs e)
    {
      m_fade_timer.Stop();
      m_fade_alpha0 = 0;
      m_fade_alpha1 = 0;
      Invalidate();
    }

    /// <summary>
    /// Moves the Tick subscription when the timer is replaced, so only the current timer drives
    /// FadeTimer_Tick.
    /// </summary>
    private Timer m_fade_timer
    {
      get
      {
        return withEventsField_m_fade_timer;
      }
      set
      {
        if (withEventsField_m_fade_timer != null)
        {
          withEventsField_m_fade_timer.Tick -= FadeTimer_Tick;
        }
        withEventsField_m_fade_timer = value;
        if (withEventsField_m_fade_timer != null)
        {
          withEventsField_m_fade_timer.Tick += FadeTimer_Tick;
        }
      }
    }

    /// <summary>
    /// Derives both alphas from elapsed milliseconds over staggered windows, 200–500 and 400–700,
    /// so the second hatch colour lags the first. The timer stops once the second alpha reaches
    /// 100.
    /// </summary>
    private void FadeTimer_Tick(object sender, EventArgs e)
    {
      TimeSpan timeSpan = DateTime.Now - m_fade_start;
      var totalMilliseconds = timeSpan.TotalMilliseconds;
      m_fade_alpha0 = GH_GraphicsUtil.BlendInteger(200.0, 500.0, 0, 100, totalMilliseconds);
      m_fade_alpha1 = GH_GraphicsUtil.BlendInteger(400.0, 700.0, 0, 100, totalMilliseconds);
      if (m_fade_alpha1 >= 100)
      {
        m_fade_timer.Stop();
      }
      Invalidate();
    }

    /// <summary>
    /// Fills a hatch only when the first alpha is above zero. Both hatch colours come from the
    /// foreground colour chosen for BackColor, at the two fade alphas.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      e.Graphics.Clear(BackColor);
      if (m_fade_alpha0 <= 0)
      {
        return;
      }
      var color = Color.FromArgb(m_fade_alpha0, GH_GraphicsUtil.ForegroundColour(BackColor, 255));
      var color2 = Color.FromArgb(m_fade_alpha1, GH_GraphicsUtil.ForegroundColour(BackColor, 255));
      var hatchBrush = new HatchBrush(HatchStyle.DarkDownwardDiagonal, color, color2);
      var clientRectangle = ClientRectangle;
      // One pixel is taken off the height, so the bottom row keeps the cleared background colour.
      clientRectangle.Height--;
      e.Graphics.FillRectangle(hatchBrush, clientRectangle);
      hatchBrush.Dispose();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
    }

    /// <summary>
    /// Disposes the component container only on an explicit dispose. The base call in finally
    /// always runs.
    /// </summary>
    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing)
        {
          if (components != null)
          {
            components.Dispose();
          }
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      SuspendLayout();
      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      Name = "GH_Splitter";
      ResumeLayout(false);
    }
  }
}
