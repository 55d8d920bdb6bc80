using System;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters.Hints;
using Grasshopper.GUI;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Documentation;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;


namespace Grasshopper.Kernel.Components {
  /// <summary>
  /// The GH_FlattenTree component class - This version is obsolete
  /// and is here for backwards compatibility only.
  /// </summary>
  public class GH_FlattenTreeComponent_OBSOLETE : GH_Component {
    /// <summary>
    /// Hidden class kept only so older files with this GUID still load; GH_FlattenComponentUpgrader
    /// replaces it with GH_FlattenTreeComponent.
    /// </summary>
    public GH_FlattenTreeComponent_OBSOLETE()
      : base("Flatten Tree", "Flatten", "Removes all branching information from a data tree.", "Sets", "Tree") {
    }

    /// <summary>
    /// Gets the exposure of this component in the ribbon.
    /// Ribbon exposure controls where and if a component shows up in the ribbon interface.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddGenericParameter("Data", "D", "Data stream to flatten", GH_ParamAccess.tree);
      // Re-asserts tree access on the input just registered, so the whole tree arrives in a single
      // solve.
      pManager[0].Access = GH_ParamAccess.tree;
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      pManager.AddGenericParameter("Data", "D", "Squished data", GH_ParamAccess.tree);
    }

    /// <summary>
    /// Works directly on VolatileData for both input and output instead of going through DA's
    /// getters and setters.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA) {
      var input = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;

      DA.DisableGapLogic();
      // Clearing before the merge keeps items from the previous solution out of the output.
      output.Clear();
      output.MergeStructure(input);
      // A null path leaves the choice of target path to Flatten; the newer component always passes
      // an explicit path.
      output.Flatten(null);
    }

    protected override System.Drawing.Bitmap Icon => Grasshopper.Resources.Res_ObjectIcons.Obj_FlattenStructure_24x24;

    /// <summary>
    /// Must stay fixed; GH_FlattenComponentUpgrader.UpgradeFrom refers to this exact value.
    /// </summary>
    public override System.Guid ComponentGuid => new Guid("{A13FCD5D-81AF-4337-A32E-28DD7E23AE4C}");
  }
}
