/*
 * Shows the version history in a window: on load it reads the history as an array of lines, groups
 * them into releases and stacks one collapsible GH_VersionHistoryRelease per release in the
 * content panel. The raw lines are kept so the copy button can put the whole history on the
 * clipboard, joined with the platform newline. The close and copy buttons are wired through
 * property setters that move their Click handlers whenever a button is assigned.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.GUI.Base;
using Grasshopper.GUI.HTML;

namespace Grasshopper.GUI
{
  public partial class GH_VersionHistoryForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Raw history lines, filled on Load and reused by the copy button; when null or empty only a
    /// notice label is shown.
    /// </summary>
    private string[] m_history;

    private System.ComponentModel.IContainer components;
    internal System.Windows.Forms.Panel pnlButtons;
    internal System.Windows.Forms.Panel panelContent;
    private System.Windows.Forms.Button m_btnClose;
    private System.Windows.Forms.Button m_copyHistory;

    public GH_VersionHistoryForm()
    {
      // The history is read in the Load handler, so nothing is fetched until the form is about to
      // be shown.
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

    /// <summary>
    /// Splits the history into releases (each starts at a line beginning with "Version") and lists
    /// one release control per release, newest (first in the file) on top and expanded.
    /// </summary>
    private void CreateProperContents()
    {
      // Clearing first lets the list be rebuilt from scratch if this runs again.
      this.panelContent.Controls.Clear();
      if (this.m_history == null || this.m_history.Length == 0)
      {
        this.panelContent.Controls.Add(new Label { Text = "No version history is available.", Dock = DockStyle.Top });
        return;
      }

      var releases = new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
      foreach (string line in this.m_history)
      {
        // A line starting with "Version" in any case opens a new group and is kept as that group's
        // first line; lines before the first such header belong to no group and are dropped.
        if (line != null && line.StartsWith("Version", StringComparison.OrdinalIgnoreCase))
          releases.Add(new System.Collections.Generic.List<string>());
        if (releases.Count > 0)
          releases[releases.Count - 1].Add(line);
      }

      // Controls docked to the top stack in reverse order of adding.
      for (int i = releases.Count - 1; i >= 0; i--)
      {
        var release = new GH_VersionHistoryRelease();
        release.Dock = DockStyle.Top;
        release.PopulateRelease(releases[i]);
        // Set after PopulateRelease because the Expanded setter lays the control out at once and
        // needs the lists already filled.
        release.Expanded = (i == 0);
        this.panelContent.Controls.Add(release);
      }
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
      this.Close();
    }
    private void CopyHistory_Click(object sender, EventArgs e)
    {
      try
      {
        Eto.Forms.Clipboard clipboard = new Eto.Forms.Clipboard();
        // Any failure while joining the lines or using the clipboard is caught and ignored, so the
        // button then does nothing.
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
      set
      {
        // Detaching from the old button before attaching to the new one keeps exactly one Click
        // handler on the current button; assigning null only detaches.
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
