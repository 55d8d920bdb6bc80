/*
 * Unions any number of generic input lists into one list of distinct items, in the order they are
 * first met across the inputs from first to last. Each non-null item is checked against a single
 * IGH_QuickCastTable shared by all inputs, and a new item is added to both the table and the
 * output. The IGH_VariableParameterComponent members let users add and remove list inputs.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;


namespace MathComponents.SetComponents
{
  public class Component_SetUnion : GH_Component, IGH_VariableParameterComponent
  {
    public Component_SetUnion()
      : base("Set Union", "SUnion",
          "Creates the union of two sets (the collection of unique objects present in either set).",
          "Sets", "Sets")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{8EED5D78-7810-4ba1-968E-8A1F1DB98E39}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.SetUnion_24x24; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Set A", "A", "Data for set Union.", GH_ParamAccess.list);
      pManager.AddGenericParameter("Set B", "B", "Data for set Union.", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Union", "U", "The Set Union of A and B.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_QuickCastTable table = new IGH_QuickCastTable();
      List<IGH_QuickCast> set = new List<IGH_QuickCast>();

      for (int p = 0; p < Params.Input.Count; p++)
      {
        List<IGH_QuickCast> l = new List<IGH_QuickCast>();
        // Inputs whose data cannot be read are skipped, so the union covers only the inputs that
        // delivered data.
        if (!DA.GetDataList(p, l)) { continue; }

        for (int i = 0; i < l.Count; i++)
        {
          IGH_QuickCast qc = l[i];
          if (qc == null) { continue; }
          if (table.IsDefined(qc)) { continue; }

          table.AddItem(qc);
          set.Add(qc);
        }
      }

      DA.SetDataList(0, set);
    }

    #region IGH_VariableParameterComponent

    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      return side == GH_ParameterSide.Input;
    }
    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Output) { return false; }
      // Keeps at least one input, because removal is refused once only one input remains.
      if (Params.Input.Count < 2) { return false; }
      return true;
    }

    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      List<string> nn = new List<string>();
      foreach (IGH_Param p in Params.Input)
        nn.Add(p.NickName);

      Param_GenericObject param = new Param_GenericObject();
      // Picks from the letters a nickname not already used by an existing input, and the name is
      // then built as Set followed by that nickname.
      param.NickName = GH_ComponentParamServer.InventUniqueNickname("ABCDEFGHIJKLMNOPQRSTUVWXYZ", nn);
      param.Name = string.Format("Set {0}", param.NickName);
      param.Description = "Data for set Union.";
      param.Access = GH_ParamAccess.list;
      return param;
    }
    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      return true;
    }

    public void VariableParameterMaintenance()
    {
      // Makes every input list access and optional, so an input left unconnected does not stop the
      // component from solving, and SolveInstance then skips any input it cannot read.
      foreach (IGH_Param p in Params.Input)
      {
        p.Access = GH_ParamAccess.list;
        p.Optional = true;
      }
    }

    #endregion
  }
}
