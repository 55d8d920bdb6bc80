using System;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel;
using System.Linq;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Rhino.Collections;
using Rhino.UI.Controls;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Contains reference data for the GH_Point class.
  /// </summary>
  public class GH_PointRefData
  {
    /// <summary>
    /// Reference ID.
    /// </summary>
    public Guid m_RefID = Guid.Empty;
    /// <summary>
    /// Reference index.
    /// </summary>
    public int m_RefIndex = -1;
    /// <summary>
    /// Stores U,V data or simple constant values.
    /// </summary>
    public double[] m_RefParam = new double[2];

    /// <summary>
    /// Reference type.
    /// This determines how the reference data is to be interpreted.
    /// </summary>
    public GH_PointRefType m_RefType = GH_PointRefType.point_object;

    /// <summary>
    /// Proper default initializer.
    /// </summary>
    public GH_PointRefData()
    { }
    /// <summary>
    /// Proper copy constructor.
    /// </summary>
    /// <param name="iOther"></param>
    public GH_PointRefData(GH_PointRefData iOther)
    {
      // m_RefParam is copied element by element, so the copy does not share the source's array.
      this.m_RefID = iOther.m_RefID;
      this.m_RefIndex = iOther.m_RefIndex;

      this.m_RefParam[0] = iOther.m_RefParam[0];
      this.m_RefParam[1] = iOther.m_RefParam[1];

      this.m_RefType = iOther.m_RefType;
    }

    /// <summary>
    /// Shortcut to the appropriate SetCurveParameter functions.
    /// </summary>
    /// <param name="c">The curve that is being referenced.</param>
    /// <param name="t">The true parameter that was acquired for this curve.</param>
    /// <returns>True if the parameters were successfully set.</returns>
    public bool SetCurveParam(Curve c, double t)
    {
      // Only the three curve reference types store a curve parameter. Any other type returns false
      // and leaves m_RefParam unchanged.
      switch (m_RefType)
      {
        case GH_PointRefType.curve_ratio:
          return SetCurveRatioParam(c, t);

        case GH_PointRefType.curve_dist_start:
          return SetCurveDistFromStartParam(c, t);

        case GH_PointRefType.curve_dist_end:
          return SetCurveDistFromEndParam(c, t);

        default:
          return false;
      }
    }
    /// <summary>
    /// Acquires a normalized parameter [0.0 to 1.0] by calling Curve.Domain.NormalizedParameterAt.
    /// </summary>
    /// <param name="c">The curve that is being referenced.</param>
    /// <param name="t">The true parameter that was acquired for this curve.</param>
    /// <returns>True if the parameters were successfully set.</returns>
    protected bool SetCurveRatioParam(Curve c, double t)
    {
      // Stores the position as a fraction of the domain, so it holds when the domain is rescaled.
      // For t = 5 on domain [0, 10], the stored value is 0.5.
      this.m_RefParam[0] = c.Domain.NormalizedParameterAt(t);
      return true;
    }
    /// <summary>
    /// Acquires an arc-length distance along the curve by calling Curve.GetLength(1e-08, Interval(curve domain min, t)).
    /// </summary>
    /// <param name="c">The curve that is being referenced.</param>
    /// <param name="t">The true parameter that was acquired for this curve.</param>
    /// <returns>True if the parameters were successfully set.</returns>
    protected bool SetCurveDistFromStartParam(Curve c, double t)
    {
      double dist = c.GetLength(1e-8, new Interval(c.Domain.Min, t));
      // A NaN or infinite length leaves the previous value in place and reports failure.
      if (!RhinoMath.IsValidDouble(dist))
        return false;

      if (dist == 0.0)
        m_RefParam[0] = 0.0;
      else
        m_RefParam[0] = dist;

      return true;
    }
    /// <summary>
    /// Acquires an arc-length distance along the curve by calling Curve.GetLength(1e-08, Interval(t, curve domain max)).
    /// </summary>
    /// <param name="c">The curve that is being referenced.</param>
    /// <param name="t">The true parameter that was acquired for this curve.</param>
    /// <returns>True if the parameters were successfully set.</returns>
    protected bool SetCurveDistFromEndParam(Curve c, double t)
    {
      // This measures from t to the domain end, so t = Max gives 0.
      double dist = c.GetLength(1e-8, new Interval(t, c.Domain.Max));
      if (!RhinoMath.IsValidDouble(dist))
        return false;

      if (dist == 0.0)
        m_RefParam[0] = 0.0;
      else
        m_RefParam[0] = dist;

      return true;
    }

    /// <summary>
    /// Sets the U and V reference parameters.
    /// </summary>
    /// <param name="srf">The surface that is being referenced.</param>
    /// <param name="u">The true U parameter that was acquired for this surface.</param>
    /// <param name="v">The true V parameter that was acquired for this surface.</param>
    /// <returns>True if the parameters were successfully set.</returns>
    public bool SetSurfaceParam(Surface srf, double u, double v)
    {
      // Both directions are normalized independently. Only m_RefParam[0..1] are written, and
      // m_RefType is not changed here.
      this.m_RefParam[0] = srf.Domain(0).NormalizedParameterAt(u);
      this.m_RefParam[1] = srf.Domain(1).NormalizedParameterAt(v);

      return true;
    }

    /// <summary>
    /// Gets a parameter along an arbitrary curve.
    /// </summary>
    /// <param name="c">The curve to evaluate.</param>
    /// <returns>The resulting curve parameter or NaN on error.</returns>
    public double EvCurveParam(Curve c)
    {
      switch (m_RefType)
      {
        case GH_PointRefType.curve_ratio:
          // This reverses the normalization: 0.5 on domain [2, 6] gives 4.
          return c.Domain.ParameterAt(m_RefParam[0]);

        case GH_PointRefType.curve_dist_start:
          {
            // The distance from the start of the curve.
            double l = m_RefParam[0];
            // Distances outside (0, curve length) are clamped to the domain ends instead of being
            // passed to LengthParameter.
            if (l <= 0.0) return c.Domain.Min;
            if (l >= c.GetLength()) return c.Domain.Max;

            double t = 0.0;
            if (!c.LengthParameter(l, out t))
              return double.NaN;

            return t;
          }
        case GH_PointRefType.curve_dist_end:
          {
            // The distance from the end of the curve.
            double d = m_RefParam[0];
            if (d <= 0.0) return c.Domain.Max;

            double l = c.GetLength();
            // The distance from the end is turned into a distance from the start. On a 10-unit
            // curve, d = 3 looks up length 7.
            if (d >= l) return c.Domain.Min;

            double t = 0.0;
            if (!c.LengthParameter(l - d, out t))
              return double.NaN;

            return t;
          }
        default:
          return double.NaN;
      }
    }
    /// <summary>
    /// Gets a point along an arbitrary curve.
    /// </summary>
    /// <param name="c">The curve to evaluate.</param>
    /// <returns>The resulting curve point or Point3d.Unset on error.</returns>
    public Point3d EvCurve(Curve c)
    {
      double t = EvCurveParam(c);
      // NaN is the only failure signal from EvCurveParam, and it maps to Point3d.Unset.
      if (double.IsNaN(t)) return Point3d.Unset;

      return c.PointAt(t);
    }
    /// <summary>
    /// Gets a 3D point along an arbitrary surface.
    /// </summary>
    /// <param name="s">The surface to evaluate.</param>
    /// <returns>The resulting surface point or Point3d.Unset on error.</returns>
    public Point3d EvSurface(Surface s)
    {
      // Only srf_param references can be evaluated on a surface. The stored normalized values are
      // mapped back into each domain.
      switch (m_RefType)
      {
        case GH_PointRefType.srf_param:
          double u = s.Domain(0).ParameterAt(m_RefParam[0]);
          double v = s.Domain(1).ParameterAt(m_RefParam[1]);
          return s.PointAt(u, v);
        default:
          return Point3d.Unset;
      }
    }
  }
}
