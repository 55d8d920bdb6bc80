using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Components;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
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
      Assert.True(new GH_DocumentIO(doc).Save());
      Assert.False(doc.IsModified);
      // The .ghx form is XML text, the .gh form is the binary archive.
      Assert.Equal(extension == ".ghx", File.ReadAllText(path).TrimStart().StartsWith("<"));

      var io = new GH_DocumentIO();
      Assert.True(io.Open(path));
      var copy = io.Document;
      Assert.Equal(path, copy.FilePath);
      Assert.Equal(3, copy.ObjectCount);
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
