using System;
using System.Collections.Generic;

using Rhino.Collections;
using Rhino.Geometry;
using Rhino;

namespace Grasshopper.Kernel.Geometry
{
  /// <summary>
  /// Implements a 2d offset operation for curve objects.
  /// This class supports lines, arcs and nurbs curves.
  /// The 2d curves can be planar or non-planar.
  /// </summary>
  public class GH_CurveOffset
  {
    #region fields
    /// <summary>
    /// Curves are stored in this plane's local coordinates, so offsets happen in its XY.
    /// </summary>
    Rhino.Geometry.Plane m_plane;
    List<GH_SegmentCurve> m_curves = new List<GH_SegmentCurve>();
    #endregion

    #region constructor
    /// <summary>
    /// Initializes a single curve offset operation using a Plane.
    /// </summary>
    /// <param name="curve">Base curve. This curve will be duplicated. A valid Plane is required.</param>
    /// <param name="offsetPlane">Offset plane.</param>
    public GH_CurveOffset(Curve curve, Rhino.Geometry.Plane offsetPlane)
      : this(new Curve[] { curve }, offsetPlane)
    { }

    /// <summary>
    /// Initializes a multi curve offset operation using a Plane.
    /// </summary>
    /// <param name="curves">Base curves. These curves will be duplicated. A valid Plane is required.</param>
    /// <param name="offsetPlane">Offset plane.</param>
    public GH_CurveOffset(IEnumerable<Curve> curves, Rhino.Geometry.Plane offsetPlane)
    {
      if (curves == null)
      {
        throw new ArgumentNullException("curves");
      }
      if (!offsetPlane.IsValid)
      {
        throw new System.InvalidOperationException("Plane must be valid");
      }

      m_plane = offsetPlane;

      foreach (var crv in curves)
      {
        // Each input is copied before the change of basis so the caller's curve is not
        // transformed.
        var dup = crv.DuplicateCurve();
        dup.Transform(Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, offsetPlane));

        var exp = new List<Curve>();
        if (!ExplodeCurve(exp, dup))
        {
          throw new System.InvalidOperationException("curve could not be exploded [0]");
        }

        if (exp.Count == 0)
        {
          throw new System.InvalidOperationException("curve could not be exploded [1]");
        }

        var segm = new GH_SegmentCurve();
        foreach (var seg in exp)
        {
          // Invalid pieces are dropped; a curve is refused only when nothing is left.
          if (!seg.IsValid) continue; // We're suppressing invalid segment curves
          segm.Add(new GH_Segment(seg));
        }

        if (segm.Count == 0)
        {
          throw new InvalidOperationException("curve could not be exploded [2]");
        }
        m_curves.Add(segm);
      }
    }

    /// <summary>
    /// Appends flat line, arc or spline pieces to L; poly-curves recurse into their parts and
    /// splines split at C1 kinks.
    /// </summary>
    private bool ExplodeCurve(List<Curve> L, Curve crv)
    {
      if (crv == null)
      {
        return false;
      }

      var pc = (crv as PolyCurve);
      if (pc != null)
      {
        pc.RemoveNesting();
        var crvs = pc.Explode();

        if (crvs == null) return false;
        if (crvs.Length == 0) return false;

        foreach (var c in crvs)
          ExplodeCurve(L, c);

        return true;
      }

      var pl = crv as PolylineCurve;
      if (pl != null)
      {
        // An n-point polyline gives n - 1 line pieces.
        for (int i = 0; i <= pl.PointCount - 1 - 1; i++)
        {
          L.Add(new LineCurve(pl.Point(i), pl.Point(i + 1)));
        }
        return true;
      }

      Polyline ply;
      if (crv.TryGetPolyline(out ply))
      {
        for (int i = 0; i <= ply.Count - 1 - 1; i++)
        {
          L.Add(new LineCurve(ply[i], ply[i + 1]));
        }
        return true;
      }

      var ln = crv as LineCurve;
      if (ln != null)
      {
        L.Add(ln.DuplicateCurve());  // Create defensive copy
        return true;
      }

      var arc = crv as ArcCurve;
      if (arc != null)
      {
        L.Add(arc.DuplicateCurve());
        return true;
      }

      var spl = crv.ToNurbsCurve();
      if (spl == null) return false;

      var t0 = spl.Domain.Min;
      var t1 = spl.Domain.Max;
      var t2 = 0.0;

      var N = L.Count;
      // Pieces shorter than 1e-10 in parameter are skipped, and the span after the last kink is
      // added after the loop.
      while (spl.GetNextDiscontinuity(Continuity.C1_locus_continuous, t0, t1, out t2))
      {
        var inner = new Interval(t0, t2);
        if (inner.Length < 1e-10)
        {
          // Skip tiny segments...
          t0 = t2;
          continue;
        }

        var segm = spl.DuplicateCurve();
        segm = segm.Trim(inner);

        if (segm.IsValid) L.Add(segm);
        t0 = t2;
      }

      if (L.Count > N && t1 - t0 >= 1e-10)
      {
        var tail = spl.DuplicateCurve().Trim(new Interval(t0, t1));
        if (tail != null && tail.IsValid) L.Add(tail);
      }

      // No kink found means the whole spline is added as one piece.
      if (L.Count == N)
        L.Add(spl);

      return true;
    }
    #endregion

    #region public

    /// <summary>
    /// Gets the offset plane of this object.
    /// </summary>
    public Rhino.Geometry.Plane OffsetPlane
    {
      get
      {
        return m_plane;
      }
    }

    /// <summary>
    /// Returns the sample points that were used to build the offset for given distance.
    /// </summary>
    /// <param name="distance">Distance value.</param>
    /// <returns></returns>
    public List<Point3dList> OffsetSamples(double distance)
    {
      var rc = new List<Point3dList>();

      foreach (var crv in m_curves)
      {
        rc.AddRange(crv.OffsetSamples(distance));
      }

      return rc;
    }

    /// <summary>
    /// Offsets the base curve by the specified amount.
    /// </summary>
    /// <param name="distance">Distance to offset. The distance can be positive or negative.</param>
    /// <param name="corner">Type of corner to insert when discontinuities are found in the offset.</param>
    /// <returns>A list of curves.</returns>
    /// 
    public List<Curve> Offset(double distance, GH_CurveOffsetCorner corner)
    {
      var rc = new List<Curve>();

      foreach (var crv in m_curves)
      {
      }

      return rc;
    }
    #endregion
  }

}
