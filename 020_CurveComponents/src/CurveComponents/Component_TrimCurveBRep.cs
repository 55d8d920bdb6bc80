/*
 * Splits a curve where it meets one Brep and sorts the pieces into inside and outside lists by the
 * parameter midpoint of each piece. A non-solid Brep only raises a warning, but IsSegmentInBrep
 * returns false for it, so every piece then goes to the outside list. Without hits, the whole
 * curve goes to one output and the other output is set to null.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
  public class Component_TrimCurveBRep : GH_Component
  {
    public Component_TrimCurveBRep() : base("Trim with Brep", "Trim", "Trim a curve with a Brep.", "Intersect", "Region") { }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to trim", GH_ParamAccess.item);
      pManager.AddBrepParameter("Brep", "B", "Brep to trim against", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Inside", "Ci", "Split curves inside the Brep", GH_ParamAccess.list);
      pManager.AddCurveParameter("Outside", "Co", "Split curves outside the Brep", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      Brep brp = null;

      if (!DA.GetData(0, ref crv)) { return; }
      if (!DA.GetData(1, ref brp)) { return; }

      if (!brp.IsSolid) { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curves should only be trimmed with a closed Brep."); }

      List<Point3d> pts = Component_ShatterCurve.IntersectCurveBrep(crv, brp);
      if (pts == null || pts.Count == 0)
      {
        // With no hits the curve lies wholly on one side, so a single midpoint test decides which
        // side. The input curve itself is output, not a copy.
        if (Component_ShatterCurve.IsSegmentInBrep(crv, brp)) { DA.SetDataList(0, new Curve[] { crv }); DA.SetDataList(1, null); }
        else { DA.SetDataList(0, null); DA.SetDataList(1, new Curve[] { crv }); }
        return;
      }

      // Seam move, projection and shatter follow the same order as in the split components.
      crv = Component_ShatterCurve.AdjustIntersectionSeam(crv, pts);

      List<double> ts = Component_ShatterCurve.ProjectPoints(crv, pts);
      if (ts == null) { ts = new List<double>(); }

      List<Curve> splits = Component_ShatterCurve.ShatterCurve(crv, ts);
      if (splits == null) { splits = new List<Curve>(); }

      List<Curve> ins = new List<Curve>();
      List<Curve> outs = new List<Curve>();

      // A piece lying between two consecutive hits stays on one side of the surface, so testing
      // its midpoint classifies the whole piece.
      foreach (Curve split in splits)
      {
        if (Component_ShatterCurve.IsSegmentInBrep(split, brp)) { ins.Add(split); }
        else { outs.Add(split); }
      }

      DA.SetDataList(0, ins);
      DA.SetDataList(1, outs);
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{3EBA04BC-00E8-416d-B58F-A3DC8B3E22E2}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.TrimCurveBRep_24x24;
      }
    }
  }
}
