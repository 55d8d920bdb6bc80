/*
 * Two Grasshopper components convert between a data tree branch path and its integer indices, in
 * opposite directions. Construct reads an integer list and builds a GH_Path in input order.
 * Deconstruct reads a path and emits its Indices as a list. Neither keeps state between solutions;
 * each solve reads one input and writes one output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Data;

namespace MathComponents.ArrayComponents
{
  public class Component_ConstructBranchPath : GH_Component
  {
    public Component_ConstructBranchPath()
      : base("Construct Path", "Path", "Construct a data tree branch path.", "Sets", "Tree")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Indices", "I", "Branch path indices", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddPathParameter("Branch", "B", "Branch path", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Integers arrive as GH_Integer goo and are unwrapped below, because GH_Path is built from a
      // plain int array.
      List<GH_Integer> inds = new List<GH_Integer>();
      if (!DA.GetDataList(0, inds)) return;

      // An empty list writes nothing, so downstream gets no path for this iteration rather than an
      // empty one.
      if (inds.Count == 0)
        return;

      List<int> indsI = new List<int>();
      foreach (GH_Integer i in inds)
        indsI.Add(i.Value);

      // Index order is kept as given, so inputs 0, 3, 1 give the path {0;3;1}.
      GH_Path P = new GH_Path(indsI.ToArray());
      // The path is wrapped as GH_StructurePath because the output is a path parameter, which
      // holds goo.
      DA.SetData(0, new GH_StructurePath(P));
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.septenary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.PathCompose_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{946CB61E-18D2-45e3-8840-67B0EFA26528}"); }
    }
  }

  public class Component_DeconstructBranchPath : GH_Component
  {
    public Component_DeconstructBranchPath()
      : base("Deconstruct Path", "DPath", "Deconstruct a data tree path into individual integers.", "Sets", "Tree")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddPathParameter("Branch", "B", "Branch path", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Indices", "I", "Branch path indices", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Path P = null;
      // When no path arrives, or the path fails IsValid, the output stays empty for this
      // iteration.
      if (!DA.GetData(0, ref P)) return;
      if (!P.IsValid) return;

      // Indices are emitted first to last, so the path {2;5} gives the list 2, 5.
      DA.SetDataList(0, P.Indices);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.septenary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.PathDecompose_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{DF6D9197-9A6E-41a2-9C9D-D2221ACCB49E}"); }
    }
  }
}
