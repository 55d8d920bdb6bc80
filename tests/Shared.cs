using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Xunit;

namespace Tests;

/// <summary>
/// One enabled document: components come from the component server (which loads the libraries in
/// bin/Components), are placed in it, their inputs set as persistent data (expired as an edit expires
/// them) or wired, and the document solved.
/// </summary>
sealed class ComponentDoc
{
  public readonly GH_Document Document = new GH_Document(RhinoDoc.ActiveDoc) { Enabled = true };

  public IGH_Component Add(string guid) { return Add(new Guid(guid)); }

  public IGH_Component Add(Guid id)
  {
    var c = (IGH_Component)Instances.ComponentServer.EmitObject(id);
    Assert.NotNull(c);
    Document.AddObject(c, false);
    return c;
  }

  public static void Set<T>(IGH_Param input, params T[] values) where T : class, IGH_Goo
  {
    var p = (GH_PersistentParam<T>)input;
    p.PersistentData.Clear();
    p.PersistentData.AppendRange(values, new GH_Path(0));
    p.ExpireSolution(false);
  }

  public void Solve() { Document.NewSolution(false); }

  public static T[] Out<T>(IGH_Component c, int index)
  {
    return c.Params.Output[index].VolatileData.AllData(true).Select(g => (T)g.ScriptVariable()).ToArray();
  }

  public static object[] Out(IGH_Component c, int index) { return Out<object>(c, index); }
}

/// <summary>The host example (bin/Host.exe): its loader and command dispatch in this process, or the program itself.</summary>
static class HostExample
{
  static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

  /// <summary>Loads a plug-in from bin/ with the host example's own loader.</summary>
  public static void LoadPlugIn(string fileName)
  {
    Assembly.LoadFrom(Path.Combine(Bin, "Host.exe")).GetType("Host.Program")
      .GetMethod("LoadPlugIn", BindingFlags.NonPublic | BindingFlags.Static)
      .Invoke(null, new object[] { Path.Combine(Bin, fileName) });
  }

  /// <summary>Runs a script line; whether it succeeded and what it wrote to the command line.</summary>
  public static (bool Ok, string Output) RunScript(string script)
  {
    var old = Console.Out;
    var output = new StringWriter();
    Console.SetOut(output);
    try { return (RhinoApp.RunScript(script, false), output.ToString()); }
    finally { Console.SetOut(old); }
  }

  /// <summary>The editor's menu item of that name.</summary>
  public static System.Windows.Forms.ToolStripMenuItem MenuItem(string name)
  {
    return (System.Windows.Forms.ToolStripMenuItem)typeof(Grasshopper.GUI.GH_DocumentEditor)
      .GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Grasshopper.Instances.DocumentEditor);
  }

  /// <summary>The panel that the host's panel list made when it opened the panel of that id.</summary>
  public static object OpenedPanel(Guid panelId)
  {
    var entry = ((System.Collections.IDictionary)typeof(Rhino.UI.Panels).GetField("g_panels", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[panelId];
    return entry.GetType().GetField("Instance").GetValue(entry);
  }

  /// <summary>
  /// Runs bin/Host.exe with the given plug-ins and typed lines on its standard input (its settings
  /// under configHome when one is given); its output and exit code.
  /// </summary>
  public static (string Output, int ExitCode) Run(string input, string configHome, params string[] plugins)
  {
    var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "Host.exe") + "\" " + string.Join(" ", plugins))
    {
      RedirectStandardInput = true,
      RedirectStandardOutput = true,
      UseShellExecute = false,
      WorkingDirectory = Bin,
    };
    if (configHome != null) info.EnvironmentVariables["XDG_CONFIG_HOME"] = configHome;
    using var host = Process.Start(info);
    host.StandardInput.Write(input);
    host.StandardInput.Close();
    string output = host.StandardOutput.ReadToEnd();
    Assert.True(host.WaitForExit(120000), "the host did not end");
    return (output, host.ExitCode);
  }
}

static class Local
{
  /// <summary>A new empty folder under the temporary folder.</summary>
  public static string NewFolder(string prefix)
  {
    string folder = Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N"));
    Directory.CreateDirectory(folder);
    return folder;
  }

  /// <summary>A port on this machine that nothing listens on now.</summary>
  public static int FreePort()
  {
    var probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
    return port;
  }
}
