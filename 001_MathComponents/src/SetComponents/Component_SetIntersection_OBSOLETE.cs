/*
 * Hidden two-input intersection that outputs the items of B that have an equal item in A. All
 * non-null items of A are loaded into an IGH_QuickCastTable, then B is walked in order and each
 * item found in the table is copied out. If either input cannot be read, nothing is output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.SetComponents
{
  public class Component_SetIntersection_OBSOLETE : GH_Component
  {
    public Component_SetIntersection_OBSOLETE()
      : base("Set Intersection", "Intersection",
          "Creates the intersection of two sets (the collection of unique objects present in both sets).",
          "Sets", "Sets")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{8A55F680-CF53-4634-A486-B828DE92B71D}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.SetIntersection_24x24; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Set A", "A", "First set for Intersection", GH_ParamAccess.list);
      pManager.AddGenericParameter("Set B", "B", "Second set for Intersection", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Union", "U", "The Set Union of A and B", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_QuickCast> listA = new List<IGH_QuickCast>();
      if (!DA.GetDataList(0, listA)) { return; }
      List<IGH_QuickCast> listB = new List<IGH_QuickCast>();
      if (!DA.GetDataList(1, listB)) { return; }

      IGH_QuickCastTable table = new IGH_QuickCastTable();
      List<IGH_QuickCast> set = new List<IGH_QuickCast>(Math.Min(listA.Count, listB.Count));

      for (int i = 0; i < listA.Count; i++)
      {
        if (listA[i] == null) { continue; }
        if (table.IsDefined(listA[i])) { continue; }

        table.AddItem(listA[i]);
      }

      // B's items are not added to the table, so an item repeated in B and present in A is output
      // once per occurrence, and the output holds B's instances: A = {1, 2} and B = {2, 2, 3} give
      // {2, 2}.
      for (int i = 0; i < listB.Count; i++)
      {
        if (listB[i] == null) { continue; }
        if (!table.IsDefined(listB[i])) { continue; }

        set.Add(listB[i]);
      }

      DA.SetDataList(0, set);
    }
  }
}
