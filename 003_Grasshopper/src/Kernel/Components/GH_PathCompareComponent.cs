using System;

using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;

using Rhino.Geometry;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Component to compare a tree branch path to a given mask.
  /// </summary>
  public class GH_PathCompareComponent : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GH_PathCompareComponent"/> class.
    /// </summary>
    public GH_PathCompareComponent()
      : base("Path Compare", "Compare", "Compare a path to a mask pattern", "Sets", "Tree")
    {
    }

    /// <summary>
    /// Registers all input parameters.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Item access means the solver runs once per path, so a tree of paths yields one boolean per
      // path in the matching branch.
      pManager.AddPathParameter("Path", "P", "Path to compare", GH_ParamAccess.item);
      // The default mask "*" applies when nothing is connected, so an unwired mask still parses to
      // a rule.
      pManager.AddTextParameter("Mask", "M", "Comparison mask", GH_ParamAccess.item, "*");
    }

    /// <summary>
    /// Registers all output parameters.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddBooleanParameter("Comparison", "C", "Comparison (True = Match, False = Mismatch)", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Path P = null;
      string M = null;

      if (!DA.GetData(0, ref P)) return;
      if (!DA.GetData(1, ref M)) return;

      string error = null;
      // A mask that fails to parse can still report an error; the error and the null rule are
      // checked separately below.
      GH_TreeRules rule = GH_TreeRules.FromString(M, ref error);

      if (error != null) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error);
      // A null rule leaves the output unset for this iteration rather than writing false.
      if(rule == null) return;

      // Only the path is tested here; this overload takes no item index.
      bool rc = rule.Apply(P);
      DA.SetData(0, rc);
    }

    /// <summary>
    /// Renders component exposure in 'advanced' tab.
    /// </summary>
    public override GH_Exposure Exposure { get { return GH_Exposure.septenary | GH_Exposure.dropdown; } }

    /// <summary>
    /// Gets an unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid { get { return new Guid("{1D8B0E2C-E772-4fa9-B7F7-B158251B34B8}"); } }

    /// <summary>
    /// Provides an Icon for every component that will be visible in the User Interface.
    /// Icons need to be 24x24 pixels.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_PathCompare_24x24; }
    }
  }
}
