using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Xunit;

namespace Tests;

[Collection("GuiTests")]
public class GalapagosComponentsTests
{
  static readonly Guid GalapagosId = new Guid("{E6DD2904-14BC-455b-8376-948BF2E3A7BC}");

  [Theory]
  [InlineData(".gh")]
  [InlineData(".ghx")]
  public void SolverObjectKeepsItsLinksAndSettingsInTheDocument(string extension)
  {
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc);
    dynamic solver = Instances.ComponentServer.EmitObject(GalapagosId);
    Guid fitness = Guid.NewGuid(), gene = Guid.NewGuid();
    solver.Output = fitness;
    solver.Inputs.Add(gene);
    solver.Settings.GA_InitialSize = 77;
    solver.Settings.GA_FruitlessLimit = 13;
    doc.AddObject((IGH_DocumentObject)solver, false);

    string path = Path.Combine(Path.GetTempPath(), "galapagos_" + Guid.NewGuid().ToString("N") + extension);
    try
    {
      doc.FilePath = path;
      Assert.True(new GH_DocumentIO(doc).Save());
      var io = new GH_DocumentIO();
      Assert.True(io.Open(path));
      dynamic copy = io.Document.FindObject(((IGH_DocumentObject)solver).InstanceGuid, true);
      Assert.Equal(fitness, (Guid)copy.Output);
      Assert.True((bool)copy.IsInput(gene));
      Assert.Equal(77, (int)copy.Settings.GA_InitialSize);
      Assert.Equal(13, (int)copy.Settings.GA_FruitlessLimit);
    }
    finally
    {
      File.Delete(path);
    }
  }

  static GH_NumberSlider Slider(GH_Document doc, decimal value)
  {
    var slider = new GH_NumberSlider();
    slider.Slider.DecimalPlaces = 0;
    slider.Slider.Minimum = 0;
    slider.Slider.Maximum = 20;
    slider.Slider.Value = value;
    doc.AddObject(slider, false);
    return slider;
  }

  // As after a click on Start, the editor's run goes on on this (the UI) thread between its yields:
  // its continuations are queued here and run by the loop that pumps the UI until the run ends (a
  // control made meanwhile does not put the WinForms context, whose posts go to another thread, in its place).
  sealed class ThisThread : System.Threading.SynchronizationContext
  {
    readonly System.Collections.Concurrent.ConcurrentQueue<Action> posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();
    readonly System.Threading.SynchronizationContext previous = Current;

    public override void Post(System.Threading.SendOrPostCallback d, object state) => posted.Enqueue(() => d(state));

    public static Task Start(Type editorType, object editor)
    {
      System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
      SetSynchronizationContext(new ThisThread());
      return (Task)editorType.GetMethod("StartUtil", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(editor, new object[] { null, 1.0 });
    }

    public static void RunUntil(Task run)
    {
      var loop = (ThisThread)Current;
      while (!run.IsCompleted)
      {
        while (loop.posted.TryDequeue(out Action next)) next();
        System.Windows.Forms.Application.DoEvents();
      }
      SetSynchronizationContext(loop.previous);
      System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = true;
    }
  }

  // A document of two sliders (3 and 7) and a solver that changes both, its fitness the value of the
  // first slider; the solver.
  static dynamic SolverOnTwoSliders(out GH_NumberSlider a, out Param_Number fitness)
  {
    EtoHeadless.HeadlessPlatform.Init();
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    a = Slider(doc, 3);
    GH_NumberSlider b = Slider(doc, 7);
    fitness = new Param_Number();
    doc.AddObject(fitness, false);
    fitness.AddSource(a);
    doc.NewSolution(false);

    dynamic solver = Instances.ComponentServer.EmitObject(GalapagosId);
    solver.Output = fitness.InstanceGuid;
    solver.Inputs.Add(a.InstanceGuid);
    solver.Inputs.Add(b.InstanceGuid);
    doc.AddObject((IGH_DocumentObject)solver, false);
    return solver;
  }

  [Fact]
  public void EditorStartEvolvesTheSlidersTowardsTheBestFitness()
  {
    // Fitness is the first slider's value, so the best genome puts it at its maximum, 20.
    dynamic solver = SolverOnTwoSliders(out GH_NumberSlider a, out Param_Number fitness);
    solver.Settings.GA_FruitlessLimit = 5;
    StartFromEditor(solver, "GA_SolverButton");

    // The run ends with the model at the fittest genome it found.
    Assert.Equal(20m, a.Slider.Value);
    Assert.Equal(20.0, fitness.VolatileData.AllData(true).Cast<Grasshopper.Kernel.Types.GH_Number>().Single().Value);

    // With no fitness linked, Start does not run and leaves the editor ready to start again.
    solver.Output = Guid.Empty;
    object editor = StartFromEditor(solver, "GA_SolverButton");
    var start = (System.Windows.Forms.ToolStripSplitButton)editor.GetType().GetField("StartSolver", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
    Assert.True(start.Enabled);
  }

  // Runs the editor's Start with the given solver button checked (and the runtime limit ticked in its
  // settings if asked), pumping the UI until the run ends; the editor.
  static object StartFromEditor(dynamic solver, string solverButton, bool tickRuntimeLimit = false)
  {
    Type editorType = ((object)solver).GetType().Assembly.GetType("GalapagosComponents.GalapagosEditor");
    dynamic editor = Activator.CreateInstance(editorType);
    editor.SetOwner(solver);
    var flags = BindingFlags.NonPublic | BindingFlags.Instance;
    foreach (string name in new[] { "GA_SolverButton", "SA_SolverButton" })
      ((System.Windows.Forms.ToolStripButton)editorType.GetField(name, flags).GetValue(editor)).Checked = name == solverButton;
    if (tickRuntimeLimit)
    {
      object settings = editorType.GetField("SolverSettings", flags).GetValue(editor);
      ((Eto.Forms.CheckBox)settings.GetType().GetProperty("RuntimeLimit", flags).GetValue(settings)).Checked = true;
    }
    // A run that does not end by itself is stopped after a minute, as the Stop button stops it.
    using var watchdog = new System.Threading.Timer(_ => editorType.GetField("m_abort", flags).SetValue(editor, true), null, 60000, -1);
    var run = ThisThread.Start(editorType, editor);
    ThisThread.RunUntil(run);
    run.Wait();
    return editor;
  }

  [Fact]
  public void ClosingTheEditorStopsItsRunAndUnhooksItAndItsSettingsPanel()
  {
    dynamic solver = SolverOnTwoSliders(out _, out _);
    // No generation is ever fruitless enough: only Stop, or closing the editor, ends this run.
    solver.Settings.GA_FruitlessLimit = int.MaxValue;

    Type editorType = ((object)solver).GetType().Assembly.GetType("GalapagosComponents.GalapagosEditor");
    var flags = BindingFlags.NonPublic | BindingFlags.Instance;
    dynamic editor = Activator.CreateInstance(editorType);
    object settings = editorType.GetField("SolverSettings", flags).GetValue(editor);
    editor.SetOwner(solver);
    editor.Show();
    var run = ThisThread.Start(editorType, editor);
    Assert.False(Rhino.Display.RhinoView.EnableDrawing);
    Assert.Contains(settings, PruderyLevelListeners());

    // A run that closing does not stop is stopped after a minute, as the Stop button stops it.
    using var watchdog = new System.Threading.Timer(_ => editorType.GetField("m_abort", flags).SetValue(editor, true), null, 60000, -1);
    var watch = System.Diagnostics.Stopwatch.StartNew();
    editor.Close();
    ThisThread.RunUntil(run);
    Assert.InRange(watch.Elapsed.TotalSeconds, 0, 30);
    Assert.True(Rhino.Display.RhinoView.EnableDrawing);
    Assert.DoesNotContain((object)editor, PruderyLevelListeners());
    Assert.DoesNotContain(settings, PruderyLevelListeners());
  }

  [Fact]
  public void StopEndsARunWhoseRuntimeLimitIsTicked()
  {
    dynamic solver = SolverOnTwoSliders(out _, out _);
    // No generation is ever fruitless enough: only Stop, or the runtime limit long after it, ends this run.
    solver.Settings.GA_FruitlessLimit = int.MaxValue;
    solver.Settings.RuntimeLimit = TimeSpan.FromSeconds(20);

    Type editorType = ((object)solver).GetType().Assembly.GetType("GalapagosComponents.GalapagosEditor");
    var flags = BindingFlags.NonPublic | BindingFlags.Instance;
    dynamic editor = Activator.CreateInstance(editorType);
    editor.SetOwner(solver);
    foreach (string name in new[] { "GA_SolverButton", "SA_SolverButton" })
      ((System.Windows.Forms.ToolStripButton)editorType.GetField(name, flags).GetValue(editor)).Checked = name == "GA_SolverButton";
    object settings = editorType.GetField("SolverSettings", flags).GetValue(editor);
    ((Eto.Forms.CheckBox)settings.GetType().GetProperty("RuntimeLimit", flags).GetValue(settings)).Checked = true;

    var watch = System.Diagnostics.Stopwatch.StartNew();
    var run = ThisThread.Start(editorType, editor);
    editorType.GetMethod("btnStop_Click", flags).Invoke(editor, new object[] { null, EventArgs.Empty });
    ThisThread.RunUntil(run);
    Assert.InRange(watch.Elapsed.TotalSeconds, 0, 10);
  }

  // The objects whose handlers listen to the static CentralSettings.PruderyLevelChanged event.
  static object[] PruderyLevelListeners()
  {
    var listeners = (Delegate)typeof(CentralSettings).GetField("PruderyLevelChanged", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    return listeners == null ? new object[0] : listeners.GetInvocationList().Select(d => d.Target).ToArray();
  }

  [Fact]
  public void EditorStartAnnealsTheSlidersWithinTheRuntimeLimit()
  {
    dynamic solver = SolverOnTwoSliders(out GH_NumberSlider a, out Param_Number fitness);
    // The annealer restarts tracks until stopped: only the runtime limit, ticked in the editor, ends
    // this run.
    solver.Settings.RuntimeLimit = TimeSpan.FromSeconds(3);

    var watch = System.Diagnostics.Stopwatch.StartNew();
    StartFromEditor(solver, "SA_SolverButton", true);

    Assert.InRange(watch.Elapsed.TotalSeconds, 2.5, 30);
    Assert.Equal(20m, a.Slider.Value);
    Assert.Equal(20.0, fitness.VolatileData.AllData(true).Cast<Grasshopper.Kernel.Types.GH_Number>().Single().Value);
  }

  [Fact]
  public void GenePoolGenesAreEvolvedAndItsEditorLeavesItOnCancel()
  {
    EtoHeadless.HeadlessPlatform.Init();
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    dynamic pool = Instances.ComponentServer.EmitObject(new Guid("{21553C44-EA62-475e-A8BB-62B2A3EE5CA5}"));
    pool.Count = 2;
    pool.Decimals = 0;
    pool.Minimum = 0m;
    pool.Maximum = 20m;
    pool[0] = 3m;
    pool[1] = 7m;
    doc.AddObject((IGH_DocumentObject)pool, false);
    // Fitness is the average of both genes: best when both sit at 20.
    var fitness = new Param_Number();
    doc.AddObject(fitness, false);
    fitness.AddSource((IGH_Param)pool);
    doc.NewSolution(false);

    dynamic solver = Instances.ComponentServer.EmitObject(GalapagosId);
    solver.Output = fitness.InstanceGuid;
    solver.Inputs.Add(((IGH_DocumentObject)pool).InstanceGuid);
    solver.Settings.GA_FruitlessLimit = 5;
    doc.AddObject((IGH_DocumentObject)solver, false);
    StartFromEditor(solver, "GA_SolverButton");

    Assert.Equal(20m, (decimal)pool[0]);
    Assert.Equal(20m, (decimal)pool[1]);
    Assert.All(fitness.VolatileData.AllData(true).Cast<Grasshopper.Kernel.Types.GH_Number>(), n => Assert.Equal(20.0, n.Value));

    // The editor opens on the Eto stand-in, whose ShowModal closes at once without OK: nothing changes.
    pool.ShowEditor();
    Assert.Equal(2, (int)pool.Count);
    Assert.Equal(20m, (decimal)pool.Maximum);
  }

  [Fact]
  public void FitnessLandscapeRaisesAGridOfValuesAndRejectsAMismatchedCount()
  {
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    var landscape = (IGH_Component)Instances.ComponentServer.EmitObject(new Guid("{FE9DB51E-1AC6-4298-B9DC-6ACF3008C8F2}"));
    doc.AddObject(landscape, false);
    ((Param_Rectangle)landscape.Params.Input[0]).PersistentData.Append(new Grasshopper.Kernel.Types.GH_Rectangle(
      new Rhino.Geometry.Rectangle3d(Rhino.Geometry.Plane.WorldXY, new Rhino.Geometry.Interval(0, 30), new Rhino.Geometry.Interval(0, 20))));
    var values = (Param_Number)landscape.Params.Input[1];
    for (int i = 0; i < 12; i++)
      values.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Number(i));
    var count = (Param_Integer)landscape.Params.Input[2];
    count.PersistentData.Clear();
    count.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(4));
    doc.NewSolution(false);

    var mesh = landscape.Params.Output[0].VolatileData.AllData(true).Cast<Grasshopper.Kernel.Types.GH_Mesh>().Single().Value;
    Assert.Equal(12, mesh.Vertices.Count);
    Assert.Equal(new[] { 0.0, 11.0 }, new[] { mesh.Vertices.Min(v => (double)v.Z), mesh.Vertices.Max(v => (double)v.Z) });

    // 12 values do not split into rows of 5.
    count.PersistentData.Clear();
    count.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(5));
    count.ExpireSolution(false);
    doc.NewSolution(false);
    Assert.Contains("divisible", string.Join(" ", landscape.RuntimeMessages(GH_RuntimeMessageLevel.Error)));
    Assert.DoesNotContain(landscape.Params.Output[0].VolatileData.AllData(true), g => g is Grasshopper.Kernel.Types.GH_Mesh);
  }

  [Fact]
  public void NumberSetComesFromTheServerAndCarriesItsNumbers()
  {
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    var set = (IGH_Param)Instances.ComponentServer.EmitObject(new Guid("{6D62DC91-25DC-415c-A3B3-03D0A39C575A}"));
    Assert.Equal("Galapagos_NumberCollection", set.GetType().Name);
    GH_NumberSlider a = Slider(doc, 4);
    doc.AddObject(set, false);
    set.AddSource(a);
    doc.NewSolution(false);
    Assert.Equal(4.0, set.VolatileData.AllData(true).Cast<Grasshopper.Kernel.Types.GH_Number>().Single().Value);
    Assert.False(set.Attributes.HasInputGrip);
  }
}
