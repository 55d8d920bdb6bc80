using System.Windows.Forms;

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// The context menu the canvas shows for itself, its widgets and the objects on it.
  /// </summary>
  public class GH_CanvasMenuStrip : ToolStripDropDownMenu
  {
  }
}
