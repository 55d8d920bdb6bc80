/*
 * Shows a WinForms font preview in two parts: a clickable label naming the current font, and a
 * GH_FontScroller docked beneath it. Setting Font pushes the font to the scroller and rebuilds the
 * label. The three Allow flags shape the label text and decide which parts of the picker dialog
 * are editable. Clicking the label opens an Eto dialog around a GH_FontPicker. Pressing OK assigns
 * the picked font back to Font, which goes through the same update path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Rhino.Runtime;

namespace Grasshopper.GUI
{
  public class GH_FontControl : UserControl
  {
    private System.ComponentModel.IContainer components = null;
    internal LinkLabel FontLabel;
    internal GH_FontScroller FontScroller;

    public GH_FontControl()
    {
      FontChanged += this.GH_FontControl_FontChanged;
      Load += new EventHandler(GH_FontControl_Load);

      InitializeComponent();
    }
    #region GDI Load/Paint
    /// <summary>
    /// The label font is set explicitly so the label keeps the system font instead of inheriting
    /// the control's Font ambiently. The post-paint hook is attached here because the designer code
    /// sets it to null.
    /// </summary>
    private void GH_FontControl_Load(object sender, EventArgs e)
    {
      FontScroller.PostPaintDelegate = new GH_FontScroller.PostPaint(this.ScrollerPostPaint);
      FontLabel.Font = SystemFonts.DefaultFont;
    }
    /// <summary>
    /// Passes the scroller's top edge and a depth of 10 to the shadow helper, then draws a dark
    /// line across the top.
    /// </summary>
    private void ScrollerPostPaint(Graphics graphics)
    {
      Rectangle bounds = this.FontScroller.ClientRectangle;

      GH_GraphicsUtil.ShadowHorizontal(graphics, bounds.Left, bounds.Right, bounds.Top, 10, true, 50);
      graphics.DrawLine(SystemPens.ControlDarkDark, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
    }
    #endregion
    private void GH_FontControl_FontChanged(object sender, EventArgs e)
    {
      FontScroller.Font = this.Font;
      UpdateLabel();
    }
    /// <summary>
    /// Underline and strikeout are dropped before matching, so only bold, italic or both add a
    /// word. Example: a 9-point Segoe UI in bold italic reads "Segoe UI  9pt bold+italic", with two
    /// spaces before the size.
    /// </summary>
    private void UpdateLabel()
    {
      string text = string.Format("{0}", this.Font.FontFamily.Name);
      if (AllowSizeOverride)
        text += string.Format("  {0}pt", this.Font.SizeInPoints);

      if (AllowStyleOverride)
      {
        FontStyle bits = this.Font.Style;
        bits &= ~(FontStyle.Underline | FontStyle.Strikeout);
        switch(bits & ~FontStyle.Regular)
        {
          case FontStyle.Bold:
						text += " bold";
            break;
          case FontStyle.Italic:
						text += " italic";
            break;
          case FontStyle.Bold | FontStyle.Italic:
						text += " bold+italic";
            break;
				}
      }

      FontLabel.Text = text;

      // With nothing overridable, clearing the links leaves the label as plain text; the click
      // handler also returns early in that case.
      if (!AllowFamilyOverride && !AllowSizeOverride && !AllowStyleOverride)
        FontLabel.Links.Clear();
    }
    private void FontLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if (!AllowFamilyOverride && !AllowSizeOverride && !AllowStyleOverride)
        return;

      var dialog = new Eto.Forms.Dialog<bool>();
      dialog.Width = 300;
      dialog.Height = 600;

      var picker = new GH_FontPicker();
      picker.SelectedFont = this.Font;

      picker.FontList.Enabled = AllowFamilyOverride;
      picker.BoldCheck.Enabled = AllowStyleOverride;
      picker.ItalicCheck.Enabled = AllowStyleOverride;
      picker.SizeScroller.Enabled = AllowSizeOverride;

      var okButton = new Eto.Forms.Button { Text = "OK" };
      // ShowModal returns the value passed to Close, so OK yields true and Cancel or closing the
      // window yields false.
      okButton.Click += (sender2, e2) =>
      {
        dialog.Tag = picker.SelectedFont;
        dialog.Close(true);
      };

      var cancelButton = new Eto.Forms.Button { Text = "Cancel" };
      cancelButton.Click += (sender2, e2) => dialog.Close(false);

      dialog.Content = new Eto.Forms.StackLayout
      {
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Spacing = 32,
        Items =
    {
    new Eto.Forms.StackLayoutItem(picker, true),
    Eto.Forms.TableLayout.Horizontal(null, okButton, cancelButton)
    }
      };

      GH_EtoUtil.CenterFormOnCursor(dialog, true);

      // The owner is the hosting WinForms form converted to an Eto window. Assigning Font raises
      // FontChanged, which refreshes both the scroller and the label.
      if (dialog.ShowModal(this.FindForm().ToEto()))
        this.Font = picker.SelectedFont;


    }
    private bool m_allowSize = true;
    private bool m_allowStyle = true;
    private bool m_allowFamily = true;

    public bool AllowFamilyOverride
    {
      get
      {
        return m_allowFamily;
      }
      set
      {
        m_allowFamily = value;
        UpdateLabel();
      }
    }
    public bool AllowStyleOverride
    {
      get
      {
        return m_allowStyle;
      }
      set
      {
        m_allowStyle = value;
        UpdateLabel();
      }
    }
    public bool AllowSizeOverride
    {
      get
      {
        return m_allowSize;
      }
      set
      {
        m_allowSize = value;
        UpdateLabel();
      }
    }

    [System.Diagnostics.DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && components != null)
          components.Dispose();
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// The scroller is added before the label so the top-docked label claims its strip and the
    /// scroller fills what remains.
    /// </summary>
    private void InitializeComponent()
    {
      this.FontLabel = new LinkLabel();
      this.FontLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.FontLabel_LinkClicked);
      this.FontScroller = new GH_FontScroller();
      this.SuspendLayout();
      // 
      // FontLabel
      // 
      this.FontLabel.Dock = DockStyle.Top;
      this.FontLabel.Location = new Point(0, 0);
      this.FontLabel.Name = "FontLabel";
      this.FontLabel.Size = new Size(306, 20);
      this.FontLabel.TabIndex = 0;
      this.FontLabel.TabStop = true;
      this.FontLabel.Text = "Font Name 12pt Bold";
      this.FontLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // FontScroller
      // 
      this.FontScroller.Dock = DockStyle.Fill;
      this.FontScroller.Location = new Point(0, 20);
      this.FontScroller.Name = "FontScroller";
      this.FontScroller.PostPaintDelegate = null;
      this.FontScroller.Size = new Size(306, 54);
      this.FontScroller.TabIndex = 1;
      // 
      // GH_FontControl
      // 
      this.AutoScaleDimensions = new SizeF(96f, 96f);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      this.BorderStyle = BorderStyle.FixedSingle;
      this.Controls.Add(this.FontScroller);
      this.Controls.Add(this.FontLabel);
      this.Name = "GH_FontControl";
      this.Size = new Size(306, 74);
      this.ResumeLayout(false);
    }
  }
}
