using System;
using System.IO;
using Grasshopper;
using Grasshopper.Kernel;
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
}
