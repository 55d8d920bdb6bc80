/*
 * Trims a curve against a list of Breps, pooling all their hit points before splitting. A piece
 * counts as inside when its midpoint lies in any solid Brep of the list. Null entries are removed
 * first, so the solidity check and the intersection loop never see them. The non-solid warning is
 * raised at most once, and a non-solid Brep never claims a piece as inside.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
  public class Component_TrimCurveMultipleBReps : GH_Component
  {
    public Component_TrimCurveMultipleBReps() : base("Trim with Breps", "Trim", "Trim a curve with multiple Breps.", "Intersect", "Region") { }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to trim", GH_ParamAccess.item);
      pManager.AddBrepParameter("Brep", "B", "Breps to trim against", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Inside", "Ci", "Split curves on the inside of the trimming Breps", GH_ParamAccess.list);
      pManager.AddCurveParameter("Outside", "Co", "Split curves on the outside of the trimming Breps", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      List<Brep> breps = new List<Brep>();

      if (!DA.GetData(0, ref crv)) { return; }
      if (!DA.GetDataList(1, breps)) { return; }
      breps.RemoveAll(b => b == null);

      foreach (Brep brp in breps)
      {
        if (!brp.IsSolid)
        {
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Only closed breps ought to be used.");
          break;
        }
      }

      List<Point3d> pts = Component_ShatterCurve.IntersectCurveBreps(crv, breps);
      // With no hits on any Brep, the whole curve goes inside if its midpoint is in at least one
      // Brep, and outside otherwise.
      if (pts == null || pts.Count == 0)
      {
        if (Component_ShatterCurve.IsSegmentInBrep(crv, breps)) { DA.SetDataList(0, new Curve[] { crv }); DA.SetDataList(1, null); }
        else { DA.SetDataList(0, null); DA.SetDataList(1, new Curve[] { crv }); }
        return;
      }

      // The seam lands on the first point of the first Brep that produced hits.
      crv = Component_ShatterCurve.AdjustIntersectionSeam(crv, pts);

      List<double> ts = Component_ShatterCurve.ProjectPoints(crv, pts);
      if (ts == null) { ts = new List<double>(); }

      List<Curve> splits = Component_ShatterCurve.ShatterCurve(crv, ts);
      if (splits == null) { splits = new List<Curve>(); }

      List<Curve> ins = new List<Curve>();
      List<Curve> outs = new List<Curve>();

      foreach (Curve split in splits)
      {
        // A piece inside overlapping Breps is added once to ins, however many Breps contain its
        // midpoint.
        if (Component_ShatterCurve.IsSegmentInBrep(split, breps)) { ins.Add(split); }
        else { outs.Add(split); }
      }

      DA.SetDataList(0, ins);
      DA.SetDataList(1, outs);
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{916E7EBC-524C-47ce-8936-E50A09A7B43C}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.TrimCurveMultipleBRep_24x24;
      }
    }
  }
}
