/*
 * Models a curve that is the sum of two sine equations, each shaped by a pair of draggable grips.
 * CreateGrips seeds default equations when they are missing and places four grips, the first two
 * for m_eq0 and the last two for m_eq1; UpdateEquation reads them back in that order and refits
 * both equations. The summed curve is sampled through GDI_GraphPath. Behind it, each component is
 * drawn as a faint path that stays cached until ClearCaches. Both equations are saved as indexed
 * Equation chunks, and Read rebuilds the grips from them.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
using Grasshopper.Kernel;
using Rhino.Collections;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Graphs
{
  public class GH_DoubleSineGraph : GH_AbstractGraph
  {
    /// <summary>
    /// m_eq0 and m_eq1 stay null until CreateGrips or Read sets them; m_path0 and m_path1 cache the
    /// components' outlines in graph-region coordinates.
    /// </summary>
    protected GH_SineEquation m_eq0;
    protected GH_SineEquation m_eq1;
    protected GraphicsPath m_path0;
    protected GraphicsPath m_path1;

    public GH_DoubleSineGraph() : base("Sine Summation", "Cumulative Sine wave distribution")
    {
    }
    /// <summary>
    /// The nested initializers assign into the m_eq0 and m_eq1 objects the new graph already holds
    /// rather than creating new ones, so those objects must exist once construction ends. Only the
    /// equation fields are copied, not the cached paths.
    /// </summary>
    protected override GH_AbstractGraph CreateDerivedDuplicate()
    {
      return new GH_DoubleSineGraph()
      {
        m_eq0 =
        {
          amplitude = this.m_eq0.amplitude,
          frequency = this.m_eq0.frequency,
          offset = this.m_eq0.offset,
          shift = this.m_eq0.shift,

          X0 = this.m_eq0.X0,
          Y0 = this.m_eq0.Y0,
          X1 = this.m_eq0.X1,
          Y1 = this.m_eq0.Y1
        },
        m_eq1 =
        {
          amplitude = this.m_eq1.amplitude,
          frequency = this.m_eq1.frequency,
          offset = this.m_eq1.offset,
          shift = this.m_eq1.shift,

          X0 = this.m_eq1.X0,
          Y0 = this.m_eq1.Y0,
          X1 = this.m_eq1.X1,
          Y1 = this.m_eq1.Y1
        }
      };
    }

    public override double ValueAt(double t)
    {
      return m_eq0.ValueAt(t) + m_eq1.ValueAt(t);
    }
    protected override void CreateGrips()
    {
      ClearGrips();
      // Defaults are applied only when an equation is missing, so equations restored by Read keep
      // their loaded grip positions.
      if (m_eq0 == null)
      {
        m_eq0 = new GH_SineEquation();
        m_eq0.X0 = 0.2;
        m_eq0.Y0 = 0.2;
        m_eq0.X1 = 0.3;
        m_eq0.Y1 = 0.3;
        m_eq0.SetEquationFromGrips();
      }
      if (m_eq1 == null)
      {
        m_eq1 = new GH_SineEquation();
        m_eq1.X0 = 0.6;
        m_eq1.Y0 = 0.3;
        m_eq1.X1 = 0.9;
        m_eq1.Y1 = 0.5;
        m_eq1.SetEquationFromGrips();
      }
      // Grip order is shared with UpdateEquation and Draw_PreRenderGrip: indexes 0 and 1 belong to
      // m_eq0, and indexes 2 and 3 to m_eq1.
      AddGrip(new GH_GraphGrip(m_eq0.X0, m_eq0.Y0));
      AddGrip(new GH_GraphGrip(m_eq0.X1, m_eq0.Y1));
      AddGrip(new GH_GraphGrip(m_eq1.X0, m_eq1.Y0));
      AddGrip(new GH_GraphGrip(m_eq1.X1, m_eq1.Y1));
    }
    protected override void UpdateEquation()
    {
      m_eq0.X0 = Grips[0].X;
      m_eq0.Y0 = Grips[0].Y;
      m_eq0.X1 = Grips[1].X;
      m_eq0.Y1 = Grips[1].Y;
      m_eq0.SetEquationFromGrips();

      m_eq1.X0 = Grips[2].X;
      m_eq1.Y0 = Grips[2].Y;
      m_eq1.X1 = Grips[3].X;
      m_eq1.Y1 = Grips[3].Y;
      m_eq1.SetEquationFromGrips();
    }
    public override bool IsValid
    {
      get
      {
        return !double.IsNaN(m_eq0.frequency) && !double.IsNaN(m_eq1.frequency);
      }
    }
    /// <summary>
    /// Dropping the paths makes the next Draw_PreRenderGraph rebuild them. Nothing else here clears
    /// them, so they persist across region changes until this is called.
    /// </summary>
    public override void ClearCaches()
    {
      m_path0 = null;
      m_path1 = null;
    }
    /// <summary>
    /// Returns 5% of the region width divided by the larger frequency, floored at 1, and treats a
    /// NaN frequency as 0.5. For example, width 200 with frequencies 2 and 5 gives A = 5 and B = 2,
    /// so the result is 2.
    /// </summary>
    protected double GraphAccuracy(RectangleF reg)
    {
      var f0 = m_eq0.frequency;
      var f1 = m_eq1.frequency;
      if (double.IsNaN(f0)) f0 = 0.5;
      if (double.IsNaN(f1)) f1 = 0.5;

      double A = 0.05 * (reg.Width / f0);
      double B = 0.05 * (reg.Width / f1);
      double accu = Math.Min(A, B);
      accu = Math.Max(accu, 1.0);
      return accu;
    }
    public override PointF[] GDI_GraphPath(RectangleF reg)
    {
      var accu = GraphAccuracy(reg);
      return GHGraphToPointArray(reg, accu);
    }
    public override GH_GraphDrawInstruction Draw_PreRenderGraph(Graphics g, GH_GraphContainer cnt)
    {
      
      if (m_path0 == null)
      {
        var accu = GraphAccuracy(cnt.Region);
        // Each component is sampled on its own by passing that equation's ValueAt as the function,
        // then mapped into the graph region before being cached as a path.
        var pp = GH_AbstractGraph.GHGraphToPointArray(cnt.Region, accu, m_eq0.ValueAt);
        cnt.RemapPointsToGraphRegion(pp);

        m_path0 = new GraphicsPath();
        m_path0.AddLines(pp);
      }
      if (m_path1 == null)
      {
        var accu = GraphAccuracy(cnt.Region);
        var pp = GH_AbstractGraph.GHGraphToPointArray(cnt.Region, accu, m_eq1.ValueAt);
        cnt.RemapPointsToGraphRegion(pp);

        m_path1 = new GraphicsPath();
        m_path1.AddLines(pp);
      }

      // Components are stroked in black at alpha 50 so they sit faintly behind the summed curve.
      Pen p = new Pen(Color.FromArgb(50, Color.Black));
      if (m_path0 != null) g.DrawPath(p, m_path0);
      if (m_path1 != null) g.DrawPath(p, m_path1);
      p.Dispose();

      return GH_GraphDrawInstruction.none;
    }
    /// <summary>
    /// Turns two corners into a rectangle with non-negative width and height. Convert.ToInt32
    /// rounds to the nearest integer, ties to even, so a = (10.4, 5) and b = (3, 20.6) give x 3, y
    /// 5, width 7 and height 16.
    /// </summary>
    protected Rectangle RecFromPoints(PointF a, PointF b)
    {
      int x = Convert.ToInt32(Math.Min(a.X, b.X));
      int y = Convert.ToInt32(Math.Min(a.Y, b.Y));
      int dx = Convert.ToInt32(Math.Abs(b.X - a.X));
      int dy = Convert.ToInt32(Math.Abs(b.Y - a.Y));
      return new Rectangle(x, y, dx, dy);
    }
    /// <summary>
    /// Guide boxes are drawn only for the first grip of each pair, so each equation's box appears
    /// once: index 0 spans grips 0 and 1, and index 2 spans grips 2 and 3.
    /// </summary>
    public override GH_GraphDrawInstruction Draw_PreRenderGrip(Graphics g, GH_GraphContainer cnt, int index)
    {
      if (index == 0)
      {
        PointF pt0 = Grips[0].Point;
        PointF pt1 = Grips[1].Point;
        var rec = RecFromPoints(cnt.ToRegionBox(pt0), cnt.ToRegionBox(pt1));
        var p = GH_GraphContainer.Render_GuidePen();
        g.DrawRectangle(p, rec);
        p.Dispose();
      }
      if (index == 2)
      {
        PointF pt0 = Grips[2].Point;
        PointF pt1 = Grips[3].Point;
        var rec = RecFromPoints(cnt.ToRegionBox(pt0), cnt.ToRegionBox(pt1));
        var p = GH_GraphContainer.Render_GuidePen();
        g.DrawRectangle(p, rec);
        p.Dispose();
      }

      return GH_GraphDrawInstruction.none;
    }

    #region GUID
    public override Guid GraphTypeID
    {
      get
      {
        return new Guid("{9F521F71-1B63-41a1-BE58-993B4EECC773}");
      }
    }
    #endregion

    #region icon
    public override Image Icon_16x16
    {
      get
      {
        return Grasshopper.Resources.Res_ContextMenu.Graph_DoubleSine_16x16;
      }
    }
    #endregion

    #region serialization
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Both chunks share the name Equation and differ only by index, which is how Read tells them
      // apart.
      m_eq0.Write(writer.CreateChunk("Equation", 0));
      m_eq1.Write(writer.CreateChunk("Equation", 1));
      return true;
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Fresh equations replace the current ones. A missing chunk leaves its equation as newly
      // constructed, and because that equation is then non-null, CreateGrips keeps it rather than
      // applying defaults. Read reports success either way.
      m_eq0 = new GH_SineEquation();
      m_eq1 = new GH_SineEquation();

      var c0 = reader.FindChunk("Equation", 0);
      var c1 = reader.FindChunk("Equation", 1);
      if (c0 != null) m_eq0.Read(c0);
      if (c1 != null) m_eq1.Read(c1);

      CreateGrips();
      return true;
    }
    #endregion
  }
}
