/*
 * Splits a curve at given parameters and holds the static helpers that the Brep split and trim
 * components chain together. Those helpers intersect the curve with Breps, move a closed curve's
 * seam onto the first hit, project the hits to parameters, shatter at those parameters, and
 * classify each piece by its midpoint.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_ShatterCurve : GH_Component
  {
    public Component_ShatterCurve() : base("Shatter", "Shatter", "Shatter a curve into segments.", "Curve", "Division") { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to trim", GH_ParamAccess.item);
      pManager.AddNumberParameter("Parameters", "t", "Parameters to split at", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Segments", "S", "Shattered remains", GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      List<double> ts = new List<double>();

      if (!DA.GetData(0, ref crv)) { return; }
      if (!DA.GetDataList(1, ts)) { return; }
      if (ts.Count == 0) { return; }

      double dmin = crv.Domain.Min;
      double dmax = crv.Domain.Max;
      // Walks backwards so RemoveAt never shifts an unvisited item. If every value is removed,
      // ShatterCurve gets an empty list and returns a copy of the whole curve.
      for (int i = ts.Count - 1; i >= 0; i--)
        if (ts[i] > dmax || ts[i] < dmin) { ts.RemoveAt(i); }

      List<Curve> segs = ShatterCurve(crv, ts);
      if (segs == null || segs.Count == 0)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve shattering failed");
      }
      DA.SetDataList(0, segs);
    }
    public override GH_Exposure Exposure
    {
      get
      {
        return GH_Exposure.secondary;
      }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{2AD2A4D4-3DE1-42f6-A4B8-F71835F35710}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.ShatterCurve_24x24;
      }
    }
    public static List<Point3d> IntersectCurveBrep(Curve crv, Brep brp)
    {
      Curve[] overlaps;
      Point3d[] pts;
      Rhino.Geometry.Intersect.Intersection.CurveBrep(crv, brp, Grasshopper.Kernel.GH_Component.DocumentTolerance(), out overlaps, out pts);

      // Overlap curves are discarded, so only point hits are returned, and a null result becomes
      // an empty list.
      if (pts == null) { return new List<Point3d>(); }
      List<Point3d> results = new List<Point3d>(pts.Length);
      results.AddRange(pts);

      return results;
    }
    public static List<Point3d> IntersectCurveBreps(Curve crv, IEnumerable<Brep> breps)
    {
      List<Point3d> pts = new List<Point3d>();
      foreach (Brep brp in breps)
      {
        List<Point3d> thisPoints = IntersectCurveBrep(crv, brp);
        pts.AddRange(thisPoints);
      }

      return pts;
    }
    /// <summary>
    /// Gives a closed curve a copy whose seam sits at the closest point to pts[0]. ShatterCurve
    /// then sees a cut at the domain start and does not rejoin the first and last pieces. Open
    /// curves, empty input, a point exactly on the start, or a failed seam change return crv
    /// itself.
    /// </summary>
    public static Curve AdjustIntersectionSeam(Curve crv, List<Point3d> pts)
    {
      if (crv == null) { return crv; }
      if (pts == null) { return crv; }
      if (pts.Count == 0) { return crv; }
      if (!crv.IsClosed) { return crv; }

      Point3d start = crv.PointAtStart;

      //if a point is on the start, stop
      foreach (Point3d pt in pts) { if (pt.DistanceTo(start) == 0) { return crv; } }

      double t = 0.0;
      crv.ClosestPoint(pts[0], out t);

      Curve chop = crv.DuplicateCurve();
      if (!chop.ChangeClosedCurveSeam(t)) { return crv; }
      else { return chop; }
    }
    public static List<double> ProjectPoints(Curve crv, List<Point3d> pts)
    {
      List<double> ts = new List<double>();
      if (crv == null) { return ts; }
      if (pts == null) { return ts; }
      if (pts.Count == 0) { return ts; }

      double t = 0.0;
      // Points whose closest-point search fails are skipped, so ts can be shorter than pts, and
      // the parameters stay in pts order, unsorted.
      for (int i = 0; i < pts.Count; i++) { if (crv.ClosestPoint(pts[i], out t)) { ts.Add(t); } }

      return ts;
    }
    public static List<Curve> ShatterCurve(Curve crv, List<double> ts)
    {
      List<Curve> segs = new List<Curve>();
      if (crv == null) { return segs; }
      if (ts == null) { return segs; }
      if (ts.Count == 0) { segs.Add(crv.DuplicateCurve()); return segs; }

      // When a cut lies within 1e-12 of the domain start, the seam is already a cut, so the curve
      // is treated as open and its tail is not rejoined.
      bool closed = crv.IsClosed;
      if (closed == true)
      {
        double dmin = crv.Domain.T0;
        double curveParam = 0.0;

        foreach (double t in ts)
        {
          curveParam = t;
          if (Math.Abs(curveParam - dmin) <= 1e-12) { closed = false; break; }
        }
      }

      segs.Capacity = ts.Count + 1;
      // Sorts only when an out-of-order pair exists, and the sort changes the caller's list in
      // place.
      for (int i = 0; i < ts.Count - 1; i++) { if (ts[i] > ts[i + 1]) { ts.Sort(); break; } }

      double thold = crv.Domain.Min;
      double lastT = thold;
      // Each piece runs from the last accepted cut to the current one. Parameters within 1e-12 of
      // the previous cut add no piece. A failed trim leaves thold unchanged, so the next piece
      // starts from the same cut.
      for (int i = 0; i < ts.Count; i++)
      {
        lastT = ts[i];
        if (Math.Abs(lastT - thold) > 1e-12)
        {
          Curve seg = crv.Trim(thold, lastT);
          if (seg == null) { continue; }
          if (seg.IsValid) { segs.Add(seg); }
          thold = lastT;
        }
      }

      // Example: a closed curve with domain [0,10] and ts {3,7} gives [0,3] and [3,7] in the loop.
      // The tail [7,10] is then joined onto segs[0], so the result is one piece running 7→10→3 and
      // the piece [3,7].
      if (Math.Abs(crv.Domain.Max - lastT) > 1e-10)
      {
        Curve seg = crv.Trim(lastT, crv.Domain.Max);
        if (seg != null && seg.IsValid)
        {
          if (closed)
          {
            Curve[] joins = Curve.JoinCurves(new Curve[] { segs[0], seg });
            if (joins != null && joins.Length == 1)
            {
              // If Simplify returns null, the unsimplified join is kept.
              Curve simp = joins[0].Simplify(CurveSimplifyOptions.All, 1e-6, 1e-3);
              if (simp == null) { segs[0] = joins[0]; }
              else { segs[0] = simp; }
            }
            else { segs.Add(seg); }
          }
          else { segs.Add(seg); }
        }
      }

      return segs;
    }
    public static bool IsSegmentInBrep(Curve crv, Brep brp)
    {
      if (crv == null) { return false; }
      if (brp == null) { return false; }
      if (!brp.IsSolid) { return false; }

      // Tests the parameter midpoint, not the length midpoint. Because strictlyIn is false, a
      // midpoint lying on the surface within tolerance counts as inside.
      Point3d mid = crv.PointAt(crv.Domain.Mid);
      return brp.IsPointInside(mid, Grasshopper.Kernel.GH_Component.DocumentTolerance(), false);
    }
    public static bool IsSegmentInBrep(Curve crv, List<Brep> brp)
    {
      if (crv == null) { return false; }
      if (brp == null) { return false; }

      // Returns true as soon as any Brep contains the midpoint.
      foreach (Brep brep in brp)
      {
        if (IsSegmentInBrep(crv, brep)) { return true; }
      }

      return false;
    }
  }
}
