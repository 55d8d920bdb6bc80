/*
 * WinForms warning box that keeps its Close button disabled while it counts down a set number of
 * seconds, then enables it. Load computes the deadline from Delay and starts the timer; each tick
 * refreshes the countdown text until the deadline passes, then stops the timer. With the control
 * box hidden, only Close (result OK) or Escape (result Cancel) ends the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using Grasshopper.Resources;

namespace Grasshopper.GUI
{
  public class GH_MessageMustReadWindow : Form
  {

    private DateTime m_maxtime;
    private string m_title;
    private string m_content;
    private int m_delay = 5;

    private System.ComponentModel.IContainer components;
    internal TableLayoutPanel TableLayoutPanel1;
    internal Label TitleLabel;
    internal Label TextLabel;
    internal Button CloseButton;
    internal Timer Timer;
    internal TableLayoutPanel TableLayoutPanel2;
    internal Panel IconPanel;

    public GH_MessageMustReadWindow()
      : base()
    {

      this.KeyDown += new KeyEventHandler(GH_MessageMustReadWindow_KeyDown);
      this.Load += new EventHandler(GH_MessageMustReadWindow_Load);
      this.InitializeComponent();
    }

    /// <summary>
    /// Clamped to 0–60 seconds, so 75 becomes 60 and -3 becomes 0; it must be set before the form
    /// loads to affect the deadline.
    /// </summary>
    public int Delay
    {
      get { return m_delay; }
      set
      {
        value = Math.Max(value, 0);
        value = Math.Min(value, 60);
        m_delay = value;
      }
    }

    public string Title
    {
      get { return m_title; }
      set
      {
        m_title = value;
        this.TitleLabel.Text = value;
      }
    }

    public string Content
    {
      get { return m_content; }
      set
      {
        m_content = value;
        this.TextLabel.Text = value;
      }
    }

    private void GH_MessageMustReadWindow_Load(object sender, EventArgs e)
    {
      // A TimeSpan tick is 100 ns, so 10,000,000 ticks make one second; Delay 5 gives a deadline
      // five seconds from now.
      m_maxtime = DateTime.Now + new TimeSpan(10000000L * Delay);
      // Ticking once by hand shows the countdown text at once instead of only after the first
      // timer interval.
      Timer_Tick(Timer, new EventArgs());
      Timer.Start();
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
    }
    private void GH_MessageMustReadWindow_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        Timer.Stop();
        this.DialogResult = DialogResult.Cancel;
      }
    }
    private void Timer_Tick(object sender, EventArgs e)
    {
      TimeSpan remains = m_maxtime - DateTime.Now;
      if (remains.TotalSeconds > 0)
      {
        // Adding 0.5 before rounding counts upward, so 4.2 seconds left shows as 5 seconds.
        int remaining_seconds = Convert.ToInt32(Math.Round(remains.TotalSeconds + 0.5));
        CloseButton.Text = string.Format("{0} seconds", remaining_seconds);
        CloseButton.Enabled = false;
      }
      else
      {
        Timer.Stop();
        CloseButton.Text = "Close";
        CloseButton.Enabled = true;
      }
    }

    [DebuggerNonUserCode]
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

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.TableLayoutPanel1 = new TableLayoutPanel();
      this.TextLabel = new Label();
      this.TitleLabel = new Label();
      this.CloseButton = new Button();
      this.Timer = new Timer(this.components);
      this.Timer.Tick += new EventHandler(this.Timer_Tick);
      this.TableLayoutPanel2 = new TableLayoutPanel();
      this.IconPanel = new Panel();
      this.TableLayoutPanel1.SuspendLayout();
      this.TableLayoutPanel2.SuspendLayout();
      this.SuspendLayout();
      //
      // TableLayoutPanel1
      //
      this.TableLayoutPanel1.ColumnCount = 3;
      this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
      this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
      this.TableLayoutPanel1.Controls.Add(this.TextLabel, 0, 1);
      this.TableLayoutPanel1.Controls.Add(this.CloseButton, 1, 3);
      this.TableLayoutPanel1.Controls.Add(this.TableLayoutPanel2, 0, 0);
      this.TableLayoutPanel1.Dock = DockStyle.Fill;
      this.TableLayoutPanel1.Location = new Point(0, 0);
      this.TableLayoutPanel1.Name = "TableLayoutPanel1";
      this.TableLayoutPanel1.RowCount = 4;
      this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
      this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
      this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
      this.TableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      this.TableLayoutPanel1.Size = new Size(308, 192);
      this.TableLayoutPanel1.TabIndex = 0;
      //
      // TextLabel
      //
      this.TableLayoutPanel1.SetColumnSpan(this.TextLabel, 3);
      this.TextLabel.Dock = DockStyle.Fill;
      this.TextLabel.Location = new Point(5, 33);
      this.TextLabel.Margin = new Padding(5);
      this.TextLabel.Name = "TextLabel";
      this.TextLabel.Size = new Size(298, 120);
      this.TextLabel.TabIndex = 1;
      this.TextLabel.TextAlign = ContentAlignment.MiddleLeft;
      //
      // TitleLabel
      //
      this.TitleLabel.Dock = DockStyle.Fill;
      this.TitleLabel.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Italic, GraphicsUnit.Point, 0);
      this.TitleLabel.Location = new Point(33, 0);
      this.TitleLabel.Margin = new Padding(5, 0, 5, 0);
      this.TitleLabel.Name = "TitleLabel";
      this.TitleLabel.Size = new Size(270, 28);
      this.TitleLabel.TabIndex = 0;
      this.TitleLabel.TextAlign = ContentAlignment.MiddleCenter;
      //
      // CloseButton
      //
      this.CloseButton.DialogResult = DialogResult.OK;
      this.CloseButton.Dock = DockStyle.Fill;
      this.CloseButton.Location = new Point(104, 168);
      this.CloseButton.Margin = new Padding(0);
      this.CloseButton.Name = "CloseButton";
      this.CloseButton.Size = new Size(100, 24);
      this.CloseButton.TabIndex = 2;
      this.CloseButton.Text = "Close";
      this.CloseButton.UseVisualStyleBackColor = true;
      //
      // TableLayoutPanel2
      //
      this.TableLayoutPanel2.ColumnCount = 2;
      this.TableLayoutPanel1.SetColumnSpan(this.TableLayoutPanel2, 3);
      this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 28F));
      this.TableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this.TableLayoutPanel2.Controls.Add(this.TitleLabel, 1, 0);
      this.TableLayoutPanel2.Controls.Add(this.IconPanel, 0, 0);
      this.TableLayoutPanel2.Dock = DockStyle.Fill;
      this.TableLayoutPanel2.Location = new Point(0, 0);
      this.TableLayoutPanel2.Margin = new Padding(0);
      this.TableLayoutPanel2.Name = "TableLayoutPanel2";
      this.TableLayoutPanel2.RowCount = 1;
      this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      this.TableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      this.TableLayoutPanel2.Size = new Size(308, 28);
      this.TableLayoutPanel2.TabIndex = 3;
      //
      // IconPanel
      //
      this.IconPanel.BackgroundImage = Res_SignalIcons.Warning_24x24;
      this.IconPanel.BackgroundImageLayout = ImageLayout.Center;
      this.IconPanel.Location = new Point(0, 0);
      this.IconPanel.Margin = new Padding(0);
      this.IconPanel.Name = "IconPanel";
      this.IconPanel.Size = new Size(28, 28);
      this.IconPanel.TabIndex = 1;
      //
      // GH_MessageMustReadWindow
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(308, 192);
      this.ControlBox = false;
      this.Controls.Add(this.TableLayoutPanel1);
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GH_MessageMustReadWindow";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.StartPosition = FormStartPosition.Manual;
      this.TableLayoutPanel1.ResumeLayout(false);
      this.TableLayoutPanel2.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
