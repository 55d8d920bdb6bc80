using System.Windows.Forms;
using GH_IO.Serialization;
using System.ComponentModel;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Customized toolstrip
  /// </summary>
  public class GH_MenuStrip : MenuStrip
  {
    /// <summary>
    /// Defaults to true; this class only stores the flag and never reads it itself.
    /// </summary>
    bool m_clickthrough = true;

    public GH_MenuStrip() { }

    /// <summary>
    /// Gets or sets the click-through flag.
    /// </summary>
    [Category("Behavior")]
    public bool ClickThrough
    {
      get { return m_clickthrough; }
      set { m_clickthrough = value; }
    }
  }
}
