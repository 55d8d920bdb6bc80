namespace Grasshopper.GUI
{
  partial class GH_PersistentDataEditor
  {
    /// <summary>
    /// The data list fills the form above a row with OK and Cancel.
    /// </summary>
    private void InitializeComponent()
    {
      this.ProxyList = new GH_GooProxyList();
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.pnlButtons.SuspendLayout();
      this.SuspendLayout();
      //
      // ProxyList
      //
      this.ProxyList.BackColor = System.Drawing.SystemColors.Window;
      this.ProxyList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ProxyList.Name = "ProxyList";
      //
      // btnOK, btnCancel
      //
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnOK.Name = "btnOK";
      this.btnOK.Text = "OK";
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Dock = System.Windows.Forms.DockStyle.Right;
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Text = "Cancel";
      //
      // pnlButtons
      //
      this.pnlButtons.Controls.Add(this.btnOK);
      this.pnlButtons.Controls.Add(this.btnCancel);
      this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.pnlButtons.Height = 30;
      this.pnlButtons.Name = "pnlButtons";
      this.pnlButtons.Padding = new System.Windows.Forms.Padding(3);
      //
      // GH_PersistentDataEditor
      //
      this.AcceptButton = this.btnOK;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(350, 450);
      this.Controls.Add(this.ProxyList);
      this.Controls.Add(this.pnlButtons);
      this.KeyPreview = true;
      this.Name = "GH_PersistentDataEditor";
      this.ShowInTaskbar = false;
      this.pnlButtons.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    /// <summary>The list is redrawn whenever its selection or its data change.</summary>
    private void ProxyList_SelectionChanged(object sender, System.EventArgs e)
    {
      this.ProxyList.Invalidate();
    }
    private void ProxyList_DataChanged(object sender, System.EventArgs e)
    {
      this.ProxyList.Invalidate();
    }
  }
}
