using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Shows a debug log of the document as read-only text.
  /// </summary>
  public class GH_DebugLogForm : Form
  {
    internal TextBox LogBox;

    public GH_DebugLogForm()
    {
      LogBox = new TextBox
      {
        Dock = DockStyle.Fill,
        Multiline = true,
        ReadOnly = true,
        ScrollBars = ScrollBars.Both,
        WordWrap = false,
        Font = GH_FontServer.Console
      };
      Controls.Add(LogBox);
      Text = "Debug Log";
      ClientSize = new Size(600, 500);
      ShowInTaskbar = false;
    }
  }
}
