/*
 * Outputs the items of list A that have no equal item in list B. All non-null items of B are
 * loaded into an IGH_QuickCastTable first, then A is walked in order and each item absent from the
 * table is copied out. If either input cannot be read, the component returns without setting
 * output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.SetComponents
{
  public class Component_SetDifference : GH_Component
  {
    public Component_SetDifference()
      : base("Set Difference", "Difference",
          "Create the difference of two sets (the collection of objects present in A but not in B).",
          "Sets", "Sets")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{E3B1A10C-4D49-4140-B8E6-0B5732A26C31}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.SetDifference_24x24; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Set A", "A", "Set to subtract from.", GH_ParamAccess.list);
      pManager.AddGenericParameter("Set B", "B", "Substraction set.", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Union", "U", "The Set Difference of A minus B", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_QuickCast> listA = new List<IGH_QuickCast>();
      if (!DA.GetDataList(0, listA)) { return; }
      List<IGH_QuickCast> listB = new List<IGH_QuickCast>();
      if (!DA.GetDataList(1, listB)) { return; }

      IGH_QuickCastTable table = new IGH_QuickCastTable();
      List<IGH_QuickCast> set = new List<IGH_QuickCast>(Math.Min(listA.Count, listB.Count));

      // B must be fully loaded before A is tested, because membership is checked only against the
      // table.
      for (int i = 0; i < listB.Count; i++)
      {
        if (listB[i] == null) { continue; }
        if (table.IsDefined(listB[i])) { continue; }

        table.AddItem(listB[i]);
      }

      // A's items are never added to the table, so an item repeated in A and absent from B is
      // output once per occurrence: A = {1, 1, 2} and B = {2} give {1, 1}.
      for (int i = 0; i < listA.Count; i++)
      {
        if (listA[i] == null) { continue; }
        if (table.IsDefined(listA[i])) { continue; }

        set.Add(listA[i]);
      }

      DA.SetDataList(0, set);
    }
  }
}
