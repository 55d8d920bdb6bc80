/*
 * Lays out, hit-tests and draws a text balloon. Layout sets the pivot to the anchor object's pivot
 * plus a stored offset and sizes Bounds from the measured text. PrepareForRender then lazily
 * builds a cloud-shaped GraphicsPath around those bounds, widening Bounds to fit it, and a trail
 * of circles along a curve running from the anchor to the balloon. Render draws the trail, then
 * the cloud, then the text. ExpireLayout throws both cached shapes away so they are rebuilt from
 * new bounds at the next render, and the Pivot setter keeps the offset in step with manual moves
 * so the balloon follows its anchor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

using Rhino.Geometry;

namespace Grasshopper.Kernel.Special
{
  public class GH_TextBalloonAttributes : GH_Attributes<GH_TextBalloon>
  {
    /// <summary>
    /// Distance of the balloon pivot from the anchor's pivot, grown by every Pivot assignment and
    /// added back in Layout.
    /// </summary>
    private SizeF m_offset = new SizeF(0, 0);
    private int m_dragMode = 0;
    private Guid m_dragAnchor = Guid.Empty;

    /// <summary>
    /// Cached cloud outline owned by these attributes; null means it must be rebuilt, and
    /// ExpireLayout disposes it.
    /// </summary>
    private GraphicsPath m_cloud = null;
    /// <summary>
    /// Circle bounds along the trail curve in curve order, so the first entry sits at the anchor
    /// end; null means not yet built.
    /// </summary>
    private List<RectangleF> m_trail = null;

    public GH_TextBalloonAttributes(GH_TextBalloon owner)
      : base(owner)
    {
    }

    public override void ExpireLayout()
    {
      base.ExpireLayout();

      // The path holds GDI resources, so it is disposed before the reference is dropped.
      if (m_cloud != null)
      {
        m_cloud.Dispose();
        m_cloud = null;
      }
      m_trail = null;
    }
    protected override void Layout()
    {
      GH_Document doc = Owner.OnPingDocument();
      if (doc == null)
        return;

      IGH_DocumentObject anchor = doc.FindObject(Owner.BalloonAnchor, true);
      // Writes base.Pivot directly so the overridden setter does not add this move into m_offset a
      // second time; with no anchor found the pivot keeps its last value.
      if (anchor != null)
        base.Pivot = anchor.Attributes.Pivot + m_offset;

      // Empty text gets a fixed 200 by 50 box so the balloon stays visible and pickable.
      if (string.IsNullOrEmpty(Owner.BalloonText))
      {
        Bounds = new RectangleF(Pivot.X, Pivot.Y, 200.0f, 50.0f);
      }
      else
      {
        var extents = GH_FontServer.MeasureString(Owner.BalloonText, Owner.BalloonFont);
        // Two units of padding around the measured text.
        Bounds = new RectangleF(Pivot.X, Pivot.Y, extents.Width + 2.0f, extents.Height + 2.0f);
      }
    }

    public override PointF Pivot
    {
      get
      {
        return base.Pivot;
      }
      set
      {
        // Example: pivot at (100, 50) set to (110, 45) grows the offset by (10, -5), so the next
        // Layout keeps the balloon at that spot relative to the anchor.
        float dx = value.X - Pivot.X;
        float dy = value.Y - Pivot.Y;
        m_offset.Width += dx;
        m_offset.Height += dy;

        base.Pivot = value;
      }
    }

    public RectangleF TrailGrip
    {
      get
      {
        // Empty until PrepareForRender has built the trail, so no press can hit the grip before
        // the first render.
        if (m_trail == null) return RectangleF.Empty;
        if (m_trail.Count == 0) return RectangleF.Empty;
        return m_trail[0];
      }
    }

    public override bool IsMenuRegion(PointF pt)
    {
      return IsPickRegion(pt);
    }
    public override bool IsPickRegion(PointF pt)
    {
      if (!Bounds.Contains(pt)) return false;
      if (Bounds.Contains(pt)) return true;

      if (m_cloud == null) return false;
      return m_cloud.IsVisible(pt);
    }
    public override bool IsPickRegion(RectangleF rec, GH_PickBox method)
    {
      // Box selection tests against the cloud outline with a tolerance of 1.
      return SolvePathBoxPick(m_cloud, rec, 1.0f, method);
    }

    #region user interface
    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return base.RespondToMouseDoubleClick(sender, e);
    }
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // A left press on the first trail circle sets drag mode 1; the press is then passed on to
        // the base handler either way.
        if (TrailGrip.Contains(e.CanvasLocation))
          m_dragMode = 1;
      }

      return base.RespondToMouseDown(sender, e);
    }
    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return base.RespondToMouseMove(sender, e);
    }
    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      return base.RespondToMouseUp(sender, e);
    }
    #endregion

    private void AddTrailBlob(double x, double y, double r)
    {
      if (m_trail == null)
        m_trail = new List<RectangleF>();

      // Each blob is the square bounding a circle of radius r centred on (x, y); e.g. (50, 20, r
      // 3) gives (47, 17, 6, 6).
      m_trail.Add(
        new RectangleF(
        Convert.ToSingle(x - r),
        Convert.ToSingle(y - r),
        Convert.ToSingle(2.0 * r),
        Convert.ToSingle(2.0 * r))
        );
    }

    /// <summary>
    /// The cloud is built first because it replaces Bounds, and the trail curve ends at the bottom
    /// centre of Bounds, so the trail must see the final cloud bounds.
    /// </summary>
    protected override void PrepareForRender(GH_Canvas canvas)
    {
      if (m_cloud == null)
      {
        RectangleF rec = Bounds;
        // Narrows the box by 2 on each side before the side arcs bulge outward; the cloud bounds
        // are then inflated by 2 so the pen stroke fits inside Bounds.
        rec.Inflate(-2.0f, 0.0f);

        Curve crv = CreateBalloonBaseShape(rec);
        m_cloud = CreateBalloonOutline(crv);
        RectangleF cloudBounds = m_cloud.GetBounds();
        cloudBounds.Inflate(2.0f, 2.0f);
        Bounds = cloudBounds;
      }

      if (m_trail == null)
      {
        Curve tc = CreateTrailCurve();
        if (tc != null)
        {
          Point3d[] pts = null;
          // Points are taken every 14 units along the curve, end points included.
          tc.DivideByLength(14.0, true, out pts);
          if (pts != null)
          {
            for (int i = 0; i <= pts.Length - 1; i++)
            {
              // The radius comes from BlendInteger over the index range 0 to pts.Length with
              // limits 3 and 7.
              double f = GH_GraphicsUtil.BlendInteger(0.0, pts.Length, 3, 7, i);
              AddTrailBlob(pts[i].X, pts[i].Y, f);
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds a closed pillow of four three-point arcs that meet at the corners, with each side's
    /// midpoint pushed 10 units outward; e.g. for rec (0, 0, 100, 40) the top arc runs from (0, 0)
    /// through (50, -10) to (100, 0).
    /// </summary>
    private Curve CreateBalloonBaseShape(RectangleF rec)
    {
      double x0 = rec.X + 0 * rec.Width, x5 = rec.X + 0.5 * rec.Width, x10 = rec.X + 1 * rec.Width;
      double y0 = rec.Y + 0 * rec.Height, y5 = rec.Y + 0.5 * rec.Height, y10 = rec.Y + 1 * rec.Height;

      int r = 10;

      Point3d nn = new Point3d(x0, y0, 0), nm = new Point3d(x5, y0 - r, 0), nx = new Point3d(x10, y0, 0);
      Point3d mx = new Point3d(x10 + r, y5, 0);
      Point3d xx = new Point3d(x10, y10, 0), xm = new Point3d(x5, y10 + r, 0), xn = new Point3d(x0, y10, 0);
      Point3d nx2 = new Point3d(x0 - r, y5, 0);

      Arc a = new Arc(nn, nm, nx);
      Arc b = new Arc(nx, mx, xx);
      Arc c = new Arc(xx, xm, xn);
      Arc d = new Arc(xn, nx2, nn);

      PolyCurve pc = new PolyCurve();
      pc.Append(a);
      pc.Append(b);
      pc.Append(c);
      pc.Append(d);

      return pc;
    }
    /// <summary>
    /// Walks parameters spaced 5 units apart along the base shape and jumps 3 to 5 of them at a
    /// time, since Random.Next excludes its upper bound. Seed 1 gives the same bumps on every
    /// rebuild. Each bump is an arc from the current point to the next, starting along the tangent
    /// rotated by -0.35π.
    /// </summary>
    private GraphicsPath CreateBalloonOutline(Curve crv)
    {
      Random rn = new Random(1);
      GH_GDI_PolyArc polyArc = new GH_GDI_PolyArc();

      double[] ts = crv.DivideByLength(5.0, true);
      int n = 0;
      int m = 1;
      while (true)
      {
        // Near the end the step becomes a fixed 4 and then wraps to index 0 to close the loop;
        // e.g. with 40 parameters, n up to 32 steps randomly, n from 33 to 36 steps by 4, and any
        // m of 39 or more becomes 0.
        if (n > ts.Length - 4)
          m = 0;
        else if (n > ts.Length - 8)
          m = n + 4;
        else
          m = n + rn.Next(3, 6);
        if (m >= ts.Length - 1)
          m = 0;

        Point3d pNow = crv.PointAt(ts[n]);
        Point3d pOne = crv.PointAt(ts[m]);
        Vector3d tan = crv.TangentAt(ts[n]);
        tan.Rotate(-0.35 * Math.PI, Vector3d.ZAxis);

        polyArc.AppendArc(pNow, pOne, tan);

        n = m;
        // Reaching index 0 again means the outline is closed.
        if (n == 0) break;
      }

      GraphicsPath path = polyArc.ToPath();
      path.CloseFigure();
      return path;
    }
    /// <summary>
    /// Cubic curve from the top centre of the anchor bounds to the bottom centre of the balloon,
    /// with both inner control points at mid height, which gives an S-shaped path. Without an
    /// anchor, the start is a zero-size rectangle at the pivot plus the offset.
    /// </summary>
    private Curve CreateTrailCurve()
    {
      RectangleF thisBounds = Bounds;
      RectangleF ancBounds = new RectangleF(Pivot.X + m_offset.Width, Pivot.Y + m_offset.Height, 0, 0);

      GH_Document doc = Owner.OnPingDocument();
      if (doc != null)
      {
        IGH_DocumentObject anchor = doc.FindObject(Owner.BalloonAnchor, true);
        if (anchor != null)
          ancBounds = anchor.Attributes.Bounds;
      }

      Point3d p0 = new Point3d(), p1 = new Point3d(), p2 = new Point3d(), p3 = new Point3d();

      p0.X = ancBounds.X + 0.5 * ancBounds.Width;
      p0.Y = ancBounds.Top;

      p3.X = thisBounds.X + 0.5 * thisBounds.Width;
      p3.Y = thisBounds.Bottom;

      p1.X = p0.X;
      p1.Y = (p0.Y + p3.Y) * 0.5;
      p2.X = p3.X;
      p2.Y = (p0.Y + p3.Y) * 0.5;

      return NurbsCurve.Create(false, 3, new Point3d[4] { p0, p1, p2, p3 });
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      // Everything is drawn on the Objects channel: the trail first, so the cloud covers its end,
      // and the text last, on top.
      if (channel == GH_CanvasChannel.Objects)
      {
        RenderBalloonTrail(graphics, canvas.Viewport.Zoom);
        RenderBalloonCloud(graphics, canvas.Viewport.Zoom);
        RenderBalloonText(graphics, canvas.Viewport.Zoom);
      }
    }
    private void RenderBalloonTrail(Graphics G, float zoom)
    {
      if (m_trail == null) return;

      Color fillColor = Color.White;
      Color edgeColor = Color.Black;
      Pen edgePen = null, blackPen = null;
      Brush white = null;

      if (Selected)
      {
        fillColor = GH_Skin.palette_white_selected.Fill;
        edgeColor = GH_Skin.palette_white_selected.Edge;
      }

      // Alpha for the wide halo stroke comes from BlendInteger over the zoom between 0.5 and 0.9,
      // with limits 0 and 50.
      int shadow = GH_GraphicsUtil.BlendInteger(0.5, 0.9, 0, 50, zoom);
      edgePen = new Pen(Color.FromArgb(shadow, edgeColor), 3.0f);
      blackPen = new Pen(edgeColor, 1.0f);
      white = new SolidBrush(fillColor);

      edgePen.LineJoin = LineJoin.Round;
      blackPen.LineJoin = LineJoin.Round;

      // Drawing all halos, then all fills, then all outlines makes overlapping circles read as one
      // shape, and each fill covers the inner half of its wide halo stroke.
      foreach (RectangleF rec in m_trail)
        G.DrawEllipse(edgePen, rec);

      foreach (RectangleF rec in m_trail)
        G.FillEllipse(white, rec);

      foreach (RectangleF rec in m_trail)
        G.DrawEllipse(blackPen, rec);

      edgePen.Dispose();
      blackPen.Dispose();
      white.Dispose();
    }
    private void RenderBalloonCloud(Graphics G, float zoom)
    {
      Color fillColor = Color.White;
      Color edgeColor = Color.Black;
      Pen edgePen = null, blackPen = null;
      Brush white = null;

      if (Selected)
      {
        fillColor = GH_Skin.palette_white_selected.Fill;
        edgeColor = GH_Skin.palette_white_selected.Edge;
      }

      int shadow = GH_GraphicsUtil.BlendInteger(0.5, 0.9, 0, 50, zoom);
      edgePen = new Pen(Color.FromArgb(shadow, edgeColor), 3.0f);
      blackPen = new Pen(edgeColor, 1.0f);
      white = new SolidBrush(fillColor);

      edgePen.LineJoin = LineJoin.Round;
      blackPen.LineJoin = LineJoin.Round;

      // Before the first PrepareForRender there is no outline, so a plain rectangle stands in for
      // the cloud.
      if (m_cloud == null)
      {
        G.FillRectangle(white, Bounds);
        G.DrawRectangle(blackPen, GH_Convert.ToRectangle(Bounds));
      }
      else
      {
        G.SmoothingMode = SmoothingMode.AntiAlias;
        G.DrawPath(edgePen, m_cloud);
        G.FillPath(white, m_cloud);
        G.DrawPath(blackPen, m_cloud);
      }

      edgePen.Dispose();
      blackPen.Dispose();
      white.Dispose();
    }
    private void RenderBalloonText(Graphics G, float zoom)
    {
      if (Owner.BalloonText == null) return;
      if (Owner.BalloonText.Length == 0) return;
      // Below half zoom the text is not drawn.
      if (zoom < 0.5f) return;

      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Near;
      stringFormat.LineAlignment = StringAlignment.Center;
      stringFormat.Trimming = StringTrimming.EllipsisCharacter;

      // Crisp text hinting is used only at exactly 1:1 zoom; any other zoom uses anti-aliasing.
      if (zoom == 1.0f)
        G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      else
        G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

      // Text alpha comes from BlendInteger over the zoom between 0.5 and 0.7, with limits 0 and
      // 255.
      int alpha = GH_GraphicsUtil.BlendInteger(0.5, 0.7, 0, 255, zoom);
      SolidBrush black = new SolidBrush(Color.FromArgb(alpha, Color.Black));
      G.DrawString(Owner.BalloonText, Owner.BalloonFont, black, Bounds, stringFormat);

      black.Dispose();
      stringFormat.Dispose();
    }
  }
}
