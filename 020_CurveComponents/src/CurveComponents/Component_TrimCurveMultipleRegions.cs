/*
 * Splits a curve where it crosses any of several regions and sorts the pieces into inside and
 * outside lists. Without a valid plane input, a plane fitted through the curve is used. Helpers on
 * Component_TrimCurveRegion project the curve and regions onto that plane to find sorted crossing
 * parameters. Each piece is then classified by testing its domain midpoint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
  public class Component_TrimCurveMultipleRegions : GH_Component
  {
    public Component_TrimCurveMultipleRegions()
      : base("Trim with Regions", "Trim",
        "Trim a curve with multiple regions.",
        "Intersect", "Region")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to trim", GH_ParamAccess.item);
      pManager.AddCurveParameter("Regions", "R", "Regions to trim against", GH_ParamAccess.list);
      pManager.AddPlaneParameter("Plane", "P", "Optional solution plane. If omitted the curve best-fit plane is used.", GH_ParamAccess.item);
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Inside", "Ci", "Split curves inside the regions", GH_ParamAccess.list);
      pManager.AddCurveParameter("Outside", "Co", "Split curves outside the regions", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      List<Curve> regs = new List<Curve>();
      Plane pln = Plane.Unset;

      if (!DA.GetData(0, ref crv)) return;
      if (!DA.GetDataList(1, regs)) return;
      // The result is ignored because the plane is optional; an unread plane stays Unset, fails
      // IsValid below and falls back to the fitted plane.
      DA.GetData(2, ref pln);

      if (regs.Count == 0)
      {
        DA.SetDataList(0, null);
        DA.SetDataList(1, null);
        return;
      }

      // Only one warning is raised because the loop stops at the first open region; open regions
      // are later skipped by the containment test, so they never mark a piece as inside.
      foreach (Curve tmp in regs)
      {
        if (tmp == null) continue;
        if (!tmp.IsClosed)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Only closed trimming regions ought to be used.");
          break;
        }
      }

      if (!pln.IsValid) pln = Component_TrimCurveRegion.FitPlane(crv);

      List<double> ts = Component_TrimCurveRegion.IntersectCurveRegion(crv, regs, pln);

      // No crossings means the whole curve lies on one side, so a single midpoint test puts it in
      // exactly one output.
      if (ts == null || ts.Count == 0)
      {
        if (Component_TrimCurveRegion.IsCurveInRegion(crv, regs, pln))
        {
          DA.SetDataList(0, new Curve[] { crv });
          DA.SetDataList(1, null);
        }
        else
        {
          DA.SetDataList(0, null);
          DA.SetDataList(1, new Curve[] { crv });
        }
        return;
      }

      List<Curve> segments = Component_ShatterCurve.ShatterCurve(crv, ts);
      if (segments == null) segments = new List<Curve>();
      List<Curve> insideSplits = new List<Curve>();
      List<Curve> outsideSplits = new List<Curve>();

      // A piece is inside if its midpoint is inside or on the boundary of at least one closed
      // region, so overlapping regions do not cancel each other out.
      foreach (Curve seg in segments)
      {
        if (Component_TrimCurveRegion.IsCurveInRegion(seg, regs, pln)) 
          insideSplits.Add(seg);
        else 
          outsideSplits.Add(seg);
      }

      DA.SetDataList(0, insideSplits);
      DA.SetDataList(1, outsideSplits);

    }    

    

    protected override Bitmap Icon
    {
      get { return Properties.Resources.TrimCurveMultipleRegions_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{26949C81-9B50-43b7-AC49-3203DEB6EEC7}"); }
    }
  }
}
