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
      // The control's handle ties it to this (the UI) thread: the typed commands are invoked on it.
      var ui = new Control();
      var handle = ui.Handle;

      new ExportCommand(); // the host's own commands
      new OptionsCommand();
      new DocumentPropertiesCommand();
      string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      // As the Mac host does, the runtime hooks its stacked-dialog service into the native side.
      Assembly.LoadFrom(Path.Combine(folder, "RhinoMac.dll")).GetType("RhinoMac.Runtime.StackedDialogPageService").GetMethod("SetHooks").Invoke(null, null);
      // Mono's VBCodeProvider runs `vbnc` from the PATH: the stand-in in bin/Vbnc (the Read File parser).
      Environment.SetEnvironmentVariable("PATH", Path.Combine(folder, "Vbnc") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
      var files = args.Length > 0 ? args : Directory.GetFiles(folder, "*.rhp").OrderBy(f => f).ToArray();
      foreach (var file in files)
        LoadPlugIn(Path.GetFullPath(file));

      var reader = new Thread(() =>
      {
        while (true)
        {
          Console.Write("Command: ");
          string line = Console.ReadLine();
          if (line != null && Console.IsInputRedirected) Console.WriteLine(line);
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
      Environment.Exit(0); // the host ends its process, whatever threads its plug-ins left running
      return 0;
    }

    /// <summary>Creates the plug-in class and the command classes of one .rhp; loads the plug-in at once if it asks to.</summary>
    static void LoadPlugIn(string path)
    {
      Type[] types;
      try { types = Assembly.LoadFrom(path).GetTypes(); }
      catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(t => t != null).ToArray(); }
      catch (Exception ex) { RhinoApp.WriteLine("Unable to load plug-in " + Path.GetFileName(path) + ": " + ex.Message); return; }
      types = types.Where(t => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToArray();
      var plugins = types.Where(t => typeof(PlugIn).IsAssignableFrom(t)).Select(t => (PlugIn)Create(t)).Where(p => p != null).ToList();
      foreach (var t in types.Where(t => typeof(Command).IsAssignableFrom(t)))
        Create(t);
      foreach (var plugin in plugins.Where(p => p.LoadTime == PlugInLoadTime.AtStartup))
        plugin.EnsureLoaded();
    }

    static object Create(Type type)
    {
      try { return Activator.CreateInstance(type); }
      catch (Exception ex)
      {
        RhinoApp.WriteLine("Unable to create " + type.FullName + ": " + (ex.InnerException ?? ex).Message);
        return null;
      }
    }
  }
}
