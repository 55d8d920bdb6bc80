/*
 * Declares a hidden Grasshopper component that reads two curves and a continuity integer (default
 * 1) and has one curve output. SolveInstance stops if any input is missing, then forces continuity
 * into 0..2.
 */
using System;
using Grasshopper.Kernel;

namespace CurveComponents
{
  public class Component_MatchCurve : GH_Component
  {
    public Component_MatchCurve() : base("Match Curve", "MatchCrv", "Match two curves.", "Curve", "Spline") { }

    public override GH_Exposure Exposure
    {
      // Hidden exposure keeps the component off the toolbar panels.
      get { return Grasshopper.Kernel.GH_Exposure.hidden; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{282BF4EB-668A-4A2C-81AF-2432AC863DDD}"); }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return null; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve A", "A", "Curve to adjust.", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve B", "B", "Curve to match", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Continuity", "C", "Continuity of match (0=position, 1=tangency, 2=curvature)", GH_ParamAccess.item, 1);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Match", "M", "Matched curve", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Rhino.Geometry.Curve curveA = null;
      Rhino.Geometry.Curve curveB = null;
      int continuity = -1;

      if (!DA.GetData(0, ref curveA)) return;
      if (!DA.GetData(1, ref curveB)) return;
      if (!DA.GetData(2, ref continuity)) return;

      // Out-of-range values raise an error message and are clamped, so -3 becomes 0 and 5 becomes
      // 2.
      if (continuity < 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Continuity must be either 0, 1 or 2"); continuity = 0; }
      else if (continuity > 2) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Continuity must be either 0, 1 or 2"); continuity = 2; }
    }
  }
}
