/*
 * Copies the input tree into the output and then removes every branch whose item count falls
 * outside the range N0 to N1. N0 and N1 are each read once as a single integer, and an N1 of zero
 * or less removes the upper bound. All the work happens in the first iteration against the
 * parameters' volatile data, and the output is cleared and rebuilt on each solution.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Components
{
  public class GH_PruneTreeComponent : GH_Component
  {
    public GH_PruneTreeComponent()
      : base("Prune Tree", "Prune", "Remove small branches from a Data Tree.", "Sets", "Tree")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Data tree to prune", GH_ParamAccess.tree);
      pManager.AddIntegerParameter("Minimum", "N0", "Remove branches with less than N0 items.", GH_ParamAccess.item, 0);
      pManager.AddIntegerParameter("Maximum", "N1", "Remove branches with more than N1 items (use zero to ignore upper limit).", GH_ParamAccess.item, 0);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Tree", "T", "Pruned tree", GH_ParamAccess.tree);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      DA.DisableGapLogic();
      if (DA.Iteration > 0) { return; }

      // More than one value for a limit only raises an error message, and solving continues with
      // the value that GetData returns.
      if (Params.Input[1].VolatileDataCount > 1)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component only accepts a single value for [N0].");
      if (Params.Input[2].VolatileDataCount > 1)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component only accepts a single value for [N1].");

      int L = 0;
      int H = 0;

      if (!DA.GetData(1, ref L)) { return; }
      if (!DA.GetData(2, ref H)) { return; }
      // A zero or negative N1 becomes int.MaxValue, so the c > H test never fires. With the
      // defaults L=0 and H=0 (which becomes MaxValue), no branch has fewer than 0 items or more
      // than MaxValue items, so nothing is removed.
      if (H <= 0) { H = int.MaxValue; }

      var data = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var prune = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
      prune.Clear();
      // The output is rebuilt from the input and then edited in place, so the removals below act
      // only on the output's volatile data.
      prune.MergeStructure(data);

      // Walks the paths from last to first so that RemovePath doesn't shift the indices of
      // branches not yet visited.
      for (int i = prune.PathCount - 1; i >= 0; i += -1)
      {
        int c = prune.Branches[i].Count;
        GH_Path p = prune.Paths[i];

        // Example with L=2 and H=4: branches of 1 and 5 items are removed, and branches of 2 to 4
        // items stay, so both bounds are inclusive for keeping a branch.
        if (c < L)
        {
          prune.RemovePath(p);
        }
        else if (c > H)
        {
          prune.RemovePath(p);
        }
      }
    }

    #region Component Infrastructure
    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.dropdown;
    protected override Bitmap Icon => Resources.Res_ObjectIcons.Obj_PruneTree_24x24;
    public override Guid ComponentGuid => new Guid("{FE769F85-8900-45dd-BA11-EC9CD6C778C6}");
    #endregion

    #region Component Description
    protected override string HelpDescription
    {
      get
      {
        // HTML help text kept as a verbatim string, with <BR> tags for line breaks.
        var html = @"Removes all branches from a Tree that carry a special number of Data items. You can supply both a lower and an upper limit for branch pruning. <BR><BR>
By default, both limits are set to zero, which indicates that only empty branches will be pruned. If you raise the upper limit to 3, then all branches which contain 3 items or less will be pruned. <BR><BR>
Similary, if (lower=5 & upper=9) then all branches that contain between (and including) 5 and 9 items will be removed. <BR><BR>
If the upper limit is set to a negative value, it will not be taken into account. Hence, a limit setting of (lower=6 & upper=-1) will remove all branches which contain more than 5 items.";

        return html;
      }
    }
    #endregion
  }
}
