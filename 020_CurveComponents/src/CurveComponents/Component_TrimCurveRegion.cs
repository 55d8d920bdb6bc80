using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
  /// <summary>
  /// Splits a curve at its crossings with one region and sorts each piece into inside or outside by
  /// testing its midpoint in the solution plane.
  /// </summary>
  public class Component_TrimCurveRegion : GH_Component
  {
    public Component_TrimCurveRegion()
      : base("Trim with Region", "Trim",
        "Trim a curve with a region.",
        "Intersect", "Region")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to trim", GH_ParamAccess.item);
      pManager.AddCurveParameter("Region", "R", "Region to trim against", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Optional solution plane. If omitted the curve best-fit plane is used.", GH_ParamAccess.item);
      pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Inside", "Ci", "Split curves inside the region", GH_ParamAccess.list);
      pManager.AddCurveParameter("Outside", "Co", "Split curves outside the region", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      Curve reg = null;
      Plane pln = Plane.Unset;

      if (!DA.GetData(0, ref crv)) return;
      if (!DA.GetData(1, ref reg)) return;
      if (!reg.IsClosed) 
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curves should only be trimmed with a closed Region.");
      // The plane is read after the region checks; with no plane connected, the best-fit plane of
      // the curve is used.
      if (!DA.GetData(2, ref pln)) pln = FitPlane(crv);

      List<double> ts = IntersectCurveRegion(crv, reg, pln);

      // If there are no intersections, test whether the crv is entirely
      // within the region.
      if (ts == null ||ts.Count == 0)
      {
        if (IsCurveInRegion(crv, reg, pln))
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

      // Parameters come back sorted, which the shatter step relies on to produce consecutive
      // pieces.
      List<Curve> segments = Component_ShatterCurve.ShatterCurve(crv, ts);
      
      if (segments == null) 
        segments = new List<Curve>();
      
      List<Curve> insideSplits = new List<Curve>();
      List<Curve> outsideSplits = new List<Curve>();

      foreach (Curve seg in segments)
      {
        // Each piece lies between two crossings, so its midpoint stands for the whole piece. A
        // point lying on the region boundary counts as inside.
        if (IsCurveInRegion(seg, reg, pln))
          insideSplits.Add(seg);
        else
          outsideSplits.Add(seg);
      }

      DA.SetDataList(0, insideSplits);
      DA.SetDataList(1, outsideSplits);

    }
    
    #region Static helper methods

    /// <summary>
    /// Fits a best fit plane through all points of a curve
    /// </summary>
    /// <param name="crv">Input Curve</param>
    /// <returns>Best fit plane</returns>
    public static Plane FitPlane(Curve crv)
    {
      // A null curve gives world XY rather than an invalid plane.
      if (crv == null) return Plane.WorldXY;

      List<Point3d> pts = new List<Point3d>();
      AppendCurvePointsToSet(crv, pts);

      return FitPlane(pts);
    }

    /// <summary>
    /// Fits a best fit plane through all points of a list of curves.
    /// </summary>
    /// <param name="crv">Input curves</param>
    /// <returns>Best fit plane</returns>
    public static Plane FitPlane(List<Curve> crv)
    {
      if (crv == null) return Plane.WorldXY;
      if (crv.Count == 0) return Plane.WorldXY;

      List<Point3d> pts = new List<Point3d>();

      foreach (Curve tmp in crv)
        AppendCurvePointsToSet(tmp, pts);

      return FitPlane(pts);
    }

    /// <summary>
    /// Fits a best-fit plane through a group of points.
    /// </summary>
    /// <param name="pts">Input points.</param>
    /// <returns>Best-fit plane as a result of the input.</returns>
    public static Plane FitPlane(List<Point3d> pts)
    {
      if (pts == null) return Plane.WorldXY;
      if (pts.Count == 0) return Plane.WorldXY;

      // A single point gives no fitting direction, so a plane parallel to world XY is placed at
      // that point.
      if (pts.Count == 1) return new Plane(pts[0], Vector3d.XAxis, Vector3d.YAxis);

      Plane pln;
      switch (Plane.FitPlaneToPoints(pts, out pln))
      {
        case PlaneFitResult.Success:
          return pln;

        // An inconclusive fit, as for collinear points, still returns the plane produced by the
        // fit rather than falling back to world XY.
        case PlaneFitResult.Inconclusive:
          return pln;

        default:
          return Plane.WorldXY;
      }
    }

    /// <summary>
    /// Adds and subdivides a curve into a list of points by the subdivision count parameter.
    /// </summary>
    /// <param name="crv">Input curve</param>
    /// <param name="pts">List which is to be appended</param>
    static void AppendCurvePointsToSet(Curve crv, List<Point3d> pts)
    {
      double t0, t1, step;
      t0 = crv.Domain.Min;
      t1 = crv.Domain.Max;

      // The sample count is three per span, clamped to 6 to 30. A single-span curve gives 6 steps,
      // and 20 spans gives 30.
      int div = 3 * crv.SpanCount;
      div = Math.Max(div, 6);
      div = Math.Min(div, 30);

      step = 1.0 / div;
      // Floating-point accumulation of step can leave the last t just above 1, so the domain end
      // point may not be sampled.
      for (double t = 0; t <= 1; t += step)
      {
        double u = t0 + t * (t1 - t0);
        pts.Add(crv.PointAt(u));
      }
    }

    /// <summary>
    /// Checks whether a curve is contained within a closed region
    /// </summary>
    /// <param name="crv">Curve</param>
    /// <param name="reg">Region</param>
    /// <param name="pln">Plane of solution</param>
    /// <returns>Returns true if the curve is inside the region otherwise returns false.</returns>
    public static bool IsCurveInRegion(Curve crv, Curve reg, Plane pln)
    {
      if (crv == null) return false;
      if (reg == null) return false;
      // An open region has no inside, so every curve counts as outside.
      if (!reg.IsClosed) return false;

      Point3d pt = crv.PointAt(crv.Domain.Mid);

      // Only the midpoint is tested. Inside and Coincident both count as contained.
      if (reg.Contains(pt, pln) != PointContainment.Outside) 
        return true;
      else 
        return false;
    }

    /// <summary>
    /// Checks whether a curve is contained within a group of closed regions 
    /// </summary>
    /// <param name="crv">Curve</param>
    /// <param name="reg">List of closed regions</param>
    /// <param name="pln">Plane of solution</param>
    /// <returns>Returns true if the curve is inside at least one closed region in the list.</returns>
    public static bool IsCurveInRegion(Curve crv, List<Curve> reg, Plane pln)
    {
      if (crv == null) return false;
      if (reg == null) return false;

      Point3d pt = crv.PointAt(crv.Domain.Mid);

      foreach (Curve tmp in reg)
      {
        // Open regions are skipped, so they never make a curve count as inside.
        if (!tmp.IsClosed) continue;
        if (tmp.Contains(pt, pln) != PointContainment.Outside) 
          return true;
      }

      return false;
    }

    /// <summary>
    /// Intersects a curve with a closed region and returns a list of intersection parameters.
    /// </summary>
    /// <param name="crv">Curve</param>
    /// <param name="reg">Closed region</param>
    /// <param name="pln">Plane of solution</param>
    /// <returns>List of double numbers where the curve intersects with the region or an empty list if no intersection was found.</returns>
    public static List<double> IntersectCurveRegion(Curve crv, Curve reg, Plane pln)
    {
      List<double> indx = new List<double>();

      if (crv == null) return indx;
      if (reg == null) return indx;

      // The curve and the region are both flattened onto the plane so that curves which do not
      // meet in 3D can still cross in plan. Duplicates are transformed so the inputs stay
      // unchanged.
      Transform xForm = Transform.PlanarProjection(pln);
      Curve crvToBeTrimmed = crv.DuplicateCurve();
      Curve planarReg      = reg.DuplicateCurve();

      crvToBeTrimmed.Transform(xForm);
      planarReg.Transform(xForm);

      double tol = GH_Component.DocumentTolerance();

      // The overlap tolerance is three times the document tolerance.
      CurveIntersections cx = Intersection.CurveCurve(crvToBeTrimmed, planarReg, tol, tol * 3);
      if (cx == null) return indx;
      if (cx.Count == 0) return indx;

      for (int i = 0; i < cx.Count; i++) 
        indx.Add(cx[i].ParameterA);

      indx.Sort();

      return indx;
    }

    /// <summary>
    /// Intersects a curve with a group of closed regions and returns a list of intersection parameters, 
    /// </summary>
    /// <param name="crv">Curve</param>
    /// <param name="reg">Closed regions</param>
    /// <param name="pln">Plane of solution</param>
    /// <returns>List of double numbers where the curve intersects with the regions or an empty list if no intersection was found.</returns>
    public static List<double> IntersectCurveRegion(Curve crv, List<Curve> reg, Plane pln)
    {
      List<double> indx = new List<double>();

      if (crv == null) return indx;
      if (reg == null) return indx;
      if (reg.Count == 0) return indx;

      Transform xForm = Transform.PlanarProjection(pln);

      Curve crvToBeTrimmed = crv.DuplicateCurve();
      crvToBeTrimmed.Transform(xForm);

      double tol = GH_Component.DocumentTolerance();

      // Crossings from all regions are pooled and then sorted, so any pieces between them are
      // classified against the whole set.
      foreach (Curve tmp in reg)
      {
        Curve planarReg = tmp.DuplicateCurve();
        planarReg.Transform(xForm);

        CurveIntersections cx = Intersection.CurveCurve(crvToBeTrimmed, planarReg, tol, tol * 3);
        if (cx == null) continue;
        if (cx.Count == 0) 
          continue;

        for (int i = 0; i < cx.Count; i++) 
          indx.Add(cx[i].ParameterA);
      }

      indx.Sort();
      return indx;
    }

    #endregion

    protected override Bitmap Icon
    {
      get { return Properties.Resources.TrimCurveRegion_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{3092CAF0-7CF9-4885-BCC0-E635D878832A}"); }
    }
  }
}
