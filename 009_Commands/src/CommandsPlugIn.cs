using System.Runtime.InteropServices;
using Rhino.PlugIns;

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

    /// <summary>The icon embedded in this assembly under that resource name.</summary>
    public static System.Drawing.Icon GetIcon(string resourceName)
    {
      using (var stream = typeof(CommandsPlugIn).Assembly.GetManifestResourceStream(resourceName))
        return new System.Drawing.Icon(stream);
    }
  }
}
