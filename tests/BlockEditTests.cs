using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.PlugIns;
using Xunit;
using static Tests.HostExample;

namespace Tests;

/// <summary>The block edit tests share the host's one document: they run alone, after the others.</summary>
[CollectionDefinition("BlockEdit", DisableParallelization = true)]
public class BlockEditCollection { }

[Collection("BlockEdit")]
public class BlockEditTests
{
  static readonly PlugIn PlugIn = LoadPlugIn();

  /// <summary>Loads BlockEdit.rhp as the host example does (the plug-in class, then its commands) on the headless Eto platform.</summary>
  static PlugIn LoadPlugIn()
  {
    EtoHeadless.HeadlessPlatform.Init();
    var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BlockEdit.rhp"));
    var types = assembly.GetTypes().Where(t => !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToList();
    var plugIn = (PlugIn)Activator.CreateInstance(types.Single(t => typeof(PlugIn).IsAssignableFrom(t)));
    foreach (var t in types.Where(t => typeof(Command).IsAssignableFrom(t)))
      Activator.CreateInstance(t);
    return plugIn;
  }

  static RhinoDoc Doc => RhinoDoc.ActiveDoc;
  static readonly Guid BlockEditPanelId = new Guid("60eae2f6-30a1-4ee9-bfff-81d4f2dd25d4");

  /// <summary>A block of one line (0,0,0)-(1,0,0) and two instances of it, at x=10 and x=20.</summary>
  static (InstanceDefinition Definition, InstanceObject A, InstanceObject B) MakeBlock()
  {
    int index = Doc.InstanceDefinitions.Add("BlockEditTests" + Guid.NewGuid().ToString("N"), "", Point3d.Origin,
      new GeometryBase[] { new LineCurve(new Point3d(0, 0, 0), new Point3d(1, 0, 0)) }, null);
    var a = (InstanceObject)Doc.Objects.Find(Doc.Objects.AddInstanceObject(index, Transform.Translation(10, 0, 0)));
    var b = (InstanceObject)Doc.Objects.Find(Doc.Objects.AddInstanceObject(index, Transform.Translation(20, 0, 0)));
    return (Doc.InstanceDefinitions[index], a, b);
  }

  /// <summary>The model's line that starts at that point (the copy of the block's line being edited).</summary>
  static RhinoObject LineAt(Point3d start)
  {
    return Doc.Objects.SingleOrDefault(o => o.Geometry is LineCurve line && line.PointAtStart.DistanceTo(start) < 1e-9);
  }

  static Line DefinitionLine(InstanceDefinition definition, int i = 0) { return ((LineCurve)definition.GetObjects()[i].Geometry).Line; }

  [Fact]
  public void BlockEditPutsTheInstancesObjectsIntoTheModelAndLocksTheRest()
  {
    var (definition, a, b) = MakeBlock();
    try
    {
      string output = RunScript("-_BlockEdit " + a.Id).Output;
      Assert.Equal(Result.Success, Command.LastCommandResult);
      Assert.Contains("Added LineCurve", output);
      Assert.NotNull(LineAt(new Point3d(10, 0, 0)));
      Assert.True(Doc.Objects.Find(a.Id).IsHidden);
      Assert.True(Doc.Objects.Find(b.Id).IsLocked);
      Assert.True(Rhino.UI.Panels.IsPanelVisible(BlockEditPanelId));
    }
    finally { RunScript("-_BlockEditApplyInPlaceEditItemChanges"); }
    Assert.False(Rhino.UI.Panels.IsPanelVisible(BlockEditPanelId));
    Assert.Null(LineAt(new Point3d(10, 0, 0)));
    Assert.False(Doc.Objects.Find(a.Id).IsHidden);
    Assert.False(Doc.Objects.Find(b.Id).IsLocked);
  }

  [Fact]
  public void ApplyWritesTheEditedObjectsIntoTheDefinitionForEveryInstance()
  {
    var (definition, a, b) = MakeBlock();
    try
    {
      RunScript("-_BlockEdit " + a.Id);
      // The user moves the copy up by 5 (what the Move command does to it).
      Doc.Objects.Transform(LineAt(new Point3d(10, 0, 0)), Transform.Translation(0, 0, 5), true);
    }
    finally { Assert.Contains("updated", RunScript("-_BlockEditApplyInPlaceEditItemChanges").Output); }
    Assert.Equal(new Point3d(0, 0, 5), DefinitionLine(definition).From);
    Assert.Equal(new Point3d(20, 0, 5), b.InstanceXform * DefinitionLine(definition).From);
  }

  [Fact]
  public void AddObjectsMovesAModelObjectIntoTheBlock()
  {
    var (definition, a, b) = MakeBlock();
    var free = Doc.Objects.AddLine(new Point3d(15, 5, 0), new Point3d(16, 5, 0), null);
    try
    {
      RunScript("-_BlockEdit " + a.Id);
      Assert.Contains("1 object(s) added", RunScript("-_BlockEditAddObjects " + free).Output);
    }
    finally { RunScript("-_BlockEditApplyInPlaceEditItemChanges"); }
    Assert.Null(Doc.Objects.Find(free));
    Assert.Equal(2, definition.GetObjects().Length);
    Assert.Contains(new Point3d(5, 5, 0), new[] { DefinitionLine(definition, 0).From, DefinitionLine(definition, 1).From });
  }

  [Fact]
  public void RemoveObjectsLeavesTheObjectInTheModelAndOutOfTheBlock()
  {
    var (definition, a, b) = MakeBlock();
    Guid copy;
    try
    {
      RunScript("-_BlockEdit " + a.Id);
      copy = LineAt(new Point3d(10, 0, 0)).Id;
      Assert.Contains("1 object(s) removed", RunScript("-_BlockEditRemoveObjects " + copy).Output);
    }
    finally { RunScript("-_BlockEditApplyInPlaceEditItemChanges"); }
    Assert.Empty(definition.GetObjects());
    Assert.NotNull(Doc.Objects.Find(copy));
    Assert.False(Doc.Objects.Find(copy).IsLocked);
  }

  // The instance, then the objects for each button, are selected beforehand, as a user selects them.
  [Fact]
  public void PanelAddAndRemoveButtonsActOnThePreselectedObjects()
  {
    var (definition, a, b) = MakeBlock();
    var free = Doc.Objects.AddLine(new Point3d(15, 5, 0), new Point3d(16, 5, 0), null);
    Guid copy;
    try
    {
      Doc.Objects.UnselectAll();
      Doc.Objects.Select(a.Id);
      Assert.Contains("Added LineCurve", RunScript("BlockEdit").Output);
      copy = LineAt(new Point3d(10, 0, 0)).Id;
      var panelType = PlugIn.Assembly.GetType("BlockEdit.UI.BlockEditPanel");
      var panel = ((System.Collections.IDictionary)panelType.GetField("g_panels", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[Doc.RuntimeSerialNumber];
      foreach (var (button, selected) in new[] { ("AddButton", free), ("RemoveButton", copy) })
      {
        Doc.Objects.UnselectAll();
        Doc.Objects.Select(selected);
        ((Eto.Forms.Button)panelType.GetProperty(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).PerformClick();
      }
    }
    finally
    {
      RunScript("-_BlockEditApplyInPlaceEditItemChanges");
      Doc.Objects.UnselectAll();
    }
    Assert.Equal(new Point3d(5, 5, 0), DefinitionLine(definition).From);
    Assert.Single(definition.GetObjects());
    Assert.True(Doc.Objects.Delete(copy, true));
  }

  // The first edit's panel closed is dropped: the second edit gets a new one, working on its block.
  [Fact]
  public void SecondBlockEditInOneRunHasAWorkingPanel()
  {
    var (definition, a, b) = MakeBlock();
    var free = Doc.Objects.AddLine(new Point3d(15, 5, 0), new Point3d(16, 5, 0), null);
    RunScript("-_BlockEdit " + a.Id);
    RunScript("-_BlockEditApplyInPlaceEditItemChanges");
    try
    {
      RunScript("-_BlockEdit " + a.Id);
      var panel = OpenedPanel(BlockEditPanelId);
      Doc.Objects.UnselectAll();
      Doc.Objects.Select(free);
      ((Eto.Forms.Button)panel.GetType().GetProperty("AddButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel)).PerformClick();
    }
    finally
    {
      RunScript("-_BlockEditApplyInPlaceEditItemChanges");
      Doc.Objects.UnselectAll();
    }
    Assert.Equal(2, definition.GetObjects().Length);
  }

  [Fact]
  public void PickInsertionPointMovesTheBasePointAndKeepsTheInstancesInPlace()
  {
    var (definition, a, b) = MakeBlock();
    try
    {
      RunScript("-_BlockEdit " + a.Id);
      RunScript("-_BlockEditPickInsertionPoint 11,0,0");
    }
    finally { RunScript("-_BlockEditApplyInPlaceEditItemChanges"); }
    Assert.Equal(new Point3d(-1, 0, 0), DefinitionLine(definition).From);
    Assert.Equal(new Point3d(11, 0, 0), a.InsertionPoint);
    Assert.Equal(new Point3d(20, 0, 0), b.InstanceXform * DefinitionLine(definition).From);
  }

  [Fact]
  public void DocumentDataOfARunningEditIsWrittenAndReadBackToResumeIt()
  {
    var (definition, a, b) = MakeBlock();
    var data = new MemoryStream();
    try
    {
      RunScript("-_BlockEdit " + a.Id);
      var writer = (BinaryArchiveWriter)Activator.CreateInstance(typeof(BinaryArchiveWriter), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { data }, null);
      Assert.True((bool)Invoke("ShouldCallWriteDocument", new FileWriteOptions()));
      Invoke("WriteDocument", Doc, writer, new FileWriteOptions());
    }
    finally { RunScript("-_BlockEditApplyInPlaceEditItemChanges"); }

    data.Position = 0;
    var reader = (BinaryArchiveReader)Activator.CreateInstance(typeof(BinaryArchiveReader), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { data }, null);
    Invoke("ReadDocument", Doc, reader, new FileReadOptions { OpenMode = true });
    string output;
    try { output = RunScript("-_BlockEdit").Output; }
    finally { RunScript("-_BlockEditApplyInPlaceEditItemChanges"); }
    Assert.Contains("Block edit of \"" + definition.Name + "\" resumed", output);
    Assert.Contains("Added LineCurve", output);
  }

  [Fact]
  public void NestedBlockChosenInThePanelsTreeIsEditedInPlace()
  {
    string suffix = Guid.NewGuid().ToString("N");
    int inner = Doc.InstanceDefinitions.Add("BlockEditTestsInner" + suffix, "", Point3d.Origin,
      new GeometryBase[] { new LineCurve(new Point3d(0, 0, 0), new Point3d(1, 0, 0)) }, null);
    int outer = Doc.InstanceDefinitions.Add("BlockEditTestsOuter" + suffix, "", Point3d.Origin,
      new GeometryBase[] { new InstanceReferenceGeometry(Doc.InstanceDefinitions[inner].Id, Transform.Translation(3, 0, 0)) }, null);
    var instance = Doc.Objects.AddInstanceObject(outer, Transform.Translation(10, 0, 0));
    try
    {
      RunScript("-_BlockEdit " + instance);
      Assert.Null(LineAt(new Point3d(13, 0, 0)));
      var panelType = PlugIn.Assembly.GetType("BlockEdit.UI.BlockEditPanel");
      var panel = ((System.Collections.IDictionary)panelType.GetField("g_panels", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[Doc.RuntimeSerialNumber];
      var tree = (Eto.Forms.TreeView)panelType.GetProperty("Tree", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
      tree.SelectedItem = tree.SelectedItem[0];
      Assert.NotNull(LineAt(new Point3d(13, 0, 0)));
    }
    finally { RunScript("-_BlockEditApplyInPlaceEditItemChanges"); }
  }

  [Fact]
  public void UnevenlyScaledInstanceIsNotOpenedAndItsBlockStaysAsItWas()
  {
    var (definition, a, b) = MakeBlock();
    Doc.Objects.Transform(b, Transform.Scale(Plane.WorldXY, 1, 2, 1), true);
    string output;
    try { output = RunScript("-_BlockEdit " + b.Id).Output; }
    finally { RunScript("-_BlockEditApplyInPlaceEditItemChanges"); }
    Assert.Contains("Unable to edit non-uniformly scaled block instance", output);
    Assert.DoesNotContain("Added LineCurve", output);
    Assert.Single(definition.GetObjects());
    Assert.False(Doc.Objects.Find(a.Id).IsLocked);
  }

  // A block with no source archive has the linked option disabled: the dialog starts on the embedded
  // option and, confirmed as it is, does not report editing a linked file.
  [Fact]
  public void LinkedAndEmbeddedDialogWithoutASourceFileStartsOnTheEmbeddedOption()
  {
    var (definition, _, _) = MakeBlock();
    var formType = PlugIn.GetType().Assembly.GetType("BlockEdit.UI.EditLinkedAndEmbeddedForm");
    var form = (Eto.Forms.Dialog<Result>)formType.GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic).Single().Invoke(new object[] { Doc, definition });
    var linked = (Eto.Forms.RadioButton)formType.GetProperty("RadioButtonLinked").GetValue(form);
    Assert.False(linked.Enabled);
    Assert.False(linked.Checked);
    form.Close();
    Assert.False((bool)formType.GetProperty("EditLinkedFile").GetValue(form));
  }

  static object Invoke(string method, params object[] args)
  {
    return typeof(PlugIn).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(PlugIn, args);
  }
}
