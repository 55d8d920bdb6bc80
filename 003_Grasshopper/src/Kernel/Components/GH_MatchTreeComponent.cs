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
  /// GH_MatchTree component class; combines one tree with the shape of another.
  /// </summary>
  public class GH_MatchTreeComponent : GH_Component {
    /// <summary>
    /// Constructs a new instance.
    /// </summary>
    public GH_MatchTreeComponent()
      : base("Match Tree", "Match", "Match one data tree with another.", "Sets", "Tree") {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
      pManager.AddGenericParameter("Tree", "T", "Data tree to modify", GH_ParamAccess.tree);
      pManager.AddGenericParameter("Guide", "G", "Data tree to match", GH_ParamAccess.tree);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
      pManager.AddGenericParameter("Tree", "T", "Matched data tree containing the data of T but the layout of G", GH_ParamAccess.tree);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA) {
      // Gap logic is off because the output is built by appending branches directly.
      DA.DisableGapLogic();

      var input = (GH_Structure<IGH_Goo>)Params.Input[0].VolatileData;
      var guide = (GH_Structure<IGH_Goo>)Params.Input[1].VolatileData;
      var output = (GH_Structure<IGH_Goo>)Params.Output[0].VolatileData;
      output.Clear();

      // Branches are paired by index, so both trees need the same number of paths. Item counts per
      // branch are not compared.
      if (input.PathCount != guide.PathCount) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input trees must have equal number of paths");
        return;
      }

      for (int i = 0; i < input.PathCount; i++) {
        // Branch i of the data tree takes the path of guide branch i; for example data branch 0
        // [a,b] and guide path {3;1} give {3;1} [a,b]. Branch order, not path values, decides the
        // pairing.
        output.AppendRange(input.Branches[i], guide.Path(i));
      }
    }

    /// <summary>
    /// Gets the exposure of this component in the ribbon.
    /// Ribbon exposure controls where and if a component shows up in the ribbon interface.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.dropdown;

    /// <summary>
    /// Gets the 24x24 pixel icon for the ribbon.
    /// </summary>
    protected override System.Drawing.Bitmap Icon => Grasshopper.Resources.Res_ObjectIcons.Obj_MatchTree_24x24;

    /// <summary>
    /// Each component must have a unique Guid to identify it. It is vital this Guid doesn't change otherwise old ghx files
    /// that use the old ID will partially fail during loading.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{46372D0D-82DC-4ACB-ADC3-25D1FDE04C4E}");
  }
}
