/*
 * Removes null and invalid items, and optionally empty branches, from data trees. Two hidden
 * components clean one tree each. The upgrader swaps the two-input hidden component for the
 * three-input one and adds the missing empty-branch switch. The visible component takes three
 * boolean switches, a master tree T and any number of synchronous trees S1, S2 and so on, each
 * paired with an output at a fixed offset. Items and branches removed from T are removed at the
 * same index or path from every S tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Hidden single-tree cleaner that removes nulls, and also invalid items when X is true, without
  /// changing the branch structure.
  /// </summary>
  public class GH_CleanTreeComponent_OBSOLETE : GH_Component
  {
    public GH_CleanTreeComponent_OBSOLETE()
      : base("Clean Tree", "Clean", "Remove all null and invalid entries from a Data Tree.", "Sets", "Tree")
    { }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Data Tree to clean", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Invalid", "X", "Remove invalid entries in addition to null entries.", GH_ParamAccess.item, true);
      // The tree is registered with item access and then switched to tree access, so the solve
      // sees the whole tree at once.
      pManager[0].Access = GH_ParamAccess.tree;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Spotless data", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // With tree access, the first iteration covers everything, and any later iteration returns
      // at once.
      if (DA.Iteration > 0) { return; }

      if (Params.Input[1].VolatileDataCount > 1)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component only accepts a single input boolean.");

      bool remInvalid = false;
      if (!DA.GetData(1, ref remInvalid)) { return; }

      DA.DisableGapLogic();
      var data = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      GH_Structure<IGH_Goo> output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
      output.Clear();
      output.MergeStructure(data);

      foreach (var branch in output.Branches)
      {
        // Iterates each branch backwards so that RemoveAt(i) only shifts items already checked.
        // Example: [a, null, b] becomes [a, b].
        for (int i = branch.Count - 1; i >= 0; --i)
        {
          // The null test comes first, so IsValid is only read on non-null items.
          if (branch[i] == null)
          {
            branch.RemoveAt(i);
            continue;
          }
          else if (remInvalid)
          {
            if (!branch[i].IsValid)
            {
              branch.RemoveAt(i);
              continue;
            }
          }
        }
      }
    }

    protected override Bitmap Icon => Resources.Res_ObjectIcons.Obj_ClearStructure_24x24;

    public override Guid ComponentGuid => new Guid("{70CE4230-DA08-4fce-B29D-63DC42A88585}");
  }

  /// <summary>
  /// Hidden three-input cleaner and the target of the upgrader. It adds the E switch, which drops
  /// branches left empty after cleaning.
  /// </summary>
  public class GH_CleanTreeComponent_OSBOLETE_AS_WELL : GH_Component
  {
    public GH_CleanTreeComponent_OSBOLETE_AS_WELL()
      : base("Clean Tree", "Clean", "Removed all null and invalid items from a data tree.", "Sets", "Tree")
    { }
    #region Inputs/Ouptus
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Data tree to clean", GH_ParamAccess.tree);
      pManager.AddBooleanParameter("Clean Invalid", "X", "Remove invalid items in addition to null items.", GH_ParamAccess.item, true);
      pManager.AddBooleanParameter("Clean Empty", "E", "Remove empty branches.", GH_ParamAccess.item, false);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Spotless data tree", GH_ParamAccess.tree);
    }
    #endregion
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      if (DA.Iteration > 0) { return; }
      if (Params.Input[1].VolatileDataCount > 1)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component only accepts a single value for [X].");
      if (Params.Input[2].VolatileDataCount > 1)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component only accepts a single value for [E].");
      bool remInv = false;
      if (!DA.GetData(1, ref remInv)) { return; }
      bool remEmpt = false;
      if (!DA.GetData(2, ref remEmpt)) { return; }
      DA.DisableGapLogic();
      GH_Structure<IGH_Goo> data = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      GH_Structure<IGH_Goo> output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
      output.Clear();
      output.MergeStructure(data);

      foreach (var branch in output.Branches)
      {
        for (int i = branch.Count - 1; i >= 0; --i)
        {
          if (branch[i] == null)
          {
            branch.RemoveAt(i);
            continue;
          }
          else if (remInv)
          {
            if (!branch[i].IsValid)
            {
              branch.RemoveAt(i);
              continue;
            }
          }
        }
      }
      // Runs after item removal, so branches emptied by the cleaning are removed too. The
      // backwards loop keeps the path indices not yet visited valid.
      if (remEmpt)
      {
        for (int i = output.PathCount - 1; i >= 0; --i)
          if (output.Branches[i].Count == 0) { output.RemovePath(output.Path(i)); }
      }
    }

    #region Component Infrastructure
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override Bitmap Icon => Resources.Res_ObjectIcons.Obj_ClearStructure_24x24;
    public override Guid ComponentGuid => new Guid("{7991BC5F-8A01-4768-BFB0-A39357AC6B84}");
    #endregion

    #region Description
    protected override string HelpDescription
    {
      get
      {
        var html = @"Removes all null and invalid entries from a Data tree. Whenever an operation fails, it is possible that a null or invalid Data item will be stored in a Data tree. These nulls and invalids tend to spawn further nulls down stream because they trigger computations on invalid inputs. <BR><BR>
With this component you can remove all the null and invalid items from a tree and even remove those branches that no longer carry any data items. <BR><BR>
This component will not alter the paths of existing branches, but the indices Data items might change if they are preceded by nulls or invalids.";

        return html;
      }

    }
    #endregion
  }

  /// <summary>
  /// Converts saved instances of the two-input cleaner (the UpgradeFrom Guid) into the three-input
  /// cleaner (the UpgradeTo Guid).
  /// </summary>
  public class GH_CleanComponentUpgrader : IGH_UpgradeObject
  {
    public GH_CleanComponentUpgrader() { }
    public Guid UpgradeFrom => new Guid("{70CE4230-DA08-4fce-B29D-63DC42A88585}");

    public Guid UpgradeTo => new Guid("{7991BC5F-8A01-4768-BFB0-A39357AC6B84}");

    public DateTime Version => new DateTime(2011, 12, 5, 20, 45, 00);

    /// <summary>
    /// Returns null when the target isn't a component or the swap fails. Otherwise it appends a
    /// Clean Empty boolean input whose persistent value is false, so the upgraded component leaves
    /// empty branches in place, just as the two-input one did.
    /// </summary>
    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      var comp = target as IGH_Component;
      if (comp == null) { return null; }
      var component = GH_UpgradeUtil.SwapComponents(comp, UpgradeTo);
      if (component == null) { return null; }

      var p = new Param_Boolean();
      p.Name = "Clean Empty";
      p.NickName = "E";
      p.Description = "Remove empty branches";
      p.SetPersistentData(false);

      component.Params.RegisterInputParam(p);
      return component;
    }
  }

  public class GH_CleanTreeComponent : GH_Component, IGH_VariableParameterComponent
  {
    #region Constructors
    public GH_CleanTreeComponent()
      : base("Clean Tree", "Clean", "Removed all null and invalid items from a data tree.", "Sets", "Tree")
    { }
    #endregion

    #region IO
    /// <summary>
    /// Input order matters: the switches are at 0 to 2, the master tree is at 3 and synchronous
    /// trees start at 4. SolveInstance and the variable-parameter methods rely on the fixed offset
    /// of 3 between an input tree and its output.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddBooleanParameter("Remove Nulls", "N", "Remove null items from the tree.", GH_ParamAccess.item, true);
      pManager.AddBooleanParameter("Remove Invalid", "X", "Remove invalid items from the tree.", GH_ParamAccess.item, true);
      pManager.AddBooleanParameter("Remove Empty", "E", "Remove empty branches from the tree.", GH_ParamAccess.item, false);

      pManager.AddGenericParameter("Tree", "T", "Data tree to clean", GH_ParamAccess.tree);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Spotless data tree", GH_ParamAccess.tree);
    }
    #endregion

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      DA.DisableGapLogic();
      if (DA.Iteration > 0) { return; }

      // Checks each of the three switches; extra values only raise an error message that names the
      // switch.
      for (int i = 0; i <= 2; i++)
      {
        var param = Params.Input[i];
        if (param.VolatileDataCount > 1)
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("This component only accepts a single value for [{0}].", param.NickName));
      }

      var remNul = false;
      var remInv = false;
      var remEmp = false;

      if (!DA.GetData(0, ref remNul)) { return; }
      if (!DA.GetData(1, ref remInv)) { return; }
      if (!DA.GetData(2, ref remEmp)) { return; }

      // output[0] is the cleaned T, and output[i] is the copy of Input[i + 3]. Each output is
      // cleared and refilled from its paired input before any removal.
      var output = new List<GH_Structure<IGH_Goo>>();

      for (int i = 0; i <= Params.Output.Count - 1; i++)
      {
        var input_tree = Params.Input[i + 3];
        var output_tree = Params.Output[i];

        var data = (GH_Structure<IGH_Goo>)input_tree.VolatileData;
        var clean = (GH_Structure<IGH_Goo>)output_tree.VolatileData;

        clean.Clear();
        clean.MergeStructure(data);
        output.Add(clean);
      }

      // Skipped when both switches are off, since then no item can be removed.
      if (remNul || remInv)
      {
        for (int p = 0; p <= output[0].PathCount - 1; p++)
        {
          var pth = output[0].Path(p);
          var target = output[0].Branches[p];

          // Collects the branch at the same path from every synchronous tree. Trees without that
          // path are left unchanged for this branch.
          var siblings = new List<System.Collections.IList>();
          for (int j = 1; j <= output.Count - 1; j++)
          {
            System.Collections.IList sib = output[j].Branch(pth);
            if (sib == null) { continue; }
            siblings.Add(sib);
          }

          // Walks backwards so that removing index i from T and from the siblings keeps the lower
          // indices aligned. Example: with T {0} = [a, null, c], S1 {0} = [x, y, z] and N true,
          // index 1 goes from both, giving [a, c] and [x, z].
          for (int i = target.Count - 1; i >= 0; i += -1)
          {
            bool rem = false;
            // A null item is removed only when N is true, because X alone never removes nulls.
            // IsValid is read only on non-null items.
            if (target[i] == null)
              rem = remNul;
            else if (remInv)
              rem = !target[i].IsValid;

            if (rem)
            {
              target.RemoveAt(i);
              foreach (var clean in siblings)
              {
                // Sibling branches shorter than T skip the indices they don't have.
                if (i >= clean.Count) { continue; }
                clean.RemoveAt(i);
              }
            }
          }
        }
      }
      // Emptiness is judged on T only. A path that is empty in T is removed from every synchronous
      // tree that has it, even if that tree's branch still holds items.
      if (remEmp)
      {
        for (int i = output[0].PathCount - 1; i >= 0; i += -1)
        {
          var path = output[0].Path(i);
          if (output[0].Branches[i].Count > 0) { continue; }
          output[0].RemovePath(path);
          for (int j = 1; j <= output.Count - 1; j++)
          {
            if (!output[j].PathExists(path)) { continue; }
            output[j].RemovePath(path);
          }
        }
      }
    }

    #region Component Infrastructure
    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.dropdown;
    protected override Bitmap Icon => Resources.Res_ObjectIcons.Obj_ClearStructure_24x24;
    public override Guid ComponentGuid => new Guid("{071C3940-A12D-4B77-BB23-42B5D3314A0D}");
    #endregion

    #region IGH_VariableParameterComponent
    /// <summary>
    /// Inputs may be added only after index 3 and outputs only after index 0, which keeps the
    /// switches, the T input and the T output in place.
    /// </summary>
    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Input)
        return index > 3;
      else
        return index > 0;
    }
    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Input)
        return index > 3;
      else
        return index > 0;
    }
    /// <summary>
    /// Creating a parameter on one side also registers its partner on the other side at the offset
    /// of 3, so the extra inputs and outputs stay in pairs. Example: inserting an input at 5
    /// registers an output at 2.
    /// </summary>
    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      var input = new Param_GenericObject();
      var output = new Param_GenericObject();

      if (side == GH_ParameterSide.Input)
      {
        Params.RegisterOutputParam(output, index - 3);
        return input;
      }
      else
      {
        Params.RegisterInputParam(input, index + 3);
        return output;
      }
    }
    /// <summary>
    /// Unregisters only the partner parameter on the opposite side, at the offset of 3, and then
    /// returns true.
    /// </summary>
    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Input)
      {
        Params.UnregisterOutputParameter(Params.Output[index - 3], true);
      }
      else
      {
        Params.UnregisterInputParameter(Params.Input[index + 3], true);
      }
      return true;
    }
    /// <summary>
    /// Configures each input/output pair from S1 upward, where pair i is Input[i + 3] and
    /// Output[i]. The loop stops at the first missing side, so the int.MaxValue bound only serves
    /// as an open limit.
    /// </summary>
    public void VariableParameterMaintenance()
    {
      for (int i = 1; i <= int.MaxValue; i++)
      {
        var ii = i + 3;
        var oo = i;

        if (ii >= Params.Input.Count) { break; }
        if (oo >= Params.Output.Count) { break; }

        var input = Params.Input[ii];
        var output = Params.Output[oo];

        // Nicknames are locked and renumbered on each pass, so the S numbers follow position after
        // inserts or removals. The synchronous inputs are optional tree parameters.
        input.MutableNickName = false;
        input.NickName = "S" + i;
        input.Name = "Synchronous Tree " + i;
        input.Description = "Tree to clean synchronously with T";
        input.Access = GH_ParamAccess.tree;
        input.Optional = true;

        output.MutableNickName = false;
        output.NickName = "S" + i;
        output.Name = "Synchronous Tree " + i;
        output.Description = "Tree cleaned synchronously with T";
        output.Access = GH_ParamAccess.tree;
      }
    }
    #endregion
  }
}
