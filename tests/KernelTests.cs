using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Components;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Rhino.Geometry;
using Xunit;

namespace Tests;

// The editor's statics (Instances.ComponentServer, the document server) are shared by the whole
// process and the editor uses them from one thread, so these tests run with the other editor tests.
[Collection("GuiTests")]
public class KernelTests
{
  static readonly Guid GraftId = new Guid("{87E1D9EF-088B-4d30-9DDA-8A7448A17329}");
  static readonly Guid FlattenId = new Guid("{F80CFE18-9510-4b89-8301-8E58FAF423BB}");

  /// <summary>
  /// Integers 1, 2, 3 in branch {0}, wired into Graft Tree, wired into Flatten Tree; both components
  /// come from the component server, as the editor places them.
  /// </summary>
  static GH_Document BuildGraftFlatten(out Param_Integer numbers, out IGH_Component graft, out IGH_Component flatten)
  {
    // A document solves while it is enabled; the canvas enables the document it shows.
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    numbers = new Param_Integer();
    foreach (int i in new[] { 1, 2, 3 })
      numbers.PersistentData.Append(new GH_Integer(i), new GH_Path(0));
    graft = (IGH_Component)Instances.ComponentServer.EmitObject(GraftId);
    flatten = (IGH_Component)Instances.ComponentServer.EmitObject(FlattenId);

    doc.AddObject(numbers, false);
    doc.AddObject(graft, false);
    doc.AddObject(flatten, false);
    graft.Params.Input[0].AddSource(numbers);
    flatten.Params.Input[0].AddSource(graft.Params.Output[0]);
    doc.NewSolution(false);
    return doc;
  }

  static int[] Values(IGH_Param param)
  {
    return param.VolatileData.AllData(true).Select(g => ((GH_Integer)g).Value).ToArray();
  }

  [Fact]
  public void PathsSortParseAndNest()
  {
    var a = new GH_Path(0, 1);
    var b = new GH_Path(0, 1, 0);
    var c = new GH_Path(1);
    // Element by element, a path sorts before every longer path that starts with it.
    Assert.True(a < b && b < c);

    var parsed = new GH_Path();
    Assert.True(parsed.FromString("{0;1;0}"));
    Assert.Equal(b, parsed);
    Assert.False(new GH_Path().FromString("{0;x}"));

    int generations = 0;
    Assert.True(b.IsAncestor(a, ref generations));
    Assert.Equal(1, generations);
    Assert.False(a.IsAncestor(b, ref generations));
    Assert.Equal("{0;2}", a.Increment(-1).ToString());
  }

  [Fact]
  public void DataTreeMergesAStructureThroughAHintItemForItem()
  {
    var structure = new GH_Structure<IGH_Goo>();
    structure.AppendRange(new IGH_Goo[] { new GH_Number(1), new GH_String("a"), new GH_Number(3) }, new GH_Path(0));
    var tree = new DataTree<GH_Number>();
    tree.MergeStructure(structure, new Grasshopper.Kernel.Parameters.Hints.GH_NullHint());
    // An item that does not cast keeps its place as null, so the items after it keep their indices.
    Assert.Equal(new double?[] { 1, null, 3 }, tree.Branch(new GH_Path(0)).Select(n => n?.Value).ToArray());
  }

  [Fact]
  public void DocumentGraftsAndFlattensThroughTreeComponents()
  {
    BuildGraftFlatten(out var numbers, out var graft, out var flatten);

    var grafted = graft.Params.Output[0].VolatileData;
    Assert.Equal(new[] { "{0;0}", "{0;1}", "{0;2}" }, grafted.Paths.Select(p => p.ToString()).ToArray());
    Assert.Equal(new[] { 1, 2, 3 }, Values(graft.Params.Output[0]));

    var flat = flatten.Params.Output[0].VolatileData;
    Assert.Equal(new[] { "{0}" }, flat.Paths.Select(p => p.ToString()).ToArray());
    Assert.Equal(new[] { 1, 2, 3 }, Values(flatten.Params.Output[0]));
  }

