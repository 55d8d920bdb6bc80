// Plain stand-in of the host's API (RhinoCommon), written from its callers: the application: command line
// output to standard output, scripts run through the registered commands.
using System;
using System.Linq;

namespace Rhino
{
  public static class RhinoApp
  {
    public static event EventHandler Idle;
    public static event EventHandler EscapeKeyPressed;

    public static void WriteLine() { Console.WriteLine(); }
    public static void WriteLine(string message) { Console.WriteLine(message); }
    public static void WriteLine(string format, params object[] args) { Console.WriteLine(format, args); }
    public static void Write(string message) { Console.Write(message); }

    /// <summary>The prompt of the command line. It is not shown: the input classes print their own prompt when they ask.</summary>
    public static string CommandPrompt { get; set; } = "";
    public static void SetCommandPrompt(string prompt) { CommandPrompt = prompt; }

    /// <summary>
    /// Runs a script: each of its lines such as "-_Name answers" in turn, the named command fed by the
    /// rest of its line. True when every command succeeded.
    /// </summary>
    public static bool RunScript(string script, bool echo)
    {
      if (echo) Console.WriteLine(script);
      var results = script.Split('\r', '\n').Where(line => line.Trim().Length > 0).Select(Rhino.Commands.Command.RunLine).ToList();
      return results.Count > 0 && results.All(r => r == Rhino.Commands.Result.Success);
    }
    public static bool ExecuteCommand(string commandName) { return RunScript(commandName, false); }

    /// <summary>The object of the plug-in of that name (its assembly's name), loaded first; null when none is loaded or it fails to load.</summary>
    public static object GetPlugInObject(string pluginName)
    {
      var plugin = Rhino.PlugIns.PlugIn.Find(pluginName);
      return plugin != null && plugin.EnsureLoaded() ? plugin.GetPlugInObject() : null;
    }

    /// <summary>Lets pending window messages run.</summary>
    public static void Wait() { System.Windows.Forms.Application.DoEvents(); }

    public static IntPtr MainWindowHandle() { return IntPtr.Zero; }
    public static void SetFocusToMainWindow() { }

    public static Version Version { get { return new Version(5, 5, 0, 0); } }
    public static int ExeVersion { get { return 5; } }
    public static int ExeServiceRelease { get { return 5; } }

    /// <summary>The folder of the host's data, under the user's application data.</summary>
    public static string GetDataDirectory(bool localUser, bool forceDirectoryCreation)
    {
      string root = Environment.GetFolderPath(localUser ? Environment.SpecialFolder.ApplicationData : Environment.SpecialFolder.CommonApplicationData);
      if (string.IsNullOrEmpty(root)) root = System.IO.Path.GetTempPath();
      string dir = System.IO.Path.Combine(root, "Host");
      if (forceDirectoryCreation) System.IO.Directory.CreateDirectory(dir);
      return dir;
    }

    /// <summary>A sub folder of the data folder, ending in a separator; created when asked.</summary>
    public static string GetDataDirectory(bool localUser, bool forceDirectoryCreation, string subDirectory)
    {
      string dir = System.IO.Path.Combine(GetDataDirectory(localUser, false), subDirectory);
      if (forceDirectoryCreation) System.IO.Directory.CreateDirectory(dir);
      return dir + System.IO.Path.DirectorySeparatorChar;
    }

    /// <summary>This host has no licence dialog of its own: nothing is granted.</summary>
    public static bool AskUserForRhinoLicense(bool standalone, object parent) { return false; }

    internal static void RaiseIdle() { Idle?.Invoke(null, EventArgs.Empty); }
  }
}
