// Plain stand-in of the host's API (RhinoCommon), written from its callers: facts about the running host. This
// host runs on Linux under Mono.
using System;

namespace Rhino.Runtime
{
  public static class HostUtils
  {
    public static bool RunningOnWindows { get { return false; } }
    public static bool RunningOnOSX { get { return false; } }
    public static bool RunningInMono { get { return Type.GetType("Mono.Runtime") != null; } }

    /// <summary>Writes the exception to standard output.</summary>
    public static void ExceptionReport(Exception ex) { RhinoApp.WriteLine(ex.ToString()); }
    public static void DebugString(string msg) { System.Diagnostics.Debug.WriteLine(msg); }
    public static void DisplayOleAlerts(bool display) { }

    /// <summary>The folders the host searches for assemblies: none are configured in this host.</summary>
    public static string[] GetAssemblySearchPaths() { return new string[0]; }

    public static bool RegisterDynamicCommand(Rhino.PlugIns.PlugIn plugin, Rhino.Commands.Command cmd)
    {
      cmd.PlugIn = plugin;
      Rhino.Commands.Command.Register(cmd);
      return true;
    }
  }
}
