/*
 * Builds a RhinoCommon LoftOptions from five separate inputs and outputs it through a
 * Param_LoftOptions, the same parameter type the Loft component takes as its Options input. Every
 * input has a default, so a bare component still produces options. Rebuild count and refit
 * tolerance share one setting, LoftFit, and a positive rebuild count takes precedence. The integer
 * loft type is mapped to LoftType by a switch whose cases match the named values registered on the
 * Type input.
 */
using System;
using System.Linq;

using Rhino.Geometry;
using Grasshopper.Kernel;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_LoftOptions : GH_Component
  {
    /// <summary>
    /// Default constructor
    /// </summary>
    public Component_LoftOptions() : base("Loft Options", "Loft Opt", "Create loft options from atomic inputs", "Surface", "Freeform")
    {}

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddBooleanParameter("Closed", "Cls", "Closed loft", GH_ParamAccess.item, false);
      pManager.AddBooleanParameter("Adjust", "Adj", "Adjust seams", GH_ParamAccess.item, false);
      pManager.AddIntegerParameter("Rebuild", "Rbd", "Rebuild count (zero = no rebuild)", GH_ParamAccess.item, 0);
      pManager.AddNumberParameter("Refit", "Rft", "Refit tolerance (zero = no refit)", GH_ParamAccess.item, 0.0);
      pManager.AddIntegerParameter("Type", "T", "Loft type (0=Normal, 1=Loose, 2=Tight, 3=Straight, 4=Developable, 5=Uniform)", GH_ParamAccess.item, (int)LoftType.Normal);
      // Input index 4 is the Type parameter added on the line above, so this index must follow the
      // registration order. The named values let users pick a type by name instead of typing the
      // integer.
      var param = Params.Input[4] as Grasshopper.Kernel.Parameters.Param_Integer;
      if (param != null)
      {
        param.AddNamedValue("Normal", (int)LoftType.Normal);
        param.AddNamedValue("Loose", (int)LoftType.Loose);
        param.AddNamedValue("Tight", (int)LoftType.Tight);
        param.AddNamedValue("Straight", (int)LoftType.Straight);
        param.AddNamedValue("Developable", (int)LoftType.Developable);
        param.AddNamedValue("Uniform", (int)LoftType.Uniform);
      }
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      var opt = new Param_LoftOptions();
      pManager.AddParameter(opt, "Options", "O", "Loft options", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //load input params
      bool closed = false;
      bool adj = false;
      int refitRebuildCount = 0;
      double refitRebuildTol = 0;
      int loftType = 0;

      // Any input that yields no data stops the solve before options are built.
      if (!DA.GetData(0, ref closed)) return;
      if (!DA.GetData(1, ref adj)) return;
      if (!DA.GetData(2, ref refitRebuildCount)) return;
      if (!DA.GetData(3, ref refitRebuildTol)) return;
      if (!DA.GetData(4, ref loftType)) return;

      //create loft options out of input params
      LoftOptions opt = new LoftOptions();
      opt.AdjustSeams = adj;
      opt.ClosedLoft = closed;
      // A positive rebuild count wins: count 10 with tolerance 0.01 gives Rebuild with 10, and the
      // tolerance is ignored. Count 0 with tolerance 0.01 gives Refit. If neither is positive, no
      // simplification is applied.
      if (refitRebuildCount > 0)
      {
        opt.LoftFit = LoftSimplify.Rebuild;
        opt.RebuildCount = refitRebuildCount;
      }
      else
      if (refitRebuildTol > 0)
      {
        opt.LoftFit = LoftSimplify.Refit;
        opt.RefitTolerance = refitRebuildTol;
      }
      else
      {
        opt.LoftFit = LoftSimplify.None;
      }
      // Cases 0 to 5 follow the numbering in the Type description. Another value, such as 7, logs
      // an error, but opt keeps whatever LoftType the new LoftOptions started with and is still
      // output below.
      switch (loftType)
      {
        case 0: opt.LoftType = LoftType.Normal; break;
        case 1: opt.LoftType = LoftType.Loose; break;
        case 2: opt.LoftType = LoftType.Tight; break;
        case 3: opt.LoftType = LoftType.Straight; break;
        case 4: opt.LoftType = LoftType.Developable; break;
        case 5: opt.LoftType = LoftType.Uniform; break;
        default: AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unknown Loft type provided"); break;
      }

      DA.SetData(0, opt);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.LoftSettings_24x24;
      }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{45F19D16-1C9F-4b0f-A9A6-45A77F3D206C}");
  }
}
