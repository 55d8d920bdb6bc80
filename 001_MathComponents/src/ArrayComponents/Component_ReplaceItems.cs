/*
 * Overwrites items of a list at given indices, optionally wrapping indices that fall outside it.
 * SolveInstance rejects an empty list and passes the list through unchanged when no indices are
 * given. It uses a null when no items are given and repeats a single item to match several
 * indices. One index writes the items as a consecutive run starting at that position. Several
 * indices pair one item with each index and write them in order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_ReplaceItems : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_ReplaceItems class.
    /// </summary>
    public Component_ReplaceItems()
      : base("Replace Items", "Replace", "Replace certain items in a list.", "Sets", "List")
    {
    }

    #region Exposure

    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;

    #endregion Exposure

    protected override Bitmap Icon => Properties.Resources.ItemReplace_24x24;

    public override Guid ComponentGuid => new Guid("{7A218BFB-B93D-4c1f-83D3-5A0B909DD60B}");



    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "List to modify", GH_ParamAccess.list);
      pManager.AddGenericParameter("Item", "I", "Items to replace with. If no items are supplied, nulls will be inserted.", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Indices", "i", "Replacement index for each item", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Wrap", "W", "If true, indices will be wrapped", GH_ParamAccess.item, false);

      // Items and indices are both optional. Missing items turn into nulls, and missing indices
      // return the list unchanged.
      pManager[1].Optional = true;
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "List with replaced values", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> OriginalList = new List<IGH_Goo>();
      List<IGH_Goo> ReplacementItems = new List<IGH_Goo>();
      List<int> ReplacementIndices = new List<int>();
      bool Wrap = false;

      if (!DA.GetDataList(0, OriginalList))
        return;
      DA.GetDataList(1, ReplacementItems);
      DA.GetDataList(2, ReplacementIndices);
      if (!DA.GetData(3, ref Wrap))
        return;

      

      if (OriginalList.Count == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "You cannot replace values in an empty list.");
        return;
      }


      if (ReplacementIndices.Count == 0)
      {
        DA.SetDataList(0, OriginalList);
        return;
      }

      if (ReplacementItems.Count == 0)
        ReplacementItems.Add(null);

      if (ReplacementItems.Count == 1 && ReplacementIndices.Count > 1)
      {
        while (ReplacementItems.Count != ReplacementIndices.Count)
          ReplacementItems.Add(ReplacementItems[0]);
      }

      // With one index, all items are written as a run starting there, not to a single slot.
      if (ReplacementIndices.Count == 1)
      {
        if (Wrap)
          ReplacementIndices[0] = GH_MathUtil.WrapInteger(ReplacementIndices[0], OriginalList.Count);

        if (ReplacementIndices[0] < 0)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Negative indices are not allowed");
          return;
        }

        if (ReplacementIndices[0] >= OriginalList.Count)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Index too high, it must already exist within the original list");
          return;
        }

        // Items that run past the end are appended. For example, {A, B, C} with index 2 and items
        // {X, Y} gives A, B, X, Y.
        for (int i = 0; i <= ReplacementItems.Count - 1; i++)
        {
          if (OriginalList.Count > ReplacementIndices[0] + i)
            OriginalList[ReplacementIndices[0] + i] = ReplacementItems[i];
          else
            OriginalList.Add(ReplacementItems[i]);
        }

        DA.SetDataList(0, OriginalList);
        return;
      }


      if (ReplacementItems.Count != ReplacementIndices.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You should supply equal amounts of items and indices.");
        return;
      }

      // Pairs are applied in sequence, so when an index appears twice, the later item wins.
      for (int i = 0; i <= ReplacementIndices.Count - 1; i++)
      {
        int currentIndex = ReplacementIndices[i];
        if (currentIndex < 0 || currentIndex >= OriginalList.Count)
        {
          if (Wrap)
            currentIndex = GH_MathUtil.WrapInteger(currentIndex, OriginalList.Count);
          else
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Index [{0}] out of range", currentIndex));
            return;
          }
        }
        OriginalList[currentIndex] = ReplacementItems[i];
      }

      DA.SetDataList(0, OriginalList);
    }
  }
}