  static string[] Paths(IGH_Param param)
  {
    return param.VolatileData.Paths.Select(p => p.ToString()).ToArray();
  }

  [Fact]
  public void TreeComponentsMapPathsThroughMasksAndRules()
  {
    var d = new ComponentDoc();
    // Replace Paths: a sequence 101, 103, ... is searched from its start, past the first hundred indices.
    var replace = d.Add("{BFAAF799-77DC-4f31-9AD8-2F7D1A80AEB0}");
    var data = (Param_GenericObject)replace.Params.Input[0];
    data.PersistentData.Append(new GH_Integer(1), new GH_Path(150));
    data.PersistentData.Append(new GH_Integer(2), new GH_Path(151));
    ComponentDoc.Set(replace.Params.Input[1], new GH_String("{101,103,...}"));
    ComponentDoc.Set(replace.Params.Input[2], new GH_StructurePath(new GH_Path(7)));
    d.Solve();
    Assert.Equal(new[] { "{7}", "{150}" }, Paths(replace.Params.Output[0]));
    // A stray dash is no index: the mask is refused, not read as index 0.
    ComponentDoc.Set(replace.Params.Input[1], new GH_String("{-}"));
    d.Solve();
    Assert.Equal(GH_RuntimeMessageLevel.Error, replace.RuntimeMessageLevel);
    Assert.Empty(Paths(replace.Params.Output[0]));

    // The hidden Simplify Tree of older files strips the leading index all branches share.
    var simplify = d.Add("{06B3086C-1E9D-41c2-BCFC-BB843156196E}");
    var tree = (Param_GenericObject)simplify.Params.Input[0];
    tree.PersistentData.Append(new GH_Integer(1), new GH_Path(0, 1));
    tree.PersistentData.Append(new GH_Integer(2), new GH_Path(0, 2));
    d.Solve();
    Assert.Equal(new[] { "{1}", "{2}" }, Paths(simplify.Params.Output[0]));

    // Path Mapper: a mapping whose mask parses to no path is passed over, the next one maps.
    var numbers = new Param_Integer();
    numbers.PersistentData.Append(new GH_Integer(3), new GH_Path(4));
    var mapper = new GH_PathMapper();
    d.Document.AddObject(numbers, false);
    d.Document.AddObject(mapper, false);
    mapper.AddSource(numbers);
    mapper.Lexers.Add(new GH_LexerCombo("{}", "{A}"));
    mapper.Lexers.Add(new GH_LexerCombo("{A}", "{A;9}"));
    // Collected as the solution collects a parameter.
    mapper.CollectData();
    Assert.Equal(new[] { "{4;9}" }, Paths(mapper));
  }

  [Fact]
  public void LegacyGraftGivesNullItemsBranchesUnlessStripped()
  {
    var d = new ComponentDoc();
    var graft = d.Add("{10A8674B-F4BB-4fdf-A56E-94DC606ECF33}");
    var data = (Param_GenericObject)graft.Params.Input[0];
    data.PersistentData.AppendRange(new IGH_Goo[] { new GH_Integer(1), null, new GH_Integer(2) }, new GH_Path(0));
    d.Solve();
    Assert.Equal(new[] { "{0;0}", "{0;1}", "{0;2}" }, Paths(graft.Params.Output[0]));
    ComponentDoc.Set(graft.Params.Input[1], new GH_Boolean(true));
    d.Solve();
    Assert.Equal(new[] { "{0;0}", "{0;2}" }, Paths(graft.Params.Output[0]));
  }

  [Fact]
  public void UndoAndRedoOfAnEditResolveTheDocument()
  {
    var doc = BuildGraftFlatten(out var numbers, out var graft, out var flatten);

    numbers.RecordUndoEvent("Set numbers");
    numbers.PersistentData.Clear();
    numbers.PersistentData.Append(new GH_Integer(7), new GH_Path(0));
    numbers.ExpireSolution(false);
    doc.NewSolution(false);
    Assert.Equal(new[] { 7 }, Values(flatten.Params.Output[0]));
    Assert.Equal(1, doc.UndoServer.UndoCount);

    Assert.True(doc.Undo());
    Assert.Equal(new[] { 1, 2, 3 }, Values(flatten.Params.Output[0]));
    Assert.Equal(1, doc.UndoServer.RedoCount);

    Assert.True(doc.Redo());
    Assert.Equal(new[] { 7 }, Values(flatten.Params.Output[0]));
  }

