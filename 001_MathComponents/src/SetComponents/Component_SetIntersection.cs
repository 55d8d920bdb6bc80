/*
 * Intersects any number of generic input lists, keeping the items that have an equal item in every
 * list that delivered data. The first readable input seeds an IGH_QuickCastTable. Each later
 * readable, non-empty input builds a fresh table holding only those of its items already in the
 * current table, and that fresh table replaces it. The IGH_VariableParameterComponent members let
 * users add and remove list inputs.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace MathComponents.SetComponents
{
  public class Component_SetIntersection : GH_Component, IGH_VariableParameterComponent
  {
    public Component_SetIntersection()
      : base("Set Intersection", "Intersection",
          "Creates the intersection of two sets (the collection of unique objects present in both sets).",
          "Sets", "Sets")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{82F19C48-9E73-43a4-AE6C-3A8368099B08}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.SetIntersection_24x24; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Set A", "A", "Data for set Intersection", GH_ParamAccess.list);
      pManager.AddGenericParameter("Set B", "B", "Data for set Intersection", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Union", "U", "The Set Union of all input sets", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      IGH_QuickCastTable table = new IGH_QuickCastTable();
      int i = 0;

      // Fill the table with the first non-empty list.
      for (; i < Params.Input.Count; i++)
      {
        List<IGH_QuickCast> list1 = new List<IGH_QuickCast>();
        // Inputs whose data cannot be read are skipped. The first one that is read ends this loop
        // through the break below, even if it is empty, and in that case the result is empty.
        if (!DA.GetDataList(i, list1)) { continue; }

        for (int j = 0; j < list1.Count; j++)
        {
          IGH_QuickCast qc = list1[j];
          if (qc == null) { continue; }
          if (table.IsDefined(qc)) { continue; }

          table.AddItem(qc);
        }
        break;
      }
      // Steps past the seeding input. If no input was read, i is already past the last input, so
      // the next loop does not run and the output is empty.
      i++;

      // Parse the table, only keeping the data shared by all the lists.
      for (; i < Params.Input.Count; i++)
      {
        List<IGH_QuickCast> list2 = new List<IGH_QuickCast>();
        if (!DA.GetDataList(i, list2)) { continue; }

        // An empty input is skipped rather than treated as an empty set, so it does not clear the
        // result.
        if (list2 == null || list2.Count == 0) { continue; }
        IGH_QuickCastTable t2 = new IGH_QuickCastTable();

        for (int j = 0; j < list2.Count; j++)
        {
          IGH_QuickCast qc = list2[j];
          if (qc == null) { continue; }

          // t2 keeps the instance from this later list and adds it only once, so the output holds
          // at most one item per group of equal items. Example: A = {1, 2, 3}, B = {2, 3, 3} and C
          // = {3, 4} give {3}.
          if (table.IsDefined(qc))
          {
            if (!t2.IsDefined(qc))
              t2.AddItem(qc);
          }
        }

        table = t2;
      }

      // Items come out bucket by bucket from the table, so their order need not follow the order
      // of any input.
      DA.SetDataList(0, table.Items);
    }

    #region IGH_VariableParameterComponent

    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      return side == GH_ParameterSide.Input;
    }
    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Output) { return false; }
      if (Params.Input.Count < 2) { return false; }
      return true;
    }

    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      List<string> nn = new List<string>();
      foreach (IGH_Param p in Params.Input)
        nn.Add(p.NickName);

      Param_GenericObject param = new Param_GenericObject();
      param.NickName = GH_ComponentParamServer.InventUniqueNickname("ABCDEFGHIJKLMNOPQRSTUVWXYZ", nn);
      param.Name = string.Format("Set {0}", param.NickName);
      param.Description = "Data for set Intersection";
      param.Access = GH_ParamAccess.list;
      return param;
    }
    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      return true;
    }

    public void VariableParameterMaintenance()
    {
      foreach (IGH_Param p in Params.Input)
      {
        p.Access = GH_ParamAccess.list;
        p.Optional = true;
      }
    }

    #endregion
  }
}
