/*
 * Hidden two-input union that outputs each distinct non-null item of A and then of B, in
 * first-seen order. One IGH_QuickCastTable is shared by both passes, so an item of B is dropped if
 * it equals any item of A or an earlier item of B. If either input cannot be read, nothing is
 * output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.SetComponents
{
  public class Component_SetUnion_OBSOLETE : GH_Component
  {
    public Component_SetUnion_OBSOLETE()
      : base("Set Union", "SUnion",
          "Creates the union of two sets (the collection of unique objects present in either set).",
          "Sets", "Sets")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{AB34845D-4AB9-4ff4-8870-EEDD0C5594CB}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.SetUnion_24x24; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Set A", "A", "First set for Union.", GH_ParamAccess.list);
      pManager.AddGenericParameter("Set B", "B", "Second set for Union.", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Union", "U", "The Set Union of A and B.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_QuickCast> listA = new List<IGH_QuickCast>();
      List<IGH_QuickCast> listB = new List<IGH_QuickCast>();
      if (!DA.GetDataList(0, listA)) { return; }
      if (!DA.GetDataList(1, listB)) { return; }

      IGH_QuickCastTable table = new IGH_QuickCastTable();
      // This capacity covers the case where no item is a duplicate.
      List<IGH_QuickCast> set = new List<IGH_QuickCast>(listA.Count + listB.Count);

      for (int i = 0; i < listA.Count; i++)
      {
        if (listA[i] == null) { continue; }
        if (table.IsDefined(listA[i])) { continue; }

        table.AddItem(listA[i]);
        set.Add(listA[i]);
      }

      for (int i = 0; i < listB.Count; i++)
      {
        if (listB[i] == null) { continue; }
        if (table.IsDefined(listB[i])) { continue; }

        // Adding B's items to the table as well keeps repeats within B out: A = {1, 2} and B = {2,
        // 3, 3} give {1, 2, 3}.
        table.AddItem(listB[i]);
        set.Add(listB[i]);
      }

      DA.SetDataList(0, set);
    }
  }
}
