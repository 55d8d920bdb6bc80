using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Xunit;
using static Tests.HostExample;

namespace Tests;

/// <summary>
/// A cluster's own document edited on the program's canvas and handed back through the canvas's
/// cluster menu.
/// </summary>
[Collection("GuiTests")]
public class ClusterTests
{
  /// <summary>
  /// The headless platform and the plug-in are set up once for all tests in the class.
  /// </summary>
  static ClusterTests()
  {
    EtoHeadless.HeadlessPlatform.Init();
    LoadPlugIn("GrasshopperPlugin.rhp");
  }

  static Param_Number Number(GH_Document doc, double value)
  {
    var p = new Param_Number();
    p.PersistentData.Append(new GH_Number(value), new GH_Path(0));
    doc.AddObject(p, false);
    return p;
  }

  static IGH_Component Addition(GH_Document doc)
  {
    var add = (IGH_Component)Instances.ComponentServer.EmitObject(Instances.ComponentServer.ObjectProxies
      .Single(p => p.Desc.Name == "Addition" && p.Desc.Category == "Maths" && p.Exposure != GH_Exposure.hidden).Guid);
    doc.AddObject(add, false);
    return add;
  }

  [Fact]
  public void EditedClusterSavedAndClosedComputesWithTheEdit()
  {
    // The Grasshopper command opens the canvas that Instances.ActiveCanvas returns.
    Assert.True(RunScript("Grasshopper").Ok);
    GH_Canvas canvas = Instances.ActiveCanvas;
    GH_Document parent = Instances.DocumentServer.AddNewDocument();
    canvas.Document = parent;

    // x = 2 -> (x + 10) -> result; the addition and its 10 become the cluster.
    var x = Number(parent, 2);
    var ten = Number(parent, 10);
    var add = Addition(parent);
    var result = new Param_Number();
    parent.AddObject(result, false);
    add.Params.Input[0].AddSource(x);
    add.Params.Input[1].AddSource(ten);
    result.AddSource(add.Params.Output[0]);
    // The addition and its 10 are selected, and x is not, so the cluster keeps x as an outside
    // source.
    add.Attributes.Selected = ten.Attributes.Selected = true;
    MenuItem("mnuClusterSelection").PerformClick();
    double Result() => ((GH_Number)result.VolatileData.AllData(true).Single()).Value;
    // 2 + 10 = 12 before the cluster is edited.
    Assert.Equal(12, Result());

    var cluster = parent.Objects.OfType<GH_Cluster>().Single();
    // The cluster's input takes only its outside source, no proxy of the inner hook.
    Assert.Same(x, cluster.Params.Input[0].Sources.Single());
    var menu = new ToolStripDropDownMenu();
    cluster.AppendAdditionalMenuItems(menu);
    // Edit Cluster swaps the canvas to the cluster's own document, which is owned by the cluster.
    menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Edit Cluster").PerformClick();
    GH_Document edited = canvas.Document;
    Assert.Same(cluster, edited.Owner);
    // Drawn by the canvas, each hook has its name box laid out.
    canvas.GenerateHiResImageTile(canvas.Viewport, System.Drawing.Color.White).Dispose();
    Assert.False(((GH_ClusterInputHookAttributes)edited.Objects.OfType<GH_ClusterInputHook>().Single().Attributes).NameBounds.IsEmpty);
    Assert.False(((GH_ClusterOutputHookAttributes)edited.Objects.OfType<GH_ClusterOutputHook>().Single().Attributes).NameBounds.IsEmpty);
    // The inner 10 becomes 20, so after the cluster is handed back the result is 2 + 20 = 22.
    ComponentDoc.Set(edited.Objects.OfType<Param_Number>().Single(), new GH_Number(20));

    // The private menu handler is called directly with a null sender and null event args.
    typeof(GH_Canvas).GetMethod("MenuSaveClusterReturnToParentClicked", BindingFlags.NonPublic | BindingFlags.Instance)
      .Invoke(canvas, new object[] { null, null });
    Assert.Same(parent, canvas.Document);
    Assert.DoesNotContain(edited, Instances.DocumentServer.AllDocuments);
    // The same cluster object stays in the parent; it is not replaced by a new one.
    Assert.Same(cluster, parent.Objects.OfType<GH_Cluster>().Single());
    Assert.Equal(22, Result());
    Assert.Same(x, cluster.Params.Input[0].Sources.Single());
  }

  [Fact]
  public void ClusterUndoneAndRedoneInOneStepWithTheWiresDownstream()
  {
    Assert.True(RunScript("Grasshopper").Ok);
    GH_Document doc = Instances.DocumentServer.AddNewDocument();
    Instances.ActiveCanvas.Document = doc;
    var add = Addition(doc);
    add.Params.Input[0].AddSource(Number(doc, 2));
    add.Params.Input[1].AddSource(Number(doc, 3));
    var panel = new GH_Panel();
    doc.AddObject(panel, false);
    panel.AddSource(add.Params.Output[0]);
    add.Attributes.Selected = true;
    MenuItem("mnuClusterSelection").PerformClick();
    string Shown() => panel.VolatileData.AllData(true).Single().ToString();

    MenuItem("mnuUndo").PerformClick();
    // An UndoCount of 0 after one undo shows the clustering was recorded as a single step.
    Assert.Equal(0, doc.UndoServer.UndoCount);
    Assert.Empty(doc.Objects.OfType<GH_Cluster>());
    // The addition comes back under its old instance id, with its inputs and its wire to the panel
    // restored, so it shows 2 + 3 = 5.
    var back = (IGH_Component)doc.FindObject(add.InstanceGuid, true);
    Assert.Same(back.Params.Output[0], panel.Sources.Single());
    Assert.All(back.Params.Input, input => Assert.Single(input.Sources));
    Assert.Equal("5.0", Shown());

    MenuItem("mnuRedo").PerformClick();
    Assert.Same(doc.Objects.OfType<GH_Cluster>().Single().Params.Output[0], panel.Sources.Single());
    // Redo removes the addition again, and the panel is rewired to the cluster's output.
    Assert.Null(doc.FindObject(add.InstanceGuid, true));
    Assert.Equal("5.0", Shown());
  }
}
