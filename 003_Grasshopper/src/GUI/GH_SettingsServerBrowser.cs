using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Lists every entry of a settings server with its type and value.
  /// </summary>
  public class GH_SettingsServerBrowser : Form
  {
    private GH_SettingsServer m_server;
    private readonly ListView m_list;

    public GH_SettingsServerBrowser()
    {
      Text = "Settings";
      ClientSize = new Size(600, 450);
      ShowInTaskbar = false;

      m_list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
      m_list.Columns.Add("Name", 260);
      m_list.Columns.Add("Type", 80);
      m_list.Columns.Add("Value", 240);
      Controls.Add(m_list);
    }

    /// <summary>Settings server whose entries are listed.</summary>
    public GH_SettingsServer Server
    {
      get { return m_server; }
      set
      {
        m_server = value;
        Text = m_server == null ? "Settings" : "Settings: " + m_server.DatabaseName;
        m_list.Items.Clear();
        if (m_server == null) return;
        foreach (string name in m_server.EntryNames())
        {
          GH_SettingsType type = m_server.EntryType(name);
          var item = new ListViewItem(name);
          item.SubItems.Add(type.ToString().TrimStart('_'));
          item.SubItems.Add(ValueText(name, type));
          m_list.Items.Add(item);
        }
      }
    }

    private string ValueText(string name, GH_SettingsType type)
    {
      switch (type)
      {
        case GH_SettingsType._boolean: return m_server.GetValue(name, false).ToString();
        case GH_SettingsType._byte: return m_server.GetValue(name, (byte)0).ToString();
        case GH_SettingsType._integer: return m_server.GetValue(name, 0).ToString();
        case GH_SettingsType._double: return m_server.GetValue(name, 0.0).ToString();
        case GH_SettingsType._string: return m_server.GetValue(name, string.Empty);
        case GH_SettingsType._date: return m_server.GetValue(name, DateTime.MinValue).ToString();
        case GH_SettingsType._color: return m_server.GetValue(name, Color.Empty).ToString();
        case GH_SettingsType._point: return m_server.GetValue(name, Point.Empty).ToString();
        case GH_SettingsType._size: return m_server.GetValue(name, Size.Empty).ToString();
        case GH_SettingsType._rectangle: return m_server.GetValue(name, Rectangle.Empty).ToString();
        default: return string.Empty;
      }
    }
  }
}
