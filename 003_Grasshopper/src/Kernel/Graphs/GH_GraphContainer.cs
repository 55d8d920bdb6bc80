namespace Grasshopper.Kernel.Graphs
{
  using GH_IO;
  using GH_IO.Serialization;
  using Grasshopper.GUI;
  using Grasshopper.GUI.Canvas;

  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Windows.Forms;

  #region GraphContainer
  /// <summary>
  /// Defines a user graph as a container for raw graph data and related display attributes.
  /// Graphs are always defined on the interval [0 1]. See GH_Graph for more information.
  /// </summary>
  public class GH_GraphContainer : GH_ISerializable, IGH_ResponsiveObject
  {
    #region public delegates
    public delegate void GraphChangedEventHandler(GH_GraphContainer sender, bool bIntermediate);
    #endregion

    #region state flags
    private bool m_lockgrips = false;
    #endregion

    #region domain and data descriptors
    private IGH_Graph m_graph = null;
    private double m_x0;
    private double m_x1 = 1.0;
    private double m_y0;
    private double m_y1 = 1.0;
    #endregion

    #region editor and rendering stuff
    protected GraphicsPath m_graphpath;
    private RectangleF m_region = RectangleF.Empty;
    private int m_grip_drag_index = -1;
    private bool m_grip_drag_active = false;
    #endregion

    #region constructors and duplication
    /// <summary>Allocates a new instance of a Graph container. The domain is automatically set to [0 1].</summary>
    /// <param name="n_graph">Graph to contain.</param>
    public GH_GraphContainer(IGH_Graph n_graph)
    {
      Graph = n_graph;
    }

    /// <summary>Allocates a new instance of a Graph container. You may set the custom domain.</summary>
    /// <param name="n_graph">Graph to contain.</param>
    /// <param name="n_x0">Horizontal graph domain low coordinate. x0 should be lower than x1.</param>
    /// <param name="n_y0">Vertical graph domain low coordinate. y0 should be lower than y1.</param>
    /// <param name="n_x1">Horizontal graph domain high coordinate. x0 should be lower than x1.</param>
    /// <param name="n_y1">Vertical graph domain high coordinate. y0 should be lower than y1.</param>
    public GH_GraphContainer(IGH_Graph n_graph, double n_x0, double n_x1, double n_y0, double n_y1)
      : this(n_graph)
    {
      m_x0 = n_x0;
      m_x1 = n_x1;
      m_y0 = n_y0;
      m_y1 = n_y1;
    }

    /// <summary>
    /// Duplicates the graph and all of its contents
    /// </summary>
    /// <returns>A new GH_GraphContainer with a duplicate of the source contents.</returns>
    public GH_GraphContainer Duplicate()
    {
      // The graph is duplicated rather than shared so edits to the copy do not reach the source;
      // the cached path is not copied and is rebuilt on first draw.
      return new GH_GraphContainer(m_graph != null ? m_graph.Duplicate() : null)
      {
        m_x0 = m_x0,
        m_x1 = m_x1,
        m_y0 = m_y0,
        m_y1 = m_y1,
        m_lockgrips = m_lockgrips,
        m_region = m_region
      };
    }

    /// <summary>
    /// Prepares the graph container for use in a computational context.
    /// </summary>
    public void PrepareForUse()
    {
      if (m_graph != null)
        m_graph.PrepareForUse();
    }
    #endregion

    #region events
    public event GraphChangedEventHandler GraphChanged;

    public void OnGraphChanged(bool bIntermediate)
    {
      ClearCaches();

      if (GraphChanged != null)
        GraphChanged(this, bIntermediate);
    }

    void LocalGraphChanged(IGH_Graph sender, bool bIntermediate)
    {
      OnGraphChanged(bIntermediate);
    }
    #endregion

    #region properties
    public IGH_Graph Graph
    {
      get { return m_graph; }
      // Unsubscribing before replacing the graph keeps an old graph from raising changes on this
      // container after it is swapped out.
      set
      {
        // Unsubscribe from previous IGH_Graph's events
        if (m_graph != null)
          m_graph.GraphChanged -= LocalGraphChanged;

        m_graph = value;

        if (value != null)
        {
          // Subscribe to new IGH_Graph's events.
          m_graph.GraphChanged += LocalGraphChanged;

          // Clear all caches / existing render information
          ClearCaches();
        }
      }
    }

    /// <summary>
    /// Gets or sets the low horizontal domain end
    /// </summary>
    public double X0 { get { return m_x0; } set { m_x0 = value; } }
    /// <summary>
    /// Gets or sets the high horizontal domain end
    /// </summary>
    public double X1 { get { return m_x1; } set { m_x1 = value; } }
    /// <summary>
    /// Gets or sets the low vertical domain end
    /// </summary>
    public double Y0 { get { return m_y0; } set { m_y0 = value; } }
    /// <summary>
    /// Gets or sets the high vertical domain end
    /// </summary>
    public double Y1 { get { return m_y1; } set { m_y1 = value; } }

    /// <summary>
    /// Gets or sets whether this graph is locked for editing by the operator.
    /// </summary>
    public bool LockGrips { get { return m_lockgrips; } set { m_lockgrips = value; } }

    /// <summary>
    /// The rectangular region occupied by the graph.
    /// </summary>
    public RectangleF Region
    {
      get { return m_region; }
      set
      {
        // Setting the same region again keeps the cached path; only a real change clears caches.
        if (value == m_region)
          return;

        m_region = value;
        ClearCaches();
      }
    }
    #endregion

    #region IGH_ResponsiveObject implementation
    public GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return GH_ObjectResponse.Ignore;
    }
    public GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }
    public GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e)
    {
      return GH_ObjectResponse.Ignore;
    }

    /// <summary>
    /// A left click on an unlocked graph captures the mouse only when a grip lies within 10 canvas
    /// units of the cursor; otherwise the event passes through.
    /// </summary>
    public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left && !LockGrips)
      {
        int ndx = NearestGrip(e.CanvasLocation, 10.0);
        if (ndx < 0)
          return GH_ObjectResponse.Ignore;

        m_grip_drag_active = true;
        m_grip_drag_index = ndx;
        return GH_ObjectResponse.Capture;
      }

      return GH_ObjectResponse.Ignore;
    }
    public virtual GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left && !LockGrips && m_grip_drag_active)
      {
        // Only a drag started in RespondToMouseDown with a non-null graph sets m_grip_drag_active,
        // so m_graph and m_grip_drag_index are assumed valid here; replacing Graph or its grips
        // mid-drag breaks that.
        GH_GraphGrip grip = m_graph.Grips[m_grip_drag_index];

        double curX = grip.X;
        double curY = grip.Y;

        PointF box_loc = ToUnitBox(e.CanvasLocation);

        double pX = box_loc.X;
        double pY = box_loc.Y;

        // A vertically constrained grip keeps its X and moves only along Y; a horizontally
        // constrained one keeps its Y.
        if (grip.Constraint == GH_GripConstraint.vertical)
          pX = curX;
        if (grip.Constraint == GH_GripConstraint.horizontal)
          pY = curY;

        // Make sure we are actually moving the grip.
        if (pX == curX && pY == curY)
          return GH_ObjectResponse.Ignore;

        grip.X = pX;
        grip.Y = pY;
        grip.OnGripChanged(true);

        // The grip may clamp or reject the new position inside OnGripChanged, so the values are
        // compared again after the change; if nothing moved, no GraphChanged event is raised.
        if (grip.X == curX && grip.Y == curY)
          return GH_ObjectResponse.Ignore;

        // Intermediate change: listeners get true while dragging and a final false on mouse up, so
        // costly work can wait for the release.
        OnGraphChanged(true);
      }

      return GH_ObjectResponse.Ignore;
    }
    public virtual GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left && m_grip_drag_active)
      {
        m_grip_drag_active = false;
        m_grip_drag_index = -1;
        // The final non-intermediate change is raised on release even if the grip never moved
        // during the drag.
        OnGraphChanged(false);

        return GH_ObjectResponse.Release;
      }

      return GH_ObjectResponse.Ignore;
    }

    /// <summary>
    /// Returns the index of the grip closest to pt within max_search canvas units, or -1 when there
    /// is no graph, pt lies more than 2 units outside the region, or no grip is near enough.
    /// </summary>
    protected int NearestGrip(PointF pt, double max_search)
    {
      if (m_graph == null) { return -1; }
      if (!RectangleF.Inflate(m_region, 2.0f, 2.0f).Contains(pt)) { return -1; }

      // Squared once so it can be compared with squared distances without a square root; 10
      // becomes 100.
      max_search *= max_search;

      int ndx = -1;
      double dist = double.MaxValue;
      for (int i = 0; i < m_graph.Grips.Count; i++)
      {
        GH_GraphGrip grip = m_graph.Grips[i];

        PointF grip_pt = ToRegionBox(grip.Point);
        double d2 = (grip_pt.X - pt.X) * (grip_pt.X - pt.X) + (grip_pt.Y - pt.Y) * (grip_pt.Y - pt.Y);

        // Strict comparisons keep the lowest index when two grips are equally close.
        if (d2 >= dist) { continue; }
        if (d2 > max_search) { continue; }

        ndx = i;
        dist = d2;
      }

      return ndx;
    }
    #endregion

    #region cache management
    /// <summary>
    /// Solves the graph path. This function returns a new GraphPath for this graph, instead of storing it in the m_graphpath local 
    /// field (it is upto the caller to update this field and this opens up neat opportunities for multiple renderers or animations).
    /// 
    /// If the solution failed, this function will return null. The caller must take responsibility for detecting and handling 
    /// malformed or invalid graph paths.
    /// </summary>
    protected GraphicsPath SolveGraphPath()
    {
      // Returns null when there is no graph or the graph yields no points; callers must handle
      // null rather than draw.
      if (m_graph == null) { return null; }

      PointF[] pts = m_graph.GDI_GraphPath(m_region);
      if (pts == null) { return null; }

      // The graph returns unit-space points, which are remapped in place into region coordinates
      // before the path is built.
      RemapPointsToGraphRegion(pts);

      var graphpath = new GraphicsPath();
      graphpath.AddLines(pts);
      return graphpath;
    }

    /// <summary>
    /// Remaps computed points (usually from a graph's GDI_GraphPath function) in to the current Canvas space. 
    /// Points are unit-mapped if they were defined in graph-space.
    /// </summary>
    /// <param name="pts">Points to remap.</param>
    public void RemapPointsToGraphRegion(PointF[] pts)
    {
      if (pts == null) { return; }

      for (int i = 0; i < pts.Length; i++)
        pts[i] = ToRegionBox(pts[i]);
    }

    /// <summary>
    /// Clears all rendering caches stored locally to this graph container.
    /// </summary>
    public void ClearCaches()
    {
      // Dropping the cached path forces Internal_Render_Graph to solve it again on the next draw;
      // any change to region, graph or grips must come through here.
      m_graphpath = null;

      // Clear caches on the graph too.
      if (m_graph != null)
        m_graph.ClearCaches();
    }
    #endregion

    #region graphics management

    /// <summary>
    /// Draw order matters: background, grid, sample lines, curve, grips, then domain tags, so later
    /// layers sit on top. With no graph only a dimmed background is drawn.
    /// </summary>
    public void Render(Graphics G, bool bIncludeDomainTags, List<double> samples)
    {
      if (m_graph == null)
      {
        Render_GraphBackground(G, m_region, false);
        return;
      }

      Render_GraphBackground(G, m_region, true);

      // Each Pre hook can return HideDefault to replace the default drawing; the matching Post
      // hook still runs either way.
      if (m_graph.Draw_PreRenderGrid(G, this) != GH_GraphDrawInstruction.skip)
        Render_GraphGrid(G, m_region);

      m_graph.Draw_PostRenderGrid(G, this);

      if (!m_graph.IsValid)
        Internal_Render_InvalidIcon(G);

      // Sample lines are drawn only for 1 to 20 samples; FadeColour fades the colour as the count
      // nears 20.
      if (samples != null && samples.Count <= 20 && samples.Count > 0)
      {
        Color samplegray = GH_GraphicsUtil.FadeColour(20.0, 1.0, samples.Count, Color.DarkRed);
        Pen pg = new Pen(samplegray, 1.0f);
        foreach (double rawsample in samples)
        {
          // Skip unrepresented samples
          if (rawsample < m_x0) { continue; }
          if (rawsample > m_x1) { continue; }

          // Maps a domain sample to unit space; with domain [2 6], a sample of 3 gives 0.25, a
          // quarter of the way across the region.
          double sample = (rawsample - m_x0) / (m_x1 - m_x0);
          int x = Convert.ToInt32(m_region.Left + sample * m_region.Width);
          G.DrawLine(pg, x, m_region.Y, x, m_region.Bottom);
        }
        pg.Dispose();
      }

      if (m_graph.Draw_PreRenderGraph(G, this) != GH_GraphDrawInstruction.skip)
        Internal_Render_Graph(G);

      m_graph.Draw_PostRenderGraph(G, this);

      Internal_Render_Grips(G);

      if (m_graph.Draw_PreRenderTags(G, this) != GH_GraphDrawInstruction.skip)
        {
        if (bIncludeDomainTags)
          {
          Internal_Render_TagX(G, m_region, m_x0, m_x1);
          Internal_Render_TagY(G, m_region, m_y0, m_y1);
          }
        }

      m_graph.Draw_PostRenderTags(G, this);
    }
    
    protected void Internal_Render_Graph(Graphics G)
    {
      if (m_graph == null) { return; }

      if (m_graphpath == null)
        m_graphpath = SolveGraphPath();

      if (m_graphpath == null) { return; }

      // Smoothing mode
      G.SmoothingMode = SmoothingMode.HighQuality;

      // Clip our flow to the editor region.
      G.SetClip(m_region);

      // Draw the path
      Pen graphpen = Render_GraphPen();
      G.DrawPath(graphpen, m_graphpath);
      graphpen.Dispose();

      G.ResetClip();
    }

    protected void Internal_Render_Grips(Graphics G)
    {
      // Locked graphs show neither grips nor constraint guides.
      if (m_lockgrips) { return; }
      if (m_graph == null) { return; }
      if (m_graph.Grips == null) { return; }

      // Render constraint pathways before rendering the points.
      foreach (GH_GraphGrip grip in m_graph.Grips)
      {
        switch (grip.Constraint)
        {
          case GH_GripConstraint.horizontal:
            int y = Convert.ToInt32(ToRegionBox_y(grip.Y));
            if (grip.Constraint == GH_GripConstraint.horizontal)
              Internal_Render_HorizontalConstraint(G, y);
            break;
          case GH_GripConstraint.vertical:
            int x = Convert.ToInt32(ToRegionBox_x(grip.X));
            if (grip.Constraint == GH_GripConstraint.vertical)
              Internal_Render_VerticalConstraint(G, x);
            break;
          default:
            break;
        }
      }

      // Inflated by 1 so grips lying exactly on the border still pass the rounding and Contains
      // check and are drawn.
      RectangleF render_area = m_region;
      render_area.Inflate(1.0f, 1.0f);

      for (int i = 0; i < m_graph.Grips.Count; i++)
      {
        // When a grip's default drawing is hidden, its Post hook is still called so custom drawing
        // stays paired.
        if (m_graph.Draw_PreRenderGrip(G, this, i) == GH_GraphDrawInstruction.skip)
        {
          m_graph.Draw_PostRenderGrip(G, this, i);
          continue;
        }

        GH_GraphGrip grip = m_graph.Grips[i];

        // Calculate the region-box coordinates for this grip.
        int x_gr = Convert.ToInt32(ToRegionBox_x(grip.X));
        int y_gr = Convert.ToInt32(ToRegionBox_y(grip.Y));

        // Render the actual control (using region box coordinates).
        if (render_area.Contains(x_gr, y_gr))
          Internal_Render_Grip(G, x_gr, y_gr);

        m_graph.Draw_PostRenderGrip(G, this, i);
      }
    }

    protected void Internal_Render_TagX(Graphics g, RectangleF graphrec, double r_a, double r_b)
    {
      string tag = string.Format("{0} : {1}", r_a, r_b);
      Internal_Render_TextTag(g, graphrec, true, tag);
    }

    protected void Internal_Render_TagY(Graphics g, RectangleF graphrec, double r_a, double r_b)
    {
      string tag = string.Format("{0} : {1}", r_a, r_b);
      Internal_Render_TextTag(g, graphrec, false, tag);
    }

    protected void Internal_Render_TextTag(Graphics g, RectangleF graphrec, bool lowerright, string tag)
    {
      // Elements[0] is the horizontal scale of the canvas transform; tags get crisp text at 1:1,
      // smooth text down to 0.6 zoom, and are skipped below that.
      if (g.Transform.Elements[0] == 1.0f)
        g.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      else if (g.Transform.Elements[0] >= 0.6f)
        g.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
      else
        return;

      SolidBrush bg_brush = null;
      SolidBrush fg_brush = null;
      Pen fg_pen = null;

      Internal_Render_TagGDIObjects(g.Transform.Elements[0], ref bg_brush, ref fg_brush, ref fg_pen);

      SizeF textsize = g.MeasureString(tag, GH_FontServer.Small);

      Rectangle tagrec = new Rectangle();
      // The X tag sits in the lower right corner and the Y tag in the upper left, each padded by 5
      // horizontally and 2 vertically.
      if (lowerright)
        tagrec = new Rectangle(Convert.ToInt32(graphrec.Right - textsize.Width) - 5, Convert.ToInt32(graphrec.Bottom - textsize.Height) - 2, Convert.ToInt32(textsize.Width) + 5, Convert.ToInt32(textsize.Height) + 2);
      else
        tagrec = new Rectangle(Convert.ToInt32(graphrec.Left), Convert.ToInt32(graphrec.Top), Convert.ToInt32(textsize.Width) + 5, Convert.ToInt32(textsize.Height) + 2);

      g.FillRectangle(bg_brush, tagrec);
      g.DrawString(tag, GH_FontServer.Small, fg_brush, tagrec, GH_TextRenderingConstants.CenterCenter);
      g.DrawRectangle(fg_pen, tagrec);

      bg_brush.Dispose();
      fg_brush.Dispose();
      fg_pen.Dispose();
    }

    protected void Internal_Render_TagGDIObjects(float zoom, ref SolidBrush bg_brush, ref SolidBrush fg_brush, ref Pen fg_pen)
    {
      Color bg_col = Color.White;
      Color fg_col = Color.Black;

      // Below 1.0 zoom the tags fade: BlendInteger maps zoom 0.6 to 0.9 onto alpha 0 to 255.
      if (zoom < 1.0f)
      {
        int alpha = GH_GraphicsUtil.BlendInteger(0.6, 0.9, 0, 255, zoom);
        bg_col = Color.FromArgb(alpha, bg_col);
        fg_col = Color.FromArgb(alpha, fg_col);
      }

      bg_brush = new SolidBrush(bg_col);
      fg_brush = new SolidBrush(fg_col);
      fg_pen = new Pen(fg_col);
    }

    protected void Internal_Render_VerticalConstraint(Graphics g, int x)
    {
      // A guide exactly on or outside the region edge would overlap the border, so it is skipped.
      if (x <= m_region.Left || x >= m_region.Right) { return; }

      Pen p = Render_GuidePen();
      g.DrawLine(p, x, m_region.Bottom, x, m_region.Top);
      p.Dispose();
    }

    protected void Internal_Render_HorizontalConstraint(Graphics g, int y)
    {
      if (y <= m_region.Top || y >= m_region.Bottom) { return; }

      Pen p = Render_GuidePen();
      g.DrawLine(p, m_region.Left, y, m_region.Right, y);
      p.Dispose();
    }

    protected void Internal_Render_Grip(Graphics g, int x, int y)
    {
      // A 6 by 6 circle centred on the grip point.
      var er = new Rectangle(x - 3, y - 3, 6, 6);
      var gr = new Pen(Color.Black, 2.0f);

      g.FillEllipse(Brushes.White, er);
      g.DrawEllipse(gr, er);

      gr.Dispose();
    }

    protected void Internal_Render_InvalidIcon(Graphics g)
    {
      var img = Grasshopper.Resources.Res_SignalIcons.Warning_40x40;

      g.DrawImage(img, Convert.ToInt32(m_region.X + 0.5 * m_region.Width - 0.5 * img.Width), Convert.ToInt32(m_region.Y + 0.5 * m_region.Height - 0.5 * img.Height), img.Width, img.Height);
    }

    protected void Internal_Render_LockedIcon(Graphics g)
    {
    }

    public static void Render_GraphBackground(Graphics G, RectangleF region, bool bActive)
    {
      int alpha = 100;

      if (bActive)
        alpha = 150;

      var brush = new System.Drawing.SolidBrush(Color.FromArgb(alpha, Color.White));
      G.FillRectangle(brush, region);
      brush.Dispose();

      G.DrawRectangle(Pens.Black, Convert.ToInt32(region.X), Convert.ToInt32(region.Y), Convert.ToInt32(region.Width), Convert.ToInt32(region.Height));
    }

    public static void Render_GraphGrid(Graphics G, RectangleF region)
    {
      var minor_gray = new Pen(Color.FromArgb(25, Color.Black));
      var major_gray = new Pen(Color.FromArgb(150, Color.Black));

      Rectangle render_region = new Rectangle(Convert.ToInt32(region.X), Convert.ToInt32(region.Y), Convert.ToInt32(region.Width), Convert.ToInt32(region.Height));

      // Draws the nine inner lines at 0.1 to 0.9; the 0.99 limit allows for float drift so the
      // tenth line, on the border, is never added.
      for (float f = 0.1f; f <= 0.99f; f += 0.1f)
      {
        float x = render_region.X + f * render_region.Width;
        G.DrawLine(minor_gray, x, render_region.Top, x, render_region.Bottom);
      }
      for (float f = 0.1f; f <= 0.99f; f += 0.1f)
      {
        float y = render_region.Y + f * render_region.Height;
        G.DrawLine(minor_gray, render_region.Left, y, render_region.Right, y);
      }

      G.DrawRectangle(major_gray, render_region);

      major_gray.Dispose();
      minor_gray.Dispose();
    }

    public static Pen Render_GuidePen()
    {
      return new Pen(Color.DarkRed);
    }

    public static Pen Render_GraphPen()
    {
      return new Pen(Color.Black, 2.0f)
      {
        LineJoin = LineJoin.Round
      };
    }

    public static void Render_VerticalConstraint(Graphics g, RectangleF rec, double t)
    {
      // Guides at or outside 0 and 1 would fall on the border and are not drawn.
      if (t <= 0.0 || t >= 1.0) { return; }

      int px = Convert.ToInt32(rec.X + t * rec.Width);

      Pen p = Render_GuidePen();
      g.DrawLine(p, px, rec.Bottom, px, rec.Top);

      p.Dispose();
    }

    public static void Render_HorizontalConstraint(Graphics g, RectangleF rec, double t)
    {
      if (t <= 0.0 || t >= 1.0) { return; }

      // Unit Y grows upward while canvas Y grows downward, so the height is measured from the
      // bottom; t = 0.25 on a 100-high rect at Y 0 gives py 75.
      int py = Convert.ToInt32(rec.Bottom - t * rec.Height);

      Pen p = Render_GuidePen();
      g.DrawLine(p, rec.Left, py, rec.Right, py);

      p.Dispose();
    }

    #endregion

    #region mapping and graph sampling

    /// <summary>
    /// Unit to domain: with domain [2 6], 0.5 gives 4. A zero-width domain makes the From mappings
    /// divide by zero.
    /// </summary>
    public double ToX(double t_unit)
    {
      return m_x0 + t_unit * (m_x1 - m_x0);
    }
    public double ToY(double t_unit)
    {
      return m_y0 + t_unit * (m_y1 - m_y0);
    }
    public double FromX(double t)
    {
      return (t - m_x0) / (m_x1 - m_x0);
    }
    public double FromY(double t)
    {
      return (t - m_y0) / (m_y1 - m_y0);
    }

    /// <summary>
    /// Maps a point from region-space into unit-space.
    /// </summary>
    /// <param name="pt">Region point.</param>
    /// <returns>Point in unit space I =/= Unit I.</returns>
    public PointF ToUnitBox(PointF pt)
    {
      // Region to unit space, flipping Y so the bottom edge is 0; a zero-sized region gives
      // infinities or NaN.
      float x = (pt.X - m_region.X) / m_region.Width;
      float y = (pt.Y - m_region.Y) / m_region.Height;
      return new PointF(x, 1.0f - y);
    }

    /// <summary>
    /// Maps a point in unit-space into its corresponding place in region-space.
    /// </summary>
    /// <param name="pt">Unit point.</param>
    /// <returns>Point in region space.</returns>
    public PointF ToRegionBox(PointF pt)
    {
      return new PointF(ToRegionBox_x(pt.X), ToRegionBox_y(pt.Y));
    }
    public float ToRegionBox_x(double x)
    {
      return m_region.X + Convert.ToSingle(x) * m_region.Width;
    }
    public float ToRegionBox_y(double y)
    {
      return m_region.Bottom - Convert.ToSingle(y) * m_region.Height;
    }
    
    /// <summary>
    /// Fundamental function to sample the characteristic graph associated with this container at a given target sample.
    /// Samples completely map to the current domain as defined by the local X0 - X1 and Y0 - Y1 values.
    /// </summary>
    /// <param name="t">Domain position.</param>
    /// <returns>Sample value.</returns>
    public double ValueAt(double t)
    {
      // The domain value is mapped to unit X, sampled, and mapped back into the Y domain. A null
      // graph throws here; TryValueAt turns any exception into NaN.
      return ToY(m_graph.ValueAt(FromX(t)));
    }

    /// <summary>
    /// Fundamental function to safely try and sample the characteristic graph associated with this container at a given target sample.
    /// Samples completely map to the current domain as defined by the local X0 - X1 and Y0 - Y1 values.
    /// </summary>
    /// <param name="t">Domain position.</param>
    /// <returns>Sample value.</returns>
    public double TryValueAt(double t)
    {
      try
      {
        return ValueAt(t);
      }
      catch (Exception)
      {
        return double.NaN;
      }
    }
    #endregion

    #region serialization

    /// <summary>
    /// The order LockGrips, Domain, Graph matches what Read expects; the domain is written even
    /// when the graph is missing.
    /// </summary>
    public bool Write(GH_IWriter writer)
    {
      // Ensure the write operations begin with:
      //
      //    LockGrips    : Boolean
      //    Chunk        : Domain
      //    Chunk        : Graph
      //
      //

      writer.SetBoolean("LockGrips", LockGrips);

      var domain = writer.CreateChunk("Domain");
      domain.SetDouble("x0", X0);
      domain.SetDouble("x1", X1);
      domain.SetDouble("y0", Y0);
      domain.SetDouble("y1", Y1);

      if (m_graph == null)
      {
        writer.AddMessage("Graph object is null, this should not have happened", GH_Message_Type.error);
        // A missing graph is reported as an error but the write still returns true, so the rest of
        // the archive is saved.
        return true;
      }

      var graph = writer.CreateChunk("Graph");
      graph.SetGuid("container_id", m_graph.GraphTypeID);
      graph.SetString("container_name", m_graph.Name);

      return m_graph.Write(graph);
    }

    public bool Read(GH_IReader reader)
    {
      LockGrips = reader.GetBoolean("LockGrips");
      // The old graph is dropped first, so a failed read leaves the container with no graph
      // instead of stale data.
      Graph = null;

      //
      // Chunk 1: Domain Definition
      //

      var chunk_domain = reader.FindChunk("Domain");
      if (chunk_domain == null)
      {
        reader.AddMessage("Domain chunk is missing. This archive is corrupt.", GH_Message_Type.error);
        return false;
      }

      m_x0 = chunk_domain.GetDouble("x0");
      m_x1 = chunk_domain.GetDouble("x1");
      m_y0 = chunk_domain.GetDouble("y0");
      m_y1 = chunk_domain.GetDouble("y1");

      //
      // Chunk 2: Graph definition
      //

      var chunk_graph = reader.FindChunk("Graph");

      // Graphs are optional.
      if (chunk_graph == null)
        return true;

      // Allocate a graph of `type`.
      Guid graph_id = chunk_graph.GetGuid("container_id");
      string graph_name = chunk_graph.GetString("container_name");

      // The graph type is rebuilt from its stored id; the stored name is only used in the error
      // message.
      var graph = Instances.ComponentServer.EmitGraph(graph_id);
      if (graph == null)
      {
        reader.AddMessage(string.Format("Graph {0} could not be instantiated.", graph_name), GH_Message_Type.error);
        return false;
      }

      // Read actual graph data
      if (!graph.Read(chunk_graph))
      {
        Graph = null;
        return false;
      }

      // Everything went fine!
      graph.ClearCaches();
      Graph = graph;
      return true;
    }
    #endregion
  }
  #endregion
}
