/*
 * Animates a set of particles along randomly generated elliptical tracks and hands the drawing of
 * each frame to pluggable paint delegates. A Windows Forms timer exists only while the panel is
 * visible; each tick advances every particle's parameter on its track, rebuilds the shared
 * Particles list and calls Refresh. All drawing happens in OnPaintBackground: a hatched backdrop,
 * then PaintDelegate, then OverlayDelegate, then a one-pixel frame. The static painters cast the
 * control back to this panel, scale the normalized particle positions into the client rectangle
 * and draw a figure from them. Some painters also write ParticleSpeed or keep cached state in the
 * control's Tag, so switching painters resets that state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino;
using Rhino.UI;



using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.Delaunay;
using Grasshopper.Kernel.Geometry.Voronoi;
using Plane = Rhino.Geometry.Plane;
using Grasshopper.Kernel.Graphs;
using Grasshopper.Resources;
using System.Linq;


namespace Grasshopper.GUI
{
  /// <summary>
  /// Panel whose own drawing is limited to a hatched backdrop and a frame; the animated content
  /// comes from PaintDelegate and OverlayDelegate, which can be set to any of the static painters
  /// below or to an outside method with the same signature.
  /// </summary>
  public class GH_AnimatedProcessPanel : GH_DoubleBufferedPanel
  {
    #region delegates
    /// <summary>
    /// Signature shared by every painter: the panel arrives typed as a Control, together with the
    /// PaintEventArgs of the current OnPaintBackground call, so painters draw straight onto that
    /// Graphics.
    /// </summary>
    public delegate void GH_PaintDelegate(Control control, PaintEventArgs e);
    #endregion

    #region members

    /// <summary>
    /// Exists only while the panel is visible; DisableTimer disposes it and sets it to null, and
    /// EnableTimer builds a new one the next time the panel is shown.
    /// </summary>
    private System.Windows.Forms.Timer m_timer;
    /// <summary>
    /// Current particle positions in track space, which is roughly the unit square but not bounded
    /// by it: a track centred at y 0.75 with radius 1.0 reaches y 1.75. Null until the first tick
    /// or after ParticleCount changes.
    /// </summary>
    private List<Point3d> m_particles;
    /// <summary>
    /// One closed track per particle, reparameterized to the domain 0..1 so a value in m_t
    /// addresses the whole loop directly.
    /// </summary>
    private List<Curve> m_tracks;
    /// <summary>
    /// Current parameter of each particle on its own track, kept within 0..1 by the wrap in
    /// UpdateParticles; index i matches index i in m_tracks and m_f.
    /// </summary>
    private List<double> m_t;
    /// <summary>
    /// Per-particle base step between 0.001 and 0.01; UpdateParticles multiplies it by
    /// ParticleSpeed on every tick.
    /// </summary>
    private List<double> m_f;

    /// <summary>
    /// Drawn first, after the hatched backdrop; a non-null value here or in m_overlayDelegate keeps
    /// the timer ticks from being skipped.
    /// </summary>
    private GH_PaintDelegate m_paintDelegate;
    /// <summary>
    /// Drawn after m_paintDelegate so it lands on top of it, and before the frame.
    /// </summary>
    private GH_PaintDelegate m_overlayDelegate;
    #endregion
    #region constructors
    /// <summary>
    /// Ties the timer to the panel's lifetime: showing it starts ticking, hiding it or destroying
    /// its handle stops and disposes the timer.
    /// </summary>
    public GH_AnimatedProcessPanel()
    {
      HandleDestroyed += GH_PleaseWaitPanel_HandleDestroyed;
      VisibleChanged += GH_PleaseWaitPanel_VisibleChanged;
    }
    #endregion

    #region private methods
    /// <summary>
    /// Creates the timer on first use and starts it; it returns early in the designer, so the
    /// animation only runs at run time.
    /// </summary>
    private void EnableTimer()
    {
      if (DesignMode) return;

      if (m_timer == null)
      {
        m_timer = new System.Windows.Forms.Timer();
        // A 50 ms interval gives at most about 20 position updates and repaints per second.
        m_timer.Interval = 50;
        m_timer.Tick += TimerTick;
      }
      m_timer.Start();
    }
    /// <summary>
    /// Unsubscribes, stops, disposes and clears the timer so no tick can reach a panel without a
    /// handle; it does nothing when the timer is already null, so a hide followed by a handle
    /// destruction is harmless.
    /// </summary>
    private void DisableTimer()
    {
      if (m_timer == null)
        return;

      m_timer.Tick -= TimerTick;
      m_timer.Stop();
      m_timer.Dispose();
      m_timer = null;
    }
    /// <summary>
    /// Particles are neither created nor advanced until at least one delegate is set, so painters
    /// that run later find Particles still null and must check for it.
    /// </summary>
    private void TimerTick(object sender, EventArgs e)
    {
      if (m_paintDelegate == null && m_overlayDelegate == null) return;
      // Positions are advanced before the repaint, so every painter in one paint pass sees the
      // same frame of particles.
      UpdateParticles();
      // Refresh invalidates and repaints at once rather than waiting for the message queue,
      // keeping paints in step with ticks.
      Refresh();
    }
    private void GH_PleaseWaitPanel_VisibleChanged(object sender, EventArgs e)
    {
      // Visibility fully controls the animation; a panel that is never shown never creates
      // particles.
      if (Visible) { EnableTimer(); } else { DisableTimer(); }
    }
    private void GH_PleaseWaitPanel_HandleDestroyed(object sender, EventArgs e)
    {
      // Covers teardown paths where VisibleChanged does not fire, so the timer never ticks against
      // a destroyed handle.
      DisableTimer();
    }
    #endregion

    #region properties
    /// <summary>
    /// Default of 50 particles; the setter below never allows fewer than 3.
    /// </summary>
    private int m_particleCount = 50;
    /// <summary>
    /// Changing the count discards the particle list so CreateParticles rebuilds every track with
    /// the new count on the next tick. Setting 1 stores 3; setting the current value keeps the
    /// existing particles and their tracks.
    /// </summary>
    public int ParticleCount
    {
      get { return m_particleCount; }
      set
      {
        value = Math.Max(value, 3);
        if (m_particleCount == value) return;
        m_particleCount = value;
        m_particles = null;
      }
    }
    /// <summary>
    /// Returns the live list that UpdateParticles clears and refills on every tick, not a snapshot;
    /// it is null before the first tick and right after ParticleCount changes.
    /// </summary>
    public List<Point3d> Particles
    {
      get { return m_particles; }
    }
    /// <summary>
    /// Builds a fresh list of track tangents, one per particle, by locating each particle on its
    /// own track and taking the tangent there. It returns null when there are no particles or when
    /// the particle and track counts differ, so callers must check before indexing.
    /// </summary>
    public List<Vector3d> ParticleDirections
    {
      get
      {
        if (m_particles == null) return null;
        if (m_particles.Count != m_tracks.Count) return null;

        List<Vector3d> res = new List<Vector3d>();
        for (int i=0; i<m_particles.Count; i++)
        {
          double t;
          // The parameter is recovered from the position rather than read from m_t; since each
          // position was produced by PointAt on the same track, it lands on that same point of the
          // curve.
          m_tracks[i].ClosestPoint(m_particles[i], out t);
          res.Add(m_tracks[i].TangentAt(t));
        }
        return res;
      }
    }

    /// <summary>
    /// Multiplier applied to every particle's base step; at the default 0.5 a step ranges from
    /// 0.0005 to 0.005 of a lap per tick.
    /// </summary>
    private double m_speed = 0.5;
    public double ParticleSpeed
    {
      get { return m_speed; }
      set { m_speed = value; }
    }
    #endregion

    #region routines
    /// <summary>
    /// Rebuilds every track, start parameter and step for ParticleCount particles; m_particles is
    /// left empty and is filled by UpdateParticles. The random generator is seeded with Width +
    /// Height, so a 200 by 100 panel always uses seed 300 and gets the same tracks each time they
    /// are rebuilt.
    /// </summary>
    private void CreateParticles()
    {
      m_particles = new List<Point3d>(ParticleCount);
      m_tracks = new List<Curve>(ParticleCount);
      m_t = new List<double>(ParticleCount);
      m_f = new List<double>(ParticleCount);

      Random rand = new Random(Width + Height);
      // Counts from 1 to ParticleCount inclusive, so it runs exactly ParticleCount times.
      for (int i=1; i<=ParticleCount; i++)
      {
        // Circle centres fall between 0.25 and 0.75 on both axes and radii between 0.5 and 1.0, so
        // tracks cross the middle of the unit square but often extend past its edges.
        double x = 0.25 + 0.5 * rand.NextDouble();
        double y = 0.25 + 0.5 * rand.NextDouble();
        double r = 0.5 + 0.5 * rand.NextDouble();
        Circle circle = new Circle(new Point3d(x, y, 0.0), r);
        Curve track = circle.ToNurbsCurve();

        // Squashes the circle along its plane's X axis by 0.05 to 0.55 and then turns it by 0 to
        // pi about its centre; a radius of 0.8 with scale 0.25 becomes an ellipse with half-axes
        // 0.2 and 0.8 at a random angle.
        double scale_f = 0.05 + rand.NextDouble() * (0.50);
        double angle_f = Math.PI * rand.NextDouble();
        track.Transform(Transform.Scale(circle.Plane, scale_f, 1.0, 1.0));
        track.Transform(Transform.Rotation(angle_f, circle.Center));

        // Forces the parameter domain to 0..1 regardless of how the NURBS circle was
        // parameterized, so m_t and the wrap in UpdateParticles share one scale.
        track.Domain = new Interval(0.0, 1.0);
        m_tracks.Add(track);
        // A random start parameter spreads the particles around their loops instead of starting
        // them all at the same seam.
        m_t.Add(rand.NextDouble());
        // At 20 ticks per second and speed 0.5, a step of 0.005 completes a lap in 200 ticks (10
        // s) and a step of 0.0005 needs 2000 ticks (100 s).
        m_f.Add(0.001 + rand.NextDouble() * 0.009);
      }
    }
    /// <summary>
    /// Advances each particle one step along its own track and stores the new positions; it creates
    /// the particles on first use, so the tick handler needs no separate initialization call.
    /// </summary>
    private void UpdateParticles()
    {
      if (m_particles == null) CreateParticles();

      // Clears and refills the same list rather than replacing it, so a reference taken from
      // Particles sees the new positions.
      m_particles.Clear();
      for (int i = 0; i < m_tracks.Count; i++)
      {
          
        // The step scales with ParticleSpeed, which some painters overwrite on every paint, so the
        // painter in use decides how fast the particles move.
        double dom = m_t[i] + (m_f[i] * ParticleSpeed);

        // Wraps past the seam of the closed track: 0.998 plus a step of 0.003 gives 1.001, which
        // becomes 0.001.
        while (dom > 1.0) { dom -= 1.0; }
        

        m_t[i] = dom;
        // Positions are taken in track order, so index i in Particles always belongs to track i,
        // which ParticleDirections relies on.
        m_particles.Add(m_tracks[i].PointAt(dom));
      }
    }
    #endregion

    #region public methods
    /// <summary>
    /// Main painter; assigning it is enough to start the timer ticks producing frames.
    /// </summary>
    public GH_PaintDelegate PaintDelegate
    {
      get { return m_paintDelegate; }
      set { m_paintDelegate = value; }
    }
    /// <summary>
    /// Second painter drawn on top of PaintDelegate; it also keeps the ticks running when
    /// PaintDelegate is null.
    /// </summary>
    public GH_PaintDelegate OverlayDelegate
    {
      get { return m_overlayDelegate; }
      set { m_overlayDelegate = value; }
    }
    #endregion

    #region drawing
    /// <summary>
    /// All visible output is produced here, since OnPaint is left empty. Order matters: the
    /// cross-hatched backdrop uses a colour offset by 5 from BackColor, each delegate's exceptions
    /// are swallowed so a failing painter only loses the rest of its own drawing, and the frame is
    /// drawn last so it stays on top.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      HatchBrush hb = new HatchBrush(HatchStyle.Cross, GH_GraphicsUtil.OffsetColour(BackColor, 5), BackColor);
      e.Graphics.FillRectangle(hb, 0, 0, Width, Height);
      hb.Dispose();

      // A painter that throws is silently ignored, and the overlay and frame still draw.
      if (m_paintDelegate != null)  { try {  m_paintDelegate(this, e);  } catch (Exception) { } }
      if (m_overlayDelegate != null) { try {  m_overlayDelegate(this, e);  } catch (Exception) { } }

      Rectangle frame = ClientRectangle;
      // DrawRectangle covers width plus one pixels, so shrinking by one keeps the right and bottom
      // edges inside the client area.
      frame.Width--;
      frame.Height--;
      e.Graphics.DrawRectangle(Pens.Black, frame);
    }
    /// <summary>
    /// Left empty on purpose so nothing is drawn over the content already painted in
    /// OnPaintBackground.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
    }
    #endregion

    #region particle drawers
    /// <summary>
    /// Draws closed smooth loops through the particles as control points: one curve for each degree
    /// from 2 up to 7 or to the point count minus one, whichever is lower. With 5 particles there
    /// are 6 control points after closing, so degrees 2 to 5 are drawn.
    /// </summary>
    public static void BezierPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      // Fewer than five particles is treated as too few to draw anything.
      if (panel.Particles.Count < 5) return;

      #region do work
      List<Point3d> temp = new List<Point3d>();
      temp.AddRange(panel.Particles);
      // Repeating the first point as the last control point brings each curve back to its start,
      // so the figures look closed.
      temp.Add(temp[0]);

      Rectangle rect = control.ClientRectangle;
      // Maps track space to pixels: x 0.5 in a 200-wide client area at X 0 becomes 100. Points
      // outside 0..1 land outside the panel.
      for (int i=0; i<temp.Count; i++)
      {
        Point3d temp_i = temp[i];
        temp_i.X = rect.X + temp_i.X * rect.Width;
        temp_i.Y = rect.Y + temp_i.Y * rect.Height;
        temp[i] = temp_i;
      }

      GraphicsPath path = new GraphicsPath();
      for (int i=2; i<=7; i++)
      {
        // A control-point curve of degree i needs more than i points, so the loop stops once the
        // degree reaches the point count.
        if (i >= temp.Count)
          break;

        Curve ccc = Curve.CreateControlPointCurve(temp, i);

        List<PointF> tmp = new List<PointF>();
        // Samples each curve in 500 equal parameter steps and joins them with straight segments,
        // because GDI+ cannot draw the NURBS curve directly.
        for (double t=ccc.Domain.Min; t<=ccc.Domain.Max; t+=ccc.Domain.Length/500.0)
        {
          Point3d t_t = ccc.PointAt(t);
          float t_x = Convert.ToSingle(t_t.X);
          float t_y = Convert.ToSingle(t_t.Y);
          tmp.Add(new PointF(t_x, t_y));
        }

        path.AddLines(tmp.ToArray());
        // Each degree becomes its own closed figure inside a single path, so one pair of DrawPath
        // calls strokes them all.
        path.CloseFigure();
      }
      #endregion

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      // The wide faint pen is drawn under the narrow stronger pen to give a soft glow around each
      // stroke; the same two-pen pattern recurs in most painters below.
      Pen pen1 = new Pen(Color.FromArgb(10, control.ForeColor), 3.0f);
      Pen pen2 = new Pen(Color.FromArgb(80, control.ForeColor), 1.0f);
      e.Graphics.DrawPath(pen1, path);
      e.Graphics.DrawPath(pen2, path);
      pen1.Dispose();
      pen2.Dispose();
      path.Dispose();
    }
    /// <summary>
    /// Draws one blob outline around all particles by passing tiny 2 by 2 circles at each particle
    /// to GH_GDI_Util.Freeform_Blob, then strokes and fills the returned path. Nothing is drawn
    /// when that call returns null.
    /// </summary>
    public static void MetaballPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count == 0) return;

      #region do work
      List<RectangleF> circles = new List<RectangleF>();
      Rectangle rect = control.ClientRectangle;

      for (int i=0; i<panel.Particles.Count; i++)
      {
        double xxx = panel.Particles[i].X;
        double yyy = panel.Particles[i].Y;
        xxx = rect.X + xxx * rect.Width;
        yyy = rect.Y + yyy * rect.Height;
        // Each circle is centred on the particle: the 2-pixel square starts one pixel up and left
        // of it.
        circles.Add(new RectangleF(Convert.ToSingle(xxx - 1.0), Convert.ToSingle(yyy - 1.0), 2.0f, 2.0f));
      }

      // The size passed to the blob builder is 15 percent of the smaller panel dimension: 0.15 *
      // 100 = 15 for a 200 by 100 panel.
      int ppp = Convert.ToInt32(0.15 * Math.Min(control.Width, control.Height));
      GraphicsPath path = GH_GDI_Util.Freeform_Blob(circles, ppp, 2.0, GH_Util.MetaBall.GH_Context.InverseSquareSolver, 5.0);
      #endregion

      if (path != null)
      {
        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

        // The two colours offset from ForeColor by 80 and 20 become the top and bottom of the
        // vertical fill gradient.
        Color c1 = GH_GraphicsUtil.OffsetColour(control.ForeColor, 80);
        Color c2 = GH_GraphicsUtil.OffsetColour(control.ForeColor, 20);

        Pen pen1 = new Pen(Color.FromArgb(20, control.ForeColor), 5.0f);
        Pen pen2 = new Pen(Color.FromArgb(40, control.ForeColor), 3.0f);
        Pen pen3 = new Pen(Color.FromArgb(80, control.ForeColor), 1.0f);

        LinearGradientBrush brush = new LinearGradientBrush(control.ClientRectangle, c1, c2, LinearGradientMode.Vertical);
        brush.WrapMode = WrapMode.TileFlipXY;

        // Widest pen first, then the middle pen, then the fill, then the thin outline on top, so
        // the fill covers the inner half of the wider halo strokes.
        e.Graphics.DrawPath(pen1, path);
        e.Graphics.DrawPath(pen2, path);
        e.Graphics.FillPath(brush, path);
        e.Graphics.DrawPath(pen3, path);

        brush.Dispose();
        pen3.Dispose();
        pen2.Dispose();
        pen1.Dispose();
        path.Dispose();
      }
    }
    /// <summary>
    /// Computes the Delaunay connectivity of the particles and draws every link once as a pair of
    /// gradient lines that are strongest near the two nodes and faintest at the middle.
    /// </summary>
    public static void DelaunayPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count == 0) return;

      Node2List nodes = new Node2List(panel.Particles);

      Rectangle rect = control.ClientRectangle;
      for (int i = 0; i < nodes.Count; i++)
      {
        // Positions are converted to pixels before solving, so the triangulation and every drawn
        // coordinate share one space.
        nodes[i].x = rect.X + nodes[i].x * rect.Width;
        nodes[i].y = rect.Y + nodes[i].y * rect.Height;
      }

      // Returns null when no connectivity can be built, in which case nothing is drawn.
      Connectivity con = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Connectivity(nodes, 0.0, true);

      if (con != null)
      {
        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        Color c1 = Color.FromArgb(80, 80, 80);
        Color c2 = Color.FromArgb(20, 20, 20);


        for (int i = 0; i < nodes.Count; i++)
        {

          float xxx = Convert.ToSingle(nodes[i].x);
          float yyy = Convert.ToSingle(nodes[i].y);
          List<int> list = con.GetConnections(i);

          foreach (int l in list)
          {
            // Each link appears in both nodes' connection lists; keeping only neighbours with a
            // higher index draws each link once.
            if (l <= i)
              continue;

            float xxx_l = Convert.ToSingle(nodes[l].x);
            float yyy_l = Convert.ToSingle(nodes[l].y);
            LinearGradientBrush lgb1 = new LinearGradientBrush(new PointF(xxx, yyy), new PointF(xxx_l, yyy_l), Color.FromArgb(20, panel.ForeColor), Color.FromArgb(10, panel.ForeColor));
            LinearGradientBrush lgb2 = new LinearGradientBrush(new PointF(xxx, yyy), new PointF(xxx_l, yyy_l), Color.FromArgb(150, panel.ForeColor), Color.FromArgb(30, panel.ForeColor));
            lgb1.WrapMode = WrapMode.TileFlipXY;
            // SetSigmaBellShape(0.5) puts the ending colour at the middle of the line and the
            // starting colour at both ends, so the alpha goes from 20 at the nodes to 10 mid-line
            // for the wide pen and from 150 to 30 for the thin one.
            lgb1.SetSigmaBellShape(0.5f);
            lgb2.WrapMode = WrapMode.TileFlipXY;
            lgb2.SetSigmaBellShape(0.5f);
            // Fresh pens and brushes are built for every link because the gradient runs along that
            // link's own endpoints.
            Pen p1 = new Pen(lgb1, 3.0f);
            Pen p2 = new Pen(lgb2, 1.0f);
            e.Graphics.DrawLine(p1, xxx, yyy, xxx_l, yyy_l);
            e.Graphics.DrawLine(p2, xxx, yyy, xxx_l, yyy_l);
            p1.Dispose();
            p2.Dispose();

            lgb1.Dispose();
            lgb2.Dispose();
          }
        }
      }
    }
    /// <summary>
    /// Triangulates the particles and draws, for each face, a circle from the centre and radius
    /// carried by that face as a FaceEx.
    /// </summary>
    public static void CirclePaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count == 0) return;

      Node2List nodes = new Node2List(panel.Particles);

      Rectangle rect = control.ClientRectangle;
      for (int i=0; i<nodes.Count; i++)
      {
        nodes[i].x = rect.X + nodes[i].x * rect.Width;
        nodes[i].y = rect.Y + nodes[i].y * rect.Height;
      }

      // The solver returns null when no faces are produced, and then nothing is drawn.
      List<Face> faces = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Faces(nodes, 0.0);
      if (faces != null)
      {
        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        Pen pen1 = new Pen(Color.FromArgb(10, control.ForeColor), 3.0f);
        Pen pen2 = new Pen(Color.FromArgb(70, control.ForeColor), 1.0f);

        for (int i=0; i<faces.Count; i++)
        {
          // The cast assumes every face from Solve_Faces is a FaceEx; that extended face is what
          // carries the centre and radius read below.
          FaceEx face = (FaceEx) faces[i];

          float xxx = Convert.ToSingle(face.center.x);
          float yyy = Convert.ToSingle(face.center.y);
          float rad = Convert.ToSingle(face.radius);

          // GDI+ takes the bounding box, so the top-left corner is the centre minus the radius and
          // both sides are twice the radius.
          e.Graphics.DrawEllipse(pen1, xxx - rad, yyy - rad, 2.0f * rad, 2.0f * rad);
          e.Graphics.DrawEllipse(pen2, xxx - rad, yyy - rad, 2.0f * rad, 2.0f * rad);
        }

        pen1.Dispose();
        pen2.Dispose();
      }
    }
    /// <summary>
    /// Builds Voronoi cells from the Delaunay connectivity, clipped to a rectangle the size of the
    /// panel, and draws each kept cell edge as a pair of gradient lines.
    /// </summary>
    public static void VoronoiPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count == 0) return;

      Node2List nodes = new Node2List(panel.Particles);

      Rectangle rect = control.ClientRectangle;
      for (int i = 0; i < nodes.Count; i++)
      {
        nodes[i].x = rect.X + nodes[i].x * rect.Width;
        nodes[i].y = rect.Y + nodes[i].y * rect.Height;
      }

      Connectivity con = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Connectivity(nodes, 0.0, true);
      // The Voronoi solver needs the Delaunay connectivity, so without it there is nothing to
      // draw.
      if (con == null) return;

      List<Node2> border = new List<Node2>();
      // The clipping border runs from (0, 0) to the panel's Width and Height, with corners listed
      // in order around the rectangle.
      border.Add(new Node2(0.0, 0.0));
      border.Add(new Node2(panel.Width, 0.0));
      border.Add(new Node2(panel.Width, panel.Height));
      border.Add(new Node2(0.0, panel.Height));

      List<Cell2> vor = Grasshopper.Kernel.Geometry.Voronoi.Solver.Solve_Connectivity(nodes, con, border);

      if (vor != null)
      {
        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        Color c1 = Color.FromArgb(80, 80, 80);
        Color c2 = Color.FromArgb(20, 20, 20);

        for (int i = 0; i < vor.Count; i++)
        {
          Cell2 cell = vor[i];
          // Cells the solver could not build come back as null entries and are skipped.
          if (cell == null)
            continue;

          List<Line2> lines = cell.Edges();

          foreach (Line2 l in lines)
          {
            // Keeps only edges whose A end lies strictly right of their B end, so an edge and its
            // reversed copy in the neighbouring cell are not both drawn.
            if (!(l.Ax > l.Bx))
              continue;

            // Edges shorter than one pixel are skipped.
            if (l.Length() < 1.0)
              continue;

            float ax = Convert.ToSingle(l.Ax);
            float ay = Convert.ToSingle(l.Ay);
            float bx = Convert.ToSingle(l.Bx);
            float by = Convert.ToSingle(l.By);

            LinearGradientBrush lgb1 = new LinearGradientBrush(new PointF(ax, ay), new PointF(bx, by), Color.FromArgb(20, panel.ForeColor), Color.FromArgb(0, panel.ForeColor));
            LinearGradientBrush lgb2 = new LinearGradientBrush(new PointF(ax, ay), new PointF(bx, by), Color.FromArgb(150, panel.ForeColor), Color.FromArgb(10, panel.ForeColor));
            lgb1.WrapMode = WrapMode.TileFlipXY;
            // The bell shape makes both ends of an edge brighter than its middle; the wide pen
            // fades to alpha 0 mid-edge and the thin pen to 10.
            lgb1.SetSigmaBellShape(0.5f);
            lgb2.WrapMode = WrapMode.TileFlipXY;
            lgb2.SetSigmaBellShape(0.5f);
            Pen p1 = new Pen(lgb1, 3.0f);
            Pen p2 = new Pen(lgb2, 1.0f);
            e.Graphics.DrawLine(p1, ax, ay, bx, by);
            e.Graphics.DrawLine(p2, ax, ay, bx, by);
            p1.Dispose();
            p2.Dispose();

            lgb1.Dispose();
            lgb2.Dispose();
          }
        }
      }
    }
    /// <summary>
    /// Draws the particles plus four far-off corner nodes as dots, builds a Node2Tree over them and
    /// outlines each leaf cell, with the whole drawing turned 15 degrees about the panel centre.
    /// </summary>
    public static void kdTreePaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count < 2) return;

      Node2List nodes = new Node2List(panel.Particles);
      // The four extra nodes sit at plus or minus 10 in track space, ten panel widths and heights
      // away after scaling, so the tree's outer cells extend well past the visible area.
      nodes.Append(new Node2(-10.0, -10.0));
      nodes.Append(new Node2(10.0, -10.0));
      nodes.Append(new Node2(10.0, 10.0));
      nodes.Append(new Node2(-10.0, 10.0));

      Rectangle rect = control.ClientRectangle;
      for (int i = 0; i < nodes.Count; i++)
      {
        nodes[i].x = rect.X + nodes[i].x * rect.Width;
        nodes[i].y = rect.Y + nodes[i].y * rect.Height;
      }

      System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();
      // The rotation is about the centre of the client rectangle, so the picture turns in place
      // instead of swinging around the top-left corner.
      m.RotateAt(15.0f, new PointF((rect.X + 0.5f * rect.Width), (rect.Y + 0.5f * rect.Height)));
      // This replaces the Graphics transform for everything drawn after it, which is why
      // ResetTransform closes the method.
      e.Graphics.Transform = m;
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      SolidBrush brush = new SolidBrush(control.ForeColor);
      foreach (Node2 temp_node in nodes)
      {
        float xxx = Convert.ToSingle(temp_node.x);
        float yyy = Convert.ToSingle(temp_node.y);
        e.Graphics.FillEllipse(brush, xxx - 1, yyy - 1, 2, 2);
      }
      brush.Dispose();


      Node2Tree temp_tree = new Node2Tree(nodes);
      temp_tree.RecreateTree(1.0, true, 2);
      
      NodeLeafPainter painter = new NodeLeafPainter() { graphics = e.Graphics, colour = Color.FromArgb(50, control.ForeColor) };
      // The painter is called for each leaf the traversal visits and outlines that leaf's bounds
      // with the shared Graphics and colour.
      temp_tree.PerformAction(painter.PaintLeaf, false);

      // Without this reset the rest of the paint pass, including the overlay painter and the
      // frame, would be drawn rotated.
      e.Graphics.ResetTransform();
    }
    /// <summary>
    /// For each particle, finds nearby particles through a Node2Tree proximity query and draws a
    /// line to each, with alpha taken from the distance; dots are drawn last so they sit on top of
    /// the lines.
    /// </summary>
    public static void ProximityPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count < 2) return;

      Node2List nodes = new Node2List(panel.Particles);

      Rectangle bounds = control.ClientRectangle;
      for (int i = 0; i < nodes.Count; i++)
      {
        nodes[i].x = bounds.X + nodes[i].x * bounds.Width;
        nodes[i].y = bounds.Y + nodes[i].y * bounds.Height;
      }

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      // The tree is built over the pixel positions, so the distance arguments below are in pixels.
      Node2Tree tree = nodes.CreateTree(1.0, false, 5);
      if (tree == null) return;
      for (int i = 0; i < nodes.Count; i++)
      {
        // The query is set up with the node, its own index, the count 6 and the bounds 0 and 50.
        Node2Proximity prox = new Node2Proximity(nodes[i], i, 6, 0.0, 50.0);
        tree.SolveProximity(prox);

        // A node with no neighbours found gets no lines but still gets its dot below.
        if (prox.CurrentCount == 0)
          continue;

        // Links are not filtered by index, so a pair found from both ends is drawn twice, doubling
        // its opacity.
        foreach (int j in prox.IndexList)
        {
          PointF from = new PointF(Convert.ToSingle(nodes[i].x), Convert.ToSingle(nodes[i].y));
          PointF to = new PointF(Convert.ToSingle(nodes[j].x), Convert.ToSingle(nodes[j].y));

          double dis = GH_GraphicsUtil.Distance(from, to);
          // The alpha comes from BlendInteger with the distance bounds 10 and 50 and the alpha
          // values 200 and 0.
          int alpha = GH_GraphicsUtil.BlendInteger(10.0, 50.0, 200, 0, dis);

          Pen pen = new Pen(Color.FromArgb(alpha, control.ForeColor));
          e.Graphics.DrawLine(pen, from, to);
          pen.Dispose();
        }
      }

      SolidBrush sb = new SolidBrush(control.ForeColor);
      foreach (Node2 temp_node in nodes)
      {
        float xxx = Convert.ToSingle(temp_node.x);
        float yyy = Convert.ToSingle(temp_node.y);
        e.Graphics.FillEllipse(sb, xxx - 2.0f, yyy - 2.0f, 4.0f, 4.0f);
      }
      sb.Dispose();
    }
    /// <summary>
    /// Bends a regular 20-pixel grid toward the particles and draws it as a mesh. Each grid node
    /// within 100 pixels of a particle is pulled toward it by a bell-shaped amount and then pushed
    /// sideways, giving a swirl around every particle.
    /// </summary>
    public static void DeformPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count < 1) return;

      Node2List nodes = new Node2List(panel.Particles);
      Rectangle rect = control.ClientRectangle;
      for (int i = 0; i < nodes.Count; i++)
      {
        nodes[i].x = rect.X + nodes[i].x * rect.Width;
        nodes[i].y = rect.Y + nodes[i].y * rect.Height;
      }

      List<List<Node2>> grid = new List<List<Node2>>();
      // The grid starts 50 pixels outside every edge so the bent mesh still covers the panel; a
      // 200-pixel width gives x = -50, -30, ..., 250, which is 16 columns. The outer list holds
      // columns and each inner list runs down one column.
      for (int x = -50; x <= control.Width + 50; x += 20)
      {
        List<Node2> row = new List<Node2>();
        for (int y = -50; y <= control.Height + 50; y += 20)
        {
          row.Add(new Node2(x, y));
        }
        grid.Add(row);
      }

      Interval u = new Interval(0.0, 0.5);
      foreach (Node2 temp_node in nodes)
      {
        foreach (List<Node2> temp_row in grid)
        {
          for (int i = 0; i < temp_row.Count; i++)
          {
            // Vector from the grid node to the particle, so adding a share of it moves the node
            // toward the particle.
            Vec2 temp_vec = temp_node - temp_row[i];
            double temp_len = temp_vec.Length();

            // Nodes almost on top of a particle or more than 100 pixels away are left where they
            // are.
            if (temp_len < 1.0) continue;
            if (temp_len > 100.0) continue;

            temp_len = Math.PI * (temp_len / 100.0);
            // cos(pi * d / 100) * 0.5 + 0.5 falls smoothly from 1 at distance 0 to 0.5 at 50 and 0
            // at 100.
            double temp_bell = 0.5 * Math.Cos(temp_len) + 0.5;

            // Maps the bell value from 0..1 onto 0..0.5, so a node moves at most half way to the
            // particle. At distance 50 the bell is 0.5, which becomes 0.25, so the node moves 12.5
            // pixels.
            temp_bell = u.ParameterAt(temp_bell);
            temp_vec *= temp_bell;

            temp_row[i] += temp_vec;

            // Adds a perpendicular built from half of the pull, turning the inward shift into a
            // swirl; at distance 50 that half is 6.25 pixels.
            temp_vec *= 0.5;
            temp_vec = temp_vec.CreatePerpendicular();
            temp_row[i] += temp_vec;
          }
        }
      }


      // Clears the whole surface to BackColor, wiping the hatched backdrop and anything an earlier
      // painter drew in this pass.
      e.Graphics.Clear(control.BackColor);
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      Pen pen1 = new Pen(Color.FromArgb(10, control.ForeColor), 3.0f);
      Pen pen2 = new Pen(Color.FromArgb(100, control.ForeColor), 1.0f);

      // Joins neighbouring nodes down each column.
      for (int i = 0; i < grid.Count; i++)
      {
        for (int j = 0; j < grid[i].Count - 1; j++)
        {
          float xxx = Convert.ToSingle(grid[i][j].x);
          float yyy = Convert.ToSingle(grid[i][j].y);

          float xxx2 = Convert.ToSingle(grid[i][j + 1].x);
          float yyy2 = Convert.ToSingle(grid[i][j + 1].y);

          e.Graphics.DrawLine(pen1, xxx, yyy, xxx2, yyy2);
          e.Graphics.DrawLine(pen2, xxx, yyy, xxx2, yyy2);
        }
      }

      // Joins nodes with the same index in neighbouring columns, forming the cross lines of the
      // mesh.
      for (int j=0; j<grid.Count-1; j++)
      {
        for (int i=0; i<grid[j].Count; i++)
        {
          float xxx = Convert.ToSingle(grid[j][i].x);
          float yyy = Convert.ToSingle(grid[j][i].y);

          float xxx2 = Convert.ToSingle(grid[j+1][i].x);
          float yyy2 = Convert.ToSingle(grid[j+1][i].y);

          e.Graphics.DrawLine(pen1, xxx, yyy, xxx2, yyy2);
          e.Graphics.DrawLine(pen2, xxx, yyy, xxx2, yyy2);
        }
      }

      pen1.Dispose();
      pen2.Dispose();
    }
    /// <summary>
    /// Triangulates the particles spread over an area three times the panel's size and fills each
    /// triangle with recursive midpoint triangles.
    /// </summary>
    public static void SyrpinskiPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count == 0) return;

      Node2List nodes = new Node2List(panel.Particles);

      Rectangle rect = control.ClientRectangle;
      // Inflating by its own size triples each dimension around the same centre: a 200 by 100 area
      // at (0, 0) becomes X -200, Y -100, 600 by 300, so the triangles come out much larger than
      // the panel.
      rect.Inflate(rect.Width, rect.Height);
      for (int i = 0; i < nodes.Count; i++)
      {
        nodes[i].x = rect.X + nodes[i].x * rect.Width;
        nodes[i].y = rect.Y + nodes[i].y * rect.Height;
      }

      List<Face> faces = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Faces(nodes, 0.0);
      if (faces != null)
      {
        e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        Pen pen = new Pen(Color.FromArgb(50, control.ForeColor));

        for (int i = 0; i < faces.Count; i++)
        {
          Face face = faces[i];

          PointF a = new PointF(Convert.ToSingle(nodes[face.A].x), Convert.ToSingle(nodes[face.A].y));
          PointF b = new PointF(Convert.ToSingle(nodes[face.B].x), Convert.ToSingle(nodes[face.B].y));
          PointF c = new PointF(Convert.ToSingle(nodes[face.C].x), Convert.ToSingle(nodes[face.C].y));

          // Zero-sized rectangles at the three corners, merged with Rectangle.Union, give the
          // triangle's integer bounding box.
          Rectangle r = new Rectangle(Convert.ToInt32(a.X), Convert.ToInt32(a.Y), 0, 0);
          r = Rectangle.Union(r, new Rectangle(Convert.ToInt32(b.X), Convert.ToInt32(b.Y), 0, 0));
          r = Rectangle.Union(r, new Rectangle(Convert.ToInt32(c.X), Convert.ToInt32(c.Y), 0, 0));


          // The test is made against the inflated rectangle, not the client area.
          if (rect.IntersectsWith(r))
          {
            DrawSyrpinkiTriangle(e.Graphics, pen, a, b, c);
          }
        }

        pen.Dispose();
      }
    }
    /// <summary>
    /// Draws the triangle joining the three edge midpoints, then recurses into the three corner
    /// triangles, each with half the side lengths. It stops once any side is shorter than 3 pixels:
    /// a side of 96 is drawn at 96, 48, 24, 12, 6 and 3, and the 1.5 level returns. Calls triple at
    /// each level.
    /// </summary>
    private static void DrawSyrpinkiTriangle(Graphics graphics, Pen pen, PointF A, PointF B, PointF C)
    {
      double tol = 3.0;

      double dAB = GH_GraphicsUtil.Distance(A, B);
      double dBC = GH_GraphicsUtil.Distance(B, C);
      double dCA = GH_GraphicsUtil.Distance(C, A);

      // This tolerance is what ends the recursion; a larger value cuts the number of calls
      // sharply.
      if (dAB < tol || dBC < tol || dCA < tol)
        return;

      PointF uAB = new PointF(0.5f * (A.X + B.X), 0.5f * (A.Y + B.Y));
      PointF uBC = new PointF(0.5f * (B.X + C.X), 0.5f * (B.Y + C.Y));
      PointF uCA = new PointF(0.5f * (C.X + A.X), 0.5f * (C.Y + A.Y));

      graphics.DrawLine(pen, uAB, uBC);
      graphics.DrawLine(pen, uBC, uCA);
      graphics.DrawLine(pen, uCA, uAB);

      DrawSyrpinkiTriangle(graphics, pen, A, uAB, uCA);
      DrawSyrpinkiTriangle(graphics, pen, uAB, B, uBC);
      DrawSyrpinkiTriangle(graphics, pen, uCA, uBC, C);
    }

    /// <summary>
    /// Draws each particle as a soft drop: two faint halo rings, then four filled discs of falling
    /// size whose colours step from one blend of ForeColor and BackColor to another.
    /// </summary>
    public static void OildropPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count == 0) return;


      List<PointF> points = new List<PointF>();
      Rectangle rect = control.ClientRectangle;
      for (int i=0; i<panel.Particles.Count; i++)
      {
        float xxx = Convert.ToSingle(rect.X + panel.Particles[i].X*rect.Width);
        float yyy = Convert.ToSingle(rect.Y + panel.Particles[i].Y*rect.Height);
        points.Add(new PointF(xxx, yyy));
      }

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

      // The four brushes blend ForeColor and BackColor with factors 0, 0.2, 0.5 and 1.0, from the
      // outer disc to the inner one.
      SolidBrush brush1 = new SolidBrush(GH_GraphicsUtil.BlendColour(control.ForeColor, control.BackColor, 0.0));
      SolidBrush brush2 = new SolidBrush(GH_GraphicsUtil.BlendColour(control.ForeColor, control.BackColor, 0.2));
      SolidBrush brush3 = new SolidBrush(GH_GraphicsUtil.BlendColour(control.ForeColor, control.BackColor, 0.5));
      SolidBrush brush4 = new SolidBrush(GH_GraphicsUtil.BlendColour(control.ForeColor, control.BackColor, 1.0));

      Pen pen1 = new Pen(Color.FromArgb(30, control.ForeColor), 5.0f);
      Pen pen2 = new Pen(Color.FromArgb(30, control.ForeColor), 3.0f);

      // Halos come first so the filled discs cover their inner halves.
      for (int i = 0; i < points.Count; i++)
      {
        e.Graphics.DrawEllipse(pen1, points[i].X - 16.0f, points[i].Y - 16.0f, 32.0f, 32.0f);
        e.Graphics.DrawEllipse(pen2, points[i].X - 16.0f, points[i].Y - 16.0f, 32.0f, 32.0f);
      }

      // Each disc size is drawn for every particle before the next smaller size, so smaller discs
      // sit on top of all larger ones where drops overlap.
      for (int i=0; i<points.Count; i++)
        e.Graphics.FillEllipse(brush1, points[i].X - 16.0f, points[i].Y - 16.0f, 32.0f, 32.0f);


      for (int i = 0; i < points.Count; i++)
        e.Graphics.FillEllipse(brush2, points[i].X - 13.0f, points[i].Y - 13.0f, 24.0f, 24.0f);

      for (int i = 0; i < points.Count; i++)
        e.Graphics.FillEllipse(brush3, points[i].X - 11.0f, points[i].Y - 11.0f, 16.0f, 16.0f);

      for (int i = 0; i < points.Count; i++)
        e.Graphics.FillEllipse(brush4, points[i].X - 8.0f, points[i].Y - 8.0f, 8.0f, 8.0f);


      brush1.Dispose();
      brush2.Dispose();
      brush3.Dispose();
      brush4.Dispose();
      pen1.Dispose();
      pen2.Dispose();
    }

    /// <summary>
    /// Links particles that are between 50 and 150 pixels apart with either a straight line
    /// carrying a chevron or a sine wave, chosen by the parity of the index difference, and marks
    /// every particle with a black dot.
    /// </summary>
    public static void FeynmanDiagramPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count < 2) return;

      Node2List nodes = new Node2List();
      Rectangle rect = control.ClientRectangle;
      for (int i = 0; i < panel.Particles.Count; i++)
      {
        double xxx = rect.X + panel.Particles[i].X * rect.Width;
        double yyy = rect.Y + panel.Particles[i].Y * rect.Height;
        nodes.Append(new Node2(xxx, yyy));
      }

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      Node2Tree tree = nodes.CreateTree(1.0, false, 5);
      if (tree == null) return;

      for (int i = 0; i < nodes.Count; i++)
        {
        // The query is set up with the node, its own index, the count 20 and the bounds 50 and
        // 150, the same bounds the distance checks below enforce.
        Node2Proximity knn = new Node2Proximity(nodes[i], i, 20, 50.0, 150.0);
        tree.SolveProximity(knn);

        if (knn.CurrentCount == 0)
          continue;

        foreach (int index in knn.IndexList)
        {
          // Keeping only neighbours with a higher index draws each pair once.
          if (index <= i)
            continue;

          double dis = nodes[i].Distance(nodes[index]);
          if (dis < 50.0)
            continue;

          if (dis > 150.0)
            continue;

          // Alpha ramps up between 50 and 80 pixels, stays at 255 in the middle and ramps down
          // between 120 and 150, using BlendInteger on one side or the other of the 100-pixel
          // midpoint.
          int alpha = 255;
          if (dis < 100.0)
          {
            alpha = GH_GraphicsUtil.BlendInteger(50.0, 80.0, 0, 255, dis);
          }
          else
          {
            alpha = GH_GraphicsUtil.BlendInteger(120.0, 150.0, 255, 0, dis);
          }
          // The result is capped at 255, the largest value Color.FromArgb accepts.
          if (alpha > 255) alpha = 255;

          if (alpha <= 1)
            continue;

          Pen pen = new Pen(Color.FromArgb(alpha, control.ForeColor));

          // An even index difference picks the straight line with the chevron, an odd one the sine
          // wave.
          switch (Math.Abs(index - i) %2)
          {
            case 0:
              DrawFeynmanElectron(e.Graphics, pen, nodes[i], nodes[index]);
              break;

            case 1:
              DrawFeynmanPhoton(e.Graphics, pen, nodes[i], nodes[index]);
              break;

            default:
              break;
          }
          pen.Dispose();
        }

        // The dot uses black regardless of ForeColor and is drawn after that node's links, so it
        // covers their ends.
        e.Graphics.FillEllipse(Brushes.Black, Convert.ToSingle(nodes[i].x) - 2.0f, Convert.ToSingle(nodes[i].y) - 2.0f, 4.0f, 4.0f);
      }
    }
    /// <summary>
    /// Draws the straight line A to B plus two 6-pixel arms starting at its midpoint, each turned
    /// 45 degrees to one side of the A-to-B direction, so the chevron's point is at the midpoint
    /// and its arms lean toward B.
    /// </summary>
    private static void DrawFeynmanElectron(Graphics graphics, Pen pen, Node2 A, Node2 B)
    {
      Vector3d xxx = new Vector3d(B.x - A.x, B.y - A.y, 0.0);
      xxx.Unitize();
      // The direction is made unit length before scaling, so both arms are 6 pixels whatever the
      // link length.
      xxx *= 6.0;

      Vector3d bub = xxx;
      Vector3d bab = xxx;
      bub.Rotate(RhinoMath.ToRadians(45.0), Vector3d.ZAxis);
      bab.Rotate(RhinoMath.ToRadians(-45.0), Vector3d.ZAxis);

      Node2 center = 0.5 * (A + B);
      Node2 bZero = center + new Vec2(bub.X, bub.Y);
      Node2 gZero = center + new Vec2(bab.X, bab.Y);

      PointF start = new PointF(Convert.ToSingle(A.x), Convert.ToSingle(A.y));
      PointF final = new PointF(Convert.ToSingle(B.x), Convert.ToSingle(B.y));
      PointF vMid = new PointF(Convert.ToSingle(center.x), Convert.ToSingle(center.y));
      PointF vUp = new PointF(Convert.ToSingle(bZero.x), Convert.ToSingle(bZero.y));
      PointF vDwn = new PointF(Convert.ToSingle(gZero.x), Convert.ToSingle(gZero.y));

      graphics.DrawLine(pen, start, final);
      graphics.DrawLine(pen, vMid, vUp);
      graphics.DrawLine(pen, vMid, vDwn);
    }
    /// <summary>
    /// Draws a sine wave from A to B: samples sin over 0 to 11 pi, stretches it to the link length,
    /// gives it an amplitude of 3 pixels, moves it to A and turns its X axis onto the A-to-B
    /// direction.
    /// </summary>
    private static void DrawFeynmanPhoton(Graphics graphics, Pen pen, Node2 A, Node2 B)
    {
      Polyline sine = new Polyline();
      // Steps of 0.1 pi from 0 to 11 pi give 111 points; the small allowance past 11 pi makes sure
      // the last sample is taken despite rounding in the step sum.
      for (double t = 0.0; t <= (11.0 * Math.PI) + 0.005; t += 0.1 * Math.PI)
      {
        sine.Add(t, Math.Sin(t), 0.0);
      }

      double dis = A.Distance(B);

      // The chord from first to last sample is about 11 pi, roughly 34.6 units, so x is scaled by
      // distance over 34.6 to end exactly at B; y is scaled by 3 and z flattened.
      Transform scale = Transform.Scale(Plane.WorldXY, (dis / sine.First.DistanceTo(sine.Last)), 3.0, 0.0);
      sine.Transform(scale);

      Transform translate = Transform.Translation(A.x, A.y, 0.0);
      sine.Transform(translate);

      // Rotating about the first point, which is A after the translation, keeps the wave anchored
      // at A while it turns to face B.
      Transform rotate = Transform.Rotation(Vector3d.XAxis, new Vector3d(B.x - A.x, B.y - A.y, 0.0), sine.First);
      sine.Transform(rotate);

      List<PointF> points = new List<PointF>();
      foreach (Point3d point in sine)
      {
        points.Add(new PointF(Convert.ToSingle(point.X), Convert.ToSingle(point.Y)));
      }

      graphics.DrawLines(pen, points.ToArray());
    }

    /// <summary>
    /// Draws a bitmap resource at every particle, turned so its top edge faces the particle's
    /// direction of travel. It also sets ParticleSpeed to 0.2 on every paint, which slows the
    /// animation for as long as it is in use.
    /// </summary>
    public static void BugColonyPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      panel.ParticleSpeed = 0.2;

      Node2List nodes = new Node2List();
      Rectangle rect = control.ClientRectangle;
      for (int i = 0; i < panel.Particles.Count; i++)
      {
        double xxx = rect.X + panel.Particles[i].X * rect.Width;
        double yyy = rect.Y + panel.Particles[i].Y * rect.Height;
        nodes.Append(new Node2(xxx, yyy));
      }

      e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

      Bitmap bitmap = Res_GUI.GracehopperBug;
      int bWidth = bitmap.Width;
      int bHeigth = bitmap.Height;

      List<Point3d> pts = panel.Particles;
      List<Vector3d> vec = panel.ParticleDirections;

      for (int i = 0; i < pts.Count; i++)
      {          
        Point3d pt = pts[i];
        pt.X = rect.X + pt.X * rect.Width;
        pt.Y = rect.Y + pt.Y * rect.Height;

        // A rectangle the size of the bitmap centred on the origin, so the rotation below turns
        // the image about its middle.
        Rectangle3d temp = new Rectangle3d(Plane.WorldXY, new Interval(-0.5*bWidth, 0.5*bWidth), new Interval(-0.5*bHeigth, 0.5*bHeigth));
        // Turns the rectangle's Y axis onto the particle's tangent.
        temp.Transform(Transform.Rotation(Vector3d.YAxis, vec[i], Point3d.Origin));
        temp.Transform(Transform.Translation(pt - Point3d.Origin));

        PointF[] points = new PointF[3];
        // DrawImage maps the image's upper-left, upper-right and lower-left corners to these three
        // points; corners 3, 2 and 0 are the rectangle's high-Y left, high-Y right and low-Y left
        // corners, which puts the image's top edge on the side the tangent points to.
        points[0] = new PointF(Convert.ToSingle(temp.Corner(3).X), Convert.ToSingle(temp.Corner(3).Y));
        points[1] = new PointF(Convert.ToSingle(temp.Corner(2).X), Convert.ToSingle(temp.Corner(2).Y));
        points[2] = new PointF(Convert.ToSingle(temp.Corner(0).X), Convert.ToSingle(temp.Corner(0).Y));

        e.Graphics.DrawImage(bitmap, points);
      }
      bitmap.Dispose();
    }
    /// <summary>
    /// Same drawing as the bitmap painter above, with a different bitmap resource, and it also sets
    /// ParticleSpeed to 0.2.
    /// </summary>
    public static void LightConePaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      panel.ParticleSpeed = 0.2;

      Node2List nodes = new Node2List();
      Rectangle rect = control.ClientRectangle;
      for (int i = 0; i < panel.Particles.Count; i++)
      {
        double xxx = rect.X + panel.Particles[i].X * rect.Width;
        double yyy = rect.Y + panel.Particles[i].Y * rect.Height;
        nodes.Append(new Node2(xxx, yyy));
      }

      e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

      Bitmap bitmap = Res_GUI.KurtGodelLightCone;
      int bWidth = bitmap.Width;
      int bHeigth = bitmap.Height;

      List<Point3d> pts = panel.Particles;
      List<Vector3d> vec = panel.ParticleDirections;

      for (int i = 0; i < pts.Count; i++)
      {
        Point3d pt = pts[i];
        pt.X = rect.X + pt.X * rect.Width;
        pt.Y = rect.Y + pt.Y * rect.Height;

        Rectangle3d temp = new Rectangle3d(Plane.WorldXY, new Interval(-0.5 * bWidth, 0.5 * bWidth), new Interval(-0.5 * bHeigth, 0.5 * bHeigth));
        temp.Transform(Transform.Rotation(Vector3d.YAxis, vec[i], Point3d.Origin));
        temp.Transform(Transform.Translation(pt - Point3d.Origin));

        PointF[] points = new PointF[3];
        points[0] = new PointF(Convert.ToSingle(temp.Corner(3).X), Convert.ToSingle(temp.Corner(3).Y));
        points[1] = new PointF(Convert.ToSingle(temp.Corner(2).X), Convert.ToSingle(temp.Corner(2).Y));
        points[2] = new PointF(Convert.ToSingle(temp.Corner(0).X), Convert.ToSingle(temp.Corner(0).Y));

        e.Graphics.DrawImage(bitmap, points);
      }
      bitmap.Dispose();
    }

    /// <summary>
    /// Draws a disc model: particles are pulled inside a circle centred in the panel and every pair
    /// is joined by a circle that meets the boundary at right angles, clipped to the disc. The
    /// boundary is drawn as a faint ring plus a dashed line, and each particle as a hollow dot.
    /// </summary>
    public static void PoincareDiscPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      panel.ParticleSpeed = 0.2;

      // The radius is a quarter of width plus height, the average half-dimension: 75 for a 200 by
      // 100 panel.
      double radius = 0.25 * (control.ClientSize.Width + control.ClientSize.Height);
      Point3d center = new Point3d(control.ClientRectangle.X + 0.5 * control.ClientRectangle.Width, control.ClientRectangle.Y + 0.5 * control.ClientRectangle.Height, 0.0);
      Circle ideal = new Circle(center, radius);
      RectangleF ellipse = RectangleF.FromLTRB(Convert.ToSingle(center.X - radius), Convert.ToSingle(center.Y - radius), Convert.ToSingle(center.X + radius), Convert.ToSingle(center.Y + radius));

      List<Point3d> points = new List<Point3d>(panel.ParticleCount);

      for (int i=0; i<panel.Particles.Count; i++)
      {
        // Particles are first spread over the disc's square bounding box before being pulled
        // inward.
        double xxx = ellipse.X + panel.Particles[i].X * ellipse.Width;
        double yyy = ellipse.Y + panel.Particles[i].Y * ellipse.Height;

        Vector3d displacement = new Vector3d(xxx - center.X, yyy - center.Y, 0.0);
        double length = displacement.Length / radius;
        // Maps a distance ratio from 0 to infinity onto 0 to just under the radius with atan: a
        // point at one radius (ratio 1) gives atan(1) = pi/4, which becomes half the radius, so
        // every point ends strictly inside the disc.
        length = radius * Math.Atan(length) / (0.5 * Math.PI);
        displacement.Unitize();
        displacement *= length;

        points.Add(center + displacement);
      }

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      GraphicsPath clip = new GraphicsPath();
      clip.AddEllipse(ellipse);

      // Clipping to the disc trims the full circles drawn by DrawPoincareArc down to the arcs
      // inside it.
      e.Graphics.SetClip(clip);
      // Every pair is drawn: 50 particles mean 1225 calls per paint.
      for (int i=0; i<points.Count-1; i++)
      {
        for (int j=i+1; j<points.Count; j++)
        {
          DrawPoincareArc(e.Graphics, control.ForeColor, ideal, points[i], points[j]);
        }
      }
      e.Graphics.ResetClip();
      clip.Dispose();

      Pen boundary1 = new Pen(Color.FromArgb(50, control.ForeColor), 3.0f);
      Pen boundary2 = new Pen(control.ForeColor);
      boundary2.DashPattern = new float[] { 2.0f, 2.0f };
      e.Graphics.DrawEllipse(boundary1, ellipse);
      e.Graphics.DrawEllipse(boundary2, ellipse);
      boundary1.Dispose();
      boundary2.Dispose();

      SolidBrush blank = new SolidBrush(control.BackColor);
      SolidBrush solid = new SolidBrush(control.ForeColor);
      for (int i=0; i<points.Count; i++)
      {
        float p_x = Convert.ToSingle(points[i].X);
        float p_y = Convert.ToSingle(points[i].Y);

        // A solid 8-pixel dot covered by a 4-pixel dot in BackColor gives each particle a hollow
        // ring.
        e.Graphics.FillEllipse(solid, p_x - 4.0f, p_y - 4.0f, 8.0f, 8.0f);
      }

      for (int i = 0; i < points.Count; i++)
      {
        float p_x = Convert.ToSingle(points[i].X);
        float p_y = Convert.ToSingle(points[i].Y);

        e.Graphics.FillEllipse(blank, p_x - 2.0f, p_y - 2.0f, 4.0f, 4.0f);
      }

      blank.Dispose();
      solid.Dispose();
    }
    /// <summary>
    /// Draws the curve joining a and b that meets the boundary circle at right angles: a straight
    /// chord when b lies almost on the line through a and the centre, otherwise the circle through
    /// a, b and the inverse of a in the boundary circle. Alpha grows with the distance between the
    /// two points.
    /// </summary>
    private static void DrawPoincareArc(Graphics graphics, Color color, Circle circle, Point3d a, Point3d b)
    {
      double distance = a.DistanceTo(b);
      // Pairs closer than 5 pixels are skipped; the fade below starts at the same 5 pixels.
      if (distance < 5.0)
        return;

      // Alpha is 150 times the position of the distance within 5 to the radius: with radius 75 and
      // distance 40, (40 - 5) / 70 = 0.5 gives 75. Distances beyond the radius give more than 150,
      // hence the cap at 255 below.
      int alpha = Convert.ToInt32(150.0 * new Interval(5.0, circle.Radius).NormalizedParameterAt(distance));

      if (alpha < 5)
        return;

      alpha = Math.Min(alpha, 255);

      // The construction needs a line from a to the centre with some length, so a point sitting on
      // the centre is swapped with b.
      if (circle.Center.DistanceTo(a) < 1e-64)
      {
        Point3d zu = a;
        a = b;
        b = zu;
      }

      Line line_xa = new Line(a, circle.Center);
      // When b is within 3 pixels of the line through a and the centre, the curve is treated as a
      // diameter and drawn as the straight chord between the line's two crossings with the circle.
      if (line_xa.DistanceTo(b, false) < 3.0)
      {
        Point3d tangency;
        Point3d t2;
        double p1, p2;

        Intersection.LineCircle(line_xa, circle, out p1, out tangency, out p2, out t2);

        Pen pen = new Pen(Color.FromArgb(alpha, color));
        graphics.DrawLine(pen, Convert.ToSingle(tangency.X), Convert.ToSingle(tangency.Y), Convert.ToSingle(t2.X), Convert.ToSingle(t2.Y));
        pen.Dispose();
      }
      else
      {
        Line line_perp = line_xa;
        // The line turned 90 degrees about a is perpendicular to the line from a to the centre at
        // a; its crossing with the boundary is the tangent point used next.
        line_perp.Transform(Transform.Rotation(0.5 * Math.PI, a));

        Point3d tangency;
        Point3d t2;
        double p1, p2;

        Intersection.LineCircle(line_perp, circle, out p1, out tangency, out p2, out t2);

        double p_tangent_b;
        circle.ClosestParameter(tangency, out p_tangent_b);

        // The boundary tangent at that crossing meets the line through a and the centre at s, the
        // inverse of a in the boundary circle; any circle through a and s meets the boundary at
        // right angles.
        Line line_ab = new Line(tangency, circle.TangentAt(p_tangent_b));

        double p_line_xa, p_line_ab;
        Intersection.LineLine(line_xa, line_ab, out p_line_xa, out p_line_ab);

        Point3d s = line_xa.PointAt(p_line_xa);
        Circle arc = new Circle(a, b, s);

        // Three nearly collinear points give no valid circle, and then nothing is drawn.
        if (!arc.IsValid)
          return;

        Pen pen = new Pen(Color.FromArgb(alpha, color));
        RectangleF arc_box = RectangleF.FromLTRB(Convert.ToSingle(arc.Center.X - arc.Radius), Convert.ToSingle(arc.Center.Y - arc.Radius), Convert.ToSingle(arc.Center.X + arc.Radius), Convert.ToSingle(arc.Center.Y + arc.Radius));
        // The whole circle is drawn; the disc clip set by the caller leaves only the part inside.
        graphics.DrawEllipse(pen, arc_box);
        pen.Dispose();
      }
    }

    /// <summary>
    /// Leaves a trail of dust behind every particle: each paint ages, moves and fades the dust
    /// particles from earlier paints and spawns new ones at the particle positions. The dust list
    /// lives in the panel's Tag between paints, and ParticleSpeed is set to 0.3.
    /// </summary>
    public static void ParticleDusterPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      panel.ParticleSpeed = 0.3;

      // Tag keeps the dust list across paints; if Tag holds something else, such as a list from
      // another painter, the cast gives null and a new empty list replaces it.
      List<DustParticle> dustParticles = panel.Tag as List<DustParticle>;
      if (dustParticles == null)
      {
        dustParticles = new List<DustParticle>();
        panel.Tag = dustParticles;
      }

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      // An unseeded generator is created on each paint, so spawning and wandering differ every
      // frame.
      Random rand = new Random();
      Rectangle rect = control.ClientRectangle;

      #region drawing picks
      Pen pick_pen = new Pen(Color.Black, 2.0f);
      for (int i = 0; i < panel.ParticleCount; i++)
      {
        PointF pt = new PointF();
        pt.X = rect.X + Convert.ToSingle(panel.Particles[i].X) * rect.Width;
        pt.Y = rect.Y + Convert.ToSingle(panel.Particles[i].Y) * rect.Height;
        // The 5-pixel circle has its top-left corner at the particle rather than its centre there.
        e.Graphics.DrawEllipse(pick_pen, new RectangleF(pt, new SizeF(5.0f, 5.0f)));
      }
      pick_pen.Dispose();
      #endregion

      #region existing dust
      // Iterating backwards lets RemoveAt drop expired entries without skipping the next one.
      for (int i = dustParticles.Count - 1; i >= 0; i--)
      {
        DustParticle dustParticle = dustParticles[i];
        TimeSpan age = DateTime.Now - dustParticle.Birth;

        // Life is measured in wall-clock time: t runs from 0 at birth to 1 after 2.5 seconds, when
        // the entry is removed. At 1.25 seconds t is 0.5.
        double t = age.TotalSeconds / 2.5;
        if (t >= 1
          )
        {
          dustParticles.RemoveAt(i);
          continue;
        }
        else
        {
          // BlendInteger is given t with the range 0..1, alpha values 150 and 0, and sizes 1 and
          // 15, so dust grows larger and fainter over its life.
          int alpha = GH_GraphicsUtil.BlendInteger(0.0, 1.0, 150, 0, t);
          int size = GH_GraphicsUtil.BlendInteger(0.0, 1.0, 1, 15, t);

          // DustParticle is a class, so these in-place field changes persist in the list for the
          // next paint.
          dustParticle.Point.X += Convert.ToSingle(dustParticle.Dir.X);
          dustParticle.Point.Y += Convert.ToSingle(dustParticle.Dir.Y);
          // Turning the direction by a random angle between -1 and 1 radian each paint makes the
          // path wander.
          dustParticle.Dir.Rotate(-1.0 + 2.0 * rand.NextDouble(), Vector3d.ZAxis);

          SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, control.ForeColor));
          e.Graphics.FillEllipse(brush, new RectangleF(dustParticle.Point, new SizeF(Convert.ToSingle(size), Convert.ToSingle(size))));
          brush.Dispose();
        }
      }
      #endregion

      #region new dust
      for (int i=0; i<panel.ParticleCount; i++)
      {
        // Skipping when the draw is below 0.2 means each particle spawns a new dust particle on
        // about 80 percent of paints.
        if (rand.NextDouble() < 0.2)
          continue;

        DustParticle dust = new DustParticle();
        dust.Birth = DateTime.Now;
        dust.Point.X = rect.X + Convert.ToSingle(panel.Particles[i].X) * rect.Width;
        dust.Point.Y = rect.Y + Convert.ToSingle(panel.Particles[i].Y) * rect.Height;
        // A start direction of length 0.5 along X, turned by a random angle, moves the dust half a
        // pixel per paint in any direction.
        dust.Dir.X = 0.5;
        dust.Dir.Rotate(rand.NextDouble() * 2.0 * Math.PI, Vector3d.ZAxis);

        dustParticles.Add(dust);
      }
      #endregion

    }
    /// <summary>
    /// One dust mote: its creation time for ageing, its pixel position and its per-paint movement
    /// vector.
    /// </summary>
    private class DustParticle
    {
      public DateTime Birth;
      public PointF Point;
      public Vector3d Dir;
    }

    /// <summary>
    /// Fills a 20-pixel grid with characters from a fixed set and shows each one only near a
    /// particle, fading with distance. The generator is reseeded with 1 on every paint and draws in
    /// the same grid order, so each cell keeps the same character from frame to frame and only the
    /// visibility changes.
    /// </summary>
    public static void CodeBreakerPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count == 0) return;
      panel.ParticleSpeed = 0.2;


      Rectangle rect = control.ClientRectangle;
      Random rand = new Random(1);
      char[] what = ("ABCDEFGHIJKLMNOPQRSTUVWXYZABCDEFGHIJKLMNOPQRSTUVWXYZABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890±»•←→↑↓∴").ToCharArray();
      string last = string.Empty;
      e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
      Font font = GH_FontServer.NewFont(panel.Font, 14.0f, FontStyle.Bold);

      for (int x=0; x<=panel.Width; x+=20)
      {
        for (int y=0; y<=panel.Height; y+=20)
        {
          string a = what[rand.Next(what.Length)].ToString();
          // Draws again while the pick equals the previous cell's character, so two cells in a row
          // never show the same one.
          while (a == last)
            a = what[rand.Next(what.Length)].ToString();
          last = a;

          Rectangle cell = new Rectangle(x, y, 20, 20);

          // Distance from the cell's top-left corner to the nearest particle.
          double dist = double.MaxValue;
          for (int i=0; i<panel.Particles.Count; i++)
          {
            double xxx = rect.X + panel.Particles[i].X * rect.Width;
            double yyy = rect.Y + panel.Particles[i].Y * rect.Height;
            double ddd = Math.Sqrt(Math.Pow(xxx - x, 2.0) + Math.Pow(yyy - y, 2.0));
            dist = Math.Min(dist, ddd);
          }

          // Alpha falls by 4 per pixel: a distance of 30 gives 135, and cells beyond 62.5 pixels
          // fall under the cutoff of 5 and are skipped.
          int alpha = Convert.ToInt32(255.0 - dist * 4.0);
          if (alpha < 5)
            continue;

          SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, panel.ForeColor));
          e.Graphics.DrawString((a), font, brush, cell, GH_TextRenderingConstants.CenterCenter);
          brush.Dispose();
        }
      }

      font.Dispose();
    }

    /// <summary>
    /// Draws a clockwork solar system centred in the panel, driven only by the clock: particles are
    /// not used. Planets circle the sun and moons circle the positions just computed for their
    /// planets, so bodies must be added in that order; orbits are drawn before bodies so the bodies
    /// sit on top.
    /// </summary>
    public static void OrreryPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      
      // Body sizes in pixels; every moon uses the single Moon entry, scaled by 0.7, 1.0 or 1.5
      // where it is drawn.
      SortedDictionary<String, float> planetRadii = new SortedDictionary<string, float>();
      planetRadii.Add("Sun", 12.0f);
      planetRadii.Add("Mercury", 3.0f);
      planetRadii.Add("Venus", 5.0f);
      planetRadii.Add("Earth", 5.0f);
      planetRadii.Add("Mars", 4.0f);
      planetRadii.Add("Jupiter", 8.0f);
      planetRadii.Add("Saturn", 6.0f);
      planetRadii.Add("Moon", 2.0f);

      // Orbit radii in pixels around the body each one circles; the outer orbits reach past the
      // edges of small panels.
      SortedDictionary<String, float> orbitRadii = new SortedDictionary<string, float>();
      orbitRadii.Add("Mercury", 20.0f);
      orbitRadii.Add("Venus", 30.0f);
      orbitRadii.Add("Earth", 50.0f);
      orbitRadii.Add("Mars", 70.0f);
      orbitRadii.Add("Jupiter", 120.0f);
      orbitRadii.Add("Saturn", 200.0f);
      orbitRadii.Add("Luna", 10.0f);
      orbitRadii.Add("Phobos", 6.0f);
      orbitRadii.Add("Deimos", 9.0f);
      orbitRadii.Add("Thebe", 12.0f);
      orbitRadii.Add("Elara", 16.0f);
      orbitRadii.Add("Io", 20.0f);
      orbitRadii.Add("Europa", 24.0f);
      orbitRadii.Add("Ganymede", 28.0f);
      orbitRadii.Add("Callisto", 32.0f);
      orbitRadii.Add("Tethys", 12.0f);
      orbitRadii.Add("Iapetus", 18.0f);
      orbitRadii.Add("Titan", 30.0f);

      SortedDictionary<String, PointF> planetCenters = new SortedDictionary<string, PointF>();
      planetCenters.Add("Sun", new PointF(control.ClientRectangle.X + 0.5f * control.ClientRectangle.Width, control.ClientRectangle.Y + 0.5f * control.ClientRectangle.Height));
      // The third argument is the period in seconds: Mercury goes round once every 10 seconds and
      // Saturn once every 144.
      planetCenters.Add("Mercury", SolveOrbitLocation(planetCenters["Sun"], orbitRadii["Mercury"], 10.0));
      planetCenters.Add("Venus", SolveOrbitLocation(planetCenters["Sun"], orbitRadii["Venus"], 18.0));
      planetCenters.Add("Earth", SolveOrbitLocation(planetCenters["Sun"], orbitRadii["Earth"], 30.0));
      planetCenters.Add("Mars", SolveOrbitLocation(planetCenters["Sun"], orbitRadii["Mars"], 45.0));
      planetCenters.Add("Jupiter", SolveOrbitLocation(planetCenters["Sun"], orbitRadii["Jupiter"], 90.0));
      planetCenters.Add("Saturn", SolveOrbitLocation(planetCenters["Sun"], orbitRadii["Saturn"], 144.0));
      planetCenters.Add("Luna", SolveOrbitLocation(planetCenters["Earth"], orbitRadii["Luna"], 4.0));
      planetCenters.Add("Phobos", SolveOrbitLocation(planetCenters["Mars"], orbitRadii["Phobos"], 3.0));
      planetCenters.Add("Deimos", SolveOrbitLocation(planetCenters["Mars"], orbitRadii["Deimos"], 5.0));
      planetCenters.Add("Thebe", SolveOrbitLocation(planetCenters["Jupiter"], orbitRadii["Thebe"], 7.5));
      planetCenters.Add("Elara", SolveOrbitLocation(planetCenters["Jupiter"], orbitRadii["Elara"], 9.5));
      planetCenters.Add("Io", SolveOrbitLocation(planetCenters["Jupiter"], orbitRadii["Io"], 12.0));
      planetCenters.Add("Europa", SolveOrbitLocation(planetCenters["Jupiter"], orbitRadii["Europa"], 15.0));
      planetCenters.Add("Ganymede", SolveOrbitLocation(planetCenters["Jupiter"], orbitRadii["Ganymede"], 18.5));
      planetCenters.Add("Callisto", SolveOrbitLocation(planetCenters["Jupiter"], orbitRadii["Callisto"], 22.5));
      planetCenters.Add("Tethys", SolveOrbitLocation(planetCenters["Saturn"], orbitRadii["Tethys"], 8.0));
      planetCenters.Add("Iapetus", SolveOrbitLocation(planetCenters["Saturn"], orbitRadii["Iapetus"], 13.0));
      planetCenters.Add("Titan", SolveOrbitLocation(planetCenters["Saturn"], orbitRadii["Titan"], 23.0));

      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Sun"], orbitRadii["Mercury"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Sun"], orbitRadii["Venus"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Sun"], orbitRadii["Earth"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Sun"], orbitRadii["Mars"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Sun"], orbitRadii["Jupiter"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Sun"], orbitRadii["Saturn"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Earth"], orbitRadii["Luna"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Mars"], orbitRadii["Phobos"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Mars"], orbitRadii["Deimos"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Jupiter"], orbitRadii["Thebe"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Jupiter"], orbitRadii["Elara"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Jupiter"], orbitRadii["Io"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Jupiter"], orbitRadii["Europa"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Jupiter"], orbitRadii["Ganymede"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Jupiter"], orbitRadii["Callisto"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Saturn"], orbitRadii["Tethys"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Saturn"], orbitRadii["Iapetus"]);
      DrawOrreryOrbit(e.Graphics, panel.ForeColor, planetCenters["Saturn"], orbitRadii["Titan"]);

      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Sun"], planetRadii["Sun"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Mercury"], planetRadii["Mercury"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Venus"], planetRadii["Venus"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Earth"], planetRadii["Earth"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Mars"], planetRadii["Mars"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Jupiter"], planetRadii["Jupiter"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Saturn"], planetRadii["Saturn"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Luna"], 1.5f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Phobos"], 0.7f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Deimos"], 0.7f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Thebe"], 1.0f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Elara"], 1.0f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Io"], 1.0f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Europa"], 1.5f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Ganymede"], 1.0f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Callisto"], 1.5f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Tethys"], 1.0f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Iapetus"], 1.0f * planetRadii["Moon"]);
      DrawOrreryDot(e.Graphics, panel.ForeColor, planetCenters["Titan"], 1.5f * planetRadii["Moon"]);
    }
    /// <summary>
    /// Turns the time of day into a position on a circle: seconds since midnight divided by the
    /// period gives the revolutions, times 2 pi gives the angle. With a period of 10 s, 12.5 s past
    /// midnight is 1.25 turns, a quarter turn from the start.
    /// </summary>
    private static PointF SolveOrbitLocation(PointF center, float radius, double duration)
    {
      DateTime d = DateTime.Now;
      // Only the time of day is used, so positions repeat every day.
      TimeSpan span = new TimeSpan(d.Hour * TimeSpan.TicksPerHour + d.Minute * TimeSpan.TicksPerMinute + d.Second * TimeSpan.TicksPerSecond + d.Millisecond * TimeSpan.TicksPerMillisecond);
      double spun = span.TotalSeconds / duration;
      double angle = spun * 2.0 * Math.PI;
      float x = center.X + radius * Convert.ToSingle(Math.Cos(angle));
      // Subtracting the sine turns increasing angles counter-clockwise on screen, where y grows
      // downward.
      float y = center.Y - radius * Convert.ToSingle(Math.Sin(angle));
      return new PointF(x, y);
    }

    /// <summary>
    /// Draws one orbit as a faint 3-pixel ring under a 1-pixel ring.
    /// </summary>
    private static void DrawOrreryOrbit(Graphics graphics, Color color, PointF center, float radius)
    {
      Pen penBorder = new Pen(Color.FromArgb(10, color), 3.0f);
      Pen penOrbit = new Pen(Color.FromArgb(40, color), 1.0f);
      RectangleF rect = new RectangleF(center.X - radius, center.Y - radius, 2.0f * radius, 2.0f * radius);
      graphics.DrawEllipse(penBorder, rect);
      graphics.DrawEllipse(penOrbit, rect);
      penBorder.Dispose();
      penOrbit.Dispose();
    }
    /// <summary>
    /// Draws one body as a filled circle with a faint 2-pixel border.
    /// </summary>
    private static void DrawOrreryDot(Graphics graphics, Color color, PointF center, float radius)
    {
      Pen penBorder = new Pen(Color.FromArgb(30, color), 2.0f);
      SolidBrush brushPlanet = new SolidBrush(color);
      RectangleF rect = new RectangleF(center.X - radius, center.Y - radius, 2.0f * radius, 2.0f * radius);
      graphics.DrawEllipse(penBorder, rect);
      graphics.FillEllipse(brushPlanet, rect);
      penBorder.Dispose();
      brushPlanet.Dispose();
    }

    /// <summary>
    /// Carries the Graphics and colour into the tree traversal, whose callback receives only the
    /// leaf.
    /// </summary>
    class NodeLeafPainter
    {
      public Graphics graphics;
      public Color colour;
      /// <summary>
      /// Outlines the leaf's bounds inset by one pixel so neighbouring cells do not share a border
      /// line, and returns Continue so the traversal goes on to the remaining leaves.
      /// </summary>
      public Node2Leaf.VorLeafRecursionResult PaintLeaf(Node2Leaf leaf)
      {
        Rectangle cell = Rectangle.FromLTRB(Convert.ToInt32(leaf.x_min), Convert.ToInt32(leaf.y_min), Convert.ToInt32(leaf.x_max), Convert.ToInt32(leaf.y_max));
        cell.Inflate(-1, -1);
        Pen pen = new Pen(colour);
        graphics.DrawRectangle(pen, cell);
        pen.Dispose();
        return Node2Leaf.VorLeafRecursionResult.Continue;
      }
    }

    /// <summary>
    /// Builds a Hilbert-like line set once, keeps it in the panel's Tag, and draws each segment
    /// only near a particle, fading with the distance from the segment's midpoint. ParticleSpeed is
    /// set to 0.2.
    /// </summary>
    public static void HilbertCurvePaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count == 0) return;
      panel.ParticleSpeed = 0.2;

      // If Tag holds something other than a list of lines, such as state from another painter, the
      // curve is rebuilt and replaces it.
      List<Line> recursion = panel.Tag as List<Line>;
      if (recursion == null)
      {
        recursion = new List<Line>();
        // The starting shape is a three-segment U in the unit square, each side 0.5 long.
        recursion.Add(new Line(0.25, 0.75, 0.0, 0.25, 0.25, 0.0));
        recursion.Add(new Line(0.25, 0.25, 0.0, 0.75, 0.25, 0.0));
        recursion.Add(new Line(0.75, 0.25, 0.0, 0.75, 0.75, 0.0));

        Transform half = Transform.Scale(Point3d.Origin, 0.5);
        Transform rotHalf = Transform.Rotation(0.5 * Math.PI, new Point3d(0.0, 0.5, 0.0));
        Transform mirror = Transform.Mirror(new Point3d(0.5, 0.0, 0.0), new Vector3d(1.0, 0.0, 0.0));

        // Each pass halves every segment, so the first segment's length goes 0.5, 0.25, 0.125,
        // 0.0625, 0.03125, 0.015625 and the loop stops after five passes. The line count grows as
        // 3, 15, 63, 255, 1023, 4095.
        int i = 2;
        do
        {
          if (recursion[0].Length < 0.02)
            break;

          i++;
          List<Line> next = new List<Line>(recursion.Count * 5);
          for (int l=0; l<recursion.Count; l++)
          {
            Line A = recursion[l];
            // A shrinks the segment into the lower-left quadrant; B turns that copy a quarter turn
            // about (0, 0.5); C and D mirror A and B across x = 0.5, giving four copies per
            // segment.
            A.Transform(half);
            next.Add(A);

            Line B = A;
            B.Transform(rotHalf);
            next.Add(B);

            Line C = A;
            C.Transform(mirror);
            next.Add(C);

            Line D = B;
            D.Transform(mirror);
            next.Add(D);
          }

          // Three connector segments of length 2r join the four copies; r halves each pass, from
          // 1/8 on the first pass to 1/128 on the fifth.
          double r = 1.0 / Math.Pow(2.0, i);
          next.Add(new Line(0.5 - r, 0.5 - r, 0.0, 0.5 + r, 0.5 - r, 0.0));
          next.Add(new Line(0.0 + r, 0.5 - r, 0.0, 0.0 + r, 0.5 + r, 0.0));
          next.Add(new Line(1.0 - r, 0.5 - r, 0.0, 1.0 - r, 0.5 + r, 0.0));

          recursion = next;
        }
        while (true);

        panel.Tag = recursion;
      }

      Node2List nodes = new Node2List(panel.Particles);

      Rectangle rect = control.ClientRectangle;
      // The drawing area is made square by growing the shorter side, so a 200 by 100 panel uses
      // 200 by 200 from its top-left corner and the lower part falls outside the view.
      if (rect.Width < rect.Height)
        rect.Width = rect.Height;
      else
        rect.Height = rect.Width;

      // A 5-pixel inset keeps the outer segments off the panel edge.
      rect.Inflate(-5, -5);

      for (int i = 0; i < nodes.Count; i++)
      {
        nodes[i].x = rect.X + nodes[i].x * rect.Width;
        nodes[i].y = rect.Y + nodes[i].y * rect.Height;
      }

      foreach (Line line in recursion)
      {
        float xxx = Convert.ToSingle(line.FromX);
        float yyy = Convert.ToSingle(line.FromY);
        float xxx2 = Convert.ToSingle(line.ToX);
        float yyy2 = Convert.ToSingle(line.ToY);

        xxx = rect.X + xxx * rect.Width;
        yyy = rect.Y + yyy * rect.Height;
        xxx2 = rect.X + xxx2 * rect.Width;
        yyy2 = rect.Y + yyy2 * rect.Height;

        double dist = double.MaxValue;
        for (int j = 0; j < nodes.Count; j++)
        {
          double temp = Math.Sqrt(Math.Pow(nodes[j].x - 0.5 * (xxx + xxx2), 2.0) + Math.Pow(nodes[j].y - 0.5 * (yyy + yyy2), 2.0));
          if (temp < dist)
            dist = temp;
        }

        // Alpha falls by 5 per pixel of distance: 20 pixels give 155, and segments more than 50
        // pixels from every particle are skipped.
        int alpha = Convert.ToInt32(255.0 - 5.0 * dist);
        if (alpha < 5)
          continue;

        Pen pen = new Pen(Color.FromArgb(alpha, panel.ForeColor));
        e.Graphics.DrawLine(pen, xxx, yyy, xxx2, yyy2);
        pen.Dispose();
      }
    }

    /// <summary>
    /// Draws a circle around every particle and hatches the parts covered by only one circle,
    /// leaving overlaps unhatched.
    /// </summary>
    public static void VennDiagramPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      if (panel.Particles.Count == 0) return;

      Node2List nodes = new Node2List(panel.Particles);

      Rectangle rect = control.ClientRectangle;
      for (int i = 0; i < nodes.Count; i++)
      {
        nodes[i].x = rect.X + nodes[i].x * rect.Width;
        nodes[i].y = rect.Y + nodes[i].y * rect.Height;
      }

      List<Face> faces = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Faces(nodes, 0.0);

      List<RectangleF> rads = new List<RectangleF>();
      // Circle radius is 20 percent of the smaller client dimension: 20 pixels for a 200 by 100
      // panel.
      double wid = 0.2 * Math.Min(control.ClientSize.Width, control.ClientSize.Height);
      for (int i=0; i<nodes.Count; i++)
      {
        RectangleF arc = new RectangleF(Convert.ToSingle(nodes[i].x - wid), Convert.ToSingle(nodes[i].y - wid), Convert.ToSingle(2.0 * wid), Convert.ToSingle(2.0 * wid));
        rads.Add(arc);
      }

      HatchBrush brush = new HatchBrush(HatchStyle.Percent50, control.BackColor, control.ForeColor);
      for (int i = 0; i < rads.Count; i++)
      {
        // Starting from one circle's region and excluding every other circle leaves the area only
        // that circle covers.
        GraphicsPath gPath1 = new GraphicsPath();
        gPath1.AddEllipse(rads[i]);
        Region region = new Region(gPath1);
        gPath1.Dispose();

        // Each circle is compared with every other one, so 50 particles mean 2450 Exclude calls
        // per paint.
        for (int j=0; j<rads.Count; j++)
        {
          if (i == j)
            continue;

          gPath1 = new GraphicsPath();
          gPath1.AddEllipse(rads[j]);
          region.Exclude(gPath1);
          gPath1.Dispose();
        }

        e.Graphics.FillRegion(brush, region);
      }
      brush.Dispose();

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      Pen pen = new Pen(control.ForeColor, 1.0f);
      for (int i=0; i<rads.Count; i++)
      {
        e.Graphics.DrawEllipse(pen, rads[i]);
      }
      pen.Dispose();
    }

    /// <summary>
    /// Draws a triangle on exactly three particles, with the medians, the lines from each corner to
    /// the foot of its perpendicular on the opposite side, and the short pieces between each foot
    /// and that side's midpoint. It sets ParticleSpeed to 0.3.
    /// </summary>
    public static void EulerTrianglePaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      // Any count other than three draws nothing, so ParticleCount must be set to 3 (its minimum)
      // for this painter to show.
      if (panel.Particles.Count != 3) return;
      panel.ParticleSpeed = 0.3;

      Rectangle rect = control.ClientRectangle;
      // A 20-pixel inset keeps corners mapped from track value 0 or 1 away from the panel edge.
      rect.Inflate(-20, -20);

      List<Line> triangle = new List<Line>();
      List<Line> altitudes = new List<Line>();

      Point3d A = new Point3d(rect.X + panel.Particles[0].X * rect.Width, rect.Y + panel.Particles[0].Y * rect.Height, 0.0);
      Point3d B = new Point3d(rect.X + panel.Particles[1].X * rect.Width, rect.Y + panel.Particles[1].Y * rect.Height, 0.0);
      Point3d C = new Point3d(rect.X + panel.Particles[2].X * rect.Width, rect.Y + panel.Particles[2].Y * rect.Height, 0.0);

      Line lAB = new Line(A, B);
      triangle.Add(lAB);
      Line lBC = new Line(B, C);
      triangle.Add(lBC);
      Line lCA = new Line(C, A);
      triangle.Add(lCA);

      // Lines from a corner to the midpoint of the opposite side are the medians.
      Point3d midBC = lBC.PointAt(0.5);
      altitudes.Add(new Line(A, midBC));

      Point3d midCA = lCA.PointAt(0.5);
      altitudes.Add(new Line(B, midCA));

      Point3d midAB = lAB.PointAt(0.5);
      altitudes.Add(new Line(C, midAB));

      // Passing false measures against the infinite line, so for an obtuse corner the foot can lie
      // beyond the side.
      Point3d atBC = lBC.ClosestPoint(A, false);
      altitudes.Add(new Line(A, atBC));
      
      Point3d atCA = lCA.ClosestPoint(B, false);
      altitudes.Add(new Line(B, atCA));

      Point3d atAB = lAB.ClosestPoint(C, false);
      altitudes.Add(new Line(C, atAB));

      // Each of these pieces lies on a side, between the foot of a perpendicular and that side's
      // midpoint.
      altitudes.Add(new Line(atBC, midBC));
      altitudes.Add(new Line(atCA, midCA));
      altitudes.Add(new Line(atAB, midAB));

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      Pen pen1 = new Pen(control.ForeColor, 2.0f);
      Pen pen2 = new Pen(Color.FromArgb(100, control.ForeColor));

      foreach (Line temp in triangle)
      {
        e.Graphics.DrawLine(pen1, Convert.ToSingle(temp.FromX), Convert.ToSingle(temp.FromY), Convert.ToSingle(temp.ToX), Convert.ToSingle(temp.ToY));
      }

      foreach (Line temp in altitudes)
      {
        e.Graphics.DrawLine(pen2, Convert.ToSingle(temp.FromX), Convert.ToSingle(temp.FromY), Convert.ToSingle(temp.ToX), Convert.ToSingle(temp.ToY));
      }
      
      pen1.Dispose();
      pen2.Dispose();
    }

    /// <summary>
    /// Draws one curve per particle from GH_GaussianGraph, with grips set from the particle's raw
    /// track coordinates, fills the area under each curve with a vertical gradient and strokes the
    /// curves on top. ParticleSpeed is set to 0.2.
    /// </summary>
    public static void GaussianPaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      panel.ParticleSpeed = 0.2;


      // These nodes are never scaled to pixels; their raw track values feed the graph grips.
      Node2List nodes = new Node2List(panel.Particles);

      Rectangle rect = control.ClientRectangle;
      List<GraphicsPath> paths = new List<GraphicsPath>();
      List<GraphicsPath> fills = new List<GraphicsPath>();
      Rectangle rect2 = rect;
      // The graph area keeps the panel's width and loses 20 pixels at both top and bottom.
      rect2.Inflate(0, -20);

      for (int i = 0; i < nodes.Count; i++)
      {
        GH_GaussianGraph graph = new GH_GaussianGraph();
        // Grip 0 takes x, grip 1 takes a quarter of y squared, and grip 2 takes x shifted left by
        // 0.015 per particle index, so curves built from similar positions still differ.
        // OnGripChanged is called after each change.
        graph.Grips[0].X = nodes[i].x;
        graph.Grips[0].OnGripChanged(false);
        graph.Grips[1].Y = Math.Pow(nodes[i].y, 2.0) * 0.25;
        graph.Grips[1].OnGripChanged(false);
        graph.Grips[2].X = nodes[i].x - 0.015 * i;
        graph.Grips[2].OnGripChanged(false);

        PointF[] pointF = graph.GDI_GraphPath(rect2);
        for (int j=0; j<pointF.Length; j++)
        {
          // The returned points are treated as unit values: x is spread over the graph area's
          // width, and y is measured up from its bottom because screen y grows downward.
          pointF[j].X = rect2.X + pointF[j].X * rect2.Width;
          pointF[j].Y = rect2.Bottom - pointF[j].Y * rect2.Height;
        }

        GraphicsPath path = new GraphicsPath();
        path.AddLines(pointF);
        paths.Add(path);

        GraphicsPath fill = (GraphicsPath) path.Clone();
        // Adds the bottom edge from right to left and closes the figure, turning a copy of the
        // curve into the area beneath it.
        fill.AddLine(rect.Right, rect.Bottom, rect.Left, rect.Bottom);
        fill.CloseAllFigures();
        fills.Add(fill);
      }


      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
      LinearGradientBrush brush = new LinearGradientBrush(rect, Color.FromArgb(80, control.ForeColor), Color.FromArgb(10, control.ForeColor), LinearGradientMode.Vertical);
      foreach (GraphicsPath temp in fills)
      {
        e.Graphics.FillPath(brush, temp);
      }
      brush.Dispose();

      Pen pen1 = new Pen(Color.FromArgb(30, control.ForeColor), 3.0f);
      Pen pen2 = new Pen(Color.FromArgb(150, control.ForeColor), 1.0f);
      foreach (GraphicsPath temp in paths)
      {
        e.Graphics.DrawPath(pen1, temp);
        e.Graphics.DrawPath(pen2, temp);
      }
      pen1.Dispose();
      pen2.Dispose();

      foreach (GraphicsPath temp in paths)
      {
        temp.Dispose();
      }

      foreach (GraphicsPath temp in fills)
      {
        temp.Dispose();
      }
    }

    /// <summary>
    /// Fills the panel with a grid of character cells that step through a blank and the letters as
    /// particles pass over them. A cell touched by a particle keeps advancing to its next whole
    /// index and cross-fades from one character to the next. The cell list lives in the control's
    /// Tag, and ParticleSpeed is set to 0.2.
    /// </summary>
    public static void CharacterTumblePaintDelegate(Control control, PaintEventArgs e)
    {
      if (!(control is GH_AnimatedProcessPanel))
        return;

      GH_AnimatedProcessPanel panel = (GH_AnimatedProcessPanel)control;
      if (panel.Particles == null) return;
      panel.ParticleSpeed = 0.2;

      // Decimal represents 0.05 exactly, so sums of steps hit whole numbers precisely and the
      // ceiling and comparison checks below behave.
      decimal speed = 0.05M;
      Rectangle rect = control.ClientRectangle;
      char[] az = " ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

      List<CharTumble> tumbles = control.Tag as List<CharTumble>;
      if (tumbles == null)
      {
        tumbles = new List<CharTumble>();
        // About 16-pixel cells: a 200-pixel width gives 12 columns of 16.67 pixels. A side under
        // 16 pixels yields no cells at all.
        int r = rect.Width / 16;
        int c = rect.Height / 16;
        for (int x = 0; x < r; x++)
        {
          for (int y = 0; y < c; y++)
          {
            // Cell edges are computed as fractions of the full size, so the cells tile the area
            // exactly.
            float xx = rect.X + Convert.ToSingle(x) / r * rect.Width;
            float xx2 = rect.X + Convert.ToSingle(x + 1) / r * rect.Width;
            float yy = rect.Y + Convert.ToSingle(y) / c * rect.Height;
            float yy2 = rect.Y + Convert.ToSingle(y + 1) / c * rect.Height;

            CharTumble temp = new CharTumble();
            temp.Rectangle = RectangleF.FromLTRB(xx, yy, xx2, yy2);
            tumbles.Add(temp);
          }
        }
        control.Tag = tumbles;
      }

      for (int i=0; i<panel.ParticleCount; i++)
      {
        float xx = rect.X + Convert.ToSingle(panel.Particles[i].X) * rect.Width;
        float yy = rect.Y + Convert.ToSingle(panel.Particles[i].Y) * rect.Height;

        foreach (CharTumble temp in tumbles)
        {
          if (temp.Rectangle.Contains(xx, yy))
          {
            // Only the first cell containing the particle advances, so a point on a shared edge
            // counts once.
            temp.Target += speed;
            break;
          }
        }
      }

      foreach (CharTumble temp in tumbles)
      {
        // A target with a fraction keeps rising by 0.05 per paint until it reaches the next whole
        // number, so a touched cell always completes its step: a target of 2.05 climbs to 3.
        decimal target_ceiling = Math.Ceiling(temp.Target);
        if (temp.Target < target_ceiling)
        {
          temp.Target = Math.Min(temp.Target + speed, target_ceiling);
        }

        if (temp.Index >= temp.Target)
          continue;

        // The index trails the target by at most 0.05 per paint, which sets the pace of the
        // cross-fade.
        temp.Index = Math.Min(temp.Index + speed, temp.Target);
      }


      e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
      Font font = GH_FontServer.NewFont(control.Font, 12.0f, FontStyle.Bold);
      foreach (CharTumble temp in tumbles)
      {
        int first = Convert.ToInt32(Math.Floor(temp.Index));
        // Index 3.4 gives first 3 and second 4; both are taken modulo the 27 characters in the set
        // so stepping past the last letter wraps to the blank.
        int second = first + 1;
        first = first % az.Length;
        second = second % az.Length;

        // The fractional part scaled to 0..125 sets the fade: index 3.4 gives delta 50, so the
        // first character draws at alpha 75 and the second at 50.
        int delta = Convert.ToInt32(125.0M * (temp.Index - first));

        // Near a whole index only one character is drawn, at alpha 125, instead of a nearly
        // invisible second one.
        if (delta <= 5) 
        {
          SolidBrush brush = new SolidBrush(Color.FromArgb(125, control.ForeColor));
          e.Graphics.DrawString((az[first].ToString()), font, brush, temp.Rectangle, GH_TextRenderingConstants.CenterCenter);
          brush.Dispose();
        }
        else if (delta >= 120)
        {
          SolidBrush brush = new SolidBrush(Color.FromArgb(125, control.ForeColor));
          e.Graphics.DrawString((az[second].ToString()), font, brush, temp.Rectangle, GH_TextRenderingConstants.CenterCenter);
          brush.Dispose();
        }
        else
        {
          SolidBrush brush1 = new SolidBrush(Color.FromArgb(125 - delta, control.ForeColor));
          SolidBrush brush2 = new SolidBrush(Color.FromArgb(delta, control.ForeColor));
          e.Graphics.DrawString((az[first].ToString()), font, brush1, temp.Rectangle, GH_TextRenderingConstants.CenterCenter);
          e.Graphics.DrawString((az[second].ToString()), font, brush2, temp.Rectangle, GH_TextRenderingConstants.CenterCenter);
          brush1.Dispose();
          brush2.Dispose();
        }
      }

      font.Dispose();
    }
    /// <summary>
    /// State of one grid cell: its bounds, the index it currently shows and the index it is moving
    /// toward.
    /// </summary>
    private class CharTumble
    {
      public RectangleF Rectangle;
      public decimal Index;
      public decimal Target;
    }

    /// <summary>
    /// Draws a rotating triangular prism on a dark gradient, with a soft white edge glow, a faint
    /// reflection of the middle ray and five rays traced through the prism with different bend
    /// factors. Particles are not used; the prism's angle comes from the clock.
    /// </summary>
    public static void PrismPaintDelegate(Control control, PaintEventArgs e)
    {
      Line[] prism = PrismLines(control);

      // PrismLines builds the sides as top-left, left-right and right-top, so the start of each
      // side gives the three corners.
      PointF top = new PointF(Convert.ToSingle(prism[0].FromX), Convert.ToSingle(prism[0].FromY));
      PointF left = new PointF(Convert.ToSingle(prism[1].FromX), Convert.ToSingle(prism[1].FromY));
      PointF right = new PointF(Convert.ToSingle(prism[2].FromX), Convert.ToSingle(prism[2].FromY));
      PointF[] points = new PointF[] { top, left, right };

      Rectangle rect = control.ClientRectangle;

      e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

      // Fills the whole client area, covering the hatched backdrop.
      LinearGradientBrush back = new LinearGradientBrush(rect, Color.FromArgb(20, 20, 20), Color.FromArgb(50, 50, 50), LinearGradientMode.Vertical);
      back.WrapMode = WrapMode.TileFlipXY;
      e.Graphics.FillRectangle(back, rect);
      back.Dispose();

      Color outter = Color.FromArgb(150, Color.White);
      Blend blend = new Blend(3);
      // For a path gradient the blend positions run from the edge (0) to the centre (1), so the
      // colour fades from white at the edges to transparent over the outer 30 percent and stays
      // transparent inside.
      blend.Factors = new float[] { 0.0f, 1.0f, 1.0f };
      blend.Positions = new float[] { 0.0f, 0.3f, 1.0f };
      PathGradientBrush glow = new PathGradientBrush(points);
      glow.CenterPoint = new PointF((top.X + left.X + right.X) / 3.0f, (top.Y + left.Y + right.Y) / 3.0f);
      glow.CenterColor = Color.Transparent;
      glow.SurroundColors = new Color[] { outter, outter, outter };
      glow.Blend = blend;
      e.Graphics.FillPolygon(glow, points);
      glow.Dispose();

      int width = rect.X;
      int height = rect.Y;
      int bottom = rect.Bottom;
      int rightSide = rect.Right;

      // The rays start from a 4-pixel segment centred on the bottom-left corner of the client
      // area, turned about its midpoint; the five rays leave from points along it in the direction
      // perpendicular to it.
      Line tangent = new Line(width, bottom - 2, 0.0, width, bottom + 2, 0.0);
      tangent.Transform(Transform.Rotation(-0.47123889803846897, Vector3d.ZAxis, tangent.PointAt(0.5)));
      Vector3d normal = tangent.UnitTangent;
      normal.Rotate(-0.5 * Math.PI, Vector3d.ZAxis);

      List<Line> rayZero = new List<Line>();
      List<double> iorZero = new List<double>();
      rayZero.Add(new Line(tangent.PointAt(0.0), normal));
      rayZero.Add(new Line(tangent.PointAt(0.25), normal));
      rayZero.Add(new Line(tangent.PointAt(0.5), normal));
      rayZero.Add(new Line(tangent.PointAt(0.75), normal));
      rayZero.Add(new Line(tangent.PointAt(1.0), normal));
      // One bend factor per ray, from 0.4 to 0.6, so the rays leave the prism in slightly
      // different directions.
      iorZero.Add(0.4);
      iorZero.Add(0.45);
      iorZero.Add(0.5);
      iorZero.Add(0.55);
      iorZero.Add(0.6);

      // Only the middle ray gets a reflection; null means it hits no side and no reflection is
      // drawn.
      PointF[] reflectedRay = PrismRayReflection(rayZero[2], prism);

      if (reflectedRay != null)
      {
        LinearGradientBrush hl1 = new LinearGradientBrush(reflectedRay[0], reflectedRay[1], Color.FromArgb(30, Color.White), Color.FromArgb(0, Color.White));
        hl1.WrapMode = WrapMode.TileFlipXY;
        Pen penHL1 = new Pen(hl1, 3.0f);
        e.Graphics.DrawLine(penHL1, reflectedRay[0], reflectedRay[1]);
        hl1.Dispose();
        penHL1.Dispose();
      }

      // Horizontal gradients across the whole client area make every ray fade from left to right
      // wherever it runs.
      LinearGradientBrush ray1 = new LinearGradientBrush(control.ClientRectangle, Color.FromArgb(40, Color.White), Color.FromArgb(10, Color.White), LinearGradientMode.Horizontal);
      LinearGradientBrush ray2 = new LinearGradientBrush(control.ClientRectangle, Color.FromArgb(200, Color.White), Color.FromArgb(80, Color.White), LinearGradientMode.Horizontal);
      Pen penRay1 = new Pen(ray1, 4.0f);
      Pen penRay2 = new Pen(ray2, 2.0f);
      for (int i = 0; i < rayZero.Count; i++)
      {
        PointF[] path = PrismRayPath(rayZero[i], prism, iorZero[i]);
        if (path == null)
          continue;
        e.Graphics.DrawLines(penRay1, path);
        e.Graphics.DrawLines(penRay2, path);
      }
      penRay1.Dispose();
      penRay2.Dispose();
      ray1.Dispose();
      ray2.Dispose();

      Pen penShade = new Pen(Color.FromArgb(35, Color.White), 5.0f);
      Pen penPrism = new Pen(Color.FromArgb(255, Color.White), 3.0f);
      penShade.LineJoin = LineJoin.Round;
      penPrism.LineJoin = LineJoin.Round;
      // The outline is drawn last so the rays appear to pass under the prism's edges.
      e.Graphics.DrawPolygon(penShade, points);
      e.Graphics.DrawPolygon(penPrism, points);
      penShade.Dispose();
      penPrism.Dispose();
    }
    /// <summary>
    /// Result of PrismIntersection: the index of the side hit within the list searched, the side
    /// itself, the ray parameter of the hit and a point on the side.
    /// </summary>
    private class PrismHit
    {
      public int Index;
      public Point3d Point;
      public Line Segment;
      public double Parameter;
    }
    /// <summary>
    /// Finds the nearest side ahead of the ray and returns a segment leaving the hit point in the
    /// mirror direction, 70 percent as long as the incoming stretch. Returns null when no side is
    /// hit.
    /// </summary>
    private static PointF[] PrismRayReflection(Line ray, Line[] prism)
    {
      double para = double.MaxValue;
      Point3d pont = Point3d.Unset;
      Vector3d tang = Vector3d.Unset;

      foreach (Line segment in prism)
      {
        // Skips any side the ray starts on, so it is not counted as a hit at distance zero.
        if (segment.DistanceTo(ray.From, true) < 0.1)
          continue;

        double temp_param = 0.0;
        double temp_ray = 0.0;
        if (Intersection.LineLine(ray, segment, out temp_param, out temp_ray, 0.000001, false))
        {
          // The first out value is the ray parameter and the second the side parameter; the side
          // parameter must lie within 0..1 and the ray parameter must be positive, meaning ahead
          // of the start.
          if (temp_ray < 0.0) continue;
          if (temp_ray > 1.0) continue;
          if (temp_param <= 0.0) continue;

          if (temp_param < para)
          {
            para = temp_param;
            pont = ray.PointAt(temp_param);
            tang = segment.UnitTangent;
          }
        }
      }
      if (para == double.MaxValue)
        return null;

      // Pointing the line from the hit back to the ray start and mirroring it across the plane
      // whose normal is the side's direction flips the component along the side, which gives the
      // reflected direction.
      ray = new Line(pont, ray.From);
      ray.Transform(Transform.Mirror(pont, tang));
      ray.Transform(Transform.Scale(pont, 0.7));
      PointF p1 = new PointF(Convert.ToSingle(ray.FromX), Convert.ToSingle(ray.FromY));
      PointF p2 = new PointF(Convert.ToSingle(ray.ToX), Convert.ToSingle(ray.ToY));
      return new PointF[] { p1, p2 };
    }
    /// <summary>
    /// Bends the ray where it crosses the given side and returns a new short ray starting there.
    /// The new direction lies on the line from the tip of the incoming unit direction to the tip of
    /// the side's unit normal, at parameter ior: 0 keeps the incoming direction, 0.5 points half
    /// way toward the normal, and a negative value bends away from it. Returns Line.Unset when
    /// there is no valid crossing.
    /// </summary>
    private static Line PrismRayRefraction(Line ray, Line segment, double ior)
    {
      // A ray starting within half a pixel of this side is returned unchanged.
      if (segment.DistanceTo(ray.From, true) < 0.5)
        return ray;

      double temp_ray = 0.0;
      double temp_param = 0.0;
      if (!Intersection.LineLine(ray, segment, out temp_ray, out temp_param, 0.000001, false))
        return Line.Unset;

      // The crossing must be at or ahead of the ray start and strictly inside the side.
      if (temp_ray < 0.0) return Line.Unset;
      if (temp_param <= 0.0) return Line.Unset;
      if (temp_param >= 1.0) return Line.Unset;

      Vector3d in_tan = ray.UnitTangent;
      Vector3d en_tan = segment.UnitTangent;
      Point3d pont = segment.PointAt(temp_param);
      en_tan.Rotate(0.5 * Math.PI, Vector3d.ZAxis);
      // The normal is reversed when it points against the incoming direction, so both unit vectors
      // face the same way before blending.
      if (in_tan.IsParallelTo(en_tan, 0.5 * Math.PI) == -1)
        en_tan.Reverse();

      Line exit = new Line(pont + in_tan, pont + en_tan);
      return new Line(pont, exit.PointAt(ior));
    }
    /// <summary>
    /// Follows the ray through the prism: at each step it finds the nearest side, refracts there
    /// and removes that side from the list, so no side is hit twice and there are at most three
    /// bends. The last ray is stretched 500 times to run off the panel, and the path points are
    /// returned.
    /// </summary>
    private static PointF[] PrismRayPath(Line ray, Line[] prism, double ior)
    {
      List<PointF> path = new List<PointF>();
      path.Add(new PointF(Convert.ToSingle(ray.FromX), Convert.ToSingle(ray.FromY)));

      // A working copy, so removing sides does not change the caller's array.
      List<Line> temp = new List<Line>(prism);
      do
      {
        PrismHit hit = PrismIntersection(ray, temp);
        if (hit == null)
          break;

        // The path has two points at the second hit, where the ray leaves the prism, and negating
        // ior there bends it the opposite way from its entry.
        if (path.Count == 2)
          ior *= -1.0;

        Line refraction = PrismRayRefraction(ray, hit.Segment, ior);
        if (!refraction.IsValid)
          break;
        ray = refraction;
        path.Add(new PointF(Convert.ToSingle(ray.FromX), Convert.ToSingle(ray.FromY)));

        temp.RemoveAt(hit.Index);
        if (temp.Count == 0)
          break;
      }
      while (true);


      // Stretching by 500 about its start turns the short refracted ray into a long exit line; if
      // no refraction happened, the original unit-length ray becomes 500 pixels long.
      ray.Transform(Transform.Scale(ray.From, 500.0));
      path.Add(new PointF(Convert.ToSingle(ray.ToX), Convert.ToSingle(ray.ToY)));

      return path.ToArray();
    }
    /// <summary>
    /// Returns the side whose crossing has the smallest ray parameter, with its index in
    /// enumeration order, or null when no side is crossed within its own 0..1 range. The ray
    /// parameter's sign is not checked here.
    /// </summary>
    private static PrismHit PrismIntersection(Line ray, IEnumerable<Line> lines)
    {
      double para = double.MaxValue;
      int index = -1;

      int count = -1;
      foreach (Line l in lines)
      {
        count++;

        double temp_param = 0.0;
        double temp_ray = 0.0;
        if (Intersection.LineLine(ray, l, out temp_param, out temp_ray, 0.000001, false))
        {
          if (temp_ray < 0.0) continue;
          if (temp_ray > 1.0) continue;

          if (temp_param < para)
          {
            para = temp_param;
            index = count;
          }
        }
      }

      if (index < 0)
        return null;

      // ElementAt walks the sequence again, because an IEnumerable cannot be indexed directly.
      return new PrismHit { Index = index, Parameter = para, Segment = lines.ElementAt(index), Point = lines.ElementAt(index).PointAt(para) };
    }
    /// <summary>
    /// Builds an equilateral triangle inscribed in a circle at 40 percent of the width and 60
    /// percent of the height, with a radius of 30 percent of the smaller dimension, turned by an
    /// angle taken from the current time.
    /// </summary>
    private static Line[] PrismLines(Control control)
    {
      double xxx = control.ClientRectangle.X + 0.4 * control.Width;
      double yyy = control.ClientRectangle.Y + 0.6 * control.Height;
      double rrr = Math.Min(control.Height, control.Width) * 0.3;
      Circle arc = new Circle(new Point3d(xxx, yyy, 0.0), rrr);

      // Ticks elapsed in the current hour; the hour itself is dropped, so the angle starts over
      // every hour.
      double tNow = DateTime.Now.Minute * TimeSpan.TicksPerMinute + DateTime.Now.Second * TimeSpan.TicksPerSecond + DateTime.Now.Millisecond * TimeSpan.TicksPerMillisecond;
      // The fraction of the hour times 6 pi gives three full turns per hour: ten minutes in is one
      // sixth of an hour, giving pi radians.
      tNow = (6.0 * Math.PI) * tNow / (60.0 * TimeSpan.TicksPerMinute);

      Point3d topA = arc.PointAt(tNow);
      // Corners a third of a turn apart make the triangle equilateral.
      Point3d leftA = arc.PointAt(tNow + (2.0 / 3.0) * Math.PI);
      Point3d rightA = arc.PointAt(tNow + (4.0 / 3.0) * Math.PI);

      Line[] prism = new Line[3];
      prism[0] = new Line(topA, leftA);
      prism[1] = new Line(leftA, rightA);
      prism[2] = new Line(rightA, topA);
      return prism;
    }

  #endregion
  }
}
