/*
 * Interpolates a curve through a point list but breaks it wherever the direction between
 * successive points turns by at least a threshold angle, joining the pieces into one PolyCurve.
 * SolveInstance first validates the degree and the angle, then filters the vertices. It walks them
 * once, building runs whose successive directions turn less than the threshold, interpolates each
 * run and appends it. Finally it outputs the polycurve with its length and domain.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Collections;

namespace CurveComponents
{
  /// <summary>
  /// Represents a kinky interpolated curve grasshopper component.
  /// </summary>
  public class Component_KinkyCurve : GH_Component
  {
    public Component_KinkyCurve()
      : base("Kinky Curve", "KinkCrv", "Construct an interpolated curve through a set of points with a kink angle threshold.", "Curve", "Spline")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Vertices", "V", "Interpolation points", GH_ParamAccess.list);
      pManager.AddIntegerParameter("Degree", "D", "Curve degree", GH_ParamAccess.item, 3);
      pManager.AddNumberParameter("Angle", "A", "Kink angle threshold (in radians)", GH_ParamAccess.item, RhinoMath.ToRadians(10));
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting nurbs curve", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Curve length", GH_ParamAccess.item);
      pManager.AddIntervalParameter("Domain", "D", "Curve domain", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int iDegree = 0;
      double dblKinkAngle = double.NaN;

      if (!DA.GetData<int>(1, ref iDegree)) return;
      if (!DA.GetData<double>(2, ref dblKinkAngle)) return;

      // An out-of-range degree or angle stops the solution with an error instead of being clamped.
      if (iDegree < 1 || iDegree > 11)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Invalid curve degree ({0})", iDegree));
        return;
      }
      if (!RhinoMath.IsValidDouble(dblKinkAngle))
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Kink angle threshold not a valid number");
        return;
      }

      List<GH_Point> mPoints = new List<GH_Point>();
      if (!DA.GetDataList<GH_Point>(0, mPoints)) return;
      List<Point3d> mPointList = new List<Point3d>();
      foreach (GH_Point m in mPoints)
      {
        if (m == null) continue;
        if (!m.IsValid) continue;
        mPointList.Add(m.Value);
      }
      if (mPointList.Count < 2)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient vertices for a curve");
        return;
      }

      PolyCurve polyCrv = new PolyCurve();

      #region curve segmentation
      {
        // pts holds the current run, and firstVector holds the unit direction of its last segment.
        // Unset marks a run that has only one point.
        Point3dList pts = null;
        Vector3d firstVector = Vector3d.Unset;
        for (int i = 0; i < mPointList.Count; i++)
        {
          if (pts == null)
          {
            pts = new Point3dList();
            pts.Add(mPointList[i]);
          }
          else
          {
            if (!firstVector.IsValid)
            {
              pts.Add(mPointList[i]);
              firstVector = mPointList[i] - mPointList[i - 1];
              firstVector.Unitize();
            }
            else
            {
              Vector3d secondVector = mPointList[i] - mPointList[i - 1];
              secondVector.Unitize();
              // The dot product of two unit vectors is the cosine of the turning angle. Rounding
              // can push it slightly past ±1, where Math.Acos would return NaN, hence the clamp.
              double dot = firstVector * secondVector;
              if (dot < -1.0) dot = -1.0;
              if (dot > 1.0) dot = 1.0;
              double kinkAngle = Math.Acos(dot);
              if (kinkAngle < dblKinkAngle)
              {
                firstVector = secondVector;
                pts.Add(mPointList[i]);
              }
              else
              {
                // A turn at or above the threshold ends the run at point i-1, which is then
                // interpolated. A null result is skipped.
                Curve segCrv = Curve.CreateInterpolatedCurve(pts, iDegree);
                if (segCrv != null)
                  polyCrv.Append(segCrv);
                firstVector = Vector3d.Unset;
                pts = null;
                // Stepping back two makes the next pass, after i++, restart at i-1, so each kink
                // point begins the next run and neighbouring segments share it. With a 10°
                // threshold, (0,0),(1,0),(2,0),(2,1) turns 90° at (2,0), giving one run through
                // the first three points and a second run from (2,0) to (2,1).
                i -= 2;
              }
            }
          }
        }
        // The final run is interpolated only if it holds at least two points.
        if (pts != null && pts.Count > 1)
        {
          Curve segCrv = Curve.CreateInterpolatedCurve(pts, iDegree);
          if (segCrv != null)
            polyCrv.Append(segCrv);
        }
        // With no segments at all, nothing is output.
        if (polyCrv.SegmentCount == 0)
          return;
      }
      #endregion

      DA.SetData(0, polyCrv);
      {
        double dblLength = polyCrv.GetLength();
        // An invalid length leaves the Length output unset rather than writing 0.0.
        if (RhinoMath.IsValidDouble(dblLength))
          DA.SetData(1, dblLength);
        DA.SetData(2, polyCrv.Domain);
      }
    }
    public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{6F0993E8-5F2F-4fc0-BD73-B84BC240E78E}"); } }
    protected override Bitmap Icon { get { return Properties.Resources.KinkyCurve_24x24; } }
  }
}
