/*
 * Hidden legacy component that strips the leading path indices shared by every branch of a tree,
 * keeping each branch's data and order. SolveInstance copies each path's indices into editable
 * lists. While all branches agree on their first index and none is down to one index, it removes
 * that first index from every list. It then appends each input branch under its shortened path. A
 * tree with a single branch is instead flattened onto path {0}.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Documentation;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;


namespace Grasshopper.Kernel.Components {
  /// <summary>
  /// The GH_SimplifyTree component class - This version is obsolete
  /// and is here for backwards compatibility only.
  /// </summary>
  public class GH_SimplifyTreeComponent_OBSOLETE : GH_Component {
    public GH_SimplifyTreeComponent_OBSOLETE()
      : base("Simplify Tree", "Simplify", "Simplify a tree by removing the overlap shared amongst all branches.", "Sets", "Tree") {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddGenericParameter("Tree", "T", "Tree to simplify.", GH_ParamAccess.tree);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      pManager.AddGenericParameter("Tree", "T", "Simplified tree.", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA) {
      DA.DisableGapLogic();
      // The tree input is read whole from VolatileData, so the first iteration already produces
      // the complete output and later iterations are skipped.
      if (DA.Iteration > 0)
        return;

      var input = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
      output.Clear();

      // An empty tree leaves the output cleared and empty.
      if (input.IsEmpty)
        return;
      // With only one branch there is nothing to compare against, so its data is moved to {0}; for
      // example, {2;5} becomes {0}.
      if (input.PathCount == 1) {
        output.MergeStructure(input);
        output.Flatten(new GH_Path(0));
        return;
      }

      // paths[i] lines up with input.Branches[i] because both follow the same path order, which
      // the final loop relies on.
      var paths = new List<List<Int32>>();
      for (Int32 i = 0; i <= (input.PathCount - 1); i++) {
        var lbr = new List<Int32>();
        lbr.AddRange(input.Path(i).Indices);
        paths.Add(lbr);
      }

      // Example: {0;1;0} and {0;2;1} agree on 0 and are trimmed to {1;0} and {2;1}; on the next
      // pass 1 and 2 differ, so the loop stops.
      while (true) {
        Int32 match = -1;
        bool done = false;
        foreach (var lbr in paths) {
          // Stopping once any path has a single index keeps every path non-empty, so RemoveAt(0)
          // never runs on an empty list.
          if (lbr.Count == 1) {
            done = true;
            break;
          }
          if (match < 0)
            match = lbr[0];
          else if (match != lbr[0]) {
            done = true;
            break;
          }
        }
        if (done)
          break;

        foreach (var lbr in paths) {
          lbr.RemoveAt(0);
        }
      }

      // Removing the same prefix from every path keeps distinct paths distinct, so branches are
      // not merged here.
      for (Int32 i = 0; i <= (input.PathCount - 1); i++)
        output.AppendRange(input.Branches[i], new GH_Path(paths[i].ToArray()));
    }

    public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.hidden;

    protected override System.Drawing.Bitmap Icon => Grasshopper.Resources.Res_ObjectIcons.Obj_SimplifyTree_24x24;

    public override Guid ComponentGuid => new Guid("{06B3086C-1E9D-41c2-BCFC-BB843156196E}");

    protected override string HelpDescription {
      get {
        return "Simplify a tree by removing the overlap shared amongst all branches. Imagine a tree with six branches: <BR><BR>" + System.Environment.NewLine +
               "A = {0;1;0}<BR>" + System.Environment.NewLine +
               "B = {0;1;1}<BR>" + System.Environment.NewLine +
               "C = {0;1;2}<BR>" + System.Environment.NewLine +
               "D = {0;2;0}<BR>" + System.Environment.NewLine +
               "E = {0;2;1}<BR>" + System.Environment.NewLine +
               "F = {0;3;0}<BR><BR>" + System.Environment.NewLine +
               "As you can see all these branches share the same first index (0). Thus if you were to Simplify this tree, you'd end up with: <BR><BR>" + System.Environment.NewLine +
               "A = {1;0}<BR>" + System.Environment.NewLine +
               "B = {1;1}<BR>" + System.Environment.NewLine +
               "C = {1;2}<BR>" + System.Environment.NewLine +
               "D = {2;0}<BR>" + System.Environment.NewLine +
               "E = {2;1}<BR>" + System.Environment.NewLine +
               "F = {3;0}<BR><BR>" + System.Environment.NewLine +
               "Overlap is only valid if it is continuous from the first index in the path. " +
               "For example, if all the branches also happened to have the same final index, it would not count as an overlap since they differ before that final index.";
      }
    }
  }
}
