using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Lists the upgrades that apply to the objects of a document, each ticked, so the user can pick
  /// which kinds of objects are replaced by their newer versions.
  /// </summary>
  public class GH_UpgradeComponentForm : Form
  {
    /// <summary>
    /// The list of upgrades: one line per upgrader that matches an object of the document, with
    /// the number of objects it applies to.
    /// </summary>
    public class GH_UpgradePanel : CheckedListBox
    {
      private readonly List<IGH_UpgradeObject> m_upgraders = new List<IGH_UpgradeObject>();
      private GH_Document m_document;

      public GH_UpgradePanel()
      {
        CheckOnClick = true;
        IntegralHeight = false;
      }

      /// <summary>Document whose objects are inspected.</summary>
      public GH_Document Document
      {
        get { return m_document; }
        set
        {
          m_document = value;
          m_upgraders.Clear();
          Items.Clear();
          if (m_document == null) return;

          var counts = new Dictionary<IGH_UpgradeObject, int>();
          foreach (IGH_DocumentObject obj in m_document.Objects)
          {
            IGH_UpgradeObject upgrader = Instances.ComponentServer.FindUpgrader(obj.ComponentGuid);
            if (upgrader == null) continue;
            if (!counts.ContainsKey(upgrader))
            {
              counts[upgrader] = 0;
              m_upgraders.Add(upgrader);
            }
            counts[upgrader]++;
          }

          foreach (IGH_UpgradeObject upgrader in m_upgraders)
          {
            IGH_ObjectProxy from = Instances.ComponentServer.EmitObjectProxy(upgrader.UpgradeFrom);
            string name = from == null ? upgrader.UpgradeFrom.ToString() : from.Desc.Name;
            Items.Add(string.Format("{0} ({1} object{2})", name, counts[upgrader], counts[upgrader] == 1 ? "" : "s"), true);
          }
        }
      }

      /// <summary>The ticked upgraders.</summary>
      public List<IGH_UpgradeObject> Upgraders
      {
        get
        {
          var list = new List<IGH_UpgradeObject>();
          for (int i = 0; i < m_upgraders.Count; i++)
            if (GetItemChecked(i)) list.Add(m_upgraders[i]);
          return list;
        }
      }
    }

    internal GH_UpgradePanel UpgradePanel;

    public GH_UpgradeComponentForm()
    {
      Text = "Upgrade Components";
      ClientSize = new Size(420, 320);
      ShowInTaskbar = false;

      UpgradePanel = new GH_UpgradePanel { Dock = DockStyle.Fill };
      var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      var ok = new Button { Text = "Upgrade", DialogResult = DialogResult.OK };
      buttons.Controls.Add(cancel);
      buttons.Controls.Add(ok);

      Controls.Add(UpgradePanel);
      Controls.Add(buttons);
      AcceptButton = ok;
      CancelButton = cancel;
    }
  }
}
