/*
 * Fits a line through a list of points and trims it to the span the points cover. SolveInstance
 * gathers the valid points and raises an error if fewer than two remain. Two points give their
 * exact segment. Otherwise it fits a line and clips it to the smallest and largest projection
 * parameters of all the points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_LineFitPoints : GH_Component
  {
    public Component_LineFitPoints()
      : base("Fit Line", "FLine",
        "Fit a line to a collection of points.",
        "Curve", "Primitive")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Points", "P", "Points to fit", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddLineParameter("Line", "L", "Line segment", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {

      List<GH_Point> ghPts = new List<GH_Point>();

      if (!DA.GetDataList(0, ghPts)) return;
      Point3dList pts = new Point3dList(ghPts.Count);
      
      foreach(GH_Point tmp in ghPts) 
      {
        // Null and invalid entries are skipped, so the two-point minimum counts only usable
        // points.
        if (tmp == null) continue;
        if (tmp.IsValid) 
          pts.Add(tmp.Value);
      }

      if (pts.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You need at least two points");
        return;
      }

      // Two points need no fitting; the segment joins them in input order.
      if (pts.Count == 2) 
      {
        DA.SetData(0, new Line(pts[0], pts[1]));
        return;
      }

      Line tmpLine;

      if (!Line.TryFitLineToPoints(pts, out tmpLine))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Line fitting failed");
        return;
      }

      // ClosestParameter works on the unbounded fitted line; tracking the minimum and maximum
      // makes the result span every point's projection. Example: projections at -2, 0.5 and 3 give
      // a segment from PointAt(-2) to PointAt(3).
      double tA = tmpLine.ClosestParameter(pts[0]);
      double tB = tA;

      for (int i = 1; i < pts.Count; i++)
      {
        double tmpParam = tmpLine.ClosestParameter(pts[i]);
        tA = Math.Min(tA, tmpParam);
        tB = Math.Max(tB, tmpParam);
      }

      tmpLine = new Line(tmpLine.PointAt(tA), tmpLine.PointAt(tB));
      DA.SetData(0, tmpLine);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary | GH_Exposure.obscure; }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Properties.Resources.FitLineToPoints_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{1F798A28-9DE6-47b5-8201-CAC57256B777}"); }
    }
  }
}
