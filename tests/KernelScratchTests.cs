using System;
using System.IO;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Xunit;

namespace Tests;

[Collection("GuiTests")]
public class KernelScratchTests
{
  [Fact]
  public void Scratch()
  {
    var doc = new GH_Document(Rhino.RhinoDoc.ActiveDoc) { Enabled = true };
    var numbers = new Param_Integer();
    numbers.PersistentData.Append(new GH_Integer(4), new GH_Path(0));
    var graft = (IGH_Component)Instances.ComponentServer.EmitObject(new Guid("{87E1D9EF-088B-4d30-9DDA-8A7448A17329}"));
    doc.AddObject(numbers, false); doc.AddObject(graft, false);
    graft.Params.Input[0].AddSource(numbers);
    doc.NewSolution(false);
    graft.Attributes.Selected = true;
    var cluster = new GH_Cluster();
    Assert.True(cluster.CreateFromSelection(doc, true, true, true));
    Assert.Equal(2, doc.ObjectCount);
    Assert.Contains(cluster, doc.Objects);
    Assert.Equal(1, cluster.InternalDocument.ObjectCount);
    Console.WriteLine("cluster inputs " + cluster.Params.Input.Count + " outputs " + cluster.Params.Output.Count);
  }
}
