using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;
using Xunit;

namespace Tests;

public class IgesTests
{
  // What the stand-in of the host's IGES engine was handed last (header, options, writes).
  [DllImport("libigesnative.so")] static extern IntPtr IgesStandInHeaderAuthor();
  [DllImport("libigesnative.so")] static extern IntPtr IgesStandInWriteOptionsName();
  [DllImport("libigesnative.so")] static extern int IgesStandInWriteCalls();

  static readonly dynamic PlugIn = LoadPlugIn();

  /// <summary>
  /// Loads ExportIges.rhp as the host example does (the plug-in class, then its commands) on the
  /// headless Eto platform, where each IGES dialog is answered with its default (OK) button.
  /// </summary>
  static PlugIn LoadPlugIn()
  {
    EtoHeadless.HeadlessPlatform.Init();
    var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExportIges.rhp"));
    Eto.Style.Add<Eto.Forms.Dialog>(null, dialog =>
    {
      if (dialog.GetType().Assembly == assembly)
        dialog.Load += (s, e) => dialog.DefaultButton?.PerformClick();
    });
    var types = assembly.GetTypes().Where(t => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToList();
    var plugIn = (PlugIn)Activator.CreateInstance(types.Single(t => typeof(PlugIn).IsAssignableFrom(t)));
    foreach (var t in types.Where(t => typeof(Command).IsAssignableFrom(t)))
      Activator.CreateInstance(t);
    return plugIn;
  }

  [Fact]
  public void ExportRunsTheOptionsDialogPushesHeaderAndOptionsAndReportsTheFailedWrite()
  {
    PlugIn.Settings.SetString("Author", "IgesTests");
    string path = Path.Combine(Path.GetTempPath(), "IgesTests-export.igs");
    File.Delete(path);
    int writes = IgesStandInWriteCalls();

    // The host's export call to the plug-in.
    var writeFile = typeof(FileExportPlugIn).GetMethod("WriteFile", BindingFlags.Instance | BindingFlags.NonPublic);
    var rc = (WriteFileResult)writeFile.Invoke(PlugIn, new object[] { path, 0, RhinoDoc.ActiveDoc, new Rhino.FileIO.FileWriteOptions() });

    Assert.Equal(WriteFileResult.Failure, rc);
    Assert.Equal(writes + 1, IgesStandInWriteCalls());
    Assert.Equal("IgesTests", Marshal.PtrToStringUni(IgesStandInHeaderAuthor()));
    Assert.Equal((string)PlugIn.OptionsTable.CurrentOption().Name, Marshal.PtrToStringUni(IgesStandInWriteOptionsName()));
    Assert.False(File.Exists(path));
  }

  // The host example's own Export command: the selected objects go to the plug-in whose file types
  // list ".igs", which reads the type named on the line and hands it to the engine.
  [Fact]
  public void HostExportCommandHandsTheTypeOnTheLineToTheEngine()
  {
    Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Host.exe")).GetType("Host.ExportCommand"), true);
    var doc = RhinoDoc.ActiveDoc;
    doc.Objects.UnselectAll();
    doc.Objects.Select(doc.Objects.AddPoint(new Rhino.Geometry.Point3d(1, 2, 3), null));
    int writes = IgesStandInWriteCalls();

    var (ok, output) = HostExample.RunScript("-Export out.igs \"SolidWorks solids\" _Enter");
    doc.Objects.UnselectAll();

    Assert.False(ok);
    Assert.Contains("Unable to export 1 objects to out.igs", output);
    Assert.Equal(writes + 1, IgesStandInWriteCalls());
    Assert.Equal("SolidWorks solids", Marshal.PtrToStringUni(IgesStandInWriteOptionsName()));
  }

  [Fact]
  public void OptionsDialogCommandStoresTheTypesThatReadBack()
  {
    RhinoApp.RunScript("-_IGESExportOptionsDialog", false);
    Assert.Equal(Result.Success, Command.LastCommandResult);

    var table = PlugIn.OptionsTable;
    Assert.Equal((int)table.Count, (int)PlugIn.Settings.GetInteger("IgesFlavors.Count"));
    var stored = table[table.Count - 1];
    dynamic back = Activator.CreateInstance(((object)stored).GetType());
    back.ReadFromSettings(PlugIn.Settings, "IgesFlavors." + (table.Count - 1));
    Assert.Equal((string)stored.Name, (string)back.Name);
    Assert.Equal((int)stored.SurfaceType, (int)back.SurfaceType);
    Assert.Equal((int)stored.SolidType, (int)back.SolidType);
    Assert.Equal((int)stored.EolType, (int)back.EolType);
    back.Dispose();
  }

  [Fact]
  public void DetailedDialogKeepsTheToleranceInACommaDecimalCulture()
  {
    PlugIn.Settings.SetDouble("Tolerance", 0.001);
    var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
    try
    {
      System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
      RhinoApp.RunScript("-_TestExportIGESPlugInDetailedDialog", false);
    }
    finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
    Assert.Equal(0.001, (double)PlugIn.Settings.GetDouble("Tolerance", 0.0));
  }

  // Each test command opens its dialog (answered with its default button) and returns what it closed with.
  [Theory]
  [InlineData("TestExportIGESPlugInSimpleDialog", Result.Success)]
  [InlineData("TestExportIGESPlugInDetailedDialog", Result.Success)]
  [InlineData("TestExportIGESPlugInEditTypesDialog", Result.Cancel)]
  [InlineData("TestExportIGESPlugInEditTypeDetailsDialog", Result.Success)]
  public void TestDialogCommandReturnsItsDialogsResult(string command, Result expected)
  {
    Assert.NotNull(PlugIn);
    RhinoApp.RunScript("-_" + command, false);
    Assert.Equal(expected, Command.LastCommandResult);
  }

  // In the host example: the plug-in loads with the stand-in engine, and its profile (the layer
  // mapping settings) is kept in the host's data folder when the host ends.
  [Fact]
  public void HostRunsTheOptionsCommandAndKeepsTheProfile()
  {
    string data = Path.Combine(Path.GetTempPath(), "IgesTests-host-" + Guid.NewGuid().ToString("N"));
    string output = HostExample.Run("IGESExportOptionsDialog\nExit\n", data, "ExportIges.rhp").Output;

    Assert.DoesNotContain("failed", output);
    Assert.Contains("/LayerLevelMapping=false", File.ReadAllText(Path.Combine(data, "Host", "profile.txt")));
    Directory.Delete(data, true);
  }
}
