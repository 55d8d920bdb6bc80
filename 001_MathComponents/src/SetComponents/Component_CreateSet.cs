/*
 * Removes duplicates from one generic input list, outputting the distinct items in first-seen
 * order plus an index map that tells, for each input position, which output item it became. Each
 * item is looked up in an IGH_QuickCastTable, and a new item is added to both the table and the
 * set list together, so the two always hold the same items. Null entries are left out of the set
 * and map to -1.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;

namespace MathComponents.SetComponents
{
  public class Component_CreateSet : GH_Component
  {
    public Component_CreateSet()
      : base("Create Set", "CSet",
          "Creates the valid set from a list of items (a valid set only contains distinct elements).",
          "Sets", "Sets")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{98C3C63A-E78A-43ea-A111-514FCF312C95}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.CreateSet_24x24; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("List", "L", "List of data.", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Set", "S", "A set of all the distincts values in L", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Map", "M", "An index map from original indices to set indices", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_QuickCast> list = new List<IGH_QuickCast>();
      if (!DA.GetDataList(0, list)) { return; }

      IGH_QuickCastTable table = new IGH_QuickCastTable();
      List<IGH_QuickCast> set = new List<IGH_QuickCast>(list.Count);
      List<GH_Integer> map = new List<GH_Integer>(list.Count);

      for (int i = 0; i < list.Count; i++)
      {
        // Example: L = {a, b, a, null} gives S = {a, b} and M = {0, 1, 0, -1}.
        if (list[i] == null) { map.Add(new GH_Integer(-1)); ; continue; }

        if (table.IsDefined(list[i]))
        {
          // The table only says that an equal item exists, not where it is. This linear scan uses
          // the same QC_CompareTo test, and since set and table received the same items, it finds
          // the index of the first equal entry.
          int index = -1;
          for (int s = 0; s < set.Count; s++)
          {
            if (set[s].QC_CompareTo(list[i]) == 0)
            {
              index = s;
              break;
            }
          }
          map.Add(new GH_Integer(index));
          continue;
        }

        table.AddItem(list[i]);
        set.Add(list[i]);
        map.Add(new GH_Integer(set.Count - 1));
      }

      DA.SetDataList(0, set);
      DA.SetDataList(1, map);
    }
  }
}
