#pragma warning disable 1591


using Eto.Forms;
using Eto.Drawing;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Low-level dialog to define attributes properties.
  /// </summary>
  public class GH_MarkupAttributesDialog : Eto.Forms.Dialog
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GH_MarkupAttributesDialog"/> class.
    /// </summary>
    public GH_MarkupAttributesDialog()
    {
      // The panel is both the content and the exposed Attributes, so callers subscribe to its
      // events through this property.
      Content = Attributes = new GH_MarkupAttributesPanel();
      Padding = new Padding(2);
      // No system frame; the panel's own title bar drags the window and its OK and Cancel icons
      // close it.
      WindowStyle = WindowStyle.None;
      Resizable = false;
      ShowInTaskbar = false;
    }

    /// <summary>
    /// Gets the Markup properties panel.
    /// </summary>
    public GH_MarkupAttributesPanel Attributes { get; private set; }
  }

  /// <summary>
  /// Same panel hosted in a modeless form instead of a modal dialog.
  /// </summary>
  public class GH_MarkupAttributesForm : Eto.Forms.Form
  {
    public GH_MarkupAttributesForm()
    {
      Content = Attributes = new GH_MarkupAttributesPanel();
      Padding = new Padding(2);
      WindowStyle = WindowStyle.None;
      Resizable = false;
      ShowInTaskbar = false;
    }

    /// <summary>
    /// Gets the Markup properties panel.
    /// </summary>
    public GH_MarkupAttributesPanel Attributes { get; private set; }
  }
}


#pragma warning restore 1591
