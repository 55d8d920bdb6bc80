using Xunit;

namespace Tests;

public class HostTests
{
  [Fact]
  public void HostStartsReportsUnknownCommandAndExits()
  {
    var (output, code) = HostExample.Run("NoSuchCommand\nExit\n", null);
    Assert.Contains("Unknown command: NoSuchCommand", output);
    Assert.Equal(0, code);
  }

  [Fact]
  public void ThrowingCommandIsReportedAndHostGoesOn()
  {
    var (output, code) = HostExample.Run("TestCrashExport_DAE\nNoSuchCommand\n", null, "Export_DAE.rhp");
    Assert.Contains("TestCrashExport_DAE failed: System.ApplicationException: Yuk", output);
    Assert.Contains("Unknown command: NoSuchCommand", output);
    Assert.Equal(0, code);
  }

  // A plug-in that writes while the host is idle (here a Python idle handler) does not stop the typed lines that follow.
  [Fact]
  public void OutputWhileIdleDoesNotStopTheNextTypedCommands()
  {
    var (output, code) = HostExample.Run("-RunPythonScript \"import Rhino; Rhino.RhinoApp.Idle += lambda s, e: Rhino.RhinoApp.WriteLine('idle output')\"\nNoSuchCommand\nOther\n", null, "RhinoDLR_Python.rhp");
    Assert.Contains("idle output", output);
    Assert.Contains("Unknown command: Other", output);
    Assert.Equal(0, code);
  }
}
