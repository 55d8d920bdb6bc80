namespace Grasshopper.GUI
{
  partial class GH_VersionHistoryForm
  {
    /// <summary>
    /// A scrolling content panel for the releases above a button row with Copy and Close.
    /// </summary>
    private void InitializeComponent()
    {
      this.panelContent = new System.Windows.Forms.Panel();
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnClose = new System.Windows.Forms.Button();
      this.CopyHistory = new System.Windows.Forms.Button();
      this.pnlButtons.SuspendLayout();
      this.SuspendLayout();
      //
      // panelContent
      //
      this.panelContent.AutoScroll = true;
      this.panelContent.BackColor = System.Drawing.SystemColors.Window;
      this.panelContent.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelContent.Name = "panelContent";
      //
      // btnClose
      //
      this.btnClose.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnClose.Name = "btnClose";
      this.btnClose.Text = "Close";
      this.btnClose.Width = 80;
      //
      // CopyHistory
      //
      this.CopyHistory.Dock = System.Windows.Forms.DockStyle.Left;
      this.CopyHistory.Name = "CopyHistory";
      this.CopyHistory.Text = "Copy";
      this.CopyHistory.Width = 80;
      //
      // pnlButtons
      //
      this.pnlButtons.Controls.Add(this.btnClose);
      this.pnlButtons.Controls.Add(this.CopyHistory);
      this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlButtons.Height = 30;
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Padding = new System.Windows.Forms.Padding(3);
      //
      // GH_VersionHistoryForm
      //
      this.CancelButton = this.btnClose;
      this.ClientSize = new System.Drawing.Size(500, 600);
      this.Controls.Add(this.panelContent);
      this.Controls.Add(this.pnlButtons);
      this.Name = "GH_VersionHistoryForm";
      this.ShowInTaskbar = false;
      this.Text = "Version History";
      this.pnlButtons.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
