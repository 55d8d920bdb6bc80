using System;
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
  /// GH_SimplifyTree component class.
  /// </summary>
  public class GH_SimplifyTreeComponent : GH_Component {
    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public GH_SimplifyTreeComponent()
      : base("Simplify Tree", "Simplify", "Simplify a data tree by removing the overlap shared amongst all branches.", "Sets", "Tree") {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      // Declared with tree access, so the whole tree arrives at once instead of branch by branch.
      pManager.AddGenericParameter("Tree", "T", "Data tree to simplify.", GH_ParamAccess.tree);
      // Defaults to false, which gives CollapseAllOverlaps; true restricts collapsing to leading
      // indices only.
      pManager.AddBooleanParameter("Front", "F", "Limit path collapse to indices at the start of the path only.", GH_ParamAccess.item, false);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      pManager.AddGenericParameter("Tree", "T", "Simplified data tree.", GH_ParamAccess.tree);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA) {
      // Gap logic is off because the simplified tree is set as a whole with SetDataTree.
      DA.DisableGapLogic();
      // The tree input is read whole, so any later iteration, caused by several Front values,
      // would only repeat the same result.
      if (DA.Iteration > 0)
        return;

      var tree = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      // Simplify changes the structure it is called on, and the shallow duplicate keeps the
      // upstream parameter's data from being reshaped.
      tree = tree.ShallowDuplicate();

      bool frontOnly = false;
      // If Front cannot be read, nothing is output for this solution.
      if (!DA.GetData(1, ref frontOnly))
        return;

      GH_SimplificationMode mode = GH_SimplificationMode.CollapseAllOverlaps;
      if (frontOnly)
        mode = GH_SimplificationMode.CollapseLeadingOverlaps;

      tree.Simplify(mode);
      DA.SetDataTree(0, tree);
    }

    /// <summary>
    /// Gets the exposure of this component in the ribbon.
    /// Ribbon exposure controls where and if a component shows up in the ribbon interface.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.dropdown;


    /// <summary>
    /// Gets the 24x24 pixel icon for the ribbon.
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Grasshopper.Resources.Res_ObjectIcons.Obj_SimplifyTree_24x24;


    /// <summary>
    /// Each component must have a unique Guid to identify it. It is vital this Guid doesn't change otherwise old ghx files
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{1303DA7B-E339-4e65-A051-82C4DCE8224D}");


    /// <summary>
    /// These overrides only forward to the base class.
    /// </summary>
    public override void AddedToDocument(GH_Document document) {
      base.AddedToDocument(document);
    }
    public override void RemovedFromDocument(GH_Document document) {
      base.RemovedFromDocument(document);
    }
    public override void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument) {
      base.MovedBetweenDocuments(oldDocument, newDocument);
    }


    /// <summary>
    /// Gets the help description for this component.
    /// </summary>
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
               "F = {3;0}<BR><BR>";
      }
    }
  }

  /// <summary>
  /// Replaces the hidden GH_SimplifyTreeComponent_OBSOLETE with GH_SimplifyTreeComponent when an
  /// old file is opened.
  /// </summary>
  public class GH_SimplifyComponentUpgrader : IGH_UpgradeObject {
    public Guid UpgradeFrom => new Guid("{06B3086C-1E9D-41c2-BCFC-BB843156196E}");

    public Guid UpgradeTo => new Guid("{1303DA7B-E339-4e65-A051-82C4DCE8224D}");

    /// <summary>
    /// Timestamp that identifies this upgrade step; keep it unchanged once files depend on it.
    /// </summary>
    public DateTime Version => new DateTime(2011, 12, 5, 20, 55, 0);

    public IGH_DocumentObject Upgrade(IGH_DocumentObject target, GH_Document document) {
      // Only components can be swapped; any other object returns null and is not upgraded.
      var obj = target as IGH_Component;
      if (obj == null)
        return null;

      // SwapComponents builds the new component in place of the old one; on failure null is
      // returned and the upgrade is abandoned.
      var comp = GH_UpgradeUtil.SwapComponents(obj, UpgradeTo);
      if (comp == null)
        return null;

      // The Simplify Tree component offer an additional option:
      var front = new Param_Boolean();
      // Name, nickname and description match the Front input registered by
      // GH_SimplifyTreeComponent, so upgraded and new components present the same input.
      front.Name = "Front";
      front.NickName = "F";
      front.Description = "Limit path collapse to indices at the start of the path only.";
      // Set to true rather than the new component's default of false. Old files then keep
      // leading-only collapsing, the behaviour the obsolete component documented.
      front.SetPersistentData(new object[] { true });
      // Added after the swap because the swapped component carries only the inputs the old
      // component had.
      comp.Params.RegisterInputParam(front);

      return comp;
    }
  }
}
