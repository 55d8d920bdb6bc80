using System.Drawing;
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Asks whether a load-protected plug-in assembly may be loaded: Load returns OK, Skip returns
  /// Cancel.
  /// </summary>
  public class GH_LoadProtectDialog : Form
  {
    private readonly Label m_message;

    public GH_LoadProtectDialog()
    {
      Text = "Load protected assembly";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      ClientSize = new Size(460, 120);

      m_message = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };
      var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
      var skip = new Button { Text = "Skip", DialogResult = DialogResult.Cancel };
      var load = new Button { Text = "Load", DialogResult = DialogResult.OK };
      buttons.Controls.Add(skip);
      buttons.Controls.Add(load);

      Controls.Add(m_message);
      Controls.Add(buttons);
      AcceptButton = load;
      CancelButton = skip;
    }

    /// <summary>Names the assembly the question is about.</summary>
    public void SetAssemblyName(string name)
    {
      m_message.Text = string.Format("The assembly \"{0}\" is load-protected. Do you want to load it?", name);
    }
  }
}
