/*
 * Picks items out of a list by index. A row of extra outputs each return the item at a fixed
 * offset from that index, and an optional wrap tiles out-of-range indices back into the list.
 * BeforeSolveInstance inspects the incoming trees once per solution. When there are at least 50
 * indices and the list, index and wrap trees line up in a recognised shape, it records a bulk
 * mode, and SolveInstance then builds every output tree in one pass through SelectItemsFromList
 * and AssignOutputs instead of the usual per-item solve. The output at m_baseIndex returns the
 * exact index, and outputs before and after it return index minus or plus their distance; that
 * base position is adjusted on insert and delete, renamed by VariableParameterMaintenance and
 * saved with the file. Upgrader_ListItem swaps components that have the older identifier for this
 * one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_ListItemVariable : GH_Component, IGH_VariableParameterComponent, IGH_InitCodeAware
  {
    /// <summary>
    /// Shape of the List and Index trees that allows the bulk solve; None means the per-iteration
    /// SolveInstance path is used.
    /// </summary>
    enum ItemOptimization
    {
      None,
      OneDataList_ManyIndexLists,
      ManyDataLists_OneIndexList,
      ManyDataLists_ManyIndexLists
    }

    /// <summary>
    /// Where the bulk solve gets its wrap flags: one value for everything, one list read by item
    /// position, or a wrap tree whose branches pair with the index branches by position.
    /// </summary>
    enum WrapOptimization
    {
      None,
      SingleValue,
      SingleList,
      MatchingTree
    }

    /// <summary>
    /// Both modes are reset and recomputed in BeforeSolveInstance on every solution, so they never
    /// carry over from earlier inputs.
    /// </summary>
    ItemOptimization _itemOptimization = ItemOptimization.None;
    WrapOptimization _wrapOptimization = WrapOptimization.None;
    /// <summary>
    /// Wrap values copied for the SingleValue and SingleList modes; MatchingTree reads the wrap
    /// input directly instead.
    /// </summary>
    readonly List<GH_Boolean> _wrapLookup = new List<GH_Boolean>();
    /// <summary>
    /// Position of the output that returns the item at exactly the supplied index; output k returns
    /// index + (k - m_baseIndex). It stays 0 until parameters are inserted before it or a file sets
    /// it.
    /// </summary>
    int m_baseIndex;

    public Component_ListItemVariable()
      : base("List Item", "Item",
        "Retrieve a specific item from a list.", "Sets", "List")
    {
    }

    #region IGH_InitCodeAware members

    /// <summary>
    /// Init code typed for the component is routed to the Index input (input 1).
    /// </summary>
    public void SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(1, code);
    }

    #endregion

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "Base list", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Index", "i", "Item index", GH_ParamAccess.item, 0);
      pManager.AddBooleanParameter("Wrap", "W", "Wrap index to list bounds", GH_ParamAccess.item, true);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Item", "i", "Item at {i'}", GH_ParamAccess.item);
      // Runs while m_baseIndex is still 0, so the one registered output gets the base name 'Item'
      // / 'i'.
      VariableParameterMaintenance();
    }

    /// <summary>
    /// Chooses the bulk mode before any iteration runs. Any early return leaves both modes at None,
    /// so the regular solve handles that case.
    /// </summary>
    protected override void BeforeSolveInstance()
    {
      _itemOptimization = ItemOptimization.None;
      _wrapOptimization = WrapOptimization.None;
      _wrapLookup.Clear();

      // Check if optimization has any chance of being possible.
      if (Params.Input[1].VolatileData.DataCount < 50)
        return;

      // These are branch counts, not item counts; the mode choice below compares the shapes of the
      // List and Index trees. Example: one list branch and 20 index branches gives
      // OneDataList_ManyIndexLists.
      var dataCount = Params.Input[0].VolatileData.PathCount;
      var indexCount = Params.Input[1].VolatileData.PathCount;

      // Process wrap values.
      var wrapPaths = Params.Input[2].VolatileData.PathCount;
      var wrapCount = Params.Input[2].VolatileData.DataCount;

      // A single wrap value applies to every index; if that value is null, optimization stops
      // here.
      if (wrapCount == 1)
      {
        var val = (GH_Boolean)Params.Input[2].VolatileData.Branch(0)[0];
        if (val == null) return;
        _wrapLookup.Add(val);
        _wrapOptimization = WrapOptimization.SingleValue;
      }
      else
      {
        // One wrap branch with several values: the bulk solve takes the value at the same position
        // as the index, reusing the last value for positions past its end.
        if (wrapPaths == 1)
        {
          var list = (List<GH_Boolean>)Params.Input[2].VolatileData.Branch(0);
          _wrapLookup.AddRange(list);
          _wrapOptimization = WrapOptimization.SingleList;
        }
        else
        {
          // A wrap tree is used only when its branches can be paired one-to-one with the index
          // branches.
          if (wrapPaths != indexCount)
            return;

          _wrapOptimization = WrapOptimization.MatchingTree;
        }
      }

      // The mode is chosen in this order: a single list branch first, then a single index branch,
      // then equal branch counts. Any other combination also discards the wrap setup, so both
      // modes go back to None.
      if (dataCount == 1)
      {
        _itemOptimization = ItemOptimization.OneDataList_ManyIndexLists;
      }
      else if (dataCount > 1 && indexCount == 1)
      {
        _itemOptimization = ItemOptimization.ManyDataLists_OneIndexList;
      }
      else if (dataCount == indexCount)
      {
        _itemOptimization = ItemOptimization.ManyDataLists_ManyIndexLists;
      }
      else
      {
        _itemOptimization = ItemOptimization.None;
        _wrapOptimization = WrapOptimization.None;
        _wrapLookup.Clear();
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // In bulk mode the whole output is built at once. Gap logic is switched off, and the
      // solution is aborted after the pass so the per-item code below does not also write the
      // outputs.
      if (_itemOptimization != ItemOptimization.None)
      {
        DA.DisableGapLogic();
        if (DA.Iteration > 1)
          return;

        switch (_itemOptimization)
        {
          case ItemOptimization.OneDataList_ManyIndexLists:
            Solve_OneDataList_ManyIndexLists();
            break;

          case ItemOptimization.ManyDataLists_OneIndexList:
            Solve_ManyDataLists_OneIndexList();
            break;

          case ItemOptimization.ManyDataLists_ManyIndexLists:
            Solve_ManyDataLists_ManyIndexLists();
            break;
        }

        DA.AbortComponentSolution();
        return;
      }

      int index = 0;
      bool wrap = false;

      // Index and wrap are read before the list; if any of them is missing, no output is set for
      // this iteration. An empty list also yields nothing, so wrapping is never attempted against
      // a zero count.
      if (!DA.GetData(1, ref index)) return;
      if (!DA.GetData(2, ref wrap)) return;

      var list = new List<IGH_Goo>();
      if (!DA.GetDataList(0, list)) return;
      if (list.Count == 0) return;

      // Each output k reports offset k - m_baseIndex from the index. Example: three outputs with
      // base 1, index 4, a list of 5 items and wrap on give items 3, 4 and 0 (5 tiles back to 0);
      // with wrap off the third output is left empty.
      for (int i = 0; i <= Params.Output.Count - 1; i++)
      {
        var chosen_index = index + (i - m_baseIndex);
        if (wrap)
          chosen_index = GH_MathUtil.WrapInteger(chosen_index, list.Count);

        // Out-of-range offsets are skipped without a value. Only the base output raises a warning,
        // so neighbour outputs falling off the ends stay silent.
        if (chosen_index < 0)
        {
          if (i == m_baseIndex)
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Supplied index too low.");
          continue;
        }
        if (chosen_index >= list.Count)
        {
          if (i == m_baseIndex)
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Supplied index too high.");
          continue;
        }

        // Set the output.
        DA.SetData(i, list[chosen_index]);
      }
    }


    #region IGH_Component DataTree Optimizations

    /// <summary>
    /// Returns the wrap flag for item itemIndex of index branch pathIndex. It returns false when no
    /// flag can be found (null entry, branch out of range, or no wrap mode), and the caller then
    /// outputs null for that index.
    /// </summary>
    private bool ResolveWrapValue(int pathIndex, int itemIndex, ref bool wrapValue)
    {
      switch (_wrapOptimization)
      {
        case WrapOptimization.SingleValue:
          wrapValue = _wrapLookup[0].Value;
          return true;

        case WrapOptimization.SingleList:
          if (itemIndex < 0) return false;
          // Index positions past the end of the wrap list reuse its last value; e.g. with 3 wrap
          // values, index position 7 uses value 2.
          if (itemIndex >= _wrapLookup.Count) itemIndex = _wrapLookup.Count - 1;
          if (_wrapLookup[itemIndex] == null) return false;
          wrapValue = _wrapLookup[itemIndex].Value;
          return true;

        case WrapOptimization.MatchingTree:
          {
            var tree = Params.Input[2].VolatileData;
            if (pathIndex < 0) return false;
            if (pathIndex >= tree.PathCount) return false;
            if (itemIndex < 0) return false;
            // Same clamping as SingleList, but within the wrap branch at the same position as the
            // index branch.
            if (itemIndex >= tree.Branch(pathIndex).Count) itemIndex = tree.Branch(pathIndex).Count - 1;
            var val = tree.Branch(pathIndex)[itemIndex];
            if (val == null) return false;
            wrapValue = ((GH_Boolean)val).Value;
            return true;
          }

        default:
          return false;
      }

    }

    /// <summary>
    /// Appends exactly one entry per index to every output tree under the given path, using null
    /// wherever no item can be chosen. This keeps all outputs aligned item-for-item with the index
    /// list, and an empty index list still leaves an empty branch at the path.
    /// </summary>
    private void SelectItemsFromList(List<IGH_Goo> list, List<GH_Integer> indices, GH_Path path, int pathIndex, List<GH_Structure<IGH_Goo>> trees)
    {
      // Ensure path availability in every branch. 
      foreach (var branch in trees)
        branch.EnsurePath(path);

      // Process indices.
      for (int i = 0; i < indices.Count; i++)
      {
        // Null index entries produce null in every output rather than being dropped, which would
        // shift all later items.
        if (indices[i] == null)
        {
          foreach (var branch in trees) branch.Append(null, path);
          continue;
        }

        int index = indices[i].Value;
        bool wrap = false;

        // Resolve wrap value.
        if (!ResolveWrapValue(pathIndex, i, ref wrap))
        {
          foreach (var branch in trees) branch.Append(null, path);
          continue;
        }

        // Process all outputs.
        for (int j = 0; j < trees.Count; j++)
        {
          // Same offset rule as the per-item solve: output j reads index + (j - m_baseIndex),
          // wrapped first when the flag is set, and null when still out of range.
          var chosen_index = index + (j - m_baseIndex);

          if (wrap)
            chosen_index = GH_MathUtil.WrapInteger(chosen_index, list.Count);

          if (chosen_index < 0)
          {
            trees[j].Append(null, path);
            continue;
          }

          if (chosen_index >= list.Count)
          {
            trees[j].Append(null, path);
            continue;
          }

          trees[j].Append(list[chosen_index], path);
        }
      }
    }

    /// <summary>
    /// Replaces each output's existing data with the built tree; outTrees must hold one entry per
    /// output, in output order.
    /// </summary>
    private void AssignOutputs(List<GH_Structure<IGH_Goo>> outTrees)
    {
      for (int i = 0; i < outTrees.Count; i++)
      {
        var target = (GH_Structure<IGH_Goo>)Params.Output[i].VolatileData;
        target.Clear();
        target.MergeStructure(outTrees[i]);
      }
    }

    /// <summary>
    /// One list serves every index branch. Output paths follow the index tree, and each index
    /// branch's position is passed so per-branch wrap values line up.
    /// </summary>
    private void Solve_OneDataList_ManyIndexLists()
    {
      // Make output trees.
      var outTrees = new List<GH_Structure<IGH_Goo>>(Params.Output.Count);
      for (int i = 0; i < Params.Output.Count; i++)
        outTrees.Add(new GH_Structure<IGH_Goo>());

      // Cast all trees.
      var dataList = (List<IGH_Goo>)Params.Input[0].VolatileData.Branch(0);
      var indexTree = (GH_Structure<GH_Integer>)Params.Input[1].VolatileData;

      // Process index tree.
      for (int p = 0; p < indexTree.PathCount; p++)
      {
        var path = indexTree.Path(p);
        var indices = indexTree.Branches[p];
        SelectItemsFromList(dataList, indices, path, p, outTrees);
      }

      // Set all the trees.
      AssignOutputs(outTrees);
    }

    /// <summary>
    /// One index list is applied to each list branch. Output paths follow the data tree, and wrap
    /// position 0 is passed because the only index list is branch 0.
    /// </summary>
    private void Solve_ManyDataLists_OneIndexList()
    {
      // Make output trees.
      var outTrees = new List<GH_Structure<IGH_Goo>>(Params.Output.Count);
      for (int i = 0; i < Params.Output.Count; i++)
        outTrees.Add(new GH_Structure<IGH_Goo>());

      // Cast all trees.
      var dataTree = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var indexList = (List<GH_Integer>)Params.Input[1].VolatileData.Branch(0);

      for (int i = 0; i < dataTree.PathCount; i++)
      {
        var dataList = dataTree.Branches[i];
        var path = dataTree.Path(i);
        SelectItemsFromList(dataList, indexList, path, 0, outTrees);
      }

      // Set all the trees.
      AssignOutputs(outTrees);
    }

    /// <summary>
    /// Pairs list and index branches by position, relying on the equal branch counts checked in
    /// BeforeSolveInstance, and keeps the data tree's paths.
    /// </summary>
    private void Solve_ManyDataLists_ManyIndexLists()
    {
      // Make output trees.
      var outTrees = new List<GH_Structure<IGH_Goo>>(Params.Output.Count);
      for (int i = 0; i < Params.Output.Count; i++)
        outTrees.Add(new GH_Structure<IGH_Goo>());

      // Cast all trees.
      var dataTree = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var indexTree = (GH_Structure<GH_Integer>)Params.Input[1].VolatileData;

      for (int p = 0; p < dataTree.PathCount; p++)
      {
        var dataList = dataTree.Branches[p];
        var indices = indexTree.Branches[p];
        var path = dataTree.Path(p);
        SelectItemsFromList(dataList, indices, path, p, outTrees);
      }

      // Set all the trees.
      AssignOutputs(outTrees);
    }

    #endregion 

    #region eto UI component

    public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }



    protected override Bitmap Icon
    {
      get
      {
        return Properties.Resources.ListIndex_24x24;
      }
    }


    public override Guid ComponentGuid
    {
      get
      {
        //59DAF374-BC21-4A5E-8282-5504FB7AE9AE
        return new Guid("{59DAF374-BC21-4A5E-8282-5504FB7AE9AE}");
      }
    }

    #endregion

    #region IGH_VariableComponent members

    /// <summary>
    /// Inputs are fixed; outputs can be added only before the first or after the last, which keeps
    /// the offsets contiguous.
    /// </summary>
    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Input)
        return false;

      if (index == 0)
        return true;
      if (index == Params.Output.Count)
        return true;
      return false;
    }

    /// <summary>
    /// Only the outermost outputs may be removed, and never the base output.
    /// </summary>
    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Input)
        return false;
      if (index == m_baseIndex)
        return false;
      if (index == 0)
        return true;
      if (index == Params.Output.Count - 1)
        return true;
      return false;
    }

    /// <summary>
    /// Inserting at or before the base pushes it up one place; e.g. with base 0, an insert at 0
    /// moves the base to 1 so it still points at the same output.
    /// </summary>
    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      if (index <= m_baseIndex)
        m_baseIndex++;
      return new Param_GenericObject();
    }

    /// <summary>
    /// Refuses to destroy the base; removing an output below it shifts the base down by one.
    /// </summary>
    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      if (index == m_baseIndex)
        return false;
      if (index < m_baseIndex)
        m_baseIndex--;
      return true;
    }

    /// <summary>
    /// Renames all outputs counting outward from m_baseIndex: five outputs with base 2 get the
    /// nicknames -2, -1, i, +1, +2. Nicknames are locked and access is forced to item.
    /// </summary>
    public void VariableParameterMaintenance()
    {
      foreach (var param in Params.Output)
      {
        param.MutableNickName = false;
        param.Access = GH_ParamAccess.item;
      }
      Params.Output[m_baseIndex].Name = "Item";
      Params.Output[m_baseIndex].NickName = "i";
      Params.Output[m_baseIndex].Description = "Item at {i'}";

      int i = 0;
      for (int j = m_baseIndex - 1; j >= 0; j += -1)
      {
        i++;
        var param = Params.Output[j];
        // Doubled braces in the format produce literal braces, e.g. 'Item at {-1'}'.
        param.Name = String.Format("Item -{0}", i);
        param.NickName = String.Format("-{0}", i);
        param.Description = String.Format("Item at {{-{0}'}}", i);
      }


      i = 0;
      for (int j = m_baseIndex + 1; j <= Params.Output.Count - 1; j++)
      {
        i++;
        var param = Params.Output[j];
        param.Name = String.Format("Item +{0}", i);
        param.NickName = String.Format("+{0}", i);
        param.Description = String.Format("Item at {{+{0}'}}", i);
      }
    }
    #endregion

    #region Serialization
    /// <summary>
    /// Stores the base position so it survives a reload, since the offsets of the saved outputs
    /// depend on it.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetInt32("BaseOutputIndex", m_baseIndex);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      if (!base.Read(reader))
        return false;

      // Starts at -1 so that a missing key shows up as out of range.
      m_baseIndex = -1;
      reader.TryGetInt32("BaseOutputIndex", ref m_baseIndex);

      // Fallback when the stored base is absent or invalid: the first output named 'Item' or
      // nicknamed 'i' becomes the base.
      if (m_baseIndex < 0 || m_baseIndex >= Params.Output.Count)
      {
        // Loop through sub params looking for anything with name "Item" or nick "i".
        for (var i = 0; i <= Params.Output.Count - 1; i++)
        {
          var p = Params.Output[i];
          if (p.Name == "Item" || p.NickName == "i")
          {
            m_baseIndex = i;
            break;
          }
        }
      }
      // The last resort is the middle output. Convert.ToInt32 rounds halves to even, so 2 outputs
      // give 0.5 -> 0 and 4 outputs give 1.5 -> 2.
      if (m_baseIndex < 0 || m_baseIndex >= Params.Output.Count)
        m_baseIndex = Convert.ToInt32(0.5 * (Params.Output.Count - 1));

      VariableParameterMaintenance();
      return true;
    }
    #endregion
  }

  /// <summary>
  /// Upgrade path from an older component identifier to Component_ListItemVariable.
  /// </summary>
  public class Upgrader_ListItem : IGH_UpgradeObject
  {
    #region UpgradeObject Members

    public Guid UpgradeFrom
    {
      get { return new Guid("{285DDD8A-5398-4a3e-B3C2-361025711A51}"); }
    }

    public Guid UpgradeTo
    {
      get { return new Guid("{59DAF374-BC21-4A5E-8282-5504FB7AE9AE}"); }
    }

    public DateTime Version
    {
      get { return new DateTime(2013, 3, 28, 17, 43, 0); }
    }
    /// <summary>
    /// Any target that is not a component returns null; otherwise a new instance takes the old
    /// one's place through GH_UpgradeUtil.SwapComponents.
    /// </summary>
    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document)
    {
      var old = target as IGH_Component;
      if (old == null)
        return null;
      var newComponent = new Component_ListItemVariable();
      GH_UpgradeUtil.SwapComponents(old, newComponent);
      return newComponent;
    }

    #endregion
  }
}
