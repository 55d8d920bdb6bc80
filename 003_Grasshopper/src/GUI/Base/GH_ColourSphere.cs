/*
 * Draws an interactive shaded sphere for picking a colour, and turns mouse drags into either
 * sphere rotations or a moving grip. Screen points map to a world frame centred on Content by
 * dropping Z, and back again, so the half with Z at or above zero counts as the front. Colours
 * come from a shared resource bitmap sampled by normalised longitude and latitude and baked into
 * mesh vertex colours. Bounds changes and rotations discard the cached mesh and image. The pick is
 * kept as sphere parameters in m_colour, and rendering records the grip hit box that the next
 * MouseDown tests.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using Grasshopper.Kernel;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace Grasshopper.GUI.Base
{
  public partial class GH_ColourSphere
  {
    /// <summary>
    /// Selects the drag that MouseMove carries out. MouseDown sets it and MouseUp resets it to
    /// none.
    /// </summary>
    enum DragMode
    {
      none,
      sphere,
      grip,
      hue,
      sat,
      lum
    }

    /// <summary>
    /// Shared by all instances and loaded on first use by ColourAt. m_mapw and m_maph hold the
    /// largest pixel indices, so a coordinate of 1.0 lands on the last pixel.
    /// </summary>
    private static GH_MemoryBitmap m_map;
    private static int m_mapw;
    private static int m_maph;

    /// <summary>
    /// Sphere is a value type, so assignments such as m_mousedown_sp = m_sphere take snapshots that
    /// later transforms of m_sphere leave untouched.
    /// </summary>
    private Sphere m_sphere = new Sphere(Plane.WorldXY, 1.0);
    private Bitmap m_image;
    private Mesh m_mesh;
    private Rectangle m_bounds;
    private Rectangle m_content;
    private const int padding = 20;

    /// <summary>
    /// Holds the pick as sphere parameters: X is longitude and Y is latitude in radians, while Z
    /// stays zero.
    /// </summary>
    private Point3d m_colour;

    public GH_ColourSphere(Rectangle bounds)
    {
      Bounds = bounds;
      // Tilts the polar axis slightly off the view direction. This runs after the Bounds setter,
      // which has already sized the sphere.
      m_sphere.EquitorialPlane = new Plane(Point3d.Origin, new Vector3d(0.1, 0.1, -1.0));
    }

    public Rectangle Bounds
    {
      get
      {
        return m_bounds;
      }
      set
      {
        // Equal bounds keep the cached mesh and image.
        if (m_bounds == value)
          return;

        m_bounds = value;
        double cx = value.X + 0.5 * value.Width;
        double cy = value.Y + 0.5 * value.Height;
        // Radius reads the m_bounds just assigned, so this order matters. For bounds (0, 0, 200,
        // 160): cx = 100, cy = 80, r = floor(min(100, 80) - 20) = 60, and Content becomes (40, 20,
        // 120, 120).
        double r = Radius;

        m_sphere.Radius = r;
        m_content = new Rectangle(Convert.ToInt32(cx - r), Convert.ToInt32(cy - r), Convert.ToInt32(2.0 * r), Convert.ToInt32(2.0 * r));
        ClearGeoCaches();
      }
    }
    public Rectangle Content
    {
      get
      {
        return m_content;
      }
    }
    public float Radius
    {
      get
      {
        // Takes half the smaller side less the padding, floored to a whole number. Bounds smaller
        // than twice the padding give a negative value.
        return Convert.ToInt32(Math.Floor(Math.Min(0.5 * Bounds.Width, 0.5 * Bounds.Height) - padding));
      }
    }

    /// <summary>
    /// Maps normalised longitude u and latitude v to a bitmap pixel. u wraps, so 1.25 becomes 0.25
    /// and -0.25 becomes 1 - 0.25 = 0.75, while v is clamped to 0..1.
    /// </summary>
    private static Color ColourAt(double u, double v)
    {
      if (u >= 1.0)
      {
        var q = Math.Floor(u);
        u = Math.Min(1.0, u - q);
      }
      else if (u < 0.0)
      {
        var q = Math.Ceiling(u);
        u = Math.Max(0, 1.0 - (q - u));
      }
      if (v >= 1.0) { v = 1.0; } else if (v < 0.0) { v = 0.0; }

      // Build internal bitmap once.
      if (m_map == null)
      {
        m_map = new GH_MemoryBitmap(Resources.Res_MaterialEditor.ConstantGrey, WrapMode.Clamp);
        m_mapw = m_map.Width - 1;
        m_maph = m_map.Height - 1;
      }

      // Rounds to the nearest pixel: on a map 101 pixels wide, u = 0.5 reads column 50.
      return m_map.Colour(Convert.ToInt32(u * m_mapw), Convert.ToInt32(v * m_maph));
    }

    #region Geometry
    private Mesh Mesh
    {
      get
      {
        if (m_mesh == null)
          m_mesh = CreateMesh();
        return m_mesh;
      }
    }

    /// <summary>
    /// Called whenever the sphere's size or orientation changes. The Mesh property rebuilds the
    /// mesh lazily on next use.
    /// </summary>
    private void ClearGeoCaches()
    {
      if (m_mesh != null)
      {
        m_mesh.Dispose();
        m_mesh = null;
      }
      if (m_image != null)
      {
        m_image.Dispose();
        m_image = null;
      }
    }

    private Mesh CreateMesh()
    {
      var expanded = m_sphere;
      expanded.Radius += 2; // Gotta cheat that shit.

      // 50 and padding serve as the mesh's two subdivision counts.
      var m = Mesh.CreateFromSphere(expanded, 50, padding);

      var im = 1.0 / (2.0 * Math.PI);
      var ih = 1.0 / Math.PI;
      var hø = 0.5 * Math.PI;

      for (int i = 0, count = m.Vertices.Count; i < count; i++)
      {
        var pt = m.Vertices[i];
        double x, y;

        // Parameters are measured on m_sphere rather than on the enlarged copy. Both share a
        // centre, so each vertex gets the angles of its radial projection.
        m_sphere.ClosestParameter(pt, out x, out y);
        // Longitude 0..2π scales to 0..1, and latitude -π/2..π/2 shifts and scales to 0..1, so the
        // equator (y = 0) samples v = 0.5.
        x *= im; y += hø; y *= ih;

        m.VertexColors.Add(ColourAt(x, y));
      }
      return m;
    }
    /// <summary>
    /// Casts a vertical line from three radii above the screen point down to Z = 0 and takes the
    /// parameters of the first returned intersection point. It returns false when the line misses,
    /// which callers treat as a press or drag off the sphere.
    /// </summary>
    private bool SphereCoordinates(PointF pt, Sphere sphere, ref double u, ref double v)
    {
      var wp = PointToWorld(pt);
      var ln = new Line(new Point3d(wp.X, wp.Y, sphere.Radius * 3.0), wp);

      Point3d a, b;
      var e = Intersection.LineSphere(ln, sphere, out a, out b);
      if (e == LineSphereIntersection.None)
        return false;

      sphere.ClosestParameter(a, out u, out v);
      return true;
    }
    #endregion

    #region Events
    DragMode m_dragmode;
    /// <summary>
    /// Holds the sphere and the picked parameters at the right-button press. Each MouseMove rotates
    /// from this snapshot, so steps do not accumulate.
    /// </summary>
    Sphere m_mousedown_sp;
    Point2d m_mousedown_uv;
    PointF m_mousedown_pt;

    public bool MouseDown(MouseEventArgs e)
    {
      // The initial none value is overwritten in every branch that returns true. A click that
      // grabs nothing leaves no drag mode active for MouseMove.
      m_dragmode = DragMode.none;

      // A left press can only grab the grip after a render pass has set m_gripBox.
      if (e.Button == MouseButtons.Left && !m_gripBox.IsEmpty && m_gripBox.Contains(e.Location))
      {
        m_dragmode = DragMode.grip;
        return true;
      }
      if (e.Button == MouseButtons.Right)
      {
        double u = 0, v = 0;
        if (SphereCoordinates(e.Location, m_sphere, ref u, ref v))
        {
          m_mousedown_pt = e.Location;
          m_mousedown_sp = m_sphere;
          m_mousedown_uv = new Point2d(u, v);
          m_dragmode = DragMode.sphere;

          return true;
        }
        else
        {
          m_dragmode = DragMode.none;
          return false;
        }
      }

      return false;
    }
    public bool MouseMove(MouseEventArgs e)
    {
      switch (m_dragmode)
      {
        case DragMode.sphere:
          {
            double u = 0, v = 0;
            if (SphereCoordinates(e.Location, m_mousedown_sp, ref u, ref v))
            {
              // Rotates the snapshot so the point first pressed moves to the point now under the
              // cursor. Both are taken as vectors from the origin, which is the sphere's centre.
              var vm = (m_mousedown_sp.PointAt(m_mousedown_uv.X, m_mousedown_uv.Y) - Point3d.Origin);
              var vc = (m_mousedown_sp.PointAt(u, v) - Point3d.Origin);

              var xf = Transform.Rotation(vm, vc, Point3d.Origin);

              m_sphere = m_mousedown_sp;
              m_sphere.Transform(xf);
              ClearGeoCaches();

              return true;
            }
            break;
          }
        case DragMode.grip:
          {
            double u = 0, v = 0;
            if (SphereCoordinates(e.Location, m_sphere, ref u, ref v))
            {
              m_colour = new Point3d(u, v, 0.0);
              return true;
            }
            else
            {
              // Off the sphere, the grip snaps to the nearest point on the outline circle in the
              // screen plane, which keeps it on the silhouette.
              var wp = PointToWorld(e.Location);
              var cc = new Circle(Plane.WorldXY, m_sphere.Radius);
              wp = cc.ClosestPoint(wp);
              m_sphere.ClosestParameter(wp, out u, out v);
              m_colour = new Point3d(u, v, 0.0);
              return true;
            }
          }
      }
      return false;
    }
    public bool MouseUp(MouseEventArgs e)
    {
      // Reports the event as handled even when no drag was active.
      m_dragmode = DragMode.none;
      return true;
    }
    #endregion

    #region Rendering
    public void RenderSphere(Graphics G)
    {
      // The order sets the stacking: the back grip goes first so the shaded sphere covers it, and
      // the front grip goes last so it sits above the grid and iso curves.
      RenderGripBack(G);
      RenderFCMesh(G);
      RenderSphereGrid(G);
      RenderIsoCurves(G);
      RenderSphereOutline(G);
      RenderGripFront(G);
    }
    private void RenderFCMesh(Graphics G)
    {
      if (m_image == null)
      {
        var mesh = Mesh;
      }

      if (m_image != null)
      {
        var rec = Content;

        using (var bru = new TextureBrush(m_image, WrapMode.Tile, rec))
        {
          // An unscaled transform draws pixels one to one; any other scale uses a smoother filter.
          if (G.Transform.Elements[0] == 1.0f)
          {
            G.InterpolationMode = InterpolationMode.NearestNeighbor;
          }
          else
          {
            G.InterpolationMode = InterpolationMode.HighQualityBicubic;
          }
          // Shifts the texture so its origin lines up with the top-left corner of Content.
          bru.TranslateTransform(rec.X, rec.Y);
          G.SmoothingMode = SmoothingMode.AntiAlias;
          G.FillEllipse(bru, rec);
        }
      }
    }
    private void RenderSphereContent(Graphics G)
    {
      G.SmoothingMode = SmoothingMode.AntiAlias;
      G.FillEllipse(Brushes.LightGray, Content);
    }
    private void RenderSphereOutline(Graphics G)
    {
      G.SmoothingMode = SmoothingMode.AntiAlias;

      // A wide translucent stroke under a thin black one gives the outline a soft edge.
      var p0 = new Pen(Color.FromArgb(30, Color.Black), 3.0f);
      var p1 = new Pen(Color.Black, 1.0f);

      var r = Content;

      G.DrawEllipse(p0, r);
      G.DrawEllipse(p1, r);

      p0.Dispose();
      p1.Dispose();
    }

    RectangleF m_gripBox = new RectangleF();
    private void RenderGripArea(Graphics G)
    {
      //  Calculate intersection sphere from sample point.
      //  Calculate circle intersection.
      //  Draw circle as two dashed lines.

      var sp = m_sphere.PointAt(m_colour.X, m_colour.Y);
      var rs = m_sphere.Radius * 0.35;

      var ss = new Sphere(sp, rs);
      Circle ci;
      var ii = Intersection.SphereSphere(m_sphere, ss, out ci);
      if (ii != SphereSphereIntersection.Circle)
        return;

      var p0 = new Pen(Color.FromArgb(50, Color.Black), 1.0f);
      var p1 = new Pen(Color.FromArgb(200, Color.Black), 1.0f);

      p0.DashPattern = new float[] { 2.0f, 2.0f };
      p1.DashPattern = p0.DashPattern;

      RenderCircle(G, ci, p0, p1);

      p0.Dispose();
      p1.Dispose();
    }
    private void RenderGripBack(Graphics G)
    {
      // Calculate normal at point.
      // Show white filled/black outlined grip when view `under` style.

      var c = m_sphere.NormalAt(m_colour.X, m_colour.Y);
      // Exactly one of this method and RenderGripFront draws, chosen by the sign of the normal's Z
      // at the pick.
      if (c.Z >= 0.0) return; // Facing top, no show.

      var p = m_sphere.PointAt(m_colour.X, m_colour.Y);
      var t = PointToControl(p);

      // Stores the area that MouseDown hit-tests. Only the grip method that draws on a given pass
      // updates it.
      m_gripBox = new RectangleF(t.X - 5.0f, t.Y - 5.0f, 8.0f, 8.0f);
      var path = GripShape(t, 8.0f);
      var pen = new Pen(Color.Black, 3.0f);
      var overlay = new SolidBrush(Color.White);

      G.SmoothingMode = SmoothingMode.AntiAlias;
      G.FillPath(overlay, path);
      G.DrawPath(pen, path);

      path.Dispose();
      pen.Dispose();
      overlay.Dispose();
    }
    private void RenderGripFront(Graphics G)
    {
      // Calculate normal at point.
      // Show white filled/black outlined grip when view `above` style.

      var c = m_sphere.NormalAt(m_colour.X, m_colour.Y);
      if (c.Z < 0.0) return; // Upside-down, no show.

      var p = m_sphere.PointAt(m_colour.X, m_colour.Y);
      var t = PointToControl(p);

      m_gripBox = new RectangleF(t.X - 5.0f, t.Y - 5.0f, 8.0f, 8.0f);
      var path = GripShape(t, 8.0f);
      var pen = new Pen(Color.Black, 3.0f);
      var overlay = new SolidBrush(Color.White);

      G.SmoothingMode = SmoothingMode.AntiAlias;
      G.FillPath(overlay, path);
      G.DrawPath(pen, path);

      path.Dispose();
      pen.Dispose();
      overlay.Dispose();
    }
    private void RenderIsoCurves(Graphics G)
    {
      var p0 = new Pen(Color.FromArgb(100, Color.Black), 1.0f);
      var p1 = new Pen(Color.FromArgb(100, Color.Black), 2.0f);
      p0.DashPattern = new float[] { 2.0f, 2.0f };

      // Builds the meridian and parallel through the pick. RenderCircle draws their part below the
      // screen plane dashed with p0 and their part at or above it solid with p1.
      var azi = m_sphere.LongitudeRadians(m_colour.X);
      var alt = m_sphere.LatitudeRadians(m_colour.Y);

      G.SmoothingMode = SmoothingMode.AntiAlias;

      RenderCircle(G, azi, p0, p1);
      RenderCircle(G, alt, p0, p1);

      p0.Dispose();
      p1.Dispose();
    }
    private void RenderSphereGrid(Graphics G)
    {
      var op = new Pen(Color.FromArgb(30, Color.Black), 1.0f);

      var ui = new Interval(0.0, 2.0 * Math.PI);
      var vi = new Interval(-0.5 * Math.PI, 0.5 * Math.PI);

      G.SmoothingMode = SmoothingMode.AntiAlias;

      // Draws seven parallels at eighths of the latitude range, from -3π/8 through the equator (i
      // = 4) to 3π/8. Passing null for p0 draws only the parts at or above the screen plane.
      for (int i = 1; i <= 7; i++)
      {
        var v = vi.ParameterAt(i / 8.0);
        var c = m_sphere.LatitudeRadians(v);
        RenderCircle(G, c, null, op);
      }
      // Draws sixteen meridians at 22.5° steps, each an arc through latitudes -3π/8, 0 and 3π/8,
      // so they stop short of the poles.
      for (int i = 0; i <= 15; i++)
      {
        var u = ui.ParameterAt(i / 16.0);
        var a0 = vi.ParameterAt(0.125);
        var a1 = vi.ParameterAt(0.500);
        var a2 = vi.ParameterAt(0.875);
        var a = new Arc(
          m_sphere.PointAt(u, a0),
          m_sphere.PointAt(u, a1),
          m_sphere.PointAt(u, a2)
          );
        RenderArc(G, a, null, op);
      }
      op.Dispose();
    }

    private void RenderCircle(Graphics G, Circle c, Pen p0, Pen p1)
    {
      // a is drawn with p0 and b with p1. An invalid part, left when the circle does not cross the
      // plane, is skipped.
      Arc a = default(Arc), b = default(Arc);
      SplitCircle(c, ref a, ref b);

      if (p0 != null && a.IsValid)
      {
        var ptsa = RhinoCurveToGDICurve(a);
        if (ptsa != null && ptsa.Count > 1)
          G.DrawLines(p0, ptsa.ToArray());
      }
      if (p1 != null && b.IsValid)
      {
        var ptsb = RhinoCurveToGDICurve(b);
        if (ptsb != null && ptsb.Count > 1)
          G.DrawLines(p1, ptsb.ToArray());
      }
    }
    /// <summary>
    /// Splits the circle where it crosses the screen plane: a receives the part below it (Z &lt; 0)
    /// and b the part at or above it, as RenderArc divides arcs. A circle that does not cross goes
    /// whole to the side of its centre and leaves the other part invalid.
    /// </summary>
    private void SplitCircle(Circle c, ref Arc a, ref Arc b)
    {
      a = default(Arc);
      b = default(Arc);
      var cc = Intersection.PlaneCircle(Plane.WorldXY, c, out double u, out double v);
      if (cc != PlaneCircleIntersection.Secant)
      {
        var whole = new Arc(c, new Interval(0.0, 2.0 * Math.PI));
        if (c.Center.Z < 0.0) a = whole; else b = whole;
        return;
      }

      // The two crossing angles split the circle into [t0, t1] and [t1, t0 + 2π]. For crossings at
      // 1 and 4 the arcs are [1, 4] and [4, 7.28], and the midpoint's Z decides which arc is
      // below.
      double t0 = Math.Min(u, v);
      double t1 = Math.Max(u, v);
      var first = new Arc(c, new Interval(t0, t1));
      var second = new Arc(c, new Interval(t1, t0 + 2.0 * Math.PI));
      if (first.MidPoint.Z < 0.0) { a = first; b = second; }
      else { a = second; b = first; }
    }
    private void RenderArc(Graphics G, Arc a, Pen p0, Pen p1)
    {
      if (p0 != null)
      {
        var n0 = SplitArc(a, true);
        foreach (var arc in n0)
        {
          var pts = RhinoCurveToGDICurve(arc);
          if (pts != null && pts.Count > 1)
            G.DrawLines(p0, pts.ToArray());
        }
      }
      if (p1 != null)
      {
        var n1 = SplitArc(a, false);
        foreach (var arc in n1)
        {
          var pts = RhinoCurveToGDICurve(arc);
          if (pts != null && pts.Count > 1)
            G.DrawLines(p1, pts.ToArray());
        }
      }
    }

    private List<PointF> RhinoCurveToGDICurve(Arc c)
    {
      return RhinoCurveToGDICurve(c.ToNurbsCurve());
    }
    /// <summary>
    /// Samples about one point per 3 units of length, so a curve 30 long gives cnt = 10 and 11
    /// points mapped to control space. Callers skip results with fewer than two points.
    /// </summary>
    private List<PointF> RhinoCurveToGDICurve(Curve c)
    {
      var d = c.Domain;
      var p = new List<PointF>();

      double len = c.GetLength();
      int cnt = Convert.ToInt32(len / 3.0);

      for (int i = 0; i <= cnt; i++)
      {
        var a = c.PointAt(d.ParameterAt((double)i / cnt));
        var t = PointToControl(a);
        p.Add(t);
      }

      return p;
    }

    /// <summary>
    /// Cuts the arc where its supporting circle crosses the screen plane and keeps the pieces on
    /// one side. With below set it keeps pieces whose midpoint has Z &lt; 0; otherwise it keeps
    /// pieces with Z &gt;= 0.
    /// </summary>
    private IEnumerable<Arc> SplitArc(Arc a, bool below)
    {
      var r = new List<Arc>();
      var c = new Circle(a.Plane, a.Radius);
      var cc = Intersection.PlaneCircle(Plane.WorldXY, c, out double u, out double v);
      switch (cc)
      {
        case PlaneCircleIntersection.None:
        case PlaneCircleIntersection.Tangent:
        case PlaneCircleIntersection.Parallel:
        case PlaneCircleIntersection.Coincident:
          r.Add(a); break;
        case PlaneCircleIntersection.Secant:
          {
            var pu = c.PointAt(u);
            var pv = c.PointAt(v);

            // The crossings lie on the full circle. Projecting them onto the arc and checking the
            // distance tells whether each one falls inside the arc's span.
            u = a.ClosestParameter(pu);
            v = a.ClosestParameter(pv);

            var pu_t = pu.DistanceTo(a.PointAt(u)) < 1e-08;
            var pv_t = pv.DistanceTo(a.PointAt(v)) < 1e-08;

            Arc t = new Arc();
            // One crossing inside the span gives two pieces, two crossings give three, and none
            // leaves the arc whole.
            if (pu_t == true && pv_t == false)
            {
              t = a; t.Trim(new Interval(t.AngleDomain.Min, u)); r.Add(t);
              t = a; t.Trim(new Interval(u, t.AngleDomain.Max)); r.Add(t);
            }
            else if (pu_t == false && pv_t == true)
            {
              t = a; t.Trim(new Interval(t.AngleDomain.Min, v)); r.Add(t);
              t = a; t.Trim(new Interval(v, t.AngleDomain.Max)); r.Add(t);
            }
            else if (pu_t == true && pv_t == true)
            {
              t = a; t.Trim(new Interval(t.AngleDomain.Min, Math.Min(u, v))); r.Add(t);
              t = a; t.Trim(new Interval(Math.Min(u, v), Math.Max(u, v))); r.Add(t);
              t = a; t.Trim(new Interval(Math.Max(u, v), t.AngleDomain.Max)); r.Add(t);
            }
            else
            {
              r.Add(a);
            }

            break;
          }
      }

      if (below == true)
      {
        // Walks backwards so RemoveAt does not shift entries not yet visited. Invalid pieces are
        // dropped before the side test.
        for (int i = r.Count - 1; i >= 0; i--)
        {
          var t = r[i];
          if (!t.IsValid) { r.RemoveAt(i); continue; }
          if (r[i].MidPoint.Z >= 0.0) r.RemoveAt(i);
        }
      }
      else
      {
        for (int i = r.Count - 1; i >= 0; i--)
        {
          if (!r[i].IsValid) { r.RemoveAt(i); continue; }
          if (r[i].MidPoint.Z >= 0.0) continue;
          r.RemoveAt(i);
        }
      }

      return r;
    }


    #region Helpers
    /// <summary>
    /// Uses an orthographic view: X and Y are offset by the centre of Content and Z is dropped. Y
    /// is not flipped, so world +Y points down the screen.
    /// </summary>
    private PointF PointToControl(Point3d pt)
    {
      var ct = Content;
      double cx = ct.X + 0.5 * ct.Width;
      double cy = ct.Y + 0.5 * ct.Height;
      return
        new PointF(
          Convert.ToSingle(cx + pt.X),
          Convert.ToSingle(cy + pt.Y)
          );
    }
    /// <summary>
    /// Inverts PointToControl onto Z = 0. With Content (40, 20, 120, 120), control point (130, 80)
    /// becomes world (30, 0, 0).
    /// </summary>
    private Point3d PointToWorld(PointF pt)
    {
      var ct = Content;
      double cx = ct.X + 0.5 * ct.Width;
      double cy = ct.Y + 0.5 * ct.Height;
      return
        new Point3d(
          pt.X - cx,
          pt.Y - cy,
          0.0);
    }

    /// <summary>
    /// Foreshortens the grip by its distance from the centre. Within half the radius it is a full
    /// circle. Beyond that, the right half-circle is closed by a narrower arc, and the shape is
    /// rotated so the full half faces away from the centre and the squeezed half faces it.
    /// </summary>
    private GraphicsPath GripShape(PointF pt, float radius)
    {
      var ct = (RectangleF)Content;
      var cp = new PointF(ct.X + 0.5f * ct.Width, ct.Y + 0.5f * ct.Height);
      var re = new RectangleF(pt.X - radius, pt.Y - radius, radius * 2.0f, radius * 2.0f);

      var dist = Math.Sqrt(Math.Pow(pt.X - cp.X, 2.0) + Math.Pow(pt.Y - cp.Y, 2.0));
      var prop = dist / (0.5f * ct.Width);

      var path = new GraphicsPath();
      if (prop <= 0.5)
      {
        path.AddEllipse(re);
      }
      else
      {
        path.AddArc(re, 270.0f, 180.0f);
        // The squeeze grows with the square of the distance past half the radius. prop = 0.75
        // gives w = 0.25, which narrows a 16-wide box by 2 on each side. From w >= 0.95 (prop
        // about 0.987) the shape becomes a half disc.
        double w = Math.Pow(2.0 * (prop - 0.5), 2.0);
        if (w >= 0.95)
        {
          path.CloseFigure();
        }
        else
        {
          w *= 0.5f * re.Width;
          re.Inflate(-Convert.ToSingle(w), 0.0f);
          path.AddArc(re, 90.0f, 180.0f);
        }

        var ang = Math.Atan2(pt.Y - cp.Y, pt.X - cp.X);
        ang = RhinoMath.ToDegrees(ang);

        var mat = new System.Drawing.Drawing2D.Matrix();
        mat.RotateAt(Convert.ToSingle(ang), pt);
        path.Transform(mat);
      }

      return path;
    }
    #endregion
    #endregion
  }
}
