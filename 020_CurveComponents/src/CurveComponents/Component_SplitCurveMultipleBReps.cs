/*
 * Runs the same split pipeline as the single-Brep version, but pools the hit points of every Brep
 * in the list before cutting. One set of pieces therefore covers all the Breps. The points output
 * lists the hits Brep by Brep, in input order.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
  public class Component_SplitCurveMultipleBReps : GH_Component
  {
    public Component_SplitCurveMultipleBReps() : base("Split with Breps", "Split", "Split a curve with multiple Breps.", "Intersect", "Region") { }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to trim", GH_ParamAccess.item);
      pManager.AddBrepParameter("Brep", "B", "Brep to trim against", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Split curves", GH_ParamAccess.list);
      pManager.AddPointParameter("Points", "P", "Split points", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      List<Brep> breps = new List<Brep>();

      if (!DA.GetData(0, ref crv)) { return; }
      if (!DA.GetDataList(1, breps)) { return; }

      // Where two Breps meet, the same point can be found twice. The repeated parameter lands
      // within 1e-12 of the previous cut after sorting, so ShatterCurve adds no extra piece for
      // it.
      List<Point3d> pts = Component_ShatterCurve.IntersectCurveBreps(crv, breps);
      if (pts == null) { pts = new List<Point3d>(); }

      DA.SetDataList(1, pts);

      // The seam moves to the first point found on the first Brep. Projection comes afterwards so
      // the parameters match the new parameterization.
      crv = Component_ShatterCurve.AdjustIntersectionSeam(crv, pts);

      List<double> ts = Component_ShatterCurve.ProjectPoints(crv, pts);
      if (ts == null) { ts = new List<double>(); }

      List<Curve> splits = Component_ShatterCurve.ShatterCurve(crv, ts);
      if (splits == null) { splits = new List<Curve>(); }

      DA.SetDataList(0, splits);
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{5B742537-9BCB-4f06-9613-866DA5BF845E}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.SplitCurveMultipleBRep_24x24;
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
