using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace Tests;

// The Python scripting plug-in (RhinoDLR_Python.rhp) as the host example runs it: commands typed at its
// prompt, each host with its own home folder (settings, user scripts) so runs do not share state.
public class PythonTests
{
  /// <summary>bin/Host.exe with only the Python plug-in, its typed lines fed as the test goes.</summary>
  sealed class PythonHost : IDisposable
  {
    readonly Process m_host;
    readonly StringBuilder m_output = new StringBuilder();
    /// <summary>
    /// A home of its own per host keeps settings, scripts and recent-file records apart.
    /// </summary>
    public readonly string Home = Path.Combine(Path.GetTempPath(), "pyhost-" + Guid.NewGuid().ToString("N"));
    public string Scripts => Path.Combine(Home, ".config", "Host", "scripts");

    public PythonHost(params (string Name, string Code)[] userScripts)
    {
      // User scripts are in place before the host starts.
      Directory.CreateDirectory(Scripts);
      foreach (var (name, code) in userScripts) File.WriteAllText(Path.Combine(Scripts, name), code);
      string bin = AppDomain.CurrentDomain.BaseDirectory;
      var info = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "Host.exe") + "\" RhinoDLR_Python.rhp")
      {
        RedirectStandardInput = true,
        RedirectStandardOutput = true,
        UseShellExecute = false,
        WorkingDirectory = bin,
      };
      // HOME and XDG_CONFIG_HOME both point into Home, so the host writes nothing elsewhere.
      info.EnvironmentVariables["HOME"] = Home;
      info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, ".config");
      m_host = Process.Start(info);
      // Output lines arrive on another thread; the lock keeps them whole against Output reads.
      m_host.OutputDataReceived += (s, e) => { lock (m_output) m_output.AppendLine(e.Data); };
      m_host.BeginOutputReadLine();
    }

    public string Output { get { lock (m_output) return m_output.ToString(); } }

    /// <summary>
    /// Flushing hands the line to the host at once instead of when the buffer fills.
    /// </summary>
    public void Type(string line) { m_host.StandardInput.WriteLine(line); m_host.StandardInput.Flush(); }

    /// <summary>Waits until the output holds the text; the output so far.</summary>
    public string WaitFor(string text)
    {
      // At most 600 × 100 ms, a minute, before the assert fails.
      for (int i = 0; i < 600 && !Output.Contains(text); i++) Thread.Sleep(100);
      Assert.Contains(text, Output);
      return Output;
    }

    /// <summary>Types Exit; all the output once the host has ended.</summary>
    public string Exit()
    {
      Type("Exit");
      // Closing standard input ends what the host can read.
      m_host.StandardInput.Close();
      Assert.True(m_host.WaitForExit(60000), "the host did not end");
      // The timed wait can return before redirected output is fully read; this untimed wait lets
      // it finish.
      m_host.WaitForExit();
      return Output;
    }

    public void Dispose()
    {
      // A test that failed before Exit leaves the host running.
      if (!m_host.HasExited) m_host.Kill();
      m_host.Dispose();
      // A home folder that cannot be removed does not fail the test.
      try { Directory.Delete(Home, true); } catch (IOException) { }
    }
  }

  static string Run(params string[] lines)
  {
    using var host = new PythonHost();
    foreach (var line in lines) host.Type(line);
    return host.Exit();
  }

  static string ScriptFile(string code)
  {
    string path = Path.Combine(Path.GetTempPath(), "pyscript_" + Guid.NewGuid().ToString("N") + ".py");
    File.WriteAllText(path, code);
    return path;
  }

  static string Post(int port, string request, string json)
  {
    // No proxy, so requests go straight to the local port.
    using var client = new WebClient { Proxy = null };
    return client.UploadString("http://localhost:" + port + "/" + request, json);
  }

  [Fact]
  public void RunPythonScriptFileAddsPointToHostDocumentAndPrints()
  {
    string file = ScriptFile("import scriptcontext, Rhino\n" +
      "id = scriptcontext.doc.Objects.AddPoint(Rhino.Geometry.Point3d(1, 2, 3), None)\n" +
      "print('host doc', scriptcontext.doc is Rhino.RhinoDoc.ActiveDoc, len(list(scriptcontext.doc.Objects)))\n");
    string output = Run("-RunPythonScript " + file);
    Assert.Contains("Added Point ", output);
    Assert.Contains("host doc True 1", output);
  }

  [Fact]
  public void ScriptReadsLinesTypedAfterItsCommandAsStandardInput()
  {
    string file = ScriptFile("import sys\na = input('first? ')\nb = sys.stdin.readline()\nprint('read', repr(a), repr(b))\n");
    // "" answers input() and "Bob" the readline; neither may be taken as a command.
    string output = Run("-RunPythonScript " + file, "", "Bob");
    // The host adds ": " after the prompt text.
    Assert.Contains("first? : \n", output);
    Assert.Contains("read '' 'Bob\\n'", output);
    Assert.DoesNotContain("Unknown command", output);
  }

  [Fact]
  public void RunPythonScriptInlineCodeKeepsItsScopeUntilResetEngine()
  {
    // ResetEngine runs before the third script, so x is gone there.
    string output = Run("-RunPythonScript \"x = 6 * 7\"", "-RunPythonScript \"print('x is', x)\"", "-RunPythonScript ResetEngine \"print('x is', x)\"");
    Assert.Contains("x is 42", output);
    Assert.Contains("name 'x' is not defined", output);
  }

  [Fact]
  public void ScriptsTakeLengthOfPointsAndIndexPlanes()
  {
    string output = Run("-RunPythonScript \"import Rhino; print('seq', len(Rhino.Geometry.Point3d(1, 2, 3)), Rhino.Geometry.Plane.WorldXY[3])\"");
    // A point has length 3; index 3 of WorldXY is its Z axis, 0,0,1.
    Assert.Contains("seq 3 0,0,1", output);
  }

  [Fact]
  public void RunPythonScriptReportsScriptErrorWithItsLine()
  {
    string file = ScriptFile("a = 1\nb = 2\nraise ValueError('bad value here')\n");
    string output = Run("-RunPythonScript \"" + file + "\"");
    Assert.Contains("Message: bad value here", output);
    Assert.Contains("line 3, in <module>", output);
  }

  [Fact]
  public void RunScriptFilesAreRecordedMostRecentFirstInMruList()
  {
    string gone = ScriptFile("pass\n"), first = ScriptFile("pass\n"), second = ScriptFile("print('second ran')\n");
    using var host = new PythonHost();
    // Runs gone, first, second; then gone is deleted and first is run again, so only first and
    // then second may remain.
    foreach (var file in new[] { gone, first, second }) host.Type("-RunPythonScript " + file);
    // Waiting for the last output means all three runs are recorded before the file is deleted.
    host.WaitFor("second ran");
    File.Delete(gone);
    host.Type("-RunPythonScript " + first);
    host.Exit();
    string records = Directory.GetFiles(Path.Combine(host.Home, ".config", "Host"), "mrurecords.txt", SearchOption.AllDirectories)[0];
    Assert.Equal(new[] { first, second }, File.ReadAllLines(records));
  }

  [Fact]
  public void AtomEditorListenerAnswersOnItsPortUntilStopped()
  {
    int port = Local.FreePort();
    string file = ScriptFile("print('run by the editor')\n");
    string extra = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pypath_" + Guid.NewGuid().ToString("N"))).FullName;
    using var host = new PythonHost();
    host.Type("-SetAtomEditorListenerPort " + port);
    host.Type("StartAtomEditorListener");
    host.WaitFor("Listening for Atom editor requests on port " + port);

    Assert.Contains("Talk to me", Post(port, "ping", ""));
    Assert.Contains("Successfully ran script", Post(port, "runpythonscriptfile", "{\"FileName\":\"" + file + "\"}"));
    host.WaitFor("run by the editor");
    // The extra folder must be absent before it is set, so the later read shows the change.
    Assert.DoesNotContain(extra, Post(port, "getpythonsearchpaths", ""));
    Assert.Equal("ok", Post(port, "setpythonsearchpaths", "{\"Paths\":[\"" + extra + "\"]}"));
    Assert.Contains("{\"Path\":\"" + extra + "\",\"Source\":\"user\"}", Post(port, "getpythonsearchpaths", ""));

    host.Type("StopAtomEditorListener");
    host.WaitFor("Stopped listening for Atom editor requests");
    // With the listener stopped the port refuses the request.
    Assert.ThrowsAny<WebException>(() => Post(port, "ping", ""));
    host.Exit();
  }

  [Fact]
  public void CodeCompletionListsMembersOfTypedNameAndHelpGivesDocString()
  {
    int port = Local.FreePort();
    using var host = new PythonHost();
    host.Type("-SetAtomEditorListenerPort " + port);
    host.Type("StartAtomEditorListener");
    host.WaitFor("Listening for Atom editor requests on port " + port);

    // Caret column 14 is just after "scriptcontext." (13 letters and a dot).
    string completion = Post(port, "getcompletiondata", "{\"Lines\":[\"import scriptcontext\",\"scriptcontext.\"],\"CaretColumn\":14}");
    Assert.Contains("{\"Name\":\"doc\",", completion);
    // Double-underscore members are left out of completion.
    Assert.DoesNotContain("__name__", completion);
    // Column 7 is the end of "n = len".
    Assert.Contains("Help on built-in function len", Post(port, "getdocstring", "{\"Lines\":[\"n = len\"],\"CaretColumn\":7}"));
    host.Exit();
  }

  [Fact]
  public void ScriptDefinedCommandReportsAFailedImportAndRunsOnceTheScriptIsFixed()
  {
    const string code = "__rhinocommand__ = \"BrokenPython\"\n" +
      "def RunCommand(is_interactive):\n    print('fixed and ran')\n    return 0\nx = 1 / 0\n";
    using var host = new PythonHost(("brokencmd.py", code));
    host.Type("BrokenPython");
    // The module fails at import on 1 / 0, so the command reports the error instead of running.
    host.WaitFor("Attempted to divide by zero.");
    string file = Path.Combine(host.Scripts, "brokencmd.py");
    File.WriteAllText(file, code.Replace("x = 1 / 0", "x = 1"));
    // The write time is moved a minute ahead so the host takes the file as changed and imports it
    // again.
    File.SetLastWriteTime(file, DateTime.Now.AddMinutes(1));
    host.Type("BrokenPython");
    host.WaitFor("fixed and ran");
    host.Exit();
  }

  [Fact]
  public void ScriptDefinedCommandRunsAndReloadsItsChangedScript()
  {
    const string code = "__rhinocommand__ = \"HelloPython\"\nimport scriptcontext\n" +
      "def RunCommand(is_interactive):\n    print('hello VERSION', is_interactive, scriptcontext.doc is not None)\n    return 0\n";
    using var host = new PythonHost(("hellocmd.py", code.Replace("VERSION", "one")));
    host.Type("HelloPython");
    host.WaitFor("hello one True True");
    string file = Path.Combine(host.Scripts, "hellocmd.py");
    File.WriteAllText(file, code.Replace("VERSION", "two"));
    File.SetLastWriteTime(file, DateTime.Now.AddMinutes(1));
    // The leading dash runs the command non-interactively, so is_interactive prints False.
    host.Type("-HelloPython");
    host.WaitFor("hello two False True");
    host.Exit();
  }
}
