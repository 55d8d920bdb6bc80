/*
 * Splits curve segments into line, arc and spline cases, offsets each one within the XY plane, and
 * stitches the offsets back into one curve. GH_CurveOffset fills GH_SegmentCurve lists with
 * GH_Segment items after moving the curves into its plane's coordinates, so every offset direction
 * here is built only from the X and Y of a tangent. GH_SegmentCurve.Offset runs three steps in
 * order: it offsets each segment, inserts corner fillers between neighbours (and across the seam
 * when closed), and appends everything into a PolyCurve. Spline offsets go through sampled points,
 * kink-aware interpolation and cleanup at self-intersections via ShatterCurve.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino;

namespace Grasshopper.Kernel.Geometry
{

  /// <summary>
  /// Holds one segment as exactly one of a Line, an Arc or a NurbsCurve; m_type decides which field
  /// is meaningful, and every switch below branches on it.
  /// </summary>
  internal class GH_Segment
  {
    internal GH_SegmentType m_type;
    internal Arc m_arc;
    internal Line m_line;
    internal NurbsCurve m_spline;

    internal GH_Segment(Curve segment)
    {
      if (segment == null)
      {
        throw new ArgumentNullException("segment");
      }
      // Linearity is tested before arcs, with the same 1e-6 tolerance, so a near-straight curve
      // becomes a Line built only from its two end points.
      if (segment.IsLinear(1e-6))
      {
        m_type = GH_SegmentType.Line;
        m_line = new Line(segment.PointAtStart, segment.PointAtEnd);
      }
      else if (segment.TryGetArc(out m_arc, 1e-6))
      {
        m_type = GH_SegmentType.Arc;
      }
      else
      {
        m_type = GH_SegmentType.Spline;
        m_spline = segment.ToNurbsCurve();
      }
    }

    /// <summary>
    /// Lines and arcs yield just their two offset end points. A spline yields Degree*8 samples per
    /// non-empty knot span, with the span start included and its end excluded, plus one final
    /// sample at the domain end; a cubic with two spans gives 24+24+1 = 49 points.
    /// </summary>
    internal Point3dList OffsetSamples(double distance)
    {
      var rc = new Point3dList();
      switch (m_type)
      {
        case GH_SegmentType.Line:
          rc.Add(OffsetSample(m_line.From, m_line.UnitTangent, distance));
          rc.Add(OffsetSample(m_line.To, m_line.UnitTangent, distance));
          break;

        case GH_SegmentType.Arc:
          rc.Add(OffsetSample(m_arc.StartPoint, m_arc.TangentAt(m_arc.StartAngle), distance));
          rc.Add(OffsetSample(m_arc.EndPoint, m_arc.TangentAt(m_arc.EndAngle), distance));
          break;

        case GH_SegmentType.Spline:
          var dMin = m_spline.Domain.Min;
          var dMax = m_spline.Domain.Max;

          // Sample each knot interval
          for (int k = 0; k <= m_spline.Knots.Count() - 2; k++)
          {
            var k0 = m_spline.Knots[k];
            var k1 = m_spline.Knots[k + 1];

            // Repeated knots give zero-length spans, which are skipped, as are spans reaching
            // outside the domain.
            if (k0 == k1) continue;
            if (k0 < dMin || k1 > dMax) continue;  // Internal check

            var N = m_spline.Degree * 8;
            for (int i = 0; i <= N - 1; i++)
            {
              var t = i / (double)N;
              t = k0 + t * (k1 - k0);
              rc.Add(OffsetSample(distance, t));
            }
          }

          rc.Add(OffsetSample(distance, m_spline.Domain.Max));
          break;
      }

      return rc;
    }

    private Point3d OffsetSample(double distance, double t)
    {
      var pt = m_spline.PointAt(t);
      var tan = m_spline.TangentAt(t);

      return OffsetSample(pt, tan, distance);
    }

    private Point3d OffsetSample(Point3d pt, Vector3d tan, double distance)
    {
      // Rotates the tangent a quarter turn clockwise in XY: tangent (1,0,0) gives (0,-1,0), so a
      // positive distance moves to the right of the direction of travel. Z is dropped, and the
      // step equals the distance only for a unit tangent lying in XY.
      var rc = new Vector3d(tan.Y, -tan.X, 0.0);

      return pt + distance * rc;
    }

    /// <summary>
    /// Returns null for a None type or when a spline yields fewer than two samples;
    /// GetOffsetSegments drops those nulls.
    /// </summary>
    internal Curve OffsetCurve(double distance)
    {
      switch (m_type)
      {
        case GH_SegmentType.Line:
          var from = OffsetSample(m_line.From, m_line.UnitTangent, distance);
          var to = OffsetSample(m_line.To, m_line.UnitTangent, distance);
          return new LineCurve(from, to);

        case GH_SegmentType.Arc:
          var start = OffsetSample(m_arc.StartPoint, m_arc.TangentAt(m_arc.StartAngle), distance);
          var end = OffsetSample(m_arc.EndPoint, m_arc.TangentAt(m_arc.EndAngle), distance);
          // The offset arc keeps the original start tangent, because a sideways offset does not
          // rotate it, and passes through the offset end point.
          var arc = new Arc(start, m_arc.TangentAt(m_arc.StartAngle), end);
          return new ArcCurve(arc);

        case GH_SegmentType.Spline:
          var samples = OffsetSamples(distance);
          if (samples == null) return null;
          if (samples.Count < 2) return null;

          // Sample points are split into near-straight runs and interpolated piecewise, with the
          // spline's own end tangents fixing the two ends.
          var rc = InterpolateKinkyPoints(samples, m_spline.TangentAtStart, m_spline.TangentAtEnd);

          var segments = GH_SegmentCurve.ShatterCurve(rc);
          if (segments.Count == 0) return rc;
          if (segments.Count == 1) return rc;

          // Pieces between self-intersections whose direction does not follow the base spline are
          // removed before rejoining, and the first joined curve is returned.
          for (int i = segments.Count - 1; i >= 0; --i)
            if (!IsCurveParallel(segments[i], m_spline)) segments.RemoveAt(i);

          var joined = Curve.JoinCurves(segments);
          if (joined == null || joined.Length == 0) return rc;
          return joined[0];
      }

      return null;
    }

    /// <summary>
    /// Checks tangents at 20%, 40%, 60% and 80% of c0's domain against c1 at the closest points;
    /// IsParallelTo must return 1, meaning the same direction within 5 degrees, so reversed pieces
    /// also fail.
    /// </summary>
    private bool IsCurveParallel(Curve c0, Curve c1)
    {
      for (int i = 1; i <= 4; i++)
      {
        var t0 = c0.Domain.ParameterAt(i / 5.0);
        var pt = c0.PointAt(t0);
        var t1 = 0.0;

        c1.ClosestPoint(pt, out t1);

        var tgt0 = c0.TangentAt(t0);
        var tgt1 = c1.TangentAt(t1);

        if (tgt0.IsParallelTo(tgt1, RhinoMath.ToRadians(5.0)) != 1) return false;
      }

      return true;
    }

    /// <summary>
    /// Walks the samples, growing a run while each step stays within 45 degrees of the previous
    /// step, and interpolates a degree-3 curve through each run when the direction breaks.
    /// </summary>
    private Curve InterpolateKinkyPoints(Point3dList samples, Vector3d t0, Vector3d t1)
    {
      var rc = new PolyCurve();

      Point3dList segment = null;
      var T = Vector3d.Unset;

      for (int i = 0; i <= samples.Count() - 1; i++)
      {
        if (segment == null)
        {
          segment = new Point3dList();
          segment.Add(samples[i]);
          T = Vector3d.Unset;
          continue;
        }

        if (!T.IsValid)
        {
          // Initial secment construction > we don't know direction yet
          segment.Add(samples[i]);
          T = samples[i] - samples[i - 1];
          T.Unitize();
          continue;
        }

        var V = samples[i] - samples[i - 1];
        if (V.IsParallelTo(T, RhinoMath.ToRadians(45.0)) == 1)
        {
          // Parallel segment > continue current line
          T = V;
          segment.Add(samples[i]);
          continue;
        }

        // The == 0 check is required to force interpolation of curvature starting points
        // RH:51260
        var start = Vector3d.Unset;
        // The run holds samples i-Count to i-1, so zero means it began at the first sample and
        // takes the start tangent t0.
        if (i - segment.Count == 0) start = t0;

        var seg = Curve.CreateInterpolatedCurve(segment, 3, CurveKnotStyle.Uniform, start, Vector3d.Unset);
        if (seg != null) rc.Append(seg);

        T = Vector3d.Unset;
        segment = null;
        // With the loop's increment this resumes at i-1, so the next run begins on the last point
        // of the finished run and consecutive pieces share an end point; a run 0..4 closed at i=5
        // restarts with a new run at sample 4.
        i -= 2;
      }

      // A trailing run of a single point is dropped; the last run gets the end tangent t1.
      if (segment != null && segment.Count > 1)
      {
        var seg = Curve.CreateInterpolatedCurve(segment, 3, CurveKnotStyle.Uniform, Vector3d.Unset, t1);
        if (seg != null) rc.Append(seg);
      }

      return rc;
    }

    internal Point3d PointAtStart
    {
      get
      {
        switch (m_type)
        {
          case GH_SegmentType.Line:
            return m_line.From;
          case GH_SegmentType.Arc:
            return m_arc.StartPoint;
          case GH_SegmentType.Spline:
            return m_spline.PointAtStart;
        }
        // Unset is returned for GH_SegmentType.None.
        return Point3d.Unset;
      }
    }
    internal Point3d PointAtEnd
    {
      get
      {
        switch (m_type)
        {
          case GH_SegmentType.Line:
            return m_line.To;
          case GH_SegmentType.Arc:
            return m_arc.EndPoint;
          case GH_SegmentType.Spline:
            return m_spline.PointAtEnd;
        }
        return Point3d.Unset;
      }
    }

    internal Vector3d TangentAtStart
    {
      get
      {
        switch (m_type)
        {
          case GH_SegmentType.Line:
            return m_line.UnitTangent;
          case GH_SegmentType.Arc:
            return m_arc.TangentAt(m_arc.StartAngle);
          case GH_SegmentType.Spline:
            return m_spline.TangentAtStart;
        }
        return Vector3d.Unset;
      }
    }
    internal Vector3d TangentAtEnd
    {
      get
      {
        switch (m_type)
        {
          case GH_SegmentType.Line:
            return m_line.UnitTangent;
          case GH_SegmentType.Arc:
            return m_arc.TangentAt(m_arc.EndAngle);
          case GH_SegmentType.Spline:
            return m_spline.TangentAtEnd;
        }
        return Vector3d.Unset;
      }
    }
  }

  internal class GH_SegmentCurve : List<GH_Segment>
  {
    public GH_SegmentCurve() : base()
    {

    }

    /// <summary>
    /// Compares the first segment's start with the last segment's end at a tolerance of 1e-9; an
    /// empty list counts as open.
    /// </summary>
    internal bool IsClosed
    {
      get
      {
        if (Count == 0) return false;

        return this[0].PointAtStart.DistanceTo(this[Count - 1].PointAtEnd) < 1e-9;
      }
    }

    internal PolyCurve ToPolyCurve()
    {
      var rc = new PolyCurve();

      for (int i = 0; i <= Count - 1; i++)
      {
        switch (this[i].m_type)
        {
          case GH_SegmentType.None:
            break;
          case GH_SegmentType.Line:
            rc.Append(this[i].m_line);
            break;
          case GH_SegmentType.Arc:
            rc.Append(this[i].m_arc);
            break;
          case GH_SegmentType.Spline:
            rc.Append(this[i].m_spline);
            break;
        }
      }

      return rc;
    }

    internal List<Point3dList> OffsetSamples(double distance)
    {
      var rc = new List<Point3dList>();

      foreach (var segm in this)
      {
        rc.Add(segm.OffsetSamples(distance));
      }

      return rc;
    }

    /// <summary>
    /// Corners are computed between offset curves, so the segments must be offset before corners
    /// are inserted.
    /// </summary>
    internal Curve Offset(double distance, GH_CurveOffsetCorner corner)
    {
      var segments = GetOffsetSegments(distance);
      segments = InsertCorners(segments, corner);
      return JoinSegments(segments);
    }

    private List<Curve> GetOffsetSegments(double distance)
    {
      var rc = new List<Curve>(Count);

      foreach (var segm in this)
      {
        var crv = segm.OffsetCurve(distance);
        if (crv != null) rc.Add(crv);
      }

      return rc;
    }

    /// <summary>
    /// Keeps the input order and places a filler after each curve whose end does not meet the next
    /// curve's start. At least one curve is needed, since the last one is read unconditionally.
    /// Closure is judged on the base segments, not on the offset curves, and the seam filler
    /// carries the user string gh_co=corner.
    /// </summary>
    private List<Curve> InsertCorners(List<Curve> curves, GH_CurveOffsetCorner corner)
    {
      var rc = new List<Curve>();

      for (int i = 0; i <= curves.Count - 2; i++)
      {
        var c0 = curves[i];
        var c1 = curves[i + 1];

        var corn = ComputeCorner(c0, c1, corner);
        rc.Add(c0);
        if (corn != null) rc.Add(corn);
      }

      rc.Add(curves[curves.Count - 1]);

      // Here's a quick manual check to see if our curve ends are close enough
      // to be considered a start/end corner as well
      if (IsClosed)
      {
        var crn = ComputeCorner(curves[curves.Count - 1], curves[0], corner);
        if (crn != null)
        {
          crn.SetUserString("gh_co", "corner");
          rc.Add(crn);
        }
      }

      return rc;
    }

    private Curve ComputeCorner(Curve c0, Curve c1, GH_CurveOffsetCorner corner)
    {
      var p0 = c0.PointAtEnd;
      var p1 = c1.PointAtStart;

      var dist = p0.DistanceTo(p1);

      if (dist < 1e-9)
      {
        // Segments are too close together, so don't insert filler curves
        return null;
      }

      switch (corner)
      {
        case GH_CurveOffsetCorner.Chamfer:
          return new LineCurve(c0.PointAtEnd, c1.PointAtStart);

        case GH_CurveOffsetCorner.Sharp:
          // Sharp extends c0 forward from its end and c1 backward from its start as infinite
          // lines; the corner vertex is the midpoint of their closest points, and parallel
          // tangents fall back to a chamfer.
          var tan0 = c0.TangentAtEnd;
          var tan1 = c1.TangentAtStart;

          var ln0 = new Line(p0, tan0);
          var ln1 = new Line(p1, -tan1);

          double a0, a1;
          if (Intersection.LineLine(ln0, ln1, out a0, out a1, 0.0, false))
          {
            return new PolylineCurve(new Point3d[] { p0, (0.5 * (ln0.PointAt(a0) + ln1.PointAt(a1))), p1 });
          }
          return new LineCurve(c0.PointAtEnd, c1.PointAtStart);

        case GH_CurveOffsetCorner.Fillet:
          var tan = c0.TangentAtEnd;
          // Two arcs from p0 to p1 are tried, one leaving along the end tangent and one against
          // it; only the forward arc is used, and only when it is not longer, otherwise the gap
          // becomes a straight line.
          var arc0 = new Arc(p0, tan, p1);
          var arc1 = new Arc(p0, -tan, p1);
          if (arc0.Length <= arc1.Length)
            return new ArcCurve(arc0);
          return new LineCurve(c0.PointAtEnd, c1.PointAtStart);
      }
      return new LineCurve(c0.PointAtEnd, c1.PointAtStart);
    }

    private Curve JoinSegments(List<Curve> segments)
    {
      var rc = new PolyCurve();

      for (int i = 0; i <= segments.Count - 1; i++)
      {
        rc.Append(segments[i]);
      }

      return rc;
    }

    /// <summary>
    /// Self-intersections found at a tolerance of 1e-5 supply the split parameters: both parameters
    /// of each crossing, and both ends of both ranges of each overlap. With no events, the input
    /// curve itself is returned, not a copy.
    /// </summary>
    internal static List<Curve> ShatterCurve(Curve crv)
    {
      var CCX = Intersection.CurveSelf(crv, 0.00001);

      if (CCX == null || CCX.Count == 0) return new List<Curve>(1) { crv };

      var ts = new List<double>();
      foreach (var e in CCX)
      {
        if (e.IsPoint)
        {
          ts.Add(e.ParameterA);
          ts.Add(e.ParameterB);
        }
        else if (e.IsOverlap)
        {
          ts.Add(e.OverlapA.T0);
          ts.Add(e.OverlapA.T1);
          ts.Add(e.OverlapB.T0);
          ts.Add(e.OverlapB.T1);
        }
      }

      return ShatterCurve(crv, ts);
    }

    /// <summary>
    /// Splits crv at the given parameters, skipping gaps of 1e-12 or less. Unsorted input is sorted
    /// in place, which reorders the caller's list. For example, domain [0,1] with ts {0.3, 0.7}
    /// gives [0,0.3], [0.3,0.7] and the tail [0.7,1]; on a closed curve with no split at its start,
    /// the tail is joined to the first piece across the seam, leaving two pieces.
    /// </summary>
    internal static List<Curve> ShatterCurve(Curve crv, List<double> ts)
    {
      var rc = new List<Curve>(ts.Count + 2); // Allocate for all potential segments

      if (crv == null) return rc;
      if (ts == null) return rc;
      if (ts.Count == 0)
      {
        rc.Add(crv.DuplicateCurve());
        return rc;
      }

      var closed = crv.IsClosed;
      if (closed)
      {
        // Make sure we're not intersecting at the start of the curve
        var t0 = crv.Domain.T0;

        foreach (var t in ts)
        {
          if (Math.Abs(t - t0) <= 1.0e-12)
          {
            // A split at the seam already makes the seam a piece boundary, so the tail is then
            // kept as its own piece.
            closed = false;
            break;
          }
        }
      }

      rc.Capacity = ts.Count + 1;
      for (int i = 0; i <= ts.Count - 1 - 1; i++)
      {
        if (ts[i] > ts[i + 1])
        {
          ts.Sort();
          break;
        }
      }

      var dMin = crv.Domain.Min;
      var dMax = dMin;
      for (int i = 0; i <= ts.Count - 1; i++)
      {
        dMax = ts[i];
        if (Math.Abs(dMax - dMin) > 1.0e-12)
        {
          var item = crv.Trim(dMin, dMax);
          if (item.IsValid) rc.Add(item);
          dMin = dMax;
        }
      }

      if (Math.Abs(crv.Domain.Max - dMax) > 1.0e-10)
      {
        // Trim last segment
        var last = crv.Trim(dMax, crv.Domain.Max);
        if (last.IsValid)
        {
          if (closed)
          {
            // Hm...I know that on closed curves we're not smoothing
            // at the start/end point > let's just see how cheap we can make this...
            var jrc = Curve.JoinCurves(new Curve[] { rc[0], last });
            if (jrc != null && jrc.Length == 1)
            {
              // The joined seam piece is simplified at 1e-6 distance and 0.001 angle tolerance;
              // the unsimplified join is kept when that fails.
              var sm = jrc[0].Simplify(CurveSimplifyOptions.All, 1.0e-6, 0.001);
              if (sm == null) rc[0] = jrc[0];
              else rc[0] = sm;
            }
            else
            {
              rc.Add(last);
            }
          }
          else
          {
            rc.Add(last);
          }
        }
      }

      return rc;
    }
  }
}
