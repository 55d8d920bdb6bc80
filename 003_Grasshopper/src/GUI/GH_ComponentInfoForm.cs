using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using Grasshopper.Resources;
using Rhino.Runtime;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a semi-transparent explanation form that points out the location
  /// of something specific.
  /// </summary>
  public class GH_ComponentInfoForm : Form
  {
    private System.Drawing.Rectangle m_dimensions; //The exact dimensions in screen coordinates the form will be presented with.
    private GH_MarkerType m_markerType;            //A keyword representing the exact marker type that is currently being used.

    public GH_ComponentInfoForm()
    {
      //Register our event handler.
      this.Load += GH_ComponentInfoForm_Load;

      //Initialize the form, this will call all form initialization methods.
      this.InitializeComponent();
    }

    private void GH_ComponentInfoForm_Load(object sender, EventArgs e)
    {
      this.SetBounds(m_dimensions.X, m_dimensions.Y, m_dimensions.Width, m_dimensions.Height);
      // Disabling the form keeps it from taking mouse or keyboard input, so it only overlays the
      // target.
      this.Enabled = false;
    }

    /// <summary>
    /// Draw the information window.
    /// </summary>
    /// <param name="control">Owner control.</param>
    /// <param name="target">Item on owner control (in client coordinates) that this information refers to.</param>
    /// <param name="type">Type of marker to draw.</param>
    public void SetupMarker(Control control, Rectangle target, GH_MarkerType type)
    {
      Bitmap backdrop = null;
      Rectangle location = Rectangle.Empty;

      //Define special settings for different marker types.
      m_markerType = type;
      switch (type)
      {
        case GH_MarkerType.RibbonTab:
          //Find tab marker images.
          backdrop = Res_GUI.TabMarker_96x96;

          //Compute the form's location based on the target's location and the marker's size.
          location = new Rectangle(target.Location, backdrop.Size);

          //Adjust marker position.
          location.X -= Convert.ToInt32(location.Width - 0.5 * target.Width);
          // Tab marker sits above the target, with its right edge on the target's horizontal
          // centre. For example, with a 96 px marker and a target at x=200, 40 wide, X =
          // 200-(96-20) = 124, so the right edge is at 220. The +5 below then overlaps the marker
          // onto the target.
          location.Y -= Convert.ToInt32(location.Height);

          //Correct for overlap value.
          location.X += 5;
          location.Y += 5;

          //Form data has been processed, break the switch statement and move on.
          break;
        case GH_MarkerType.RibbonIcon:
          //Find icon marker images.
          backdrop = Res_GUI.IconMarker_72x72;

          //Compute the form's location based on the target's location and the marker's size.
          location = new Rectangle(target.Location, backdrop.Size);

          //Adjust marker position.
          location.X -= Convert.ToInt32(0.5 * location.Width - 0.5 * target.Width);
          // Icon marker is centred on the target. For example, with a 72 px marker and a 32 px
          // target at x=100, X = 100-(36-16) = 80.
          location.Y -= Convert.ToInt32(0.5 * location.Height - 0.5 * target.Height);


          //Form data has been processed, break the switch statement and move on.
          break;
        case GH_MarkerType.DocumentObject:
          //Find object marker images.
          backdrop = Res_GUI.ObjectMarker_96x96;

          //Compute the form's location based on the target's location and the marker's size.
          location = new Rectangle(target.Location, backdrop.Size);

          //Adjust marker position.
          location.X -= Convert.ToInt32(location.Width - 0.5 * target.Width);
          // Object marker hangs below the target, with its right edge on the target's centre. The
          // -5 below pulls it back up to overlap.
          location.Y += Convert.ToInt32(target.Height);

          //Correct for overlap value.
          location.X += 5;
          location.Y -= 5;

          //Form data has been processed, break the switch statement and move on.
          break;
      }

      //Check to see if we have an empty rectangle.
      if (location.IsEmpty) return;
      // An unrecognised marker type leaves location empty and backdrop null, so nothing is shown.
      if (backdrop == null) return;

      if (HostUtils.RunningOnOSX)
      {
        this.AllowTransparency = true;
        this.BackgroundImage = backdrop;
      }
      else
      {
        //Transparency will be faked.
        Bitmap canvas = new Bitmap(location.Width, location.Height, PixelFormat.Format24bppRgb);
        Graphics painter = Graphics.FromImage(canvas);

        //Get background and draw in backdrop.
        painter.CopyFromScreen(location.X, location.Y, 0, 0, location.Size);
        painter.DrawImage(backdrop, 0, 0, location.Width, location.Height);
        this.BackgroundImage = canvas;
      }

      //Adjust dimensions and show the form.
      m_dimensions = location;
      this.TopMost = true;
      this.Show(control.FindForm());
    }

    /// <summary>
    /// Get the current marker type being displayed.
    /// </summary>
    public GH_MarkerType MarkerType
    {
      get { return m_markerType; }
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (disposing && (components != null))
        {
          components.Dispose();
        }
      }
      finally
      {
        base.Dispose(disposing);
      }
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // GH_ComponentInfoForm
      // 
      this.AutoScaleMode = AutoScaleMode.None;
      this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
      this.ClientSize = new Size(50, 50);
      this.ControlBox = false;
      this.DoubleBuffered = true;
      this.FormBorderStyle = FormBorderStyle.None;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "GH_ComponentInfoForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.StartPosition = FormStartPosition.Manual;
      this.ResumeLayout(false);
    }
    #endregion

    private IContainer components;

  }
}
