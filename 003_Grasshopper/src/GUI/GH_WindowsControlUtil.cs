using System.Windows.Forms;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Static helpers only; the private constructor blocks instances.
  /// </summary>
  public sealed class GH_WindowsControlUtil
  {
    private GH_WindowsControlUtil() { }


    /// <summary>
    /// Attempts to fix the text-blurriness by forcing the UseCompatibleTextRendering
    /// member to False, if it is available. 
    /// </summary>
    /// <param name="control"></param>
    public static void FixTextRenderingDefault(Control control)
    {
      if (control == null) { return; }
      // The property is set by name, so controls without UseCompatibleTextRendering are meant to
      // be left unchanged.
      Utility.InvokeSetterSafe(control, "UseCompatibleTextRendering", false);
    }


    /// <summary>
    /// Attempts to fix the text-blurriness by forcing the UseCompatibleTextRendering
    /// member to False, if it is available. 
    /// </summary>
    /// <param name="iControls"></param>
    public static void FixTextRenderingDefault(Control.ControlCollection iControls)
    {
      if (iControls == null) { return; }
      if (iControls.Count == 0) { return; }

      foreach (Control subcontrol in iControls)
      {
        FixTextRenderingDefault(subcontrol);
        // Recurses into child controls so that nested controls are reached at every depth.
        FixTextRenderingDefault(subcontrol.Controls);
      }
    }
  }
}