  [Fact]
  public void DocumentListsItsInactiveObjects()
  {
    var doc = BuildGraftFlatten(out var numbers, out var graft, out var flatten);
    var group = new GH_Group();
    doc.AddObject(group, false);
    Assert.Same(group, doc.InactiveObjects().Single());
    Assert.Equal(3, doc.ActiveObjects().Count);
  }

  [Theory]
  [InlineData(".gh")]
  [InlineData(".ghx")]
  public void DocumentIOWritesAndReadsBack(string extension)
  {
    var doc = BuildGraftFlatten(out var numbers, out var graft, out var flatten);
    string path = Path.Combine(Path.GetTempPath(), "kerneltest_" + Guid.NewGuid().ToString("N") + extension);
    try
    {
      doc.FilePath = path;
      doc.Properties.CopyRight = "Tests copyright";
      Assert.True(new GH_DocumentIO(doc).Save());
      Assert.False(doc.IsModified);
      // The .ghx form is XML text, the .gh form is the binary archive.
      Assert.Equal(extension == ".ghx", File.ReadAllText(path).TrimStart().StartsWith("<"));

      var io = new GH_DocumentIO();
      Assert.True(io.Open(path));
      var copy = io.Document;
      Assert.Equal(path, copy.FilePath);
      Assert.Equal(3, copy.ObjectCount);
      Assert.Equal("Tests copyright", copy.Properties.CopyRight);
      copy.Enabled = true;
      copy.NewSolution(false);

      var flattenCopy = (IGH_Component)copy.FindObject(flatten.InstanceGuid, true);
      Assert.Equal(new[] { 1, 2, 3 }, Values(flattenCopy.Params.Output[0]));
    }
    finally
    {
      File.Delete(path);
    }
  }

  [Fact]
  public void BooleanOutputInvertsFromItsMenu()
  {
    var d = new ComponentDoc();
    var compare = d.Add("{1D8B0E2C-E772-4fa9-B7F7-B158251B34B8}");
    ComponentDoc.Set(compare.Params.Input[0], new GH_StructurePath(new GH_Path(0)));
    ComponentDoc.Set(compare.Params.Input[1], new GH_String("{*}"));
    d.Solve();
    Assert.Equal(new[] { true }, ComponentDoc.Out<bool>(compare, 0));
    var menu = new System.Windows.Forms.ToolStripDropDown();
    compare.Params.Output[0].AppendMenuItems(menu);
    menu.Items.OfType<System.Windows.Forms.ToolStripMenuItem>().Single(i => i.Text == "Invert").PerformClick();
    d.Solve();
    Assert.Equal(new[] { false }, ComponentDoc.Out<bool>(compare, 0));
  }

  // Core objects of the editor: culture names, the Geometry Cache, the Bar Graph.

  [Fact]
  public void CultureParameterConvertsNamesThroughTheCultureTable()
  {
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    var text = new Param_String();
    // A name is matched exactly, or else by its closest English name when that is fewer than 10 edits away.
    foreach (string s in new[] { "en-US", "German", "no culture is known by a name like this one" })
      text.PersistentData.Append(new GH_String(s), new GH_Path(0));
    var culture = new Param_Culture();
    doc.AddObject(text, false);
    doc.AddObject(culture, false);
    culture.AddSource(text);
    doc.NewSolution(false);

    var names = culture.VolatileData.AllData(true).Select(g => ((GH_Culture)g).Value.Name).ToArray();
    Assert.Equal(new[] { "en-US", "de" }, names);
    Assert.Contains("Data conversion failed from Text to Culture", culture.RuntimeMessages(GH_RuntimeMessageLevel.Error));
  }

  // Expression text: the type table of an expression string, and the accessor rewrite.

