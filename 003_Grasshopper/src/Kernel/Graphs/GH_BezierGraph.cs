/*
 * Evaluates a graph as a cubic control-point curve built from four control points in the z=0
 * plane. The control points live in eight doubles that are mirrored by four grips. UpdateEquation
 * copies grip positions back into the doubles, and Read restores the doubles and then rebuilds the
 * grips from them. Curve() builds the Rhino curve lazily and caches it, and ClearCaches disposes
 * the cache. ValueAt clamps parameters outside the open interval (0,1) to the y values of the end
 * points.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper.Kernel.Parameters.Hints;

namespace Grasshopper.Kernel.Graphs
{
  public class GH_BezierGraph : GH_AbstractGraph
  {
    #region constructors

    public GH_BezierGraph()
      : base("Bezier", "Bezier curve evaluator")
    {
    }

    #endregion

    #region duplication

    /// <summary>
    /// Copies only the eight coordinates; m_crv starts null in the copy, so the duplicate builds
    /// its own curve on first use instead of sharing this one.
    /// </summary>
    protected override GH_AbstractGraph CreateDerivedDuplicate()
    {
      return new GH_BezierGraph
      {
        c0_x = c0_x,
        c0_y = c0_y,
        c1_x = c1_x,
        c1_y = c1_y,
        c2_x = c2_x,
        c2_y = c2_y,
        c3_x = c3_x,
        c3_y = c3_y
      };
    }

    #endregion

    #region calculation

    /// <summary>
    /// Defaults put all four points on the diagonal from (0,0) to (1,1), with the inner points at a
    /// quarter and three quarters, so a fresh graph traces that straight segment.
    /// </summary>
    private double c0_x;
    private double c0_y;
    private double c1_x = 0.25;
    private double c1_y = 0.25;
    private double c2_x = 0.75;
    private double c2_y = 0.75;
    private double c3_x = 1.0;
    private double c3_y = 1.0;

    public override void ClearCaches()
    {
      // Disposing and nulling the cache makes the next Curve() call rebuild from the current
      // coordinates.
      if (m_crv != null)
      {
        m_crv.Dispose();
        m_crv = null;
      }
    }

    Curve m_crv;
    /// <summary>
    /// Four points with degree 3 yield a single cubic span, so the curve starts at c0 and ends at
    /// c3.
    /// </summary>
    protected Curve Curve()
    {
      if (m_crv == null)
      {
        Point3d[] cp = new Point3d[4];
        cp[0] = new Point3d(c0_x, c0_y, 0);
        cp[1] = new Point3d(c1_x, c1_y, 0);
        cp[2] = new Point3d(c2_x, c2_y, 0);
        cp[3] = new Point3d(c3_x, c3_y, 0);
        m_crv = Rhino.Geometry.Curve.CreateControlPointCurve(cp, 3);
      }
      return m_crv;
    }

    public override PointF[] GDI_GraphPath(RectangleF reg)
    {
      return CurveToPointFArray(Curve(), reg);
    }

    public override double ValueAt(double t)
    {
      // Out-of-range parameters skip the curve; with the defaults, ValueAt(-2) returns 0.0 and
      // ValueAt(1.5) returns 1.0.
      if (t <= 0.0)
        return c0_y;
      if (t >= 1.0)
        return c3_y;
      else
      {
        return IntersectionEvaluate(Curve(), t);
      }
    }

    #endregion

    #region interaction

    /// <summary>
    /// Grip order must stay 0..3 = c0..c3, because UpdateEquation and Draw_PreRenderGrip index
    /// Grips by position; the two end grips are constrained to vertical motion.
    /// </summary>
    protected override void CreateGrips()
    {
      ClearGrips();

      AddGrip(new GH_GraphGrip(c0_x, c0_y, GH_GripConstraint.vertical));
      AddGrip(new GH_GraphGrip(c1_x, c1_y));
      AddGrip(new GH_GraphGrip(c2_x, c2_y));
      AddGrip(new GH_GraphGrip(c3_x, c3_y, GH_GripConstraint.vertical));
    }

    protected override void UpdateEquation()
    {
      // Clearing first ensures the next Curve() call sees the new grip positions rather than the
      // old cached shape.
      ClearCaches();
      c0_x = Grips[0].X;
      c0_y = Grips[0].Y;
      c1_x = Grips[1].X;
      c1_y = Grips[1].Y;
      c2_x = Grips[2].X;
      c2_y = Grips[2].Y;
      c3_x = Grips[3].X;
      c3_y = Grips[3].Y;
    }

    #endregion

    #region properties

    public override bool IsValid
    {
      get { return true; }
    }

    #endregion

    #region prerender

    public override GH_GraphDrawInstruction Draw_PreRenderGrip(Graphics g,
      GH_GraphContainer cnt, int index)
    {
      // Both handle lines are drawn in one pass for grip 0, so they are not repeated for every
      // grip.
      if (index != 0) return GH_GraphDrawInstruction.none;

      Pen p = GH_GraphContainer.Render_GuidePen();
      PointF pL0 = cnt.ToRegionBox(Grips[0].Point);
      PointF pL1 = cnt.ToRegionBox(Grips[1].Point);
      PointF pR0 = cnt.ToRegionBox(Grips[2].Point);
      PointF pR1 = cnt.ToRegionBox(Grips[3].Point);

      g.DrawLine(p, pL0, pL1);
      g.DrawLine(p, pR0, pR1);

      p.Dispose();

      return GH_GraphDrawInstruction.none;
    }

    #endregion

    #region properties

    public override Guid GraphTypeID
    {
      get { return new Guid("{7026A6D2-9B94-4314-B6D3-6850EFF942FE}"); }
    }

    public override System.Drawing.Image Icon_16x16
    {
      get { return Grasshopper.Resources.Res_ContextMenu.Graph_Bezier_16x16; }
    }

    #endregion

    #region input/output

    /// <summary>
    /// Keys "cpx" and "cpy" are indexed 0..3, and Read must use the same keys and indices.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      writer.SetDouble("cpx", 0, c0_x);
      writer.SetDouble("cpy", 0, c0_y);
      writer.SetDouble("cpx", 1, c1_x);
      writer.SetDouble("cpy", 1, c1_y);
      writer.SetDouble("cpx", 2, c2_x);
      writer.SetDouble("cpy", 2, c2_y);
      writer.SetDouble("cpx", 3, c3_x);
      writer.SetDouble("cpy", 3, c3_y);

      return true;
    }

    public override bool Read(GH_IReader reader)
    {
      ClearGrips();

      c0_x = reader.GetDouble("cpx", 0);
      c0_y = reader.GetDouble("cpy", 0);
      c1_x = reader.GetDouble("cpx", 1);
      c1_y = reader.GetDouble("cpy", 1);
      c2_x = reader.GetDouble("cpx", 2);
      c2_y = reader.GetDouble("cpy", 2);
      c3_x = reader.GetDouble("cpx", 3);
      c3_y = reader.GetDouble("cpy", 3);

      // Grips are rebuilt only after all eight values are loaded, so they match the restored
      // curve.
      CreateGrips();

      return true;
    }

    #endregion
  }
}
