using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Rhino;
using Rhino.Geometry;
using Xunit;
using static Tests.HostExample;

namespace Tests;

// 009's commands as the host runs them: Commands.rhp loaded by the host example's own loader, objects put
// into the host document, then each command typed as a script line through RhinoApp.RunScript.
public class CommandsTests
{
  static CommandsTests()
  {
    EtoHeadless.HeadlessPlatform.Init();
    HostExample.LoadPlugIn("Commands.rhp");
  }

  static RhinoDoc Doc => RhinoDoc.ActiveDoc;

  /// <summary>
  /// Four unit-ish faces: 0 floor (normal +Z), 1 wall welded to it (normal +X), 2 a floor quad next to
  /// face 0 on its own vertices (unwelded), 3 a thin 4 x 0.5 strip far away (area 2, aspect 8).
  /// </summary>
  static Guid AddTestMesh()
  {
    var m = new Mesh();
    foreach (var p in new[] { new Point3d(0, 0, 0), new Point3d(1, 0, 0), new Point3d(1, 1, 0), new Point3d(0, 1, 0), new Point3d(1, 1, 1), new Point3d(1, 0, 1),
      new Point3d(0, 1, 0), new Point3d(1, 1, 0), new Point3d(1, 2, 0), new Point3d(0, 2, 0), new Point3d(5, 0, 0), new Point3d(9, 0, 0), new Point3d(9, 0.5, 0), new Point3d(5, 0.5, 0) })
      m.Vertices.Add(p);
    m.Faces.AddFace(0, 1, 2, 3);
    m.Faces.AddFace(1, 2, 4, 5);
    m.Faces.AddFace(6, 7, 8, 9);
    m.Faces.AddFace(10, 11, 12, 13);
    Doc.Objects.UnselectAll();
    return Doc.Objects.Add(m, null);
  }

  // The centre of each test face, to tell which faces a mesh holds.
  static readonly Point3d[] FaceCentres = { new Point3d(0.5, 0.5, 0), new Point3d(1, 0.5, 0.5), new Point3d(0.5, 1.5, 0), new Point3d(7, 0.25, 0) };

  static Point3d Centre(Mesh mesh, int face)
  {
    var f = mesh.Faces[face];
    var corners = new[] { f.A, f.B, f.C, f.D }.Select(v => mesh.Vertices[v]).ToList();
    return new Point3d(corners.Average(p => p.X), corners.Average(p => p.Y), corners.Average(p => p.Z));
  }

  static string FacesOf(Mesh mesh)
  {
    return string.Join(",", Enumerable.Range(0, mesh.Faces.Count)
      .Select(i => Array.FindIndex(FaceCentres, c => c.DistanceTo(Centre(mesh, i)) < 1e-6)).OrderBy(i => i));
  }

  static List<Guid> NewObjects(HashSet<Guid> before) => Doc.Objects.Select(o => o.Id).Where(id => !before.Contains(id)).ToList();

  // Each command selects faces by its own rule on the same mesh; the selected faces go to a new mesh
  // and the rest stay in the picked one.
  [Theory]
  [InlineData("-_ExtractMeshFacesByArea {0} SelectFacesLargerThan 1.5 SelectFacesSmallerThan 3 _Enter", "3", "0,1,2")]
  [InlineData("-_ExtractMeshFacesByEdgeLength {0} SelectFaces=LongerThanEdgeLength EdgeLength=2 _Enter", "3", "0,1,2")]
  [InlineData("-_ExtractMeshFacesByAspectRatio {0} AspectRatio 4 _Enter", "3", "0,1,2")]
  [InlineData("-_ExtractMeshFacesByDraftAngle {0} StartAngleFromCameraDir=0 EndAngleFromCameraDir=45 BorderOnly=No _Enter", "0,2,3", "1")]
  [InlineData("-_ExtractConnectedMeshFaces {0}:0 SelectFacesBy=LessThan AngleBetween=30 BorderOnly=No _Enter", "0,2", "1,3")]
  [InlineData("-_ExtractMeshPart {0}:0 BorderOnly=No ExtractToNonManifoldEdges=No _Enter", "0,1", "2,3")]
  public void MeshExtractCommandSplitsOffTheFacesItSelects(string script, string extracted, string kept)
  {
    var id = AddTestMesh();
    var before = new HashSet<Guid>(Doc.Objects.Select(o => o.Id));

    var (ok, output) = RunScript(string.Format(script, id));

    Assert.True(ok, output);
    var added = NewObjects(before);
    Assert.Single(added);
    Assert.Equal(extracted, FacesOf((Mesh)Doc.Objects.Find(added[0]).Geometry));
    Assert.Equal(kept, FacesOf((Mesh)Doc.Objects.Find(id).Geometry));
  }

