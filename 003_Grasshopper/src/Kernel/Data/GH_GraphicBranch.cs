/*
 * Builds a display tree of data-tree paths and draws it as a radial diagram. GrowTree links one
 * GH_GraphicBranch per path to its twigs. SolveLeafAngles spreads the leaves over an arc, and
 * Distribute_Phylogenetic then gives each inner branch the mean angle of its twigs and gives every
 * branch a ring band based on its path length. The Render methods read those angles and bands and
 * turn them into canvas points through a GH_GraphicTreeDisplayArgs, so layout has to run before
 * drawing. Every public layout and render call recurses from the root through m_twigs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;


namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Represents a single branch of a data tree in 'display space'.
  /// This means this grapical branch has an angle and a window on
  /// a radial rail.
  /// </summary>
  public class GH_GraphicBranch
  {
    public GH_GraphicBranch()
    {

    }

    #region members
    protected GH_Path m_path;

    protected IList m_data;

    /// <summary>
    /// Offset is the inner radius of this branch's band and Length its radial extent, both as
    /// fractions of the display radius; Angle is in radians.
    /// </summary>
    protected float m_offset;

    protected float m_length;

    protected float m_angle;

    protected bool m_selected;


    protected GH_GraphicBranch m_parent;

    /// <summary>
    /// GrowTree replaces this with null for childless branches, so every walk over twigs checks for
    /// null or relies on IsLeaf.
    /// </summary>
    protected List<GH_GraphicBranch> m_twigs = new List<GH_GraphicBranch>();

    #endregion

    #region simple accessors
    public GH_Path Path
      { get { return m_path; } set { m_path = value; } }

    public IList Data
      { get { return m_data; } set { m_data = value; } }

    public bool IsEmpty
      { get { if (m_data == null) return true; if (m_data.Count == 0) return true; return false;} }

    public int DataCount
      { get { if (m_data == null) return 0; return m_data.Count; } }


    public float Offset
      { get { return m_offset; } set { m_offset = value; } }

    public float Length
      { get { return m_length; } set { m_length = value; } }

    public float Angle
      { get { return m_angle; } set { m_angle = value; } }

    public bool Selected
      { get { return m_selected; } set { m_selected = value; } }

    public void SelectAll(bool bSelect)
    {
      m_selected = bSelect;
      if (m_twigs != null)
      for (int i=0; i<m_twigs.Count; i++)
        m_twigs[i].SelectAll(bSelect);
    }
    /// <summary>
    /// Selects this branch and its whole subtree when m_path.IsAncestor(b_path) holds. Otherwise it
    /// clears this flag and repeats the test on each twig, so only the matching subtrees end up
    /// selected.
    /// </summary>
    public void SelectAll(GH_Path b_path)
    {
      int steps = 0;
      if (m_path.IsAncestor(b_path, ref steps))
        SelectAll(true);
      else
      {
        m_selected = false;
        if (m_twigs != null)
        for (int i = 0; i < m_twigs.Count; i++)
          m_twigs[i].SelectAll(b_path);
      }
    }
    #endregion

    #region tree hierarchy
    public GH_GraphicBranch Parent
      { get { return m_parent; } set { m_parent = value; } }
    public List<GH_GraphicBranch> Twigs
      { get { return m_twigs; } set { m_twigs = value; } }

    public bool IsRoot
      { get { if (m_parent == null) return true; return false; } }
    public bool IsTrunk
      { get { if (m_path.Length == 1) return true; return false; } }
    public bool IsLeaf
      { get { if (m_twigs == null) return true; if (m_twigs.Count == 0) return true; return false; } }

    public int LongestPathLength
    {
      get {
        int L = 0; FindLongestPath(ref L);
        return L;
      }
    }
    /// <summary>
    /// Only leaves are measured; inner branches just pass L on to their twigs.
    /// </summary>
    private void FindLongestPath(ref int L)
    {
      if (IsLeaf) L = Math.Max(L, m_path.Length);
      else
      for(int i=0; i<m_twigs.Count; i++)
        m_twigs[i].FindLongestPath(ref L);
    }


    /// <summary>
    /// Rebuilds the tree with this instance as root from a flat path list. paths[0] becomes the
    /// root, so the list must begin with the path the others descend from, and paths not reachable
    /// from it are left out. The list is changed in place: every entry placed in the tree is set to
    /// null.
    /// </summary>
    public void GrowTree(List<GH_Path> paths)
    {
      // State is cleared first, so a null or empty list leaves a root with no path and no data.
      m_parent = null; m_path = null; this.Data = null;
      if (paths == null) return;
      if (paths.Count == 0) return;

      GrowTree(paths, 0);
    }
    private void GrowTree(List<GH_Path> paths, int index)
    {
      m_path = paths[index];
      // Nulling the consumed entry keeps it from being claimed again, because every later scan
      // skips nulls.
      paths[index] = null;
      m_twigs = new List<GH_GraphicBranch>();
      for (int i = 0; i < paths.Count; i++)
      {
        GH_Path path = paths[i];
        if (path == null) continue;

        // Only paths exactly one step from m_path become direct twigs. Deeper ones are picked up
        // when a twig recurses over the same list.
        int steps = 0;
        if (!path.IsAncestor(m_path, ref steps)) continue;
        if (steps != 1) continue;

        GH_GraphicBranch twig = new GH_GraphicBranch();
        twig.m_parent = this;
        twig.GrowTree(paths, i);
        m_twigs.Add(twig);
      }

      // A childless branch keeps null rather than an empty list; IsLeaf treats both as a leaf.
      if (m_twigs.Count == 0) m_twigs = null;
    }
    #endregion

    #region Node Layouts
    public static float DomainAngleFactor = 0.1f;
    public static float TwigLengthFactor = 0.7f;
    public static float TwigLengthMin = 10.0f;

    /// <summary>
    /// Places the leaves, taken depth-first so that siblings stay adjacent, at even steps from
    /// angle - spread to angle + spread, after capping spread at leafCount * angle_per_item.
    /// Example: angle 0, spread 1, angle_per_item 0.5 and three leaves give spread min(1, 1.5) = 1
    /// and leaf angles -1, 0, 1. It also stores the longest leaf path length in args.maxPathLength.
    /// Inner branch angles are left to Distribute_Phylogenetic.
    /// </summary>
    public void SolveLeafAngles(float angle, float spread, float angle_per_item, GH_GraphicTreeDisplayArgs args)
    {
      args.maxPathLength = 0;

      List<GH_GraphicBranch> LL = new List<GH_GraphicBranch>(100);
      AppendLeafs(LL);
      // With no leaves maxPathLength stays 0. A single leaf is set directly, since the step
      // formula would divide 0 by 0.
      if (LL.Count == 0) return;
      if (LL.Count == 1) { LL[0].Angle = angle; args.maxPathLength = LL[0].m_path.Length; return; }

      //Temporary clamping!
      spread = Math.Min(spread, LL.Count * angle_per_item);

      float phi0 = angle - spread;
      float phi1 = angle + spread;

      for (int i = 0; i < LL.Count; i++)
      {
        float tween = Convert.ToSingle(i) / Convert.ToSingle(LL.Count - 1);
        float phi = phi0 + tween * (phi1 - phi0);
        LL[i].m_angle = phi;

        args.AdjustMaxPathLength(LL[i].m_path.Length);
      }
    }


    private void AppendLeafs(List<GH_GraphicBranch> LL)
    {
      if (IsLeaf) LL.Add(this);
      else
      for (int i = 0; i < m_twigs.Count; i++)
        m_twigs[i].AppendLeafs(LL);
    }


    /// <summary>
    /// Works bottom-up: an inner branch's angle is the mean of its twigs' angles, so those must be
    /// final first. Leaves keep the angles from SolveLeafAngles. The root is pinned to angle,
    /// offset and length 0.
    /// </summary>
    public void Distribute_Phylogenetic(double max_path_length_inverse)
    {

      if (IsLeaf)
      {
        Distribute_PhylogeneticOffset(max_path_length_inverse);
        return;
      }

      //1. Distribute all twigs
      foreach (GH_GraphicBranch twig in m_twigs)
        twig.Distribute_Phylogenetic(max_path_length_inverse);

      //2. Set angle to average twigs
      if (IsRoot) { m_angle = 0f; m_offset = 0f; m_length = 0f; return; }
      float ang = 0f;
      for (int i = 0; i < m_twigs.Count; i++)
        ang += m_twigs[i].Angle;
      Angle = ang / Convert.ToSingle(m_twigs.Count);

      //3. Set offset and length.
      Distribute_PhylogeneticOffset(max_path_length_inverse);
    }

    /// <summary>
    /// Each path level gets a band of width max_path_length_inverse, so a path of length L spans
    /// from (L - 1) to L times it. Example: 0.25 with L = 3 gives offset 0.5 and length 0.25,
    /// covering radii 0.5 to 0.75. A zero-length path gets an empty band at the centre.
    /// </summary>
    private void Distribute_PhylogeneticOffset(double max_path_length_inverse)
    {
      //Do fixed distribution
      int L = m_path.Length;
      if (L == 0) { m_offset = 0f; m_length = 0f; }
      else
      {
        m_offset = Convert.ToSingle((L - 1) * max_path_length_inverse);
        m_length = Convert.ToSingle((L - 0) * max_path_length_inverse) - m_offset;
      }
    }
    #endregion

    #region Wire Rendering
    /// <summary>
    /// Draws straight radial segments, plus an arc at this branch's outer radius joining its first
    /// and last twig. Twigs are drawn first, and the root and branches shorter than 0.001 draw
    /// nothing.
    /// </summary>
    public void RenderWires_Schematic(Graphics G, GH_GraphicTreeDisplayArgs e)
    {
      if (m_twigs != null)
        for (int i = 0; i < m_twigs.Count; i++)
          m_twigs[i].RenderWires_Schematic(G, e);

      if (IsRoot) return;
      if (this.Length < 0.001f) return;

      PointF A = e.RadialCrd(this.Angle, this.Offset);
      PointF B = e.RadialCrd(this.Angle, this.Offset + this.Length);
      float thickness = e.vp.LimitUnit(1.6f, 1.0f, 4.0f);
      Color colour = Color.Black;
      Pen pen = new Pen(colour, thickness);
      pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
      pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;

      // The arc is drawn only when the end twigs are more than half a degree apart, which avoids
      // tiny arcs for nearly coincident twigs.
      if (m_twigs != null && m_twigs.Count > 1)
      {
        float ang0 = GH_GraphicTreeDisplayArgs.RadToDeg(m_twigs[0].Angle);
        float ang1 = GH_GraphicTreeDisplayArgs.RadToDeg(m_twigs[m_twigs.Count - 1].Angle);
        if (Math.Abs(ang0 - ang1) > 0.5f)
        {
          // RadialCrd negates both cosine and sine, which turns every point by 180 degrees, so 180
          // is added to put the GDI+ arc on the same side.
          ang0 = GH_GraphicTreeDisplayArgs.RemapDegrees(ang0);
          ang1 = GH_GraphicTreeDisplayArgs.RemapDegrees(ang1);
          G.DrawArc(pen, e.RadialBox(this.Offset + this.Length), ang0, ang1 - ang0);
        }
      }

      G.DrawLine(pen, A, B);
      pen.Dispose();
    }
    /// <summary>
    /// A leaf gets a straight radial line through its own band. An inner branch gets one Bezier
    /// from its inner end to each twig's inner end, shaped by SolveBezier.
    /// </summary>
    public void RenderWires_Organic(Graphics G, GH_GraphicTreeDisplayArgs e)
    {
      if (m_twigs != null)
        for (int i = 0; i < m_twigs.Count; i++)
          m_twigs[i].RenderWires_Organic(G, e);

      if (IsRoot) return;

      if (this.Length < 0.001f) return;

      float thickness = e.vp.LimitUnit(1.6f, 1.0f, 4.0f);
      Pen pen = new Pen(FG_Colour(), thickness);
      pen.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
      pen.StartCap = System.Drawing.Drawing2D.LineCap.Round;
      pen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
      if (this.IsLeaf) G.DrawLine(pen, e.RadialCrd(this.Angle, this.Offset), e.RadialCrd(this.Angle, this.Offset + this.Length));
      else
      for (int i = 0; i < m_twigs.Count; i++)
      {
        PointF A = PointF.Empty; PointF B = PointF.Empty; PointF C = PointF.Empty; PointF D = PointF.Empty;
        SolveBezier(m_twigs[i], e, ref A, ref B, ref C, ref D);
        G.DrawBezier(pen, A, B, C, D);
      }
        

      pen.Dispose();
    }
    #endregion

    #region Node Rendering



    /// <summary>
    /// One dictionary is shared by the whole recursion, so each rail circle radius is drawn only
    /// once per call.
    /// </summary>
    public void RenderNodes(Graphics G, GH_GraphicTreeDisplayArgs e)
    {
      SortedDictionary<double, bool> R = new SortedDictionary<double, bool>();
      RenderNodes(G, e, R);
    }
    private void RenderNodes(Graphics G, GH_GraphicTreeDisplayArgs e, SortedDictionary<double, bool> R)
    {
      //Twigs
      if (m_twigs != null) for (int i = 0; i < m_twigs.Count; i++) m_twigs[i].RenderNodes(G, e, R);

      //Self
      if (IsRoot) return;

      // Offsets are rounded to three decimals before they are used as keys, so radii that differ
      // only by float noise share one circle.
      RenderRailCircle(G, e, Math.Round(Offset, 3), R);

      float r = e.vp.LimitUnit(2.5f, 1.5f, 10.0f);
      PointF A = e.RadialCrd(Angle, Offset);
      // A leaf gets a small solid dot at its inner end and a ringed dot at its outer end; an inner
      // branch gets only a ringed dot at its inner end. The ring is a full FG_Colour dot with a
      // smaller BG_Colour dot drawn over it.
      if (IsLeaf)
      {
        RenderDot(G, A, 0.5f*r, FG_Colour());

        RenderRailCircle(G, e, Math.Round(Offset + Length, 3), R);

        A = e.RadialCrd(Angle, Offset + Length);
        RenderDot(G, A, 1.0f*r, FG_Colour());
        RenderDot(G, A, 0.6f*r, BG_Colour());
      }
      else
      {
        RenderDot(G, A, 1.0f*r, FG_Colour());
        RenderDot(G, A, 0.6f*r, BG_Colour());
      }

    }





    #endregion

    #region Tag Rendering
    /// <summary>
    /// Labels each non-root branch with its path, placed 80% along the Bezier from its parent.
    /// IsRoot is tested first, so m_parent is never null when SolveBezier is called on it.
    /// </summary>
    public void RenderTags(Graphics G, GH_GraphicTreeDisplayArgs e)
    {
      if (m_twigs != null) for (int i = 0; i < m_twigs.Count; i++) m_twigs[i].RenderTags(G, e);

      if (IsRoot) return;
      if (this.Length < 0.001f) return;

      Point point = new Point(100000, 100000);
      string text = null;
      SizeF size = SizeF.Empty;

      PointF P0 = PointF.Empty; PointF P1 = PointF.Empty; PointF P2 = PointF.Empty; PointF P3 = PointF.Empty;
      m_parent.SolveBezier(this, e, ref P0, ref P1, ref P2, ref P3);
      // The control points go through vp.ProjectPoint, so the tag point and the width test use
      // projected coordinates.
      P0 = e.vp.ProjectPoint(P0);
      P1 = e.vp.ProjectPoint(P1);
      P2 = e.vp.ProjectPoint(P2);
      P3 = e.vp.ProjectPoint(P3);
      point = GH_Convert.ToPoint(GUI.GH_BezierSolver.PointAt(ref P0, ref P1, ref P2, ref P3, 0.8f));

      text = m_path.Format("{0}", "⁞");
      size = G.MeasureString(text, GH_FontServer.Standard);

      // The label is dropped when the chord between the curve's ends is shorter than three text
      // widths.
      float width = GH_GraphicTreeDisplayArgs.Distance(P0, P3);
      if (width < 3f * size.Width) return;
      
      RenderTextDot(G, point, text, GH_FontServer.Standard, size, Color.White, Color.Black);
    }
    
    /// <summary>
    /// A key is recorded even when its radius is under 0.001 and nothing is drawn, so such keys are
    /// also handled at most once.
    /// </summary>
    private void RenderRailCircle(Graphics G, GH_GraphicTreeDisplayArgs e, double key, SortedDictionary<double, bool> D)
    {
      if (D.ContainsKey(key)) return; //Unique circles only

      D.Add(key, true);
      Pen pen = new Pen(Color.FromArgb(50, 0, 0, 0), e.vp.ZoomInverse);
      pen.StartCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
      pen.EndCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
      if (key < 1e-3) return;

      RectangleF R = e.RadialBox(Convert.ToSingle(key));

      // The arc sweeps 360 - 2*20 = 320 degrees starting at 110. This leaves a 40-degree gap
      // centred on GDI+'s 90 degrees, which points down on a y-down canvas.
      int phi = 20;
      G.DrawArc(pen, R, 90 + phi, 360 - (2 * phi));
      pen.Dispose();

    }
    #endregion

    #region Utility

    /// <summary>
    /// A single brush is shared by all instances; RenderDot resets its colour before every fill.
    /// </summary>
    static SolidBrush s_solid_brush = new SolidBrush(Color.White);

    protected void RenderDot(Graphics G, PointF center, float radius, Color colour)
    {
      s_solid_brush.Color = colour;
      G.FillEllipse(s_solid_brush, center.X - radius, center.Y - radius, 2f*radius, 2f*radius);
    }
    /// <summary>
    /// Draws a pill behind centred text. A color_fg line of width height - 1 is overdrawn by a
    /// color_bg line of width height - 3, leaving a thin outline with pointed triangle caps at both
    /// ends.
    /// </summary>
    protected void RenderTextDot(Graphics G, Point pt, string text, Font font, SizeF size, Color color_bg, Color color_fg)
    {
      
      Pen pen_bg = new Pen(color_bg, Convert.ToInt32(size.Height)-3f);
      Pen pen_fg = new Pen(color_fg, Convert.ToInt32(size.Height)-1f);

      pen_bg.StartCap = System.Drawing.Drawing2D.LineCap.Triangle;
      pen_bg.EndCap = System.Drawing.Drawing2D.LineCap.Triangle;
      pen_fg.StartCap = System.Drawing.Drawing2D.LineCap.Triangle;
      pen_fg.EndCap = System.Drawing.Drawing2D.LineCap.Triangle;
      int width = Convert.ToInt32(0.5f * size.Width) - 3;
      G.DrawLine(pen_fg, pt.X - width, pt.Y - 0.5f, pt.X + width, pt.Y - 0.5f);
      G.DrawLine(pen_bg, pt.X - width, pt.Y - 0.5f, pt.X + width, pt.Y - 0.5f);
      pen_bg.Dispose(); pen_fg.Dispose();

      SolidBrush brush = new SolidBrush(color_fg);
      int xx = Convert.ToInt32(pt.X - 0.5 * size.Width);
      int yy = Convert.ToInt32(pt.Y - 0.5 * size.Height);
      G.DrawString(text, font, brush, xx, yy);
      brush.Dispose();
    }



    /// <summary>
    /// Fills P0..P3 with a cubic from this branch's inner end to the twig's inner end. The inner
    /// control points stay on each end's angle, at 55% and 45% of the radial gap, so the curve
    /// leaves and arrives radially. Example: r0 0.25 and r1 0.5 give control radii 0.3875 and
    /// 0.3625.
    /// </summary>
    protected void SolveBezier(GH_GraphicBranch twig, GH_GraphicTreeDisplayArgs e, ref PointF P0, ref PointF P1, ref PointF P2, ref PointF P3)
    {
      float phi0 = this.Angle;
      float phi1 = twig.Angle;
      float r0 = this.Offset;
      float r1 = twig.Offset;

      float s0 = r0 + 0.55f * (r1 - r0);
      float s1 = r0 + 0.45f * (r1 - r0);

      P0 = e.RadialCrd(phi0, r0);
      P1 = e.RadialCrd(phi0, s0);
      P2 = e.RadialCrd(phi1, s1);
      P3 = e.RadialCrd(phi1, r1);
    }
    /// <summary>
    /// The text is the path joined with ';', plus a count line when data is set, singular for
    /// exactly one item. The outline pen adds 2 divided by the first element of G's transform,
    /// which keeps the rim near two device pixels under a plain scale. It also leaves G's
    /// TextRenderingHint changed.
    /// </summary>
    protected void RenderBranchTag(Graphics G, PointF anchor, Font font, Color color_fg, Color color_bg)
    {
      string str = m_path.Format("{0}", ";");
      if (m_data != null)
      {
        if (m_data.Count == 1) str += Environment.NewLine + String.Format("{0} item", m_data.Count);
        else str += Environment.NewLine + String.Format("{0} items", m_data.Count);
      }

      SizeF size = G.MeasureString(str, font);
      Pen pen_fg = new Pen(color_fg, size.Height + 2.0f / G.Transform.Elements[0]);
      Pen pen_bg = new Pen(color_bg, size.Height + 0.0f);
      pen_fg.StartCap = System.Drawing.Drawing2D.LineCap.Round;
      pen_fg.EndCap = System.Drawing.Drawing2D.LineCap.Round;
      pen_bg.StartCap = System.Drawing.Drawing2D.LineCap.Round;
      pen_bg.EndCap = System.Drawing.Drawing2D.LineCap.Round;

      G.DrawLine(pen_fg, anchor.X - 0.4f * size.Width, anchor.Y, anchor.X + 0.4f * size.Width, anchor.Y);
      G.DrawLine(pen_bg, anchor.X - 0.4f * size.Width, anchor.Y, anchor.X + 0.4f * size.Width, anchor.Y);
      pen_fg.Dispose();
      pen_bg.Dispose();

      G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      G.DrawString(str, font, new SolidBrush(color_fg), anchor.X - 0.5f * size.Width, anchor.Y - 0.5f * size.Height);
    }
    /// <summary>
    /// Leaves and inner branches get different colour pairs.
    /// </summary>
    protected Color BG_Colour()
    {
      if (IsLeaf) return Color.FromArgb(255, 155, 0);
      return Color.FromArgb(155, 255, 050);
    }
    protected Color FG_Colour()
    {
      if (IsLeaf) return Color.FromArgb(100, 0, 0);
      return Color.FromArgb(0, 50, 0);
    }
    #endregion
  }
}
