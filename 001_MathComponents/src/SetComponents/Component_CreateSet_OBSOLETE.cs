/*
 * Hidden variant of Create Set that outputs only the distinct, non-null items of its input list in
 * first-seen order, without an index map. Each item is checked against an IGH_QuickCastTable and,
 * when it is new, added to both the table and the output list.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;

namespace MathComponents.SetComponents
{
  public class Component_CreateSet_OBSOLETE : GH_Component
  {
    public Component_CreateSet_OBSOLETE()
      : base("Create Set", "CSet",
          "Creates the valid set from a list of items (a valid set only contains distinct elements).",
          "Sets", "Sets")
    {
    }

    public override GH_Exposure Exposure
    {
      // Hidden exposure keeps it off the toolbars, and it has its own ComponentGuid, separate from
      // the current Create Set component.
      get { return GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{2CB4BF85-A282-464c-B42C-8E735D2A0A74}"); }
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
      pManager.AddGenericParameter("Set", "S", "A set of all the distincts values in L.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_QuickCast> list = new List<IGH_QuickCast>();
      if (!DA.GetDataList(0, list)) { return; }

      IGH_QuickCastTable table = new IGH_QuickCastTable();
      List<IGH_QuickCast> set = new List<IGH_QuickCast>(list.Count);

      for (int i = 0; i < list.Count; i++)
      {
        if (list[i] == null) { continue; }

        // Only the first of several equal items is kept and later ones are dropped, so {1, 2, 1}
        // gives {1, 2}.
        if (table.IsDefined(list[i])) { continue; }

        table.AddItem(list[i]);
        set.Add(list[i]);
      }

      DA.SetDataList(0, set);
    }
  }
}
