// The host example's own Options and DocumentProperties commands (the host program is not part of this
// project): they open the options window and the active document's properties window as the Mac host's
// native side runs them (the stand-in bin/librhinomacnative.so), which asks the plug-ins for their pages
// through the hooks that RhinoMac.dll set at start.
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;

namespace Host
{
  class OptionsCommand : Command
  {
    [DllImport("librhinomacnative.so")]
    static extern void RUI_RunAppPreferencesWindow();

    public override string EnglishName { get { return "Options"; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      RUI_RunAppPreferencesWindow();
      return Result.Success;
    }
  }

  class DocumentPropertiesCommand : Command
  {
    [DllImport("librhinomacnative.so")]
    static extern void RUI_RunDocPreferencesWindow(uint documentSerialNumber);

    public override string EnglishName { get { return "DocumentProperties"; } }

    protected override Result RunCommand(RhinoDoc doc, RunMode mode)
    {
      RUI_RunDocPreferencesWindow(doc.RuntimeSerialNumber);
      return Result.Success;
    }
  }
}