  class TypedExpression : Grasshopper.Kernel.Expressions.GH_ExpressionString
  {
    public TypedExpression(string text) : base(text) { }
    public List<Grasshopper.Kernel.Expressions.GH_CharType> Types { get { return m_t; } }
  }

  [Fact]
  public void ExpressionTextEndsQuotesAndReadsLongComplexAccessors()
  {
    // The code after a closing double quote is code again.
    var typed = new TypedExpression("\"ab\"+c");
    Assert.Equal(Grasshopper.Kernel.Expressions.GH_CharType.stringend, typed.Types[3]);
    Assert.Equal(Grasshopper.Kernel.Expressions.GH_CharType.undefined, typed.Types[4]);

    var parser = new Grasshopper.Kernel.Expressions.GH_ExpressionParser(true);
    parser.AddVariable("c", new Complex(3, 4));
    foreach (var (text, part) in new[] { ("c.real", 3.0), ("c.r", 3.0), ("c.imaginary", 4.0), ("c.imag", 4.0), ("c.i", 4.0) })
      Assert.Equal(part, parser.Evaluate(Grasshopper.Kernel.Expressions.GH_ExpressionSyntaxWriter.RewriteForEvaluator(text))._Double);
  }

  [Fact]
  public void NamesFindObjectsOfEitherMaskedTypeAndTwelveStaysInItsHalfOfTheDay()
  {
    // A named single-face Brep is found for the Surface-or-Brep and the any-object masks.
    string name = "face_" + Guid.NewGuid().ToString("N");
    var face = Brep.CreateFromCornerPoints(new Point3d(0, 0, 0), new Point3d(2, 0, 0), new Point3d(2, 3, 0), new Point3d(0, 3, 0), 0.001);
    Guid id = Rhino.RhinoDoc.ActiveDoc.Objects.AddBrep(face, new Rhino.DocObjects.ObjectAttributes { Name = name });
    GH_Surface surface = null;
    Assert.True(GH_Convert.ToGHSurface(name, GH_Conversion.Both, ref surface));
    Assert.Equal(id, surface.ReferenceID);
    Assert.Equal(id, GH_Convert.FindRhinoObjectByNameAndType(name, Rhino.DocObjects.ObjectType.AnyObject)?.Id);

    var time = new DateTime();
    foreach (var (text, hour) in new[] { ("12:30 PM", 12), ("1:30 PM", 13), ("12:30 AM", 0), ("11:30 AM", 11) })
    {
      Assert.True(GH_Convert.StringToTime(text, ref time));
      Assert.Equal((1, hour, 30), (time.Day, time.Hour, time.Minute));
    }
    // A fraction of a second in a printed date leaves the time in it, to the whole second.
    Assert.True(GH_Convert.StringToDate("Thursday, August 19th 2010 (11:04:23.97)", ref time));
    Assert.Equal(new DateTime(2010, 8, 19, 11, 4, 23), time);
  }

  [Fact]
  public void GeometryCacheBakesAndLoadsPointsAndLines()
  {
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    var points = new Param_Point();
    points.PersistentData.AppendRange(new[] { new GH_Point(new Point3d(1, 2, 3)), new GH_Point(new Point3d(4, 5, 6)) }, new GH_Path(0));
    var lines = new Param_Line();
    lines.PersistentData.Append(new GH_Line(new Line(new Point3d(0, 0, 0), new Point3d(10, 0, 0))), new GH_Path(0));
    var bake = new GH_GeometryCache();
    var load = new GH_GeometryCache();
    foreach (var obj in new IGH_DocumentObject[] { points, lines, bake, load })
      doc.AddObject(obj, false);
    // Placing a cache clears its name; both are named after, as the user names them.
    bake.NickName = load.NickName = "cache_" + Guid.NewGuid().ToString("N");
    bake.AddSource(points);
    bake.AddSource(lines);
    doc.NewSolution(false);

    bake.WriteGeometryCache();
    load.ReadGeometryCache();
    load.ExpireSolution(false);
    doc.NewSolution(false);

    var loaded = load.VolatileData.AllData(false).ToArray();
    Assert.Equal(new[] { new Point3d(1, 2, 3), new Point3d(4, 5, 6) }, loaded.Take(2).Select(g => ((GH_Point)g).Value).ToArray());
    Assert.Equal(10.0, ((GH_Curve)loaded[2]).Value.GetLength(), 6);
  }

