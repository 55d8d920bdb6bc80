/*
 * Maps a data tree to a boolean tree of the same shape that marks which items are null. The whole
 * tree is handled in the first solve iteration. Each input branch yields a list of GH_Boolean
 * values, true for a null item and false otherwise, which is appended under the same path in the
 * output's volatile data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Components
{
  public class GH_IsNullDataComponent_OBSOLETE : GH_Component
  {
    public GH_IsNullDataComponent_OBSOLETE()
      : base("Null Check", "Null", "Test all items in a data tree for null.", "Sets", "Tree")
    { }
    public override GH_Exposure Exposure => GH_Exposure.hidden;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Data tree to test", GH_ParamAccess.tree);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Null", "N", "True if corresponding item is null", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The input uses tree access, so the first iteration already sees every branch and later
      // iterations return at once.
      if (DA.Iteration > 0) { return; }

      DA.DisableGapLogic();
      var data = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var nulls = (GH_Structure<GH_Boolean>)Params.Output[0].VolatileData;
      // The parameters' volatile data is read and written directly, and the output is cleared
      // first so results from a previous solution don't remain.
      nulls.Clear();

      for (int i = 0; i <= data.PathCount - 1; i++)
      {
        GH_Path p = data.Path(i);
        System.Collections.IList l = data.Branch(i);
        var res = new List<GH_Boolean>();
        for (int j = 0; j <= l.Count - 1; j++)
        {
          if (l[j] == null)
          {
            res.Add(new GH_Boolean(true));
          }
          else
          {
            res.Add(new GH_Boolean(false));
          }
        }
        // Example: branch {0;1} holding [a, null, b] appends [false, true, false] at path {0;1}.
        nulls.AppendRange(res, p);
      }
    }

    protected override Bitmap Icon => Resources.Res_ObjectIcons.Obj_IsNull_24x24;

    public override Guid ComponentGuid => new Guid("{E6859D1E-2B3D-4704-93EA-32714ACAE176}");
  }
}
