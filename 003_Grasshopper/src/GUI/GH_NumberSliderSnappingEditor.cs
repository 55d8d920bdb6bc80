/*
 * Shows a resizable tool window holding a multiline text box and an OK button that closes it with
 * DialogResult.OK, after which the caller reads the typed lines back through SnapLines.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Grasshopper.GUI
{
  public class GH_NumberSliderSnappingEditor : Form
  {
    private System.ComponentModel.IContainer components;
    internal Panel ButtonPanel;
    internal Button OkButton;
    internal TextBox SnappingTextBox;

    public GH_NumberSliderSnappingEditor()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Returns the text box lines in order and drops the empty or whitespace-only ones, so "0.5",
    /// "", "  ", "2" gives two entries. Lines are neither trimmed nor parsed.
    /// </summary>
    public List<string> SnapLines
    {
      get
      {
        List<string> lines = new List<string>();
        foreach (string line in SnappingTextBox.Lines)
        {
          if (string.IsNullOrWhiteSpace(line))
            continue;
          lines.Add(line);
        }
        return lines;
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

    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
      ButtonPanel = new Panel();
      OkButton = new Button();
      SnappingTextBox = new TextBox();
      ButtonPanel.SuspendLayout();
      SuspendLayout();

      ButtonPanel.Controls.Add(OkButton);
      ButtonPanel.Dock = DockStyle.Bottom;
      ButtonPanel.Location = new Point(0, 314);
      ButtonPanel.Name = "ButtonPanel";
      ButtonPanel.Padding = new Padding(0, 8, 0, 0);
      ButtonPanel.Size = new Size(238, 32);
      ButtonPanel.TabIndex = 0;

      OkButton.DialogResult = DialogResult.OK;
      OkButton.Dock = DockStyle.Right;
      OkButton.Location = new Point(158, 8);
      OkButton.Name = "OkButton";
      OkButton.Size = new Size(80, 24);
      OkButton.TabIndex = 0;
      OkButton.Text = "OK";
      OkButton.UseVisualStyleBackColor = true;

      SnappingTextBox.Dock = DockStyle.Fill;
      SnappingTextBox.Location = new Point(0, 0);
      SnappingTextBox.Multiline = true;
      SnappingTextBox.Name = "SnappingTextBox";
      SnappingTextBox.Size = new Size(238, 314);
      SnappingTextBox.TabIndex = 1;

      AutoScaleDimensions = new SizeF(6f, 13f);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(238, 346);
      Controls.Add(SnappingTextBox);
      Controls.Add(ButtonPanel);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      Name = "GH_NumberSliderSnappingEditor";
      StartPosition = FormStartPosition.Manual;
      Text = "Slider snapping values";
      ButtonPanel.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
