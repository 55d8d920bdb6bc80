/*
 * Inserts items into a list at given indices, optionally wrapping indices that fall outside the
 * list. SolveInstance first normalizes its inputs. With no indices, the list passes through
 * unchanged. With no items, a single null is used. A single item is repeated to match several
 * indices. One index inserts all items as a block. Several indices insert one item each, in order,
 * and shift the later indices to account for earlier insertions. EnsureIndex pads the list with
 * nulls so an index beyond the end can still be inserted at.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_InsertItems : GH_Component
  {
    public Component_InsertItems()
      : base("Insert Items", "Ins", "Insert a collection of items into a list.", "Sets", "List")
    {
    }

    #region Exposure

    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;

    #endregion Exposure

    protected override Bitmap Icon => Properties.Resources.InsertItem_24x24;

    public override Guid ComponentGuid => new Guid("{E2039B07-D3F3-40f8-AF88-D74FED238727}");



    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "List to modify", GH_ParamAccess.list);
      pManager.AddGenericParameter("Item", "I", "Items to insert. If no items are supplied, nulls will be inserted.", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Indices", "i", "Insertion index for each item", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Wrap", "W", "If true, indices will be wrapped", GH_ParamAccess.item, true);

      // Only the items are optional. The list and the indices must both be present, or the
      // solution stops.
      pManager[1].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "List with inserted values", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> OriginalList = new List<IGH_Goo>();
      List<IGH_Goo> InsertItems = new List<IGH_Goo>();
      List<int> InsertionIndices = new List<int>();
      bool Wrap = false;

      if (!DA.GetDataList(0, OriginalList))
        return;
      DA.GetDataList(1, InsertItems);
      if (!DA.GetDataList(2, InsertionIndices))
        return;
      if (!DA.GetData(3, ref Wrap))
        return;

      

      // Wrapping is checked against Count + 1 below, which would be a range of a single slot for
      // an empty list, so this case is rejected outright.
      if (OriginalList.Count == 0 && Wrap)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You cannot insert values into an empty list and wrap the indices.");
        return;
      }

      if (InsertionIndices.Count == 0)
      {
        DA.SetDataList(0, OriginalList);
        return;
      }

      // A null entry stands in for missing items, so the rest of the method always has at least
      // one item to insert.
      if (InsertItems.Count == 0)
        InsertItems.Add(null);

      if (InsertItems.Count == 1 && InsertionIndices.Count > 1)
      {
        while (InsertItems.Count != InsertionIndices.Count)
          InsertItems.Add(InsertItems[0]);
      }


      // With one index, the whole item list is inserted as a contiguous block starting at that
      // position.
      if (InsertionIndices.Count == 1)
      {
        if (Wrap)
          InsertionIndices[0] = GH_MathUtil.WrapInteger(InsertionIndices[0], OriginalList.Count + 1);

        if (InsertionIndices[0] < 0)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Negative indices are not allowed");
          return;
        }

        // Without wrapping, an index past the end is padded up to with nulls, so the insertion
        // lands exactly at that index.
        EnsureIndex(OriginalList, InsertionIndices[0]);
        OriginalList.InsertRange(InsertionIndices[0], InsertItems);
        DA.SetDataList(0, OriginalList);
        return;
      }


      if (InsertItems.Count != InsertionIndices.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You should supply equal amounts of items and indices.");
        return;
      }


      // This pass only normalizes out-of-range indices. It wraps them, or pads the list for them
      // when wrapping is off. The insertions happen in the next loop.
      for (int i = InsertionIndices.Count - 1; i >= 0; i--)
      {
        int currentIndex = InsertionIndices[i];
        if (currentIndex < 0 || currentIndex > OriginalList.Count)
        {
          if (Wrap)
          {
            currentIndex = GH_MathUtil.WrapInteger(currentIndex, OriginalList.Count + 1);
            InsertionIndices[i] = currentIndex;
          }
          else
            EnsureIndex(OriginalList, InsertionIndices[i]);
        }
      }


      // Every insertion moves later items one place to the right, so any pending index at or after
      // the used position is bumped by one. For example, {A, B, C} with indices {1, 1} and items
      // {X, Y} gives A, X, B, C first, then Y at 2, for A, X, Y, B, C.
      for (int i = 0; i <= InsertionIndices.Count - 1; i++)
      {
        OriginalList.Insert(InsertionIndices[i], InsertItems[i]);
        for (int j = i + 1; j <= InsertionIndices.Count - 1; j++)
        {
          if (InsertionIndices[j] >= InsertionIndices[i])
            InsertionIndices[j] += 1;
        }
      }

      DA.SetDataList(0, OriginalList);

    }


    /// <summary>
    /// Pads the list with nulls until its count equals index, so that Insert(index) becomes valid.
    /// When index is already at most Count, nothing is added. For example, Count 3 and index 6 give
    /// 4 - 1 = 3 nulls, which raises Count to 6.
    /// </summary>
    void EnsureIndex(List<IGH_Goo> list, int index)
    {
      int requiredLength = index + 1 - list.Count;

      if (requiredLength <= 1)
        return;

      if (requiredLength == 2)
        list.Add(null);
      else
      {
        IGH_Goo[] expansion = new IGH_Goo[requiredLength - 1];
        list.AddRange(expansion);
      }
    }
  }
}
