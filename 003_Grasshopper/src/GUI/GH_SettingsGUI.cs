using System;
using System.Collections.Generic;
using Eto.Drawing;
using Eto.Forms;
using Grasshopper.Kernel;
using Rhino.UI;

namespace Grasshopper.GUI
{
  /// <summary>
  /// The settings window: a list of every settings page that the loaded assemblies provide (sorted
  /// by category, then name) and the selected page beside it.
  /// </summary>
  public class GH_SettingsGUI : Form
  {
    private readonly List<IGH_SettingFrontend> m_pages = new List<IGH_SettingFrontend>();
    private readonly ListBox m_list = new ListBox();
    private readonly Panel m_page = new Panel();

    public GH_SettingsGUI()
    {
      Title = "Settings";
      ClientSize = new Size(800, 600);

      if (Instances.ComponentServer != null && Instances.ComponentServer.SettingFrontends != null)
        m_pages.AddRange(Instances.ComponentServer.SettingFrontends);
      // Sorted before the list is filled, so a list index is also an index into m_pages. Category
      // and then name decide the order, ignoring case.
      m_pages.Sort((a, b) =>
      {
        int rc = string.Compare(a.Category, b.Category, StringComparison.OrdinalIgnoreCase);
        return rc != 0 ? rc : string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
      });

      foreach (IGH_SettingFrontend page in m_pages)
        m_list.Items.Add(page.Category + " : " + page.Name);
      m_list.SelectedIndexChanged += ListSelectedIndexChanged;
      m_list.Width = 220;

      var layout = new TableLayout { Spacing = new Size(4, 4), Padding = new Padding(4) };
      layout.Rows.Add(new TableRow(new TableCell(m_list, false), new TableCell(m_page, true)) { ScaleHeight = true });
      Content = layout;

      // Set after the handler is attached, so the first page is shown at once. With no pages,
      // nothing is selected and the panel stays empty.
      if (m_pages.Count > 0)
        m_list.SelectedIndex = 0;
    }

    private void ListSelectedIndexChanged(object sender, EventArgs e)
    {
      int index = m_list.SelectedIndex;
      // SelectedIndex is -1 when nothing is selected. That case, like any index outside m_pages,
      // clears the panel.
      if (index < 0 || index >= m_pages.Count)
      {
        m_page.Content = null;
        return;
      }
      System.Windows.Forms.Control ui = m_pages[index].SettingsUI();
      m_page.Content = ui == null ? null : ui.ToEto();
    }
  }
}
