/*
 * Lets the user set the tooltip wiggle radius and try it out on a live panel. The digit scroller
 * and the global setting update each other through ValueChanged and the setting's change event,
 * which is subscribed on Load and removed when the handle is destroyed. Mouse moves over the
 * tracker panel are recorded in a shared GH_MouseTracker. Each paint draws the radius circle, a
 * fading trail of recent positions and their deviation, then drops frames older than two seconds
 * and invalidates again while any remain, so the trail keeps fading without further input.
 */
using System;
using System.Diagnostics;
using Grasshopper.GUI.Base;
using Grasshopper.Resources;
using Rhino.Runtime;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Grasshopper.GUI.SettingsControls
{
  public class GH_TooltipSettings_FrontEnd : UserControl
  {
    private GH_MouseTracker m_tracker = new GH_MouseTracker();

    public GH_TooltipSettings_FrontEnd()
    {
      this.HandleDestroyed += GH_CanvasSettings_FrontEnd_HandleDestroyed;
      this.Load += GH_TooltipSettings_FrontEnd_Load;
      InitializeComponent();

      if (HostUtils.RunningOnOSX)
      {
        this.BackColor = Color.Transparent;
      }
    }

    private void GH_TooltipSettings_FrontEnd_Load(object sender, EventArgs e)
    {
      CentralSettings.TooltipWiggleRadiusChanged += TooltipWiggleRadiusChanged;
      // Called once after subscribing, so the scroller and the panel show the stored radius as
      // soon as the control loads.
      TooltipWiggleRadiusChanged();

      m_tracker.MaximumDuration = new TimeSpan(20000000); // == 2s
    }

    private void GH_CanvasSettings_FrontEnd_HandleDestroyed(object sender, EventArgs e)
    {
      CentralSettings.TooltipWiggleRadiusChanged -= TooltipWiggleRadiusChanged;
    }

    private void TooltipWiggleRadiusChanged()
    {
      WiggleScroller.Value = CentralSettings.TooltipWiggleRadius;
      TrackerPanel.Invalidate();
    }

    private void WiggleScroller_ValueChanged(object sender, GH_DigitScrollerEventArgs e)
    {
      // The scroller is set to 0–100 with no decimal places; the panel repaints so the circle
      // shows the new radius.
      CentralSettings.TooltipWiggleRadius = Convert.ToInt32(e.Value);
      TrackerPanel.Invalidate();
    }

    private void TrackerPanel_MouseMove(object sender, MouseEventArgs e)
    {
      m_tracker.Record(e.Location);
      TrackerPanel.Invalidate();
    }

    private void TrackerPanel_MouseEnter(object sender, EventArgs e)
    {
      // Frames older than the two-second window are dropped on entry, so no stale trail from an
      // earlier visit is drawn. The tooltip is hidden without fade or animation, and DoEvents lets
      // that hide be processed before continuing.
      m_tracker.DropFrames(DateTime.Now - m_tracker.MaximumDuration);

      ToolTip.UseFading = false;
      ToolTip.UseAnimation = false;
      ToolTip.Hide(this.FindForm());
      Application.DoEvents();
    }

    private void TrackerPanel_Paint(object sender, PaintEventArgs e)
    {
      e.Graphics.Clear(SystemColors.Control);

      // The frame is one pixel smaller than the client area because DrawRectangle covers width+1
      // by height+1 pixels. For a 303×80 panel the frame is 302×79, and the centre c is (151, 40),
      // with 39.5 rounding to the even 40.
      Rectangle frame = TrackerPanel.ClientRectangle;
      frame.Width -= 1;
      frame.Height -= 1;

      HatchBrush back = new HatchBrush(HatchStyle.DarkUpwardDiagonal, GH_GraphicsUtil.ScaleColour(SystemColors.Control, 0.97), GH_GraphicsUtil.ScaleColour(SystemColors.Control, 1));

      e.Graphics.FillRectangle(back, frame);
      back.Dispose();

      // Draw cursor center hair.
      Point c = new Point(Convert.ToInt32(frame.X + 0.5 * frame.Width), Convert.ToInt32(frame.Y + 0.5 * frame.Height));

      e.Graphics.DrawLine(Pens.DarkRed, c.X, c.Y - 4, c.X, c.Y + 4);
      e.Graphics.DrawLine(Pens.DarkRed, c.X - 4, c.Y, c.X + 4, c.Y);

      // Draw paths
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      // The clip keeps the circle, trail and text inside the frame; ResetClip lifts it before the
      // border is drawn.
      e.Graphics.SetClip(frame);

      int r = CentralSettings.TooltipWiggleRadius;

      // No circle is drawn for radius 0. For r = 10 the bounds are a 20×20 square centred on c.
      if (r > 0)
      {
        Rectangle bounds = new Rectangle(c.X - r, c.Y - r, 2 * r, 2 * r);

        Pen pen_large = new Pen(Color.FromArgb(20, SystemColors.ControlDark), 3);
        Pen pen_small = new Pen(Color.FromArgb(200, SystemColors.ControlDark), 1);

        e.Graphics.DrawEllipse(pen_large, bounds);
        e.Graphics.DrawEllipse(pen_small, bounds);

        pen_large.Dispose();
        pen_small.Dispose();
      }

      // Draw tracking rope.
      if (m_tracker.FrameCount > 1)
      {
        long timeNow = DateTime.Now.Ticks;
        long timeThen = (DateTime.Now - m_tracker.MaximumDuration).Ticks;

        // Walks down from the highest index. For each frame, the inner loop looks back for the
        // first earlier frame more than 2 px away, falling back to frame 0, so jitter under 2 px
        // is bridged by one longer segment.
        for (int i = m_tracker.FrameCount - 1; i > 0; i--)
        {
          GH_TrackerFrame prev = m_tracker[i], last = default(GH_TrackerFrame);

          for (int j = i - 1; j >= 0; j--)
          {
            last = m_tracker[j];
            if (GH_GraphicsUtil.Distance(prev.PositionScreen, last.PositionScreen) > 2.0f)
              break;
          }

          long time = prev.Time.Ticks;
          // posX places the frame's time in the two-second window: 0 at its start and 1 now. A
          // frame 1 s old gives 0.5 and alpha 100.
          double posX = (time - timeThen) / (double)(timeNow - timeThen);

          int alpha = Convert.ToInt32(posX * 200);
          // The loop stops at the first segment whose alpha is below 5, so frames at lower indices
          // are not drawn.
          if (alpha < 5) break;
          if (alpha > 200) alpha = 200;

          int alpha2 = Convert.ToInt32(alpha * 0.1);
          // The 3 px halo uses a tenth of alpha and is drawn only when that exceeds 5, which needs
          // alpha of about 55 or more, so only the newer part of the trail gets one.
          if (alpha2 > 5)
          {
            Pen p2 = new Pen(Color.FromArgb(alpha2, SystemColors.ControlText), 3);
            e.Graphics.DrawLine(p2, prev.PositionControl, last.PositionControl);
            p2.Dispose();
          }

          Pen p = new Pen(Color.FromArgb(alpha, SystemColors.ControlText), 1);
          e.Graphics.DrawLine(p, prev.PositionControl, last.PositionControl);
          p.Dispose();
        }
      }

      // Draw max deviation.
      if (m_tracker.FrameCount > 1)
      {

        // The deviation is measured from the window start onward; the text rounds it to whole
        // pixels and shows the frame count in parentheses.
        double deviation = m_tracker.Deviation(DateTime.Now - m_tracker.MaximumDuration, DateTime.MaxValue);

        e.Graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
        e.Graphics.DrawString(string.Format("Maximum deviation: {0:0}pix/2s ({1})", deviation, m_tracker.FrameCount), TrackerPanel.Font, SystemBrushes.ControlText, 7, 7);
      }

      // Undo view mutations.
      e.Graphics.ResetClip();

      // Draw border.
      GH_GraphicsUtil.ShadowRectangle(e.Graphics, frame, 10, 50);
      e.Graphics.DrawRectangle(SystemPens.ControlText, frame);

      // Drop old frames that would not be drawn anyways.
      m_tracker.DropFrames(DateTime.Now - m_tracker.MaximumDuration);
      // Repainting continues while any frame is left, so the trail fades out even when the mouse
      // is still; once every frame is dropped the panel stops invalidating itself.
      if (m_tracker.FrameCount > 0) TrackerPanel.Invalidate();
    }
    [DebuggerNonUserCode()]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
        {
          components.Dispose();
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    //Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;
    internal TableLayoutPanel TableLayoutPanel1;
    internal Panel RibbonIconPanel;
    private GH_DigitScroller withEventsField_WiggleScroller;
    internal GH_DigitScroller WiggleScroller
    {
      get { return withEventsField_WiggleScroller; }
      set
      {
        if (withEventsField_WiggleScroller != null)
        {
          withEventsField_WiggleScroller.ValueChanged -= WiggleScroller_ValueChanged;
        }
        withEventsField_WiggleScroller = value;
        if (withEventsField_WiggleScroller != null)
        {
          withEventsField_WiggleScroller.ValueChanged += WiggleScroller_ValueChanged;
        }
      }
    }
    private GH_DoubleBufferedPanel withEventsField_TrackerPanel;
    /// <summary>
    /// The setter moves the MouseMove, MouseEnter and Paint handlers to the new panel;
    /// InitializeComponent assigns through it.
    /// </summary>
    internal GH_DoubleBufferedPanel TrackerPanel
    {
      get { return withEventsField_TrackerPanel; }
      set
      {
        if (withEventsField_TrackerPanel != null)
        {
          withEventsField_TrackerPanel.MouseMove -= TrackerPanel_MouseMove;
          withEventsField_TrackerPanel.MouseEnter -= TrackerPanel_MouseEnter;
          withEventsField_TrackerPanel.Paint -= TrackerPanel_Paint;
        }
        withEventsField_TrackerPanel = value;
        if (withEventsField_TrackerPanel != null)
        {
          withEventsField_TrackerPanel.MouseMove += TrackerPanel_MouseMove;
          withEventsField_TrackerPanel.MouseEnter += TrackerPanel_MouseEnter;
          withEventsField_TrackerPanel.Paint += TrackerPanel_Paint;
        }
      }
    }
    internal System.Windows.Forms.ToolTip ToolTip;
    //NOTE: The following procedure is required by the Windows Form Designer
    //Do not modify it using the code editor.
    [System.Diagnostics.DebuggerStepThrough()]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.TableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.RibbonIconPanel = new System.Windows.Forms.Panel();
      this.WiggleScroller = new GH_DigitScroller();
      this.TrackerPanel = new GH_DoubleBufferedPanel();
      this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.TableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      //
      //TableLayoutPanel1
      //
      this.TableLayoutPanel1.ColumnCount = 2;
      this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28.0f));
      this.TableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
      this.TableLayoutPanel1.Controls.Add(this.RibbonIconPanel, 0, 0);
      this.TableLayoutPanel1.Controls.Add(this.WiggleScroller, 1, 0);
      this.TableLayoutPanel1.Controls.Add(this.TrackerPanel, 1, 1);
      this.TableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.TableLayoutPanel1.Name = "TableLayoutPanel1";
      this.TableLayoutPanel1.RowCount = 3;
      this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28.0f));
      this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80.0f));
      this.TableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100.0f));
      this.TableLayoutPanel1.Size = new System.Drawing.Size(331, 114);
      this.TableLayoutPanel1.TabIndex = 5;
      //
      //RibbonIconPanel
      //
      this.RibbonIconPanel.BackgroundImage = Resources.Res_MainMenu.TooltipWiggle_20x20;
      this.RibbonIconPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.RibbonIconPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.RibbonIconPanel.Location = new System.Drawing.Point(0, 0);
      this.RibbonIconPanel.Margin = new System.Windows.Forms.Padding(0);
      this.RibbonIconPanel.Name = "RibbonIconPanel";
      this.RibbonIconPanel.Size = new System.Drawing.Size(28, 28);
      this.RibbonIconPanel.TabIndex = 3;
      //
      //WiggleScroller
      //
      this.WiggleScroller.AllowRadixDrag = true;
      this.WiggleScroller.AllowTextInput = true;
      this.WiggleScroller.DecimalPlaces = 0;
      this.WiggleScroller.Digits = 3;
      this.WiggleScroller.Dock = System.Windows.Forms.DockStyle.Fill;
      this.WiggleScroller.Location = new System.Drawing.Point(28, 1);
      this.WiggleScroller.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
      this.WiggleScroller.MaximumValue = new decimal(new int[] {100, 0, 0, 0});
      this.WiggleScroller.MinimumValue = new decimal(new int[] {0, 0, 0, 0});
      this.WiggleScroller.Name = "WiggleScroller";
      this.WiggleScroller.Prefix = "Wiggle Radius";
      this.WiggleScroller.Radix = -1;
      this.WiggleScroller.ShowTextInputOnDoubleClick = true;
      this.WiggleScroller.ShowTextInputOnKeyDown = true;
      this.WiggleScroller.Size = new System.Drawing.Size(303, 26);
      this.WiggleScroller.Suffix = "pixels";
      this.WiggleScroller.TabIndex = 4;
      this.ToolTip.SetToolTip(this.WiggleScroller, "The maximum cursor movement which still results in a tooltip");
      this.WiggleScroller.Value = new decimal(new int[] {0, 0, 0, 0});
      //
      //TrackerPanel
      //
      this.TrackerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.TrackerPanel.Location = new System.Drawing.Point(28, 28);
      this.TrackerPanel.Margin = new System.Windows.Forms.Padding(0);
      this.TrackerPanel.Name = "TrackerPanel";
      this.TrackerPanel.Size = new System.Drawing.Size(303, 80);
      this.TrackerPanel.TabIndex = 5;
      //
      //ToolTip
      //
      this.ToolTip.AutoPopDelay = 32000;
      this.ToolTip.InitialDelay = 500;
      this.ToolTip.ReshowDelay = 100;
      //
      //GH_TooltipSettings_FrontEnd
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.TableLayoutPanel1);
      this.Name = "GH_TooltipSettings_FrontEnd";
      this.Size = new System.Drawing.Size(331, 114);
      this.TableLayoutPanel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
