/*
 * A transparent, double-buffered control fixed at 28×28 pixels by equal minimum, maximum and
 * initial sizes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  public class GH_BannerAssemblyIcon : UserControl
  {
    private IContainer components;

    public GH_BannerAssemblyIcon()
    {
      this.Load += GH_BannerAssemblyIcon_Load;

      InitializeComponent();
    }

    private void GH_BannerAssemblyIcon_Load(object sender, EventArgs e)
    {
      // Sets the 28×28 size again once loaded.
      this.Width = 28;
      this.Height = 28;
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
      this.SuspendLayout();
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.Transparent;
      this.BackgroundImageLayout = ImageLayout.Center;
      this.DoubleBuffered = true;
      this.Margin = new Padding(0);
      this.MaximumSize = new Size(28, 28);
      this.MinimumSize = new Size(28, 28);
      this.Name = "GH_BannerAssemblyIcon";
      this.Padding = new Padding(2);
      this.Size = new Size(28, 28);
      this.ResumeLayout(false);
    }
  }
}
