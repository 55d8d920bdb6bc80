using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
  public class Component_FilletCornersDistance : GH_Component, IGH_InitCodeAware
  {
    public Component_FilletCornersDistance() : base("Fillet Distance", "Fillet", "Fillet the sharp corners of a curve by distance.", "Curve", "Util") { }

    void IGH_InitCodeAware.SetInitCode(string code)
    {
      AssignInitCodeToInputParameter(1, code);
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve to fillet", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Distance from corner of fillet start", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddCurveParameter("Curve", "C", "Curve with filleted corners", GH_ParamAccess.item);
    }

    protected override string HelpDescription
    {
      get
      {
        return base.Description + " Distance is measured from the tangent discontinuities along the curve. Since it is highly unlikely that 3D curves have coplanar segments a given distance from the corners, fillet segments will be composed of Bi-Arcs rather than single arcs.";
      }
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Curve crv = null;
      double distance = double.NaN;
      if (!DA.GetData(0, ref crv))
      {
        return;
      }
      if (!DA.GetData(1, ref distance))
      {
        return;
      }
      if (!(crv.IsValid))
      {
        return;
      }

      // A zero distance passes the curve through unchanged.
      if (distance == 0)
      {
        DA.SetData(0, crv);
      }
      else if (distance < 0)
      {
        DA.SetData(0, crv);
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Distance must be larger than or equal to zero");
      }
      else
      {
        Curve r = null;
        Polyline polyline;
        // check for polyline
        if (crv.TryGetPolyline(out polyline))
        {
          r = FilletPolylineCorners(polyline, distance);
        }
        else
        {
          r = FilletCurveCorners(crv, distance);
        }

        // set output
        if (r == null)
        {
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Fillet operation did not return a valid curve");
        }
        else
        {
          DA.SetData(0, r);
        }
      }
    }

    public static PolyCurve FilletPolylineCorners(Rhino.Collections.Point3dList p, double distance)
    {
      // Is this a closed curve
      bool closed = p.First.DistanceTo(p.Last) < 0.001 * GH_Component.DocumentTolerance();
      PolyCurve pc = new PolyCurve();

      // Fillet curve segments
      if (closed)
      {
        // check for fillet between Last and First(same as second)
        Arc a = FilletSegments(p[p.Count - 2], p[0], p[1], distance);
        if (a.IsValid)
        {
          pc.Append(a);
        }
      }

      double epsilon = 1e-12;
      // Only interior points are corners; the end points of an open polyline are never filleted.
      for (int i = 1; i < p.Count - 1; i++)
      {
        Arc a = FilletSegments(p[i - 1], p[i], p[i + 1], distance);
        if (a.IsValid)
        {
          // The first arc of an open polyline needs the straight lead-in from p[0]; later arcs
          // connect from the current end of the polycurve.
          if (pc.SegmentCount == 0)
          {
            // Gaps at or below epsilon are left unfilled so no zero-length lines are appended.
            if (p[0].DistanceTo(a.StartPoint) > epsilon)
            {
              pc.Append(new Line(p[0], a.StartPoint));
            }
            pc.Append(a);
          }
          else
          {
            if (pc.PointAtEnd.DistanceTo(a.StartPoint) > epsilon)
            {
              pc.Append(new Line(pc.PointAtEnd, a.StartPoint));
            }
            pc.Append(a);
          }
        }
      }

      if (closed)
      {
        // Finaly add straight bit between arc from Last -> First as well as arc between First -> Second to close curve.
        if (pc.PointAtEnd.DistanceTo(pc.PointAtStart) > epsilon)
        {
          pc.Append(new Line(pc.PointAtEnd, pc.PointAtStart));
        }
      }
      else // This is an open curve.
      {
        Point3d end = pc.SegmentCount == 0 ? p[0] : pc.PointAtEnd;
        if (end.DistanceTo(p.Last) > epsilon)
        {
          pc.Append(new Line(end, p.Last));
        }
      }

      return pc;
    }

    private static Arc FilletSegments(Point3d A, Point3d B, Point3d C, double distance)
    {
      // Check segment A-B and B-C are not degenerate
      double dist_BA = A.DistanceTo(B);
      double dist_BC = B.DistanceTo(C);
      // A repeated point gives a zero-length leg with no direction, so Arc.Unset is returned and
      // callers skip this corner through IsValid.
      if (dist_BA == 0 || dist_BC == 0)
      {
        return Arc.Unset;
      }

      // Unit vectors from B
      Vector3d unit_BA = (A - B);
      Vector3d unit_BC = (C - B);
      unit_BA.Unitize();
      unit_BC.Unitize();

      // find minimum fillet distance (Half of each segment's length)
      distance = Math.Min(distance, dist_BA * 0.5);
      distance = Math.Min(distance, dist_BC * 0.5);

      Point3d sC = B + (unit_BA * distance);
      Point3d sA = B + (unit_BC * distance);
      // Each fillet endpoint sits on its own leg, so sC lies on B→A and sA on B→C; B - A is the
      // incoming direction used as the arc's start tangent.
      return Component_PolyArc.ARC_SED(sC, sA, B - A);
    }

    public static Curve FilletCurveCorners(Curve c, double distance)
    {
      List<Curve> trimmed_segments = CreateTrimmedSegments(c, distance);
      // A null or empty segment list means nothing could be split, so an unchanged copy is
      // returned instead of null.
      if (trimmed_segments == null)
      {
        return c.DuplicateCurve();
      }

      if (trimmed_segments.Count == 0)
      {
        return c.DuplicateCurve();
      }

      // A single segment has no interior corner to round.
      if (trimmed_segments.Count == 1)
      {
        return trimmed_segments[0];
      }

      PolyCurve poly = new PolyCurve();

      // Fillet between Last segment and First
      Arc arc0, arc1;
      Curve crs;
      // A closed curve also has a corner where the last segment meets the first; that blend goes
      // first so the result starts there.
      if (c.IsClosed)
      {
        int last = trimmed_segments.Count - 1;
        if (BiArc.Solve(trimmed_segments[last].PointAtEnd, trimmed_segments[last].TangentAt(trimmed_segments[last].Domain.Max),
            trimmed_segments[0].PointAtStart, trimmed_segments[0].TangentAt(trimmed_segments[0].Domain.Min), out arc0, out arc1, out crs))
        {
          poly.Append(crs);
        }
      }

      for (int i = 0; i < trimmed_segments.Count - 1; i++)
      {
        poly.Append(trimmed_segments[i]);
        // The bi-arc matches the end tangent of one trimmed segment to the start tangent of the
        // next, which spans the gap the trim left at the corner.
        if (BiArc.Solve(trimmed_segments[i].PointAtEnd, trimmed_segments[i].TangentAt(trimmed_segments[i].Domain.Max),
            trimmed_segments[i + 1].PointAtStart, trimmed_segments[i + 1].TangentAt(trimmed_segments[i + 1].Domain.Min), out arc0, out arc1, out crs))
        {
          poly.Append(crs);
        }
        else
        {
          // Don't connect segments that are too close 
          if (trimmed_segments[i].PointAtEnd.DistanceTo(trimmed_segments[i + 1].PointAtStart) > 1e-12)
          {
            poly.Append(new Line(trimmed_segments[i].PointAtEnd, trimmed_segments[i + 1].PointAtStart));
          }
        }
      }
      poly.Append(trimmed_segments[trimmed_segments.Count - 1]);
      return poly;
    }

    private static List<Curve> CreateTrimmedSegments(Curve c, double distance)
    {
      // Trim every segment at the given distance from its limits

      List<Curve> segments = new List<Curve>();
      // A periodic curve has no corner at its seam, so it stays whole and untrimmed.
      if (c.IsPeriodic)
      {
        // for periodic curves keep the whole curve as a single segment
        segments.Add(c.DuplicateCurve());
        return segments;
      }

      AppendCurveSegments(c, ref segments);

      for (int i = 0; i < segments.Count; i++)
      {
        bool trim_start = true;
        bool trim_end = true;

        // First or last segment shouldn't always be trimmed
        if (i == 0 && !c.IsClosed)
        {
          trim_start = false;
        }
        if (i == segments.Count - 1 && !c.IsClosed)
        {
          trim_end = false;
        }

        Curve segment = segments[i];
        TrimSegment(ref segment, distance, trim_start, trim_end);
        segments[i] = segment;
      }
      return segments;
    }

    private static void AppendCurveSegments(Curve c, ref List<Curve> segments)
    {
      // PolyCurve input is split into its segments, each handled on its own.
      PolyCurve submerge_poly = c as PolyCurve;
      if (submerge_poly != null)
      {
        for (int i = 0; i < submerge_poly.SegmentCount; i++)
        {
          AppendCurveSegments(submerge_poly.SegmentCurve(i), ref segments);
        }
        return;
      }

      // Operate on pure PolylineCurve
      PolylineCurve polyline = c as PolylineCurve;
      if (polyline != null)
      {
        for (int i = 0; i < polyline.PointCount - 1; i++)
        {
          segments.Add(new LineCurve(polyline.Point(i), polyline.Point(i + 1)));
        }
        return;
      }

      // Operate on linear Nurbs curves
      NurbsCurve nurbs = c as NurbsCurve;
      if (nurbs != null)
      {
        // A degree-1 NURBS that is a polyline is turned into a PolylineCurve and handled as one,
        // one line per span.
        if (nurbs.Degree == 1)
        {
          Polyline tempPolyline;
          if (nurbs.TryGetPolyline(out tempPolyline))
          {
            PolylineCurve plCurve = new PolylineCurve(tempPolyline);
            AppendCurveSegments(plCurve, ref segments);
            return;
          }
        }
      }

      // Line curve
      LineCurve lineCurve = c as LineCurve;
      if (lineCurve != null)
      {
        segments.Add(c.DuplicateCurve());
        return;
      }

      // Arc Curve
      ArcCurve arcCurve = c as ArcCurve;
      if (arcCurve != null)
      {
        segments.Add(c.DuplicateCurve());
        return;
      }

      // For all other types of curves, use this more general gemoetric analysis
      var domain = c.Domain;
      double t0 = domain[0];
      double t1 = domain[1];

      // Break into segments at the tangent discontinuities
      while (true)
      {
        double t;
        // Scanning moves from t0 to the next C1 break; with none left the loop ends without adding
        // the remaining tail.
        if (!c.GetNextDiscontinuity(Continuity.C1_locus_continuous, t0, t1, out t))
        {
          break;
        }

        // Add the curve to the list
        if (Math.Abs(t - t0) > 1e-32)
        {
          Curve trim_curve_leg = c.Trim(new Interval(t0, t));
          segments.Add(trim_curve_leg);
        }

        // Check for edge cases
        if (t1 - t < 1e-32)
        {
          return;
        }

        // Set new parameter at the end of the last segment
        t0 = t;
      }
    }

    private static bool TrimSegment(ref Curve c, double distance, bool start, bool end)
    {
      // Check if segment can't be trimmed
      double t0 = c.Domain.Min;
      double t1 = c.Domain.Max;
      double segment_length = c.GetLength();
      if (!RhinoMath.IsValidDouble(segment_length))
      {
        return false;
      }

      // Stop if the distance to be trimmed is bigger than the segment (so cylces arn't completely trimmed)
      if (distance > segment_length)
      {
        return false;
      }

      // Calculate trim domain
      double div0 = distance / segment_length;
      double div1 = (segment_length - distance) / segment_length;
      if (start) c.NormalizedLengthParameter(div0, out t0);
      if (end) c.NormalizedLengthParameter(div1, out t1);

      // If the two trim params are the same, something must have happened related to the choosen fillet trim distance
      if (t0 >= t1)
      {
        t0 = 0.5 * (t0 + t1);
        t1 = t0 + 1e-16;
      }
      if (c.Domain.Min == t0 && c.Domain.Max == t1)
      {
        return false;
      }

      // Do the actual trim; a failed trim leaves the segment whole
      Curve trimmed = c.Trim(new Interval(t0, t1));
      if (trimmed == null)
      {
        return false;
      }
      c = trimmed;
      return true;
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.FilletDistance_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{6FB21315-A032-400e-A80F-248687F5507F}"); }
    }
  }
}
