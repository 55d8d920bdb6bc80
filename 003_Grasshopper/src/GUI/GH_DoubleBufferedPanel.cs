using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Custom Panel control that automatically enables double-buffering.
  /// </summary>
  public class GH_DoubleBufferedPanel : Panel
  {
    /// <summary>
    /// Selectable lets the panel take keyboard focus; ResizeRedraw repaints the whole panel on any
    /// resize instead of only the exposed strip.
    /// </summary>
    public GH_DoubleBufferedPanel()
    {
      SetStyle(ControlStyles.Selectable, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      SetStyle(ControlStyles.ResizeRedraw, true);
      // Needed with OptimizedDoubleBuffer so background erasing also goes through the buffer and
      // does not flicker.
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
    }
  }
}
