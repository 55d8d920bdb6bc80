using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.GUI.Base;
using Grasshopper.GUI.HTML;

namespace Grasshopper.GUI
{
  public partial class GH_VersionHistoryForm : System.Windows.Forms.Form
  {
    private string[] m_history;

    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.Panel pnlButtons;
    internal System.Windows.Forms.Panel panelContent;
    private System.Windows.Forms.Button m_btnClose;
    private System.Windows.Forms.Button m_copyHistory;

    public GH_VersionHistoryForm()
    {
      // The Load handler is attached before the designer setup runs. The history is read only when
      // the form loads, not at construction.
      this.Load += this.GH_VersionUpdateForm_Load;
      this.InitializeComponent();
    }

    private void GH_VersionUpdateForm_Load(object sender, EventArgs e)
    {
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);
      this.panelContent.BorderStyle = BorderStyle.FixedSingle;

      this.m_history = Grasshopper.Versioning.VersionHistoryData();
      this.CreateProperContents();
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
      this.Close();
    }
    private void CopyHistory_Click(object sender, EventArgs e)
    {
      try
      {
        // The clipboard is accessed through Eto rather than Windows Forms. Any failure is
        // swallowed, so the copy silently does nothing.
        Eto.Forms.Clipboard clipboard = new Eto.Forms.Clipboard();
        // Release lines are joined with the platform newline to rebuild the original multi-line
        // text.
        clipboard.Text = string.Join(System.Environment.NewLine, this.m_history);
      }
      catch (Exception) { }
    }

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

    internal System.Windows.Forms.Button btnClose
    {
      get { return m_btnClose; }
      // Unhooks the old button before storing the new one, so reassigning never leaves a stale or
      // doubled Click handler.
      set
      {
        if (m_btnClose != null)
          m_btnClose.Click -= this.btnClose_Click;
        m_btnClose = value;
        if (m_btnClose != null)
          m_btnClose.Click += this.btnClose_Click;
      }
    }

    internal System.Windows.Forms.Button CopyHistory
    {
      get { return m_copyHistory; }
      set
      {
        if (m_copyHistory != null)
          m_copyHistory.Click -= this.CopyHistory_Click;
        m_copyHistory = value;
        if (m_copyHistory != null)
          m_copyHistory.Click += this.CopyHistory_Click;
      }
    }

    // REGION START ///////////////////////////////////////////////////////////

    #region Delegates

    private delegate void UpdateHistoryDelegate();

    #endregion

    // REGION END /////////////////////////////////////////////////////////////
  }
}
