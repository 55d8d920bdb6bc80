using System.Collections.Generic;
using System.Runtime.InteropServices;
using Commands.ViewModels;
using Rhino;
using Rhino.PlugIns;
using Rhino.UI;

[assembly: Guid("5e9b5f3c-8f47-4f0e-9a31-2d6c0b7e41a9")]

namespace Commands
{
  /// <summary>
  /// The plug-in of this assembly; the host creates it so the assembly's commands and panels can load.
  /// </summary>
  public class CommandsPlugIn : PlugIn
  {
    public CommandsPlugIn()
    {
      ThePlugIn = this;
    }

    ///<summary>The only instance of the plug-in.</summary>
    public static CommandsPlugIn ThePlugIn { get; private set; }

    /// <summary>The "Licenses" page of the host's options window.</summary>
    protected override void OptionsDialogPages(List<OptionsDialogPage> pages)
    {
      LicenseOptionsViewModel.OptionsDialogPages(pages);
    }

    /// <summary>The page of the document's properties window.</summary>
    protected override void DocumentPropertiesDialogPages(RhinoDoc doc, List<OptionsDialogPage> pages)
    {
      LicenseOptions.DocumentPropertiesDialogPages(doc, pages);
    }

    /// <summary>The icon embedded in this assembly under that resource name.</summary>
    public static System.Drawing.Icon GetIcon(string resourceName)
    {
      using (var stream = typeof(CommandsPlugIn).Assembly.GetManifestResourceStream(resourceName))
        return new System.Drawing.Icon(stream);
    }
  }
}
