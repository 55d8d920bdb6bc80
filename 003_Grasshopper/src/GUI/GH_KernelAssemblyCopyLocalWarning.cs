using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Warns that a copy of the editor's own assembly was found among the plug-in files (usually a
  /// plug-in built with "Copy Local" on); the path of the copy is shown in txtFilePath.
  /// </summary>
  public class GH_KernelAssemblyCopyLocalWarning : Form
  {
    internal TextBox txtFilePath;

    public GH_KernelAssemblyCopyLocalWarning()
    {
      Text = "Duplicate editor assembly";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      ClientSize = new Size(520, 140);

      var message = new Label
      {
        Text = "A copy of the editor's own assembly was found in a plug-in folder. It will not be loaded; " +
               "please remove it (it was probably copied there because \"Copy Local\" was on):",
        Dock = DockStyle.Top,
        Height = 48,
        Padding = new Padding(8)
      };
      txtFilePath = new TextBox { Dock = DockStyle.Top, ReadOnly = true };
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };

      Controls.Add(ok);
      Controls.Add(txtFilePath);
      Controls.Add(message);
      AcceptButton = ok;
    }
  }
}
