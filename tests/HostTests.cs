using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests;

public class HostTests
{
  /// <summary>Runs bin/Host.exe with the given typed lines on its standard input; its output and exit code.</summary>
  static (string Output, int ExitCode) RunHost(string input, params string[] plugins)
  {
    string bin = AppDomain.CurrentDomain.BaseDirectory;
    var info = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "Host.exe") + "\" " + string.Join(" ", plugins))
    {
      RedirectStandardInput = true,
      RedirectStandardOutput = true,
      UseShellExecute = false,
      WorkingDirectory = bin,
    };
    using var host = Process.Start(info);
    host.StandardInput.Write(input);
    host.StandardInput.Close();
    string output = host.StandardOutput.ReadToEnd();
    Assert.True(host.WaitForExit(60000), "the host did not end");
    return (output, host.ExitCode);
  }

  [Fact]
  public void HostStartsReportsUnknownCommandAndExits()
  {
    var (output, code) = RunHost("NoSuchCommand\nExit\n");
    Assert.Contains("Unknown command: NoSuchCommand", output);
    Assert.Equal(0, code);
  }

  [Fact]
  public void ThrowingCommandIsReportedAndHostGoesOn()
  {
    var (output, code) = RunHost("TestCrashExport_DAE\nNoSuchCommand\n", "Export_DAE.rhp");
    Assert.Contains("TestCrashExport_DAE failed: System.ApplicationException: Yuk", output);
    Assert.Contains("Unknown command: NoSuchCommand", output);
    Assert.Equal(0, code);
  }
}
