using System;
using System.Collections.Generic;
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
  /// GH_UnflattenTree component class.
  /// </summary>
  public class GH_UnflattenTreeComponent : GH_Component {
    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public GH_UnflattenTreeComponent()
      : base("Unflatten Tree", "Unflatten", "Unflatten a data tree by moving items back into branches.", "Sets", "Tree") {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      // Both inputs use tree access so every branch of each tree is available in one solve.
      pManager.AddGenericParameter("Tree", "T", "Data tree to unflatten", GH_ParamAccess.tree);
      pManager.AddGenericParameter("Guide", "G", "Guide data tree that defines the path layout", GH_ParamAccess.tree);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      pManager.AddGenericParameter("Tree", "T", "Unflattened data tree", GH_ParamAccess.tree);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA) {
      // Gap logic is off because the output branches are appended by hand.
      DA.DisableGapLogic();

      var input = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var guide = (GH_Structure<IGH_Goo>)Params.Input[1].VolatileData;
      var output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
      output.Clear();

      // An empty data tree or an empty guide produces an empty output without any message.
      if (input.PathCount == 0)
        return;
      if (guide.PathCount == 0)
        return;

      // Items are taken in branch order as one flat list, then handed out front to back in guide
      // branch order.
      var goos = new List<IGH_Goo>(input.AllData(false));
      for (Int32 i = 0; i <= (guide.PathCount - 1); i++) {
        var path = guide.Path(i);
        var branch = guide.Branch(i);
        // Only the guide's item count per branch is used, not its values; for example guide
        // branches of 2 and 3 items take items 0–1 and then 2–4.
        Int32 num = branch.Count;

        // Running short stops the whole loop with an error, though branches already filled stay in
        // the output.
        if (goos.Count < num) {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Flattened tree has fewer items than guide tree.");
          return;
        }

        var new_data = goos.GetRange(0, num);
        // Removing the used items keeps index 0 at the next unassigned item.
        goos.RemoveRange(0, num);

        output.AppendRange(new_data, path);
      }

      // Leftover items are reported but not placed anywhere in the output.
      if (goos.Count > 0)
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Flattened tree has more items than guide tree.");
    }

    /// <summary>
    /// Gets the exposure of this component in the ribbon.
    /// Ribbon exposure controls where and if a component shows up in the ribbon interface.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.primary;


    /// <summary>
    /// Gets the 24x24 pixel icon for the ribbon.
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Grasshopper.Resources.Res_ObjectIcons.Obj_UnflattenTree_24x24;


    /// <summary>
    /// Each component must have a unique Guid to identify it. It is vital this Guid doesn't change otherwise old ghx files
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{B8E2AA8F-8830-4EE1-BB59-613EA279C281}");
  }
}