  // Collapsing, reducing and offsetting are the host kernel's work: the stand-in fails them, and
  // each command fails without touching the mesh.
  [Theory]
  [InlineData("-_CollapseMeshFacesByArea {0} SelectFacesLargerThan 1.5 SelectFacesSmallerThan 3 _Enter")]
  [InlineData("-_CollapseMeshFacesByAspectRatio {0} AspectRatio 4 _Enter")]
  [InlineData("-_CollapseMeshFacesByEdgeLength {0} SelectEdges=LongerThanEdgeLength EdgeLength=2 _Enter")]
  [InlineData("-_ReduceMesh {0} _Enter")]
  [InlineData("-_OffsetMesh {0} Solid=No BothSides=No 2 _Enter")]
  public void KernelMeshCommandFailsAndLeavesTheMesh(string script)
  {
    var id = AddTestMesh();
    var before = new HashSet<Guid>(Doc.Objects.Select(o => o.Id));

    var (ok, output) = RunScript(string.Format(script, id));

    Assert.False(ok, output);
    Assert.Empty(NewObjects(before));
    Assert.Equal("0,1,2,3", FacesOf((Mesh)Doc.Objects.Find(id).Geometry));
  }

  [Fact]
  public void ExtractMeshEdgesAddsALinePerUnweldedOrNakedEdge()
  {
    var id = AddTestMesh();
    var before = new HashSet<Guid>(Doc.Objects.Select(o => o.Id));

    var (ok, output) = RunScript($"-_ExtractMeshEdges {id} ExtractBy=Unwelded JoinResults=No _Enter");

    Assert.True(ok, output);
    // 14 topology edges; only the one shared by the floor and the wall is welded.
    var added = NewObjects(before);
    Assert.Equal(13, added.Count);
    Assert.All(added, a => Assert.IsType<LineCurve>(Doc.Objects.Find(a).Geometry));
  }

  [Fact]
  public void PointDeviationReportsTheDistancesOfThePointsToTheCurve()
  {
    var p1 = Doc.Objects.Add(new Point(new Point3d(2, 0, 1)), null);
    var p2 = Doc.Objects.Add(new Point(new Point3d(5, 0, 3)), null);
    var line = Doc.Objects.Add(new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), null);
    Doc.Objects.UnselectAll();

    var (ok, output) = RunScript($"-_PointDeviation {p1},{p2} {line} Deviations GoodPoint=0.5 BadPoint=2 Ignore=10 _Enter _Enter");