  [Fact]
  public void BarGraphDrawsItsBarsOnTheCanvas()
  {
    // The editor's start loads its skin (the palettes objects are drawn in).
    GH_Skin.LoadSkin();
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    var canvas = new GH_Canvas { Document = doc };
    var numbers = new Param_Number();
    numbers.PersistentData.AppendRange(new[] { 1.0, 2, 2, 3, 3, 3 }.Select(v => new GH_Number(v)), new GH_Path(0));
    var graph = new GH_BarGraph();
    doc.AddObject(numbers, false);
    doc.AddObject(graph, false);
    graph.Attributes.Pivot = new PointF(100, 50);
    graph.AddSource(numbers);
    doc.NewSolution(false);
    // The editor lays objects out before it paints them.
    numbers.Attributes.PerformLayout();
    graph.Attributes.PerformLayout();

    using (var image = canvas.GenerateHiResImageTile(new GH_Viewport(canvas.Viewport) { Width = 400, Height = 300 }, Color.White))
    {
      int bar = graph.GraphColour.ToArgb(), filled = 0;
      for (int x = 100; x < 250; x++)
        for (int y = 50; y < 200; y++)
          if (image.GetPixel(x, y).ToArgb() == bar) filled++;
      // The bars of 1, 2 and 3 values fill well over 500 pixels of the 150 x 150 graph.
      Assert.True(filled > 500, filled + " pixels of the bar colour");
    }
  }

  [Fact]
  public void GradientReadWithoutItsGradientChunkStillGivesColours()
  {
    var archive = new GH_LooseChunk("Gradient");
    new GH_GradientControl().Write(archive);
    Assert.True(archive.RemoveChunk(archive.FindChunk("Gradient")));
    var gradient = new GH_GradientControl();
    gradient.Read(archive);
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    doc.AddObject(gradient, false);
    ((Param_Number)gradient.Params.Input[2]).PersistentData.Append(new GH_Number(0.5));
    doc.NewSolution(false);

    // It takes the default gradient: it gives a colour and is written again.
    Assert.Single(gradient.Params.Output[0].VolatileData.AllData(true));
    Assert.True(gradient.Write(new GH_LooseChunk("Gradient")));
  }

  [Fact]
  public void CurveOnABrepEdgeStaysReferencedWhenLoaded()
  {
    var rhino = Rhino.RhinoDoc.ActiveDoc;
    var brep = Brep.CreateFromBox(new Box(Plane.WorldXY, new Interval(0, 2), new Interval(0, 3), new Interval(0, 4)));
    Guid id = rhino.Objects.AddBrep(brep, null);
    try
    {
      var edge = new GH_Curve(id, 0);
      Assert.True(edge.LoadGeometry(rhino));
      Assert.Equal(brep.Edges[0].GetLength(), edge.Value.GetLength(), 9);
      // So a document saved after it still stores the reference, not a copy of the edge.
      Assert.True(edge.IsReferencedGeometry);
      Assert.Equal(id, edge.ReferenceID);
    }
    finally
    {
      rhino.Objects.Delete(id, true);
    }
  }

  [Fact]
  public void SpatialTreeSplitsAroundItsItemsAndWalksEachLeafOnce()
  {
    var tree = new Node3d<Point3d>(TreeDelegates.Point3dCoordinates, new BoundingBox(new Point3d(0, 0, 0), new Point3d(10, 10, 10)), 4);
    for (int x = 0; x < 5; x++)
      for (int y = 0; y < 5; y++)
        tree.Add(new Point3d(x, y, 1));

    // A full leaf splits at the centre of its items, so the 25 points need only a shallow tree.
    var leaves = new List<Node3d<Point3d>>();
    var walk = tree.SubTree(true);
    while (walk.MoveNext() && leaves.Count < 100)
      leaves.Add(walk.Current);
    Assert.Equal(25, leaves.Sum(l => l.ItemCount));
    Assert.True(leaves.Max(l => l.NodeDepth) < 8, "depth " + leaves.Max(l => l.NodeDepth));
  }
}

