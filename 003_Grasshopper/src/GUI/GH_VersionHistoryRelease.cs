/*
 * Draws one release of the version history as a clickable header bar that expands into up to three
 * framed blocks: important messages, new features and bug fixes. PopulateRelease sorts the
 * release's lines into three read-only text boxes. LayoutRelease sizes and stacks the header and
 * visible blocks and sets the control's own height. The content panel's Paint handler then draws
 * frames and block titles around what LayoutRelease placed. Clicking the header toggles Expanded,
 * and both that setter and any size change run LayoutRelease again, so the lists must be populated
 * before Expanded is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  public class GH_VersionHistoryRelease : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Starts collapsed; LayoutRelease reads it to choose between full height and header-only
    /// height.
    /// </summary>
    private bool m_expanded = false;

    private System.ComponentModel.IContainer components;
    private GH_DoubleBufferedPanel m_contentPanel;
    internal System.Windows.Forms.TextBox MessageList;
    internal System.Windows.Forms.TextBox FeatureList;
    internal System.Windows.Forms.TextBox BugFixList;
    private System.Windows.Forms.Label m_versionText;

    public GH_VersionHistoryRelease()
    {
      this.SizeChanged += this.GH_VersionHistoryRelease_SizeChanged;
      InitializeComponent();
    }

    /// <summary>
    /// Lines are classified by prefix: null, empty and "#" lines are skipped, a "Version" line
    /// becomes the header text (a later one replaces an earlier one), and only lines indented by
    /// two spaces or a tab count as entries; other lines are ignored.
    /// </summary>
    public void PopulateRelease(IEnumerable<string> lines)
    {
      MessageList.Clear();
      FeatureList.Clear();
      BugFixList.Clear();

      foreach (string l in lines)
      {
        string line = l;
        if (line == null) continue;
        if (line.Length == 0) continue;
        if (line.StartsWith("#")) continue;
        if (line.StartsWith("Version", StringComparison.OrdinalIgnoreCase))
        {
          this.VersionText.Text = line;
        }
        else if (line.StartsWith("  ") || line.StartsWith("\t"))
        {
          line = line.Trim();
          if (line.Length == 0) continue;

          // Each marker picks the target list and is replaced by the same bullet in all three;
          // e.g. "  ○ Fixed crash" trims to "○ Fixed crash", loses its first two characters and is
          // appended to the bug fixes as "● Fixed crash".
          if (line.StartsWith("‼ "))
          {
            line = line.Substring(2);
            if (line.Length > 0)
            {
              line = "● " + line;
              // The first entry goes in without a leading newline, so the box has no blank first
              // line to add to its measured height.
              if (this.MessageList.TextLength == 0)
                this.MessageList.AppendText(line);
              else
                this.MessageList.AppendText(System.Environment.NewLine + line);
            }
          } 
          else if (line.StartsWith("● "))
          {
            line = line.Substring(2);
            if (line.Length > 0)
            {
              line = "● " + line;
              if (this.FeatureList.TextLength == 0)
                this.FeatureList.AppendText(line);
              else
                this.FeatureList.AppendText(System.Environment.NewLine + line);
            }
          }
          else if (line.StartsWith("○ "))
          {
            line = line.Substring(2);
            if (line.Length > 0)
            {
              line = "● " + line;
              if (this.BugFixList.TextLength == 0)
                this.BugFixList.AppendText(line);
              else
                this.BugFixList.AppendText(System.Environment.NewLine + line);
            }
          }
        }
      }

      // Fallback so the header bar shows text when no version line was found.
      if (this.VersionText.Text.Length == 0)
        this.VersionText.Text = "Unspecified version";
      // Empty blocks are hidden so Paint draws no frame or title for them.
      if (this.MessageList.TextLength == 0)
        this.MessageList.Visible = false;
      if (this.FeatureList.TextLength == 0)
        this.FeatureList.Visible = false;
      if (this.BugFixList.TextLength == 0)
        this.BugFixList.Visible = false;
    }
    public void LayoutRelease()
    {
      // Pixel constants: blocks are inset 15 on each side, and 30 is left above each block, which
      // holds the 16-pixel title strip that PaintBlockBorder draws there.
      int indent = 15;
      int indent2 = 2 * indent;
      int space = 30;

      Rectangle rec = this.ClientRectangle;
      this.VersionText.SetBounds(rec.X, rec.Y, rec.Width, 22);

      if (this.Expanded == true)
      {
        // K is the running top edge for the next block.
        int K = this.VersionText.Bottom;
        K += space;

        this.MessageList.Visible = this.MessageList.TextLength > 0;
        this.FeatureList.Visible = this.FeatureList.TextLength > 0;
        this.BugFixList.Visible = this.BugFixList.TextLength > 0;

        if (this.MessageList.Visible)
        {
          // Height is the text measured while wrapped to the block width, with a 5000-pixel height
          // limit, plus 5. E.g. at a client width of 540 the block is 510 wide at x 15 and starts
          // at y 52 (22 + 30); a 40-pixel measurement gives a bottom of 97, with the next block at
          // 127.
          Size size = System.Windows.Forms.TextRenderer.MeasureText(this.MessageList.Text, this.MessageList.Font, new Size(rec.Width - indent2, 5000));
          this.MessageList.SetBounds(rec.X + indent, K, rec.Width - indent2, size.Height + 5);
          K = this.MessageList.Bottom + space;
        }
        if (this.FeatureList.Visible)
        {
          Point p = this.MessageList.GetPositionFromCharIndex(this.MessageList.TextLength - 1);
          Size size = System.Windows.Forms.TextRenderer.MeasureText(this.FeatureList.Text, this.FeatureList.Font, new Size(rec.Width - indent2, 5000));
          this.FeatureList.SetBounds(rec.X + indent, K, rec.Width - indent2, size.Height + 5);
          K = this.FeatureList.Bottom + space;
        }
        if (this.BugFixList.Visible)
        {
          Size size = System.Windows.Forms.TextRenderer.MeasureText(this.BugFixList.Text, this.BugFixList.Font, new Size(rec.Width - indent2, 5000));
          this.BugFixList.SetBounds(rec.X + indent, K, rec.Width - indent2, size.Height + 5);
          K = this.BugFixList.Bottom + space;
        }

        // The control ends 30 pixels below the last block, or at the header plus 30 when no block
        // is visible. Changing Height raises SizeChanged, which runs this method again; that pass
        // computes the same height, so the size does not change again.
        this.Height = K;
      }
      else
      {
        // Collapsed height is the 22-pixel header plus 10, the same bottom margin that Paint
        // leaves outside its frame.
        this.Height = this.VersionText.Height + 10;
        this.MessageList.Visible = false;
        this.FeatureList.Visible = false;
        this.BugFixList.Visible = false;
      }

      // Repaint so the frames follow the new positions and visibility.
      this.ContentPanel.Refresh();
    }

    public bool Expanded {
      get { return m_expanded; }
      set
      {
        // Layout runs on every assignment, even when the value is unchanged.
        m_expanded = value;
        LayoutRelease();
      }
    }


    // REGION START ///////////////////////////////////////////////////////////

    #region Paint

    private void ContentPanel_Paint(object sender, PaintEventArgs e)
    {
      e.Graphics.Clear(this.ContentPanel.BackColor);

      var left = this.ClientRectangle.Left;
      var right = this.ClientRectangle.Right - 1;
      var top = this.ClientRectangle.Top;
      // The frame stops 10 pixels short of the bottom, leaving a gap between releases stacked in
      // the form.
      var bottom = this.ClientRectangle.Bottom - 10;

      // Framing in the header colour makes the outline continue the header bar.
      var pen = new Pen(this.VersionText.BackColor, 2f);
      e.Graphics.DrawRectangle(pen, Rectangle.FromLTRB(left, top, right, bottom));
      pen.Dispose();

      if (this.MessageList.Visible) PaintBlockBorder(e.Graphics, this.MessageList, "Important messages:");
      if (this.FeatureList.Visible) PaintBlockBorder(e.Graphics, this.FeatureList, "New features:");
      if (this.BugFixList.Visible) PaintBlockBorder(e.Graphics, this.BugFixList, "Bug fixes:");
    }

    private void PaintBlockBorder(System.Drawing.Graphics graphics, System.Windows.Forms.Control control, string text)
    {
      System.Drawing.Color back1 = control.BackColor;
      // Shades come from the block's own colour, so the orange message box gets an orange frame:
      // the title strip is slightly darker, and the outline and title text darker still.
      System.Drawing.Color back2 = GH_GraphicsUtil.BlendColour(control.BackColor, System.Drawing.Color.FromArgb(20, System.Drawing.Color.Black));
      System.Drawing.Color front = GH_GraphicsUtil.BlendColour(control.BackColor, System.Drawing.Color.FromArgb(100, System.Drawing.Color.Black));

      // The frame grows the text box by 5 on the left, 4 on the right and 16 above; that top band
      // is the title strip, and the title text is inset 5 more on each side.
      Rectangle bounding = Rectangle.FromLTRB(control.Left - 5, control.Top - 16, control.Right + 4, control.Bottom);
      Rectangle thinner = Rectangle.FromLTRB(control.Left - 5, control.Top - 16, control.Right + 4, control.Top);
      Rectangle title = thinner;
      title.Inflate(-5, 0);

      System.Drawing.SolidBrush brush1 = new System.Drawing.SolidBrush(back1);
      graphics.FillRectangle(brush1, bounding);
      brush1.Dispose();

      System.Drawing.SolidBrush brush2 = new System.Drawing.SolidBrush(back2);
      graphics.FillRectangle(brush2, thinner);
      brush2.Dispose();

      System.Drawing.Pen pen = new System.Drawing.Pen(front);
      graphics.DrawRectangle(pen, bounding);
      pen.Dispose();

      // Titles use the block's font one point smaller.
      System.Drawing.Font font = GH_FontServer.NewFont(control.Font.FontFamily, control.Font.Size - 1);

      System.Drawing.SolidBrush brush3 = new System.Drawing.SolidBrush(front);
      System.Drawing.StringFormat format = new System.Drawing.StringFormat();
      format.Alignment = System.Drawing.StringAlignment.Near;
      format.LineAlignment = System.Drawing.StringAlignment.Center;
      graphics.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      graphics.DrawString(text, font, brush3, title, format);

      font.Dispose();
      brush3.Dispose();
      format.Dispose();
    }

    #endregion

    // REGION END /////////////////////////////////////////////////////////////
    // REGION START ///////////////////////////////////////////////////////////

    #region Events


    private void GH_VersionHistoryRelease_SizeChanged(object sender, EventArgs e)
    {
      // Relayout on resize so the text re-wraps to the new width.
      this.LayoutRelease();
    }

    private void VersionText_Click(object sender, EventArgs e)
    {
      this.Expanded = !this.Expanded;
    }

    #endregion

    // REGION END /////////////////////////////////////////////////////////////
    // REGION START ///////////////////////////////////////////////////////////

    #region Designer

    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && this.components != null)
          this.components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Positions and sizes set here are replaced by LayoutRelease. What lasts are the colours, the
    /// read-only multiline text boxes, and the placing of all four children in the double-buffered
    /// ContentPanel, whose Paint draws the frames beneath them.
    /// </summary>
    private void InitializeComponent()
    {
      this.ContentPanel = new GH_DoubleBufferedPanel();
      this.VersionText = new System.Windows.Forms.Label();
      this.BugFixList = new System.Windows.Forms.TextBox();
      this.MessageList = new System.Windows.Forms.TextBox();
      this.FeatureList = new System.Windows.Forms.TextBox();
      this.ContentPanel.SuspendLayout();
      this.SuspendLayout();
      //
      // ContentPanel
      //
      this.ContentPanel.Controls.Add(this.VersionText);
      this.ContentPanel.Controls.Add(this.BugFixList);
      this.ContentPanel.Controls.Add(this.MessageList);
      this.ContentPanel.Controls.Add(this.FeatureList);
      this.ContentPanel.Dock = DockStyle.Fill;
      this.ContentPanel.Location = new Point(0, 0);
      this.ContentPanel.Name = "ContentPanel";
      this.ContentPanel.Size = new Size(540, 274);
      this.ContentPanel.TabIndex = 1;
      //
      // VersionText
      //
      this.VersionText.BackColor = SystemColors.ControlDarkDark;
      this.VersionText.Cursor = Cursors.Hand;
      this.VersionText.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Italic, GraphicsUnit.Point, 0);
      this.VersionText.ForeColor = SystemColors.Window;
      this.VersionText.Location = new Point(23, 16);
      this.VersionText.Name = "VersionText";
      this.VersionText.Size = new Size(493, 20);
      this.VersionText.TabIndex = 4;
      this.VersionText.TextAlign = ContentAlignment.MiddleLeft;
      //
      // BugFixList
      //
      this.BugFixList.BackColor = SystemColors.Window;
      this.BugFixList.BorderStyle = BorderStyle.None;
      this.BugFixList.Location = new Point(23, 212);
      this.BugFixList.Multiline = true;
      this.BugFixList.Name = "BugFixList";
      this.BugFixList.ReadOnly = true;
      this.BugFixList.Size = new Size(493, 34);
      this.BugFixList.TabIndex = 3;
      //
      // MessageList
      //
      this.MessageList.BackColor = Color.DarkOrange;
      this.MessageList.BorderStyle = BorderStyle.None;
      this.MessageList.Location = new Point(23, 69);
      this.MessageList.Multiline = true;
      this.MessageList.Name = "MessageList";
      this.MessageList.ReadOnly = true;
      this.MessageList.Size = new Size(493, 30);
      this.MessageList.TabIndex = 2;
      //
      // FeatureList
      //
      this.FeatureList.BackColor = SystemColors.Window;
      this.FeatureList.BorderStyle = BorderStyle.None;
      this.FeatureList.Location = new Point(23, 139);
      this.FeatureList.Multiline = true;
      this.FeatureList.Name = "FeatureList";
      this.FeatureList.ReadOnly = true;
      this.FeatureList.Size = new Size(493, 34);
      this.FeatureList.TabIndex = 1;
      //
      // GH_VersionHistoryRelease
      //
      this.Controls.Add(this.ContentPanel);
      this.Name = "GH_VersionHistoryRelease";
      this.Size = new Size(540, 274);
      this.ContentPanel.ResumeLayout(false);
      this.ContentPanel.PerformLayout();
      this.ResumeLayout(false);
    }

    internal GH_DoubleBufferedPanel ContentPanel
    {
      get { return m_contentPanel; }
      set
      {
        // The Paint handler moves to whichever panel is assigned, so assigning the panel is what
        // hooks up the drawing.
        if (m_contentPanel != null)
          m_contentPanel.Paint -= this.ContentPanel_Paint;
        m_contentPanel = value;
        if (m_contentPanel != null)
          m_contentPanel.Paint += this.ContentPanel_Paint;
      }
    }

    internal System.Windows.Forms.Label VersionText
    {
      get { return m_versionText; }
      set
      {
        // Same pattern for the header: assigning the label is what attaches the expand toggle.
        if (m_versionText != null)
          m_versionText.Click -= this.VersionText_Click;
        m_versionText = value;
        if (m_versionText != null)
          m_versionText.Click += this.VersionText_Click;
      }
    }

    #endregion

    // REGION END /////////////////////////////////////////////////////////////
  }
}
