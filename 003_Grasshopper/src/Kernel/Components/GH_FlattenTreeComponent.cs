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
  /// GH_FlattenTree component class.
  /// </summary>
  public class GH_FlattenTreeComponent : GH_Component {
    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public GH_FlattenTreeComponent()
      : base("Flatten Tree", "Flatten", "Flatten a data tree by removing all branching information.", "Sets", "Tree") {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      // Tree access hands over the whole tree, which Flatten needs in order to collect every
      // branch.
      pManager.AddGenericParameter("Tree", "T", "Data tree to flatten", GH_ParamAccess.tree);
      // The persistent default {0} is set on the next line, so the input has a value without being
      // wired.
      pManager.AddPathParameter("Path", "P", "Path of flattened tree", GH_ParamAccess.item);
      ((Param_StructurePath)pManager[1]).SetPersistentData(new GH_StructurePath(new GH_Path(0)));
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      pManager.AddGenericParameter("Tree", "T", "Flattened data tree", GH_ParamAccess.tree);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA) {
      // A missing or invalid path stops the solve and leaves the output as it is.
      GH_StructurePath path = null;
      if (!DA.GetData(1, ref path)) {
        return;
      }
      if (!path.IsValid)
        return;

      // Gap logic is off because the output's VolatileData is filled directly instead of through
      // DA.
      DA.DisableGapLogic();
      var input = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;

      // Clear, then merge a copy of the input, then flatten, in that order. Flattening the input
      // itself would reshape the upstream data, and skipping the clear would mix in the previous
      // result.
      output.Clear();
      output.MergeStructure(input);
      // All items go into one branch at the given path; for example branches {0;0} [a,b] and {0;1}
      // [c] with path {1} give {1} [a,b,c].
      output.Flatten(path.Value);
    }

    /// <summary>
    /// Gets the exposure of this component in the ribbon.
    /// Ribbon exposure controls where and if a component shows up in the ribbon interface.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;


    /// <summary>
    /// Gets the 24x24 pixel icon for the ribbon.
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Grasshopper.Resources.Res_ObjectIcons.Obj_FlattenStructure_24x24;


    /// <summary>
    /// Each component must have a unique Guid to identify it. It is vital this Guid doesn't change otherwise old ghx files
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{F80CFE18-9510-4b89-8301-8E58FAF423BB}");
  }

  /// <summary>
  /// Replaces the hidden GH_FlattenTreeComponent_OBSOLETE with GH_FlattenTreeComponent when an old
  /// file is opened.
  /// </summary>
  public class GH_FlattenComponentUpgrader : IGH_UpgradeObject {
    public Guid UpgradeFrom => new Guid("{A13FCD5D-81AF-4337-A32E-28DD7E23AE4C}");

    public Guid UpgradeTo => new Guid("{F80CFE18-9510-4b89-8301-8E58FAF423BB}");

    /// <summary>
    /// Timestamp that identifies this upgrade step; keep it unchanged once files depend on it.
    /// </summary>
    public DateTime Version => new DateTime(2011, 12, 5, 20, 58, 0);

    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document) {
      var obj = target as IGH_Component;
      if (obj == null)
        return null;

      // A null result from the swap abandons the upgrade.
      var comp = GH_UpgradeUtil.SwapComponents(obj, UpgradeTo);
      if (comp == null)
        return null;

      // The old component had no Path input, so one is added with the same name and the {0}
      // default as a new component, keeping the output path of old files at {0}.
      var spath = new Param_StructurePath();
      spath.Name = "Path";
      spath.NickName = "P";
      spath.Description = "Path of flattened tree";
      spath.SetPersistentData(new GH_StructurePath(new GH_Path(0)));

      comp.Params.RegisterInputParam(spath);

      return comp;
    }
  }
}
