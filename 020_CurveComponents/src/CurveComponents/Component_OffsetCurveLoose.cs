/*
 * Offsets a curve approximately by moving its NURBS control points instead of computing a true
 * offset. Each control point moves to where the neighbouring legs of the control polygon meet
 * after each leg has been shifted sideways by the distance in the plane. When no plane is
 * supplied, one is fitted to the curve. OffsetLoose loops over the control points, OffsetPoint
 * computes each new location, and Segment0 and Segment1 find the legs before and after a point. If
 * the offset fails, the original curve is output.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Collections;

namespace CurveComponents
{
  public class Component_OffsetCurveLoose : GH_Component, IGH_InitCodeAware
  {
    public Component_OffsetCurveLoose() : base("Offset Loose", "Offset (L)", "Offset the control-points of a curve with a specified distance.", "Curve", "Util") { }

    void IGH_InitCodeAware.SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to offset", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Offset distance", GH_ParamAccess.item, 1.0);
      pManager.AddPlaneParameter("Plane", "P", "Optional Plane for offset operation", GH_ParamAccess.item);
      pManager[2].Optional = true;
    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Resulting offset", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      double distance = double.NaN;
      Plane plane = Plane.Unset;

      if (!DA.GetData(0, ref crv)) return;
      if (!DA.GetData(1, ref distance)) return;
      if (!DA.GetData(2, ref plane))
      {
        // The plane fit uses the bounding box diagonal length as its tolerance.
        if (!crv.TryGetPlane(out plane, crv.GetBoundingBox(false).Diagonal.Length)) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No offset plane could be constructed from the curve"); return; }
      }

      // An invalid distance or plane ends the solve without a message.
      if (!Rhino.RhinoMath.IsValidDouble(distance)) return;
      if (!plane.IsValid) return;

      if (distance == 0.0)
      {
        DA.SetData(0, crv);
        return;
      }

      // ToNurbsCurve gives a NURBS copy, which OffsetLoose edits in place and which becomes the
      // output.
      NurbsCurve loose_crv = crv.ToNurbsCurve();
      if (OffsetLoose(loose_crv, distance, plane))
      {
        DA.SetData(0, loose_crv);
        return;
      }
      AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Offset failed, don't know why");
      DA.SetData(0, crv);
    }

    private bool OffsetLoose(NurbsCurve crv, double distance, Plane plane)
    {
      Polyline pline = crv.Points.ControlPolygon();
      if (null == pline) return false;

      bool periodic = crv.IsPeriodic;
      // In a periodic curve the last Degree control points repeat the first ones; dropping them
      // and re-adding the first point gives a closed polygon over the distinct points, e.g. degree
      // 3 with 10 points leaves 7 distinct points plus the closing one.
      if (periodic)
      {
        pline.RemoveRange(pline.Count - crv.Degree, crv.Degree);
        pline.Add(pline[0]);
      }
      for (int i = 0; i < crv.Points.Count; i++)
      {
        int idx = i;
        // Maps each repeated point onto its original, so with 10 points at degree 3 point 7 gets
        // the same location as point 0 and the curve stays periodic.
        if (periodic) idx = idx % (crv.Points.Count - crv.Degree);
        Point3d pt0 = OffsetPoint(pline, idx, distance, plane);
        ControlPoint pt = crv.Points[i];
        pt.Location = pt0;
        crv.Points[i] = pt;
      }
      return true;
    }

    private Point3d OffsetPoint(Polyline cp, int idx, double distance, Plane plane)
    {
      Line seg0 = Segment0(cp, idx);
      Line seg1 = Segment1(cp, idx);

      Vector3d t0 = seg0.UnitTangent;
      Vector3d t1 = seg1.UnitTangent;
      t0.Transform(Transform.PlanarProjection(plane));
      t1.Transform(Transform.PlanarProjection(plane));
      // The projected tangents are rotated -90° about the plane normal, so a positive distance
      // shifts to the right of the direction of travel when viewed down the plane's Z axis.
      t0.Rotate(-Rhino.RhinoMath.HalfPI, plane.ZAxis);
      t1.Rotate(-Rhino.RhinoMath.HalfPI, plane.ZAxis);

      seg0.Transform(Transform.Translation(distance * t0));
      seg1.Transform(Transform.Translation(distance * t1));

      if (seg0.IsValid && seg1.IsValid)
      {
        double a, b;
        // When the shifted legs are not parallel, the point halfway between their closest points
        // becomes the new location; when they are parallel, the two shifted copies of the original
        // point are averaged.
        if (Rhino.Geometry.Intersect.Intersection.LineLine(seg0, seg1, out a, out b)) return 0.5 * (seg0.PointAt(a) + seg1.PointAt(b));
        return 0.5 * (seg0.To + seg1.From);
      }
      else if (seg0.IsValid) return seg0.To;
      else if (seg1.IsValid) return seg1.From;
      // No leg on either side, as when every point coincides, leaves the point where it was.
      return cp[idx];
    }

    private Line Segment0(Polyline cp, int idx)
    {
      // Steps backwards, skipping points closer than ZeroTolerance; on a closed polygon index -1
      // wraps to Count-2, because the last point repeats the first, and arriving back at idx
      // yields Line.Unset.
      for (int i = idx - 1; i > int.MinValue; i--)
      {
        int j = i;
        if (j < 0)
        {
          if (!cp.IsClosed) return Line.Unset;
          j += cp.Count - 1;
        }
        if (j == idx) return Line.Unset;
        if (cp[j].DistanceTo(cp[idx]) > Rhino.RhinoMath.ZeroTolerance) return new Line(cp[j], cp[idx]);
      }
      return Line.Unset;
    }

    private Line Segment1(Polyline cp, int idx)
    {
      // Mirrors Segment0 going forwards: on a closed polygon index Count wraps to 1, again
      // skipping the repeated closing point.
      int cnt = cp.Count;
      for (int i = idx + 1; i < int.MaxValue; i++)
      {
        int j = i;
        if (j >= cnt)
        {
          if (!cp.IsClosed) return Line.Unset;
          j -= cp.Count - 1;
        }
        if (j == idx) return Line.Unset;
        if (cp[j].DistanceTo(cp[idx]) > Rhino.RhinoMath.ZeroTolerance) return new Line(cp[idx], cp[j]);
      }
      return Line.Unset;
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{80E55FC2-933B-4bfb-A353-12358786DBA8}"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get { return CurveComponents.Properties.Resources.CurveOffsetLoose_24x24; }
    }
  }
}
