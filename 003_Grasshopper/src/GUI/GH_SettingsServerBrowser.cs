using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Lists the entries of a settings server that match the search text and shows the selected
  /// entry in a property grid through its value provider, where the value can be edited.
  /// </summary>
  public class GH_SettingsServerBrowser : Form
  {
    private GH_SettingsServer m_server;
    private readonly TextBox m_search;
    private readonly ListBox m_list;
    private readonly PropertyGrid m_grid;

    public GH_SettingsServerBrowser()
    {
      Text = "Settings";
      ClientSize = new Size(600, 450);
      ShowInTaskbar = false;

      m_search = new TextBox { Dock = DockStyle.Top };
      m_search.TextChanged += SearchTextChanged;
      m_list = new ListBox { Dock = DockStyle.Left, Width = 260, IntegralHeight = false };
      m_list.SelectedIndexChanged += ListSelectedIndexChanged;
      m_grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

      Controls.Add(m_grid);
      Controls.Add(m_list);
      Controls.Add(m_search);
    }

    /// <summary>Settings server whose entries are listed.</summary>
    public GH_SettingsServer Server
    {
      get { return m_server; }
      set
      {
        m_server = value;
        Text = m_server == null ? "Settings" : "Settings: " + m_server.DatabaseName;
        FillList();
      }
    }

    private void FillList()
    {
      m_list.Items.Clear();
      m_grid.SelectedObject = null;
      if (m_server == null) return;
      foreach (GH_SettingsServer.GH_SingleSetting setting in m_server.Search(m_search.Text))
        m_list.Items.Add(setting);
    }

    private void SearchTextChanged(object sender, EventArgs e)
    {
      FillList();
    }
    private void ListSelectedIndexChanged(object sender, EventArgs e)
    {
      var setting = m_list.SelectedItem as GH_SettingsServer.GH_SingleSetting;
      m_grid.SelectedObject = setting == null ? null : setting.ValueProvider();
    }
  }
}
