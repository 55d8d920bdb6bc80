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
}
