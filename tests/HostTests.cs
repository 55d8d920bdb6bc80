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

  // The Mac runtime's stacked-dialog service, hooked in at start, asks each plug-in for its pages; the
  // native side's stand-in shows them, then closes the window.
  [Fact]
  public void OptionsAndDocumentPropertiesShowThePlugInsPages()
  {
    string output = HostExample.Run("Options\nOptions\nDocumentProperties\n", null).Output;
    Assert.Contains("Options: page 1 \"Licenses\" (Commands.ViewModels.LicenseOptionsViewModel+LicenseOptionsPage) appended\nOptions: page 1 Show -> 2\nOptions: page 1 IsVisible -> 3\nOptions: page 1 Hide -> 4\nOptions: page 1 Delete -> 1", output);
    Assert.Contains("Options: page 2 \"Licenses\"", output);
    Assert.Contains("Document 1 Properties: page 1 \"Licenses\" (Commands.ViewModels.LicenseOptions+CommandsOptionsPage) appended", output);
    Assert.Contains("Document 1 Properties: page 1 Hide -> 7", output);
    output = HostExample.Run("Options\nNoSuchCommand\n", null, "GrasshopperPlugin.rhp").Output;
    Assert.Contains("Options: no plug-in appended a page", output);
    Assert.Contains("Unknown command: NoSuchCommand", output);
  }
}
