/*
 * Splits a curve wherever it meets one Brep and outputs both the pieces and the hit points. It
 * calls the Component_ShatterCurve helpers in order: intersect, move a closed curve's seam to the
 * first hit, project the hits to parameters, then shatter. With no hits, the curve output holds
 * one copy of the whole curve.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
  public class Component_SplitCurveBRep : GH_Component
  {
    public Component_SplitCurveBRep() : base("Split with Brep", "Split", "Split a curve with a Brep.", "Intersect", "Region") { }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to split", GH_ParamAccess.item);
      pManager.AddBrepParameter("Brep", "B", "Brep to split with", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Split curves", GH_ParamAccess.list);
      pManager.AddPointParameter("Points", "P", "Split points", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      Brep brp = null;

      if (!DA.GetData(0, ref crv)) { return; }
      if (!DA.GetData(1, ref brp)) { return; }

      List<Point3d> pts = Component_ShatterCurve.IntersectCurveBrep(crv, brp);
      if (pts == null) { pts = new List<Point3d>(); }

      // The points output receives the raw intersection points, taken before the seam is moved.
      DA.SetDataList(1, pts);

      // This must come before ProjectPoints, because moving the seam reparameterizes the curve and
      // parameters taken earlier would no longer match it.
      crv = Component_ShatterCurve.AdjustIntersectionSeam(crv, pts);

      List<double> ts = Component_ShatterCurve.ProjectPoints(crv, pts);
      if (ts == null) { ts = new List<double>(); }

      List<Curve> splits = Component_ShatterCurve.ShatterCurve(crv, ts);
      if (splits == null) { splits = new List<Curve>(); }

      DA.SetDataList(0, splits);
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{4BDC2EB0-24ED-4c90-A27B-A32DB069EAEF}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.SplitCurveBRep_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary | GH_Exposure.obscure;
      }
    }
  }
}
