using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Warns that upgrading components cannot be undone while the document has unsaved changes:
  /// OK saves first, Ignore upgrades without saving, Cancel does nothing.
  /// </summary>
  public class GH_UpgradeUndoWarningDialog : Form
  {
    public GH_UpgradeUndoWarningDialog()
    {
      Text = "Upgrade Components";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      ClientSize = new Size(420, 120);

      var message = new Label
      {
        Text = "Upgrading components cannot be undone." + System.Environment.NewLine +
               "Do you want to save the document first?",
        Dock = DockStyle.Fill,
        Padding = new Padding(10)
      };
      // With right-to-left flow, the first button added sits at the far right. Left to right they
      // read Save, Don't save, Cancel.
      var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      var ignore = new Button { Text = "Don't save", DialogResult = DialogResult.Ignore };
      var save = new Button { Text = "Save", DialogResult = DialogResult.OK };
      buttons.Controls.Add(cancel);
      buttons.Controls.Add(ignore);
      buttons.Controls.Add(save);

      // WinForms docks controls from the highest index down. Adding the message first lets the
      // button row take the bottom before the label fills what is left.
      Controls.Add(message);
      Controls.Add(buttons);
      // Enter saves first and Escape cancels.
      AcceptButton = save;
      CancelButton = cancel;
    }
  }
}
