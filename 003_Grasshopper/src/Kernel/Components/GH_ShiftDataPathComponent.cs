/*
 * Shortens every path in a tree by removing indices from one end. A negative offset culls that
 * many elements from the end of each path, a positive offset culls them from the start, and zero
 * leaves paths unchanged. Branches whose shifted paths coincide merge into one branch. A branch
 * whose path is emptied is dropped with an error, and the result is a new tree set through DA.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel.Data;

using Rh = Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Geometry;

using Grasshopper;
using Grasshopper.Kernel.Attributes;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Shifts the paths in a tree.
  /// </summary>
  public class GH_ShiftDataPathComponent : GH_Component
  {
    public GH_ShiftDataPathComponent()
      : base("Shift Paths", "PShift", "Shift the indices in all data tree paths", "Sets", "Tree")
    { }

    protected override System.Drawing.Bitmap Icon { get { return Grasshopper.Resources.Res_ObjectIcons.Obj_ShiftDataPaths_24x24; } }
    public override Guid ComponentGuid { get { return new Guid("{2D61F4E0-47C5-41d6-A41D-6AFA96EE63AF}"); } }
    public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.dropdown; } }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Data to modify", GH_ParamAccess.tree);
      // The default offset of -1 removes the last index, so {0;2;5} becomes {0;2}.
      pManager.AddIntegerParameter("Offset", "O", "Offset to apply to each branch", GH_ParamAccess.item, -1);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Data", "D", "Shifted data", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Structure<IGH_Goo> tree = null;
      int offset = 0;

      if (!DA.GetDataTree(0, out tree)) { return; }
      if (!DA.GetData(1, ref offset)) { return; }

      GH_Structure<IGH_Goo> ztree = new GH_Structure<IGH_Goo>();
      for (int i = 0; i < tree.PathCount; i++)
      {
        GH_Path path = tree.Path(i);
        List<IGH_Goo> data = tree.Branches[i];

        if (offset != 0)
        {
          // Culls one index per pass, |offset| times. An offset of 2 turns {0;1;2;3} into {2;3}.
          for (int j = 1; j <= Math.Abs(offset); j++)
          {
            if (offset < 0)
            {
              path = path.CullElement();
            }
            else
            {
              path = path.CullFirstElement();
            }
          }

          // The check is per branch, and only when the offset is nonzero. An offset of -2 on {4;1}
          // empties the path, so that branch is skipped while the others continue.
          if (path.Length == 0)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Path " + tree.Path(i) + " was shifted out of existence");
            continue;
          }
        }

        // Branches whose shifted paths collide are merged. With an offset of -1, {0;0} and {0;1}
        // both become {0}, and both item lists land in it in order.
        ztree.AppendRange(data, path);
      }

      DA.SetDataTree(0, ztree);
    }
  }
}
