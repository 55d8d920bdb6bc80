// The short host example (a stand-in for the CAD host program, which is not part of this project):
// it loads the plug-ins (*.rhp beside it, or those named on its command line), creates each PlugIn
// class, loads it as its LoadTime says, registers its Command classes, sets up the Eto platform
// stand-in, runs a WinForms message loop and runs the commands typed at its "Command:" prompt on
// the UI thread, until Exit or the end of input.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;

namespace Host
{
  static class Program
  {
    [STAThread]
    static int Main(string[] args)
    {
      EtoHeadless.HeadlessPlatform.Init();
      Application.EnableVisualStyles();
      var ui = new Control();
      ui.CreateControl();
      var ignored = ui.Handle;

      string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      var files = args.Length > 0 ? args : Directory.GetFiles(folder, "*.rhp").OrderBy(f => f).ToArray();
      foreach (var file in files)
        LoadPlugIn(Path.GetFullPath(file));

      var reader = new Thread(() =>
      {
        while (true)
        {
          Console.Write("Command: ");
          string line = Console.ReadLine();
          if (line == null || line.Trim().Equals("Exit", StringComparison.OrdinalIgnoreCase)) break;
          if (line.Trim().Length == 0) continue;
          ui.Invoke(new Action(() => RhinoApp.RunScript(line, false)));
        }
        ui.BeginInvoke(new Action(Application.ExitThread));
      }) { IsBackground = true };
      Application.Idle += (s, e) => RhinoApp.RaiseIdle();
      ui.BeginInvoke(new Action(reader.Start));
      Application.Run();
      PlugIn.ShutdownAll();
      return 0;
    }

    /// <summary>Creates the plug-in class and the command classes of one .rhp; loads the plug-in at once if it asks to.</summary>
    static void LoadPlugIn(string path)
    {
      try
      {
        var assembly = Assembly.LoadFrom(path);
        var types = assembly.GetTypes().Where(t => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToList();
        var plugins = types.Where(t => typeof(PlugIn).IsAssignableFrom(t)).Select(t => (PlugIn)Activator.CreateInstance(t)).ToList();
        foreach (var t in types.Where(t => typeof(Command).IsAssignableFrom(t)))
          Activator.CreateInstance(t);
        foreach (var plugin in plugins.Where(p => p.LoadTime == PlugInLoadTime.AtStartup))
          plugin.EnsureLoaded();
      }
      catch (Exception ex)
      {
        RhinoApp.WriteLine("Unable to load plug-in " + Path.GetFileName(path) + ": " + (ex is ReflectionTypeLoadException rtle ? rtle.LoaderExceptions.First().Message : ex.Message));
      }
    }
  }
}
