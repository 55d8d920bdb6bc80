namespace Grasshopper.GUI
{
  partial class GH_RemoteSliderControl
  {
    /// <summary>
    /// A single label along the left, sized by AdjustLabelWidth.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblTag = new System.Windows.Forms.Label();
      this.SuspendLayout();
      //
      // lblTag
      //
      this.lblTag.Dock = System.Windows.Forms.DockStyle.Left;
      this.lblTag.Name = "lblTag";
      this.lblTag.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // GH_RemoteSliderControl
      //
      this.Controls.Add(this.lblTag);
      this.Name = "GH_RemoteSliderControl";
      this.Size = new System.Drawing.Size(200, 24);
      this.ResumeLayout(false);
    }
  }
}