/// <summary>
/// Params > Input > Read File from the component server; its VB line parser is compiled by the vbnc
/// stand-in (bin/Vbnc), which this process puts on its PATH as the host example does.
/// </summary>
[Collection("GuiTests")]
public class ReadFileTests
{
  static readonly Guid ReadFileId = new Guid("{6587FCBF-E3CF-480a-B2F5-641794474194}");
  const string Text = "alpha\nbeta,2\ngamma 3\n";

  static ReadFileTests()
  {
    string vbnc = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Vbnc");
    Environment.SetEnvironmentVariable("PATH", vbnc + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
  }

  /// <summary>Read File on a new 3-line file, in the given mode, solved.</summary>
  static GH_ReadFileComponent ReadThreeLines(ComponentDoc doc, bool perLine, out string path)
  {
    path = Path.Combine(Local.NewFolder("ReadFile_"), "three.txt");
    File.WriteAllText(path, Text);
    var read = (GH_ReadFileComponent)doc.Add(ReadFileId);
    read.PerLineParse = perLine;
    ComponentDoc.Set(read.Params.Input[0], new GH_String(path));
    Solve(doc);
    return read;
  }

  /// <summary>
  /// Solves without the editor's status bar, which this process may not have: the first compile
  /// takes over 2 s, and a solution that long is reported there in the default mode.
  /// </summary>
  static void Solve(ComponentDoc doc) { doc.Document.NewSolution(false, GH_SolutionMode.Silent); }

  [Fact]
  public void PerLineGivesEachLineThroughTheCompiledParser()
  {
    var doc = new ComponentDoc();
    var read = ReadThreeLines(doc, true, out string path);
    Assert.Empty(read.RuntimeMessages(GH_RuntimeMessageLevel.Error));
    Assert.Equal(new[] { "alpha", "beta,2", "gamma 3" }, ComponentDoc.Out<string>(read, 0));

    // A missing file gives its message.
    ComponentDoc.Set(read.Params.Input[0], new GH_String(path + ".absent"));
    Solve(doc);
    Assert.Contains(read.RuntimeMessages(GH_RuntimeMessageLevel.Error), m => m.Contains("Could not find file"));
  }

  [Fact]
  public void TotalFileGivesTheTextAsOneItem()
  {
    var read = ReadThreeLines(new ComponentDoc(), false, out _);
    Assert.Equal(new[] { Text }, ComponentDoc.Out<string>(read, 0));
  }

  [Fact]
  public void ReadFileNotYetSolvedIsWrittenWithTheDefaultParser()
  {
    // As when it is placed while the solver is off: its parser code is written all the same.
    var archive = new GH_LooseChunk("ReadFile");
    Assert.True(new GH_ReadFileComponent().Write(archive));
    Assert.Equal("Return line", archive.FindChunk("UserCode").GetString("Line", 1));
  }

  [Fact]
  public void ParserWithAMistakeShowsTheCompilersError()
  {
    var doc = new ComponentDoc();
    var read = ReadThreeLines(doc, true, out _);
    // Its parser code as a document holds it, "Return line" miswritten, read back as a document is opened.
    var archive = new GH_LooseChunk("ReadFile");
    read.Write(archive);
    ((GH_IWriter)archive.FindChunk("UserCode")).SetString("Line", 1, "Return lin +");
    read.Read(archive);
    read.ExpireSolution(false);
    Solve(doc);
    var errors = read.RuntimeMessages(GH_RuntimeMessageLevel.Error);
    Assert.Contains(errors, m => m.Contains("'lin' is not declared"));
    Assert.Contains("There is no valid parser available.", errors);
    Assert.Empty(ComponentDoc.Out(read, 0));
  }
}
