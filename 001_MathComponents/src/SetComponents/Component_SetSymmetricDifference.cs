/*
 * Outputs the symmetric difference of two generic lists as A minus B followed by B minus A. The
 * same table variable is used twice: first it is loaded with B to filter A, then it is replaced by
 * a fresh table loaded with A to filter B. Both filtered runs are appended to one output list. If
 * either input cannot be read, nothing is output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace MathComponents.SetComponents
{
  public class Component_SetSymmetricDifference : GH_Component
  {
    public Component_SetSymmetricDifference()
      : base("Set Difference (S)", "ExDiff",
          "Create the symmetric difference of two sets (the collection of objects present in A or B but not both).",
          "Sets", "Sets")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{D2461702-3164-4894-8C10-ED1FC4B52965}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.SymmetricDifference_24x24; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Set A", "A", "First set for symmetric difference.", GH_ParamAccess.list);
      pManager.AddGenericParameter("Set B", "B", "Second set for symmetric difference.", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("ExDifference", "X", "The symmetric difference between A and B.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_QuickCast> listA = new List<IGH_QuickCast>();
      if (!DA.GetDataList(0, listA)) { return; }
      List<IGH_QuickCast> listB = new List<IGH_QuickCast>();
      if (!DA.GetDataList(1, listB)) { return; }

      IGH_QuickCastTable table = new IGH_QuickCastTable();
      List<IGH_QuickCast> set = new List<IGH_QuickCast>(Math.Min(listA.Count, listB.Count));

      for (int i = 0; i < listB.Count; i++)
      {
        if (listB[i] == null) { continue; }
        if (table.IsDefined(listB[i])) { continue; }

        table.AddItem(listB[i]);
      }

      for (int i = 0; i < listA.Count; i++)
      {
        if (listA[i] == null) { continue; }
        if (table.IsDefined(listA[i])) { continue; }

        set.Add(listA[i]);
      }

      // A fresh table is needed here, because reusing the one that holds B would drop every item
      // of B in the second pass.
      table = new IGH_QuickCastTable();

      for (int i = 0; i < listA.Count; i++)
      {
        if (listA[i] == null) { continue; }
        if (table.IsDefined(listA[i])) { continue; }

        table.AddItem(listA[i]);
      }

      // Example: A = {1, 2, 3} and B = {2, 4} give {1, 3} and then {4}, which is {1, 3, 4}.
      // Filtered items are not deduplicated, so A = {1, 1} and B = {5} give {1, 1, 5}.
      for (int i = 0; i < listB.Count; i++)
      {
        if (listB[i] == null) { continue; }
        if (table.IsDefined(listB[i])) { continue; }

        set.Add(listB[i]);
      }

      DA.SetDataList(0, set);
    }
  }
}