    Assert.True(ok, output);
    Assert.Contains("Close point count: 2", output);
    Assert.Contains("Average distance: 2", output);
    Assert.Contains("Maximum distance: 3", output);
    Assert.Contains("Minimum distance: 1", output);
  }

  // Each point is measured to the closest of the picked objects; with none of them left, the points
  // drop out of the statistics.
  [Fact]
  public void PointDeviationMeasuresEachPointToTheClosestObject()
  {
    var p1 = Doc.Objects.Add(new Point(new Point3d(2, 0, 1)), null);
    var p2 = Doc.Objects.Add(new Point(new Point3d(5, 0, 9)), null);
    var l1 = Doc.Objects.Add(new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), null);
    var l2 = Doc.Objects.Add(new LineCurve(new Point3d(0, 0, 10), new Point3d(10, 0, 10)), null);
    Doc.Objects.UnselectAll();

    var (ok, output) = RunScript($"-_PointDeviation {p1},{p2} {l1},{l2} Deviations GoodPoint=0.5 BadPoint=2 Ignore=20 _Enter _Enter");

    Assert.True(ok, output);
    Assert.Contains("Close point count: 2", output);
    Assert.Contains("Maximum distance: 1", output);

    dynamic command = Type.GetType("Commands.Commands.PointDeviationCommand, Commands").GetProperty("Instance").GetValue(null);
    dynamic data = command.PointDeviationData(Doc);
    Doc.Objects.Delete(l1, true);
    Doc.Objects.Delete(l2, true);
    data.Hairs.Clear();
    data.TestPoints();
    Assert.Equal(-1, data.Hairs[1].ObjInd);
  }

  // Bands narrowed in the same run until no point is close enough leave no statistics of the wider ones.
  [Fact]
  public void PointDeviationCountsNoPointOnceTheBandsLeaveNoneClose()
  {
    var p1 = Doc.Objects.Add(new Point(new Point3d(2, 0, 1)), null);
    var line = Doc.Objects.Add(new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), null);
    Doc.Objects.UnselectAll();

    var (ok, output) = RunScript($"-_PointDeviation {p1} {line} Deviations GoodPoint=0.5 BadPoint=2 Ignore=10 GoodPoint=0.1 BadPoint=0.2 Ignore=0.5 _Enter _Enter");

    Assert.True(ok, output);
    Assert.Contains("Close point count: 0", output);
    Assert.Contains("Average distance: 0", output);
  }

  // Permanent hairs go to one layer per band; a second run in the same document finds those layers again.
  [Fact]
  public void PointDeviationPutsItsLinesOnItsBandLayersOnEveryRun()
  {
    var p1 = Doc.Objects.Add(new Point(new Point3d(2, 0, 1)), null);
    var line = Doc.Objects.Add(new LineCurve(new Point3d(0, 0, 0), new Point3d(10, 0, 0)), null);
    Doc.Objects.UnselectAll();
    var before = new HashSet<Guid>(Doc.Objects.Select(o => o.Id));

    for (int run = 0; run < 2; run++)
      Assert.True(RunScript($"-_PointDeviation {p1} {line} Deviations GoodPoint=0.5 BadPoint=2 Ignore=10 _Enter DisplayHair=Yes MakeHairPermanent=Yes _Enter").Ok);

    var lines = NewObjects(before);
    Assert.Equal(2, lines.Count);
    Assert.All(lines, id => Assert.StartsWith("Point Test (", Doc.Layers[Doc.Objects.Find(id).Attributes.LayerIndex].Name));
  }

  [Fact]
  public void ValidateLicenseIsRefusedWithoutAValidLicence()
  {
    var (ok, output) = RunScript("ValidateLicense");

    // No licence is read: the wizard opens on its error page and the command fails without a crash.
    Assert.False(ok);
    Assert.DoesNotContain("Unhandled exception", output);
    Assert.DoesNotContain("validated successfully", output);
  }

  [Fact]
  public void TestValidationDebuggingTogglesTheSetting()
  {
    var first = RunScript("TestValidationDebugging").Output;
    var second = RunScript("TestValidationDebugging").Output;

    Assert.Contains(first.Contains("enabled") ? "Validation debugging disabled" : "Validation debugging enabled", second);
  }

  [Fact]
  public void TestSetEnvironmentVariableSetsItForTheProcess()
  {
    var (ok, _) = RunScript("TestSetEnvironmentVariable COMMANDS_TEST_VARIABLE set-by-command");

    Assert.True(ok);
    Assert.Equal("set-by-command", Environment.GetEnvironmentVariable("COMMANDS_TEST_VARIABLE"));
  }

  // Panel commands: the panel is created and shown by the host's panel list.
  [Theory]
  [InlineData("TestMultiDocPanel", "750ea1d6-a559-4596-a961-5fb1de833953")]
  [InlineData("-_MacroEditor Visible=Yes _Enter", "52606b82-9bc4-493a-b2b4-d2073d995529")]
  [InlineData("-_BoxEdit Visible=Yes", "14F035DC-C7E5-4EA5-BFAF-891CADF90BD0")]
  [InlineData("MoveUVN", "A4210A3D-B39C-4D63-80D9-61D1F45E7CD2")]
  public void PanelCommandShowsItsPanel(string script, string panelId)
  {
    var (ok, output) = RunScript(script);

    Assert.True(ok, output);
    Assert.True(Rhino.UI.Panels.IsPanelVisible(new Guid(panelId)));
  }

  // The Macro Editor's Run runs each line of its macro, the lone "!" (cancel the previous command) skipped.
  [Fact]
  public void MacroEditorRunRunsEveryCommandOfTheMacro()
  {
    Assert.True(RunScript("-_MacroEditor Visible=Yes _Enter").Ok);
    var panel = OpenedPanel(new Guid("52606b82-9bc4-493a-b2b4-d2073d995529"));
    Eto.Forms.Control Part(string name) => (Eto.Forms.Control)panel.GetType().GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
    ((Eto.Forms.TextArea)Part("MacroTextArea")).Text = "TestSetEnvironmentVariable COMMANDS_MACRO_FIRST one\r\n! _TestSetEnvironmentVariable COMMANDS_MACRO_SECOND two";
    ((Eto.Forms.Button)Part("RunButton")).PerformClick();

    Assert.Equal("one", Environment.GetEnvironmentVariable("COMMANDS_MACRO_FIRST"));
    Assert.Equal("two", Environment.GetEnvironmentVariable("COMMANDS_MACRO_SECOND"));
  }

  // The BoxEdit panel hands its objects and transforms to ApplyBoxEdit and runs it; here they are
  // handed over the same way.
  [Fact]
  public void ApplyBoxEditMovesTheObjectsItIsGiven()
  {
    var id = AddTestMesh();
    var type = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "Commands").GetType("Commands.Commands.ApplyBoxEditCommand");
    var command = type.GetProperty("Instance").GetValue(null);
    ((List<Rhino.DocObjects.RhinoObject>)type.GetField("Objects").GetValue(command)).Add(Doc.Objects.Find(id));
    ((List<Transform>)type.GetField("Xforms").GetValue(command)).Add(Transform.Translation(0, 0, 5));

    var (ok, output) = RunScript("ApplyBoxEdit");

    Assert.True(ok, output);
    Assert.Equal(5.0, Centre((Mesh)Doc.Objects.Find(id).Geometry, 0).Z, 6);
    Assert.Empty((List<Rhino.DocObjects.RhinoObject>)type.GetField("Objects").GetValue(command));
  }

  // With a box selected, the BoxEdit panel shows its size by itself (its UI timer), and Apply gives it the size typed in.
  [Fact]
  public void BoxEditPanelShowsTheSelectedBoxAndApplyResizesIt()
  {
    RunScript("-_BoxEdit Visible=No");
    Doc.Objects.UnselectAll();
    var id = Doc.Objects.AddBrep(Brep.CreateFromBox(new Box(Plane.WorldXY, new Interval(0, 2), new Interval(0, 3), new Interval(0, 4))), null);
    Doc.Objects.Select(id);

    Assert.True(RunScript("BoxEdit").Ok);

    var entries = typeof(Rhino.UI.Panels).GetField("g_panels", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    var entry = entries.GetType().GetProperty("Item").GetValue(entries, new object[] { new Guid("14F035DC-C7E5-4EA5-BFAF-891CADF90BD0") });
    var panel = entry.GetType().GetField("Instance").GetValue(entry);
    object Field(string name) => panel.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
    var apply = (Eto.Forms.Button)Field("m_apply_button");
    var size = new[] { "SizeX", "SizeY", "SizeZ" }.Select(n => (Eto.Forms.NumericStepper)Field(n)).ToArray();
    for (var end = DateTime.Now.AddSeconds(10); DateTime.Now < end && !(apply.Enabled && size[2].Value == 4);)
      System.Windows.Forms.Application.DoEvents();
    Assert.Equal(new[] { 2.0, 3.0, 4.0 }, size.Select(s => s.Value));

    size[0].Value = 5;
    apply.PerformClick();
    Doc.Objects.UnselectAll();
    var box = Doc.Objects.Find(id).Geometry.GetBoundingBox(true);
    Assert.True((box.Max - box.Min - new Vector3d(5, 3, 4)).Length < 1e-9, (box.Max - box.Min).ToString());
  }

  [Fact]
  public void TestDotNetCrashShowsItsFormAndReturns()
  {
    var (ok, output) = RunScript("TestDotNetCrash");

    Assert.True(ok, output);
  }
}
