using System;
using System.Linq;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;

namespace Grasshopper.Kernel.Components {
  /// <summary>
  /// GH_TrimTree component class.
  /// </summary>
  public class GH_TrimTreeComponent : GH_Component {
    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public GH_TrimTreeComponent()
      : base("Trim Tree", "Trim", "Reduce the complexity of a tree by merging the outermost branches.", "Sets", "Tree") {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddGenericParameter("Tree", "T", "Data tree to flatten", GH_ParamAccess.tree);
      // Depth defaults to 1, which merges the last level of every path.
      pManager.AddIntegerParameter("Depth", "D", "Number of outermost branches to merge", GH_ParamAccess.item, 1);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      pManager.AddGenericParameter("Tree", "T", "Trimmed data tree", GH_ParamAccess.tree);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA) {
      // Depth has item access, so several Depth values would cause repeated iterations; only the
      // first value is used.
      if (DA.Iteration > 0) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "This component only accepts a snigle number for Depth");
        return;
      }

      int depth = 0;
      if (!DA.GetData(1, ref depth)) {
        return;
      }
      // Zero passes this check and copies every branch of length one or more unchanged.
      if (depth < 0) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Depth has to be a positive integer");
        return;
      }


      // Gap logic is off because the output's VolatileData is filled directly.
      DA.DisableGapLogic();
      var input = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;

      output.Clear();

      int toosmall = 0;
      for (Int32 i = 0; i <= (input.PathCount - 1); i++) {
        var path = input.Path(i);
        var branch = input.Branches[i];

        // A path no longer than depth would have nothing left after trimming, so its branch is
        // left out and counted instead.
        if (path.Length <= depth) {
          toosmall++;
          continue;
        }

        // Each CullElement drops the last index; for example {0;1;2} with depth 2 becomes {0}.
        for (int d = 1; d <= depth; d++) {
          path = path.CullElement();
        }

        // Several branches can trim to the same path; AppendRange then adds them all to that one
        // branch, which is the merge.
        output.AppendRange(branch, path);
      }

      // A single warning covers all the skipped branches, worded for one or many.
      if (toosmall == 1) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The collapse depth is too large for one branch, it has been omitted");
      } else if (toosmall > 1) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The collapse depth is too large for " + toosmall + " branches, they were omitted");
      }
    }

    /// <summary>
    /// Gets the exposure of this component in the ribbon.
    /// Ribbon exposure controls where and if a component shows up in the ribbon interface.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;


    /// <summary>
    /// Gets the 24x24 pixel icon for the ribbon.
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Grasshopper.Resources.Res_ObjectIcons.Obj_TrimTree_24x24;


    /// <summary>
    /// Each component must have a unique Guid to identify it. It is vital this Guid doesn't change otherwise old ghx files
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{1177D6EE-3993-4226-9558-52B7FD63E1E3}");
  }
}
