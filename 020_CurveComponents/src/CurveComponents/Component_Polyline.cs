/*
 * Builds a polyline from a list of vertices, optionally closed. SolveInstance skips null or
 * invalid points and warns and stops below two vertices. When closing an open chain it appends the
 * first vertex. It then collapses zero-length segments, reports how many were removed and writes
 * the curve.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_Polyline : GH_Component
  {
    public Component_Polyline()
      : base("PolyLine", "PLine", 
        "Create a polyline connecting a number of points.", 
        "Curve", "Spline")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Vertices", "V", "Polyline vertex points", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Closed", "C", "Close polyline", GH_ParamAccess.item, false);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Polyline", "Pl", "Resulting polyline", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      bool close = false;
      if (!DA.GetData(1, ref close)) return;

      List<GH_Point> ghPoints = new List<GH_Point>();
      if (!DA.GetDataList(0, ghPoints)) return;

      Polyline pLine = new Polyline(ghPoints.Count);

      foreach (GH_Point ghPt in ghPoints)
      {
        // Bad entries are dropped instead of failing the whole solve, so the two-vertex check
        // counts only usable points.
        if (ghPt == null) continue;
        if (!ghPt.IsValid) continue;
        pLine.Add(ghPt.Value);
      }

      if (pLine.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Insufficient points for a polyline.");
        return;
      }

      // The first vertex is repeated only when the chain is not already closed, so an input that
      // already ends on its start does not get a duplicate segment.
      if (close)
      {
        if (!pLine.IsClosed)
          pLine.Add(pLine.First);
      }

      // Consecutive vertices closer than 1e-16 are merged; e.g. input A, A, B collapses one
      // segment and gives the singular warning.
      int nZero = pLine.DeleteShortSegments(1e-16);
      if (nZero == 1) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "1 zero length segment was collapsed to create a valid polyline");
      else if (nZero > 1) AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, String.Format("{0} zero length segments were collapsed to create a valid polyline", nZero));

      DA.SetData(0, pLine);

    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.primary; }
    }

    protected override Bitmap Icon
    {
      get { return Properties.Resources.Polyline_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{71B5B089-500A-4ea6-81C5-2F960441A0E8}"); }
    }

  }
}
