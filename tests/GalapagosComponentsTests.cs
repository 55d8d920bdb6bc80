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

  [Fact]
  public void EditorStartEvolvesTheSlidersTowardsTheBestFitness()
  {
    EtoHeadless.HeadlessPlatform.Init();
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    // Fitness is the first slider's value, so the best genome puts it at its maximum, 20.
    GH_NumberSlider a = Slider(doc, 3), b = Slider(doc, 7);
    var fitness = new Param_Number();
    doc.AddObject(fitness, false);
    fitness.AddSource(a);
    doc.NewSolution(false);

    dynamic solver = Instances.ComponentServer.EmitObject(GalapagosId);
    solver.Output = fitness.InstanceGuid;
    solver.Inputs.Add(a.InstanceGuid);
    solver.Inputs.Add(b.InstanceGuid);
    solver.Settings.GA_FruitlessLimit = 5;
    doc.AddObject((IGH_DocumentObject)solver, false);

    Type editorType = ((object)solver).GetType().Assembly.GetType("GalapagosComponents.GalapagosEditor");
    dynamic editor = Activator.CreateInstance(editorType);
    editor.SetOwner(solver);
    var flags = BindingFlags.NonPublic | BindingFlags.Instance;
    var gaButton = (System.Windows.Forms.ToolStripButton)editorType.GetField("GA_SolverButton", flags).GetValue(editor);
    gaButton.Checked = true;
    var run = (Task)editorType.GetMethod("StartUtil", flags).Invoke(editor, new object[] { null, 1.0 });
    while (!run.IsCompleted)
      System.Windows.Forms.Application.DoEvents();
    run.Wait();

    // The run ends with the model at the fittest genome it found.
    Assert.Equal(20m, a.Slider.Value);
    Assert.Equal(20.0, fitness.VolatileData.AllData(true).Cast<Grasshopper.Kernel.Types.GH_Number>().Single().Value);
  }
}
