using System;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace CurveComponents
{
  /// <summary>
  /// Component_RebuildCurve
  /// </summary>
  public class Component_RebuildCurve : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the Component_RebuildCurve class.
    /// </summary>
    public Component_RebuildCurve()
      : base("Rebuild Curve", "ReB",
          "Rebuild a curve with a specific number of control-points.",
          "Curve", "Util")
    {
    }

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to rebuild", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Degree", "D", "Optional degree of curve (if omitted, input degree is used)", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Count", "N", "Number of control points", GH_ParamAccess.item, 10);
      pManager.AddBooleanParameter("Tangents", "T", "Preserve curve end tangents", GH_ParamAccess.item, false);
      pManager[1].Optional = true;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Rebuild curve", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve curve = null;
      if (!DA.GetData(0, ref curve)) return;

      // Defaults to the input degree, and is overwritten only if the optional Degree input has a
      // value.
      int degree = curve.Degree;
      DA.GetData(1, ref degree); // optional

      int count = 0;
      if (!DA.GetData(2, ref count)) return;

      bool tanPreserve = false;
      if (!DA.GetData(3, ref tanPreserve)) return;

      // Count and degree go to Rebuild without checks. An unusable combination can yield null, and
      // the output is then left empty.
      NurbsCurve rebuild = curve.Rebuild(count, degree, tanPreserve);
      DA.SetData(0, rebuild);
    }

    #region properties
    /// <summary>
    /// The hidden status options:
    /// Always visible: GH_Exposure.primary
    /// Visible unless hidden by cluster parents: GH_Exposure.secondary
    /// Hidden by default: GH_Exposure.tertiary
    /// Always hidden: GH_Exposure.hidden
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{9333C5B3-11F9-423c-BBB5-7E5156430219}"); }
    }

    /// <summary>
    /// Provides an Icon for the component.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.RebuildCurve_24x24;
      }
    }
    #endregion
  }
}
