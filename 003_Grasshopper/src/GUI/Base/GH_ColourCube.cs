/*
 * Draws an oblique box that stands for a 3D colour space (RGB or HSV), with a movable rectangular
 * slice through it, and maps screen points back to colours. The constructor works out every
 * corner, the slice rectangle and the pivot once from the viewport, space and colour. After that
 * no field changes, so a new cube must be built to show a different colour. The path and
 * point-array properties build fresh geometry from those fields on each call. The Render methods
 * draw it in layers, in the order RenderAll fixes. ColorAtSlice and ColorAtRail undo the slice and
 * depth mappings and return a new colour, leaving this one unchanged.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Kernel.Geometry;
using Rhino.Geometry;
using Point = System.Drawing.Point;
using Rhino.Display;

namespace Grasshopper.GUI.Base
{
  /// <summary>
  /// Provides a visualization helper for colour picker GUI instances.
  /// </summary>
  public class GH_ColourCube
  {
    /// <summary>
    /// Front face is C0, C1, C5, C4 and the back face is C3, C2, C6, C7. The back face is the front
    /// face moved right and up by a quarter of the viewport width.
    /// </summary>
    Point m_c0;
    Point m_c1;
    Point m_c2;
    Point m_c3;
    Point m_c4;
    Point m_c5;
    Point m_c6;
    Point m_c7;
    /// <summary>
    /// Extra vertices of the drop shadow polygon, set only in the constructor.
    /// </summary>
    Point m_s1;
    Point m_s2;

    /// <summary>
    /// The front face rectangle moved along the depth diagonal by the colour's depth component,
    /// together with the point marking the other two components inside it.
    /// </summary>
    Rectangle m_slice;
    Point m_pivot;
    GH_ColourSpace m_space;
    /// <summary>
    /// Components are read as 0..1 fractions. In RGB, X is red, Y green, Z blue. In HSV, X is hue,
    /// Y saturation, Z value. W is alpha in both, as the Color properties show.
    /// </summary>
    Point4d m_color;

    /// <summary>
    /// Initializes a new helper.
    /// </summary>
    /// <param name="box">Entire viewport.</param>
    /// <param name="space">Colour space of interest.</param>
    /// <param name="color">Colour value.</param>
    public GH_ColourCube(Rectangle box, GH_ColourSpace space, Point4d color)
    {
      m_space = space;
      m_color = color;

      // The depth shift. Example: for a 200×200 box at the origin, offset = 50.
      int offset = Convert.ToInt32(box.Width * 0.25);

      // With that box: C0=(0,200), C1=(150,200), C2=(200,150), C3=(50,150), C4=(0,50),
      // C5=(150,50), C6=(200,0), C7=(50,0). Width and height both lose the offset, so a square box
      // gives a square front face.
      m_c0 = new Point(box.Left, box.Bottom);
      m_c1 = new Point(box.Right - offset, box.Bottom);
      m_c2 = new Point(box.Right, box.Bottom - offset);
      m_c3 = new Point(box.Left + offset, box.Bottom - offset);
      m_c4 = new Point(box.Left, box.Top + offset);
      m_c5 = new Point(box.Right - offset, box.Top + offset);
      m_c6 = new Point(box.Right, box.Top);
      m_c7 = new Point(box.Left + offset, box.Top);

      // Shadow vertices.
      int CubeSize_X = C1.X - C0.X;

      // Fractions of the front-face width. With a width of 150, the offsets are 108, 133, 25 and
      // 50, so S1=(108,175) and S2=(133,150) for the box above. Convert.ToInt32 rounds to the
      // nearest integer.
      int shadow_offset_i = Convert.ToInt32(0.7222222222222222 * CubeSize_X);
      int shadow_offset_j = Convert.ToInt32(0.8888888888888888 * CubeSize_X);
      int shadow_slice_shortened = Convert.ToInt32(0.16666666666666666 * CubeSize_X);
      int shadow_miter_shortened = Convert.ToInt32(0.3333333333333333 * CubeSize_X);

      m_s1 = new Point(C0.X + shadow_offset_i, C0.Y - shadow_slice_shortened);
      m_s2 = new Point(C0.X + shadow_offset_j, C0.Y - shadow_miter_shortened);

      // For any other space the switch sets nothing, so Slice stays an empty rectangle at the
      // origin and Pivot stays at (0,0).
      switch (space)
      {
        case GH_ColourSpace.RGB:
          {
            // Depth 0 puts the slice on the front face and depth 1 puts it on the back face.
            // Example: Z=0.4, offset=50 gives pixoff=20, so the slice moves 20 px right and 20 px
            // up.
            int pixoff = Convert.ToInt32(m_color.Z * offset);
            // Slice and C1–C0 are read through their properties. This works because the corners
            // are already set and m_slice is assigned before Slice is read on the next line.
            m_slice = new Rectangle(C4.X + pixoff, C4.Y - pixoff, C1.X - C0.X, C0.Y - C4.Y);
            // Green runs left to right and red runs bottom to top. Example: Slice (20,70,150,150),
            // Y=0.5, X=0.25 gives a pivot of (95,183).
            m_pivot = new Point(Convert.ToInt32(Slice.Left + m_color.Y * Slice.Width), Convert.ToInt32(Slice.Bottom - m_color.X * Slice.Height));
            break;
          }
        case GH_ColourSpace.HSV:
          {
            int pixoff = Convert.ToInt32(m_color.X * offset);
            m_slice = new Rectangle(C4.X + pixoff, C4.Y - pixoff, C1.X - C0.X, C0.Y - C4.Y);
            // In HSV, saturation grows toward the left edge and value grows upward, matching the
            // gradients RenderSlice paints.
            m_pivot = new Point(Convert.ToInt32(Slice.Right - m_color.Y * Slice.Width), Convert.ToInt32(Slice.Bottom - m_color.Z * Slice.Height));
            break;
          }
      }
    }

    /// <summary>
    /// Gets the primary, bottom-left anchor point of the cube.
    /// </summary>
    public Point C0 { get { return m_c0; } }

    /// <summary>
    /// Gets the bottom right corner of the cube.
    /// </summary>
    public Point C1 { get { return m_c1; } }

    /// <summary>
    /// Gets the lowest back corner of the cube.
    /// </summary>
    public Point C2 { get { return m_c2; } }

    /// <summary>
    /// Gets the position of the middle corner point of the cube.
    /// </summary>
    public Point C3 { get { return m_c3; } }

    /// <summary>
    /// Gets the top left front corner of the cube.
    /// </summary>
    public Point C4 { get { return m_c4; } }

    /// <summary>
    /// Gets the top right corner of the cube.
    /// </summary>
    public Point C5 { get { return m_c5; } }

    /// <summary>
    /// Gets the top right back corner of the cube.
    /// </summary>
    public Point C6 { get { return m_c6; } }

    /// <summary>
    /// Gets the top left back corner of the cube.
    /// </summary>
    public Point C7 { get { return m_c7; } }

    /// <summary>
    /// Gets the bottom planar face of the cube.
    /// </summary>
    public GraphicsPath BottomFace
    {
      get
      {
        // Each call returns a new GraphicsPath, so the caller owns it and must dispose it.
        // CloseFigure joins the last corner back to the first.
        GraphicsPath path = new GraphicsPath();
        path.AddLines(new Point[] { m_c0, m_c1, m_c2, m_c3 });
        path.CloseFigure();
        return path;
      }
    }

    /// <summary>
    /// Gets the left-most planar face of the cube.
    /// </summary>
    public GraphicsPath LeftFace
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddLines(new Point[] { m_c0, m_c3, m_c7, m_c4 });
        path.CloseFigure();
        return path;
      }
    }

    /// <summary>
    /// Gets the back-most planar face of the cube.
    /// </summary>
    public GraphicsPath BackFace
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        path.AddLines(new Point[] { m_c3, m_c2, m_c6, m_c7 });
        path.CloseFigure();
        return path;
      }
    }

    /// <summary>
    /// Gets the path through the silhouette of the entire cube, composed
    /// of all points which will generally not be occluded.
    /// </summary>
    public GraphicsPath Silhouette
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        // Six outer vertices go round the whole outline. C3 and C5 are left out because they fall
        // inside it.
        path.AddLines(new Point[] { C0, C1, C2, C6, C7, C4 });
        path.CloseFigure();
        return path;
      }
    }

    /// <summary>
    /// Gets the colour slice rectangle.
    /// </summary>
    public Rectangle Slice { get { return m_slice; } }

    /// <summary>
    /// Gets the control slice location.
    /// </summary>
    public Point Pivot { get { return m_pivot; } }

    /// <summary>
    /// Gets the rectangle which represents the control grip, or resizer.
    /// </summary>
    public Rectangle Grip
    {
      // A 9×9 box whose top-left corner sits on the slice's bottom-right corner, so it hangs
      // outside the slice, down and to the right.
      get { return new Rectangle(Slice.Right, Slice.Bottom, 9, 9); }
    }

    /// <summary>
    /// Gets the bottom left corner of the shadow control.
    /// </summary>
    public Point S0 { get { return m_c0; } }

    /// <summary>
    /// Gets the shadow control at C1(i).
    /// </summary>
    public Point S1 { get { return m_s1; } }

    /// <summary>
    /// Gets the shadow control at C1(j).
    /// </summary>
    public Point S2 { get { return m_s2; } }

    /// <summary>
    /// Gets the shadow control in C7.
    /// </summary>
    public Point S3 { get { return m_c7; } }

    /// <summary>
    /// Gets the shadow control in C4.
    /// </summary>
    public Point S4 { get { return m_c4; } }

    /// <summary>
    /// Gets the path form for the cube drop shadow.
    /// </summary>
    public GraphicsPath Shadow
    {
      get
      {
        GraphicsPath path = new GraphicsPath();
        // S0, S3 and S4 reuse C0, C7 and C4, so the shadow shares the cube's left side and its fan
        // shape comes from S1 and S2.
        path.AddLines(new Point[] { S0, S1, S2, S3, S4 });
        path.CloseFigure();
        return path;
      }
    }

    float EdgeShadowSize
    {
      // One fifth of the front-face width. Example: a width of 150 gives a band 30 px wide.
      get { return 0.2f * (C1.X - C0.X); }
    }

    /// <summary>
    /// The left-most edge on the cube.
    /// </summary>
    PointF[] ShadowEdge0
    {
      get
      {
        float s = EdgeShadowSize;

        PointF[] pts = new PointF[6];

        // A six-point band along the edge C0→C3. It reaches s to the right of the edge and s above
        // it. Points 0 and 3 must be the edge ends, because EdgeShadowGradient reads its direction
        // from them.
        pts[0] = (PointF)C0;
        pts[1] = new PointF(C0.X + s, C0.Y);
        pts[2] = new PointF(C3.X + s, C3.Y);
        pts[3] = (PointF)C3;
        pts[4] = new PointF(C3.X, C3.Y - s);
        pts[5] = new PointF(C0.X, C0.Y - s);

        return pts;
      }
    }

    /// <summary>
    /// The low back edge on the cube.
    /// </summary>
    PointF[] ShadowEdge1
    {
      get
      {
        float s = EdgeShadowSize;

        PointF[] pts = new PointF[6];

        // Here the band straddles the edge C3→C2, reaching s down-left on one side and s up on the
        // other.
        pts[0] = (PointF)C3;
        pts[1] = new PointF(C3.X - s, C3.Y + s);
        pts[2] = new PointF(C2.X - s, C2.Y + s);
        pts[3] = (PointF)C2;
        pts[4] = new PointF(C2.X, C2.Y - s);
        pts[5] = new PointF(C3.X, C3.Y - s);

        return pts;
      }
    }

    /// <summary>
    /// The back facing edge on cube.
    /// </summary>
    PointF[] ShadowEdge2
    {
      get
      {
        float s = EdgeShadowSize;

        PointF[] pts = new PointF[6];

        // Same pattern along the edge C3→C7, widened to the right and down-left.
        pts[0] = (PointF)C3;
        pts[1] = new PointF(C3.X + s, C3.Y);
        pts[2] = new PointF(C7.X + s, C7.Y);
        pts[3] = (PointF)C7;
        pts[4] = new PointF(C7.X - s, C7.Y + s);
        pts[5] = new PointF(C3.X - s, C3.Y + s);

        return pts;
      }
    }
    /// <summary>
    /// The bottom edge of the colour slice.
    /// </summary>
    PointF[] ShadowEdgeSliceBottom
    {
      get
      {
        float s = EdgeShadowSize;

        PointF[] pts = new PointF[6];

        // These locals hide the cube's C0 and C1 inside this getter. this.C0 still reaches the
        // cube corner.
        Point C0 = new Point(Slice.Left, Slice.Bottom);
        Point C1 = new Point(Slice.Right, Slice.Bottom);

        // The gap between the slice's left side and the cube's left side equals the depth shift.
        // Clamping to it keeps the band from spilling outside the front of the cube. Example: s=30
        // and a shift of 10 give inlength=10. At depth 0 the inward part collapses to nothing.
        float inlength = Math.Min(s, C0.X - this.C0.X);

        pts[0] = (PointF)C0;
        pts[1] = new PointF(C0.X - inlength, C0.Y + inlength);
        pts[2] = new PointF(C1.X - inlength, C1.Y + inlength);
        pts[3] = (PointF)C1;
        pts[4] = new PointF(C1.X, C1.Y - s);
        pts[5] = new PointF(C0.X, C0.Y - s);

        return pts;
      }
    }

    /// <summary>
    /// The left edge of the colour slice.
    /// </summary>
    PointF[] ShadowEdgeSliceLeft
    {
      get
      {
        float s = EdgeShadowSize;

        PointF[] pts = new PointF[6];

        Point C0 = new Point(Slice.Left, Slice.Bottom);
        Point C1 = new Point(Slice.Left, Slice.Top);

        // Same clamp as the bottom edge, used for the outward corner points at the slice's left.
        float inlength = Math.Min(s, C0.X - this.C0.X);

        pts[0] = (PointF)C0;
        pts[1] = new PointF(C0.X + s, C0.Y);
        pts[2] = new PointF(C1.X + s, C1.Y);
        pts[3] = (PointF)C1;
        pts[4] = new PointF(C1.X - inlength, C1.Y + inlength);
        pts[5] = new PointF(C0.X - inlength, C0.Y + inlength);

        return pts;
      }
    }

    /// <summary>
    /// Gets the colour at a screen coordinate on the slice rectangle.
    /// </summary>
    /// <param name="pt">Screen coordinate.</param>
    /// <returns>A colour. Coordinates outside the slice rectangle are clamped to its edges.</returns>
    public Point4d ColorAtSlice(PointF pt)
    {
      // Colour slice bias.
      double u = (double)(pt.X - this.Slice.X) / this.Slice.Width;
      // u and v measure from the slice's top-left corner as fractions of its size, so v grows
      // downward.
      double v = (double)(pt.Y - this.Slice.Y) / this.Slice.Height;
      // Clamping lets a drag outside the slice pin the colour at the slice edge.
      if (u < 0.0) { u = 0; }
      if (u > 1.0) { u = 1; }
      if (v < 0.0) { v = 0; }
      if (v > 1.0) { v = 1; }

      switch (m_space)
      {
        case GH_ColourSpace.RGB:
          // The reverse of the constructor's pivot mapping. Example: u=0.5, v=0.75 gives red 0.25
          // and green 0.5, with blue and alpha kept.
          return new Point4d(1.0 - v, u, m_color.Z, m_color.W);
        case GH_ColourSpace.HSV:
          // Saturation is 1-u and value is 1-v. Hue, the depth component, is kept unchanged.
          return new Point4d(m_color.X, 1.0 - u, 1.0 - v, m_color.W);
      }

      // Any other space returns the stored colour unchanged.
      return m_color;
    }


    /// <summary>
    /// Gets the colour at a screen coordinate. The screen coordinate should
    /// be close to the rail.
    /// </summary>
    /// <param name="pt">Screen coordinate.</param>
    /// <returns>A colour. Positions beyond the ends of the rail are clamped to its ends.</returns>
    public Point4d ColorAtRail(PointF pt)
    {
      // The rail is the receding bottom-right edge from C1 (front) to C2 (back). It runs the same
      // diagonal as the slice's depth shift in the constructor.
      Line2 railTrack = new Line2(C1.X, C1.Y, C2.X, C2.Y);
      double railBias = railTrack.ClosestPoint(pt.X, pt.Y);

      // The result of ClosestPoint is clamped to the 0..1 range the depth components use.
      if (railBias < 0.0) { railBias = 0.0; }
      if (railBias > 1.0) { railBias = 1.0; }

      switch (m_space)
      {
        case GH_ColourSpace.RGB:
          // Only the depth component changes: blue in RGB, hue in HSV.
          return new Point4d(m_color.X, m_color.Y, railBias, m_color.W);
        case GH_ColourSpace.HSV:
          return new Point4d(railBias, m_color.Y, m_color.Z, m_color.W);
      }

      return m_color;
    }

    /// <summary>
    /// Renders everything in the widget.
    /// </summary>
    /// <param name="G">Graphics interface.</param>
    public void RenderAll(Graphics G)
    {
      // Painter's order: each step draws over the earlier ones. The slice and its shadows cover
      // the back faces and hidden edges. The front edges, silhouette and pivot come last so they
      // stay visible on top.
      RenderBackFaces(G);
      RenderDropShadow(G);
      RenderBackEdges(G);
      RenderEdgeShadows(G);
      RenderSlice(G);
      RenderSliceEdgeShadows(G);
      RenderSliceDropShadow(G);
      RenderSliceSilhouetteEdges(G);
      RenderGrip(G);
      RenderForeEdges(G);
      RenderSilhouetteEdges(G);
      RenderPivot(G);
    }

    /// <summary>
    /// Renders back faces on the cube. These are faces facing away from the user.
    /// </summary>
    /// <param name="G">Graphics interface.</param>
    public void RenderBackFaces(Graphics G)
    {
      // This leaves HighQuality smoothing set on G for the methods called after it.
      G.SmoothingMode = SmoothingMode.HighQuality;
      SolidBrush backpaint = new SolidBrush(Color.FromArgb(250, 250, 220));
      Pen backline = new Pen(Color.FromArgb(20, Color.Black), 3);
      backline.LineJoin = LineJoin.Round;

      GraphicsPath cubesil = Silhouette;
      // The 3 px translucent stroke is drawn before the fill. The fill then hides its inner half,
      // leaving a thin halo outside the outline.
      G.DrawPath(backline, cubesil);
      G.FillPath(backpaint, cubesil);

      cubesil.Dispose();
      backline.Dispose();
      backpaint.Dispose();
    }

    /// <summary>
    /// Renders strokes on hidden edges.
    /// </summary>
    /// <param name="G">Graphics interface.</param>
    public void RenderBackEdges(Graphics G)
    {
      Pen backedge = new Pen(Color.FromArgb(60, Color.Black), 1);
      backedge.DashPattern = new float[] { 2, 2 };

      // Axis-aligned lines are drawn without antialiasing so they stay one pixel sharp. Only the
      // diagonal C3–C0 is smoothed. The same split appears in the other edge methods.
      G.SmoothingMode = SmoothingMode.None;
      G.DrawLine(backedge, C3, C2);
      G.DrawLine(backedge, C3, C7);
      G.SmoothingMode = SmoothingMode.HighQuality;
      G.DrawLine(backedge, C3, C0);

      backedge.Dispose();
    }

    /// <summary>
    /// Draws the edges meeting at C5 faintly. C1–C5 and C4–C5 are axis-aligned and drawn
    /// unsmoothed; C5–C6 is diagonal and drawn smoothed.
    /// </summary>
    public void RenderForeEdges(Graphics G)
    {
      Pen backedge = new Pen(Color.FromArgb(40, Color.Black), 1);

      G.SmoothingMode = SmoothingMode.None;
      G.DrawLine(backedge, C1, C5);
      G.DrawLine(backedge, C4, C5);
      G.SmoothingMode = SmoothingMode.HighQuality;
      G.DrawLine(backedge, C5, C6);

      backedge.Dispose();
    }

    /// <summary>
    /// The opaque outline follows the six silhouette vertices. The two diagonals, C1–C2 and C7–C4,
    /// are drawn smoothed.
    /// </summary>
    public void RenderSilhouetteEdges(Graphics G)
    {
      Pen frontedge = new Pen(Color.FromArgb(255, Color.Black), 1);

      G.SmoothingMode = SmoothingMode.None;
      G.DrawLine(frontedge, C0, C1);
      G.DrawLine(frontedge, C2, C6);
      G.DrawLine(frontedge, C6, C7);
      G.DrawLine(frontedge, C4, C0);
      G.SmoothingMode = SmoothingMode.HighQuality;
      G.DrawLine(frontedge, C1, C2);
      G.DrawLine(frontedge, C7, C4);

      frontedge.Dispose();
    }

    public void RenderDropShadow(Graphics G)
    {
      GraphicsPath shadow = Shadow;
      // The gradient spans from C0 to C6 across the cube's width. TileFlipXY mirrors it outside
      // those bounds instead of cutting it off.
      RectangleF shadowbounds = Rectangle.FromLTRB(C0.X, C0.Y, C6.X, C6.Y);

      Brush shadowfade = new LinearGradientBrush(
        shadowbounds,
        Color.FromArgb(50, 10, 10, 115),
        Color.FromArgb(20, 10, 10, 115), 
        LinearGradientMode.Horizontal);

      ((LinearGradientBrush)shadowfade).WrapMode = WrapMode.TileFlipXY;

      G.SmoothingMode = SmoothingMode.HighQuality;
      G.FillPath(shadowfade, shadow);

      shadowfade.Dispose();
      shadow.Dispose();
    }

    /// <summary>
    /// Each band gets its own brush, because the gradient's position and direction depend on that
    /// band's edge. Every brush is disposed after its fill.
    /// </summary>
    public void RenderEdgeShadows(Graphics G)
    {
      PointF[] shadow = null;
      Brush shadowfade = null;

      shadow = ShadowEdge0;
      shadowfade = EdgeShadowGradient(shadow, 1.0);
      G.FillPolygon(shadowfade, shadow);
      shadowfade.Dispose();

      shadow = ShadowEdge1;
      shadowfade = EdgeShadowGradient(shadow, 1.0);
      G.FillPolygon(shadowfade, shadow);
      shadowfade.Dispose();

      shadow = ShadowEdge2;
      shadowfade = EdgeShadowGradient(shadow, 1.0);
      G.FillPolygon(shadowfade, shadow);
      shadowfade.Dispose();
    }

    /// <summary>
    /// The gradient runs across the edge from pts[0]→pts[3], centred on pts[0]. Its length is 1.5 ×
    /// EdgeShadowSize. The alpha peaks on the edge line and fades out on both sides.
    /// </summary>
    private Brush EdgeShadowGradient(PointF[] pts, double alpha)
    {
      // PERPENDICULAR! Use Unitize!
      Vec2 shVec = new Vec2(pts[3].X - pts[0].X, pts[3].Y - pts[0].Y);
      // Unitize comes before scaling so the spread does not depend on edge length. Example: s=30
      // gives a 22.5 px half-width.
      shVec.Unitize();
      shVec *= 0.75 * EdgeShadowSize;
      shVec = shVec.CreatePerpendicular();

      // The two ends mirror each other about pts[0], with the y part negated, so pts[0] is halfway
      // along the gradient.
      float x0 = Convert.ToSingle(pts[0].X - shVec.x);
      float y0 = Convert.ToSingle(pts[0].Y + shVec.y);

      float x1 = Convert.ToSingle(pts[0].X + shVec.x);
      float y1 = Convert.ToSingle(pts[0].Y - shVec.y);

      LinearGradientBrush shdFader = new LinearGradientBrush(new PointF(x0, y0),
        new PointF(x1, y1),
        System.Drawing.Color.FromArgb(0, 0, 0, 0),
        System.Drawing.Color.FromArgb(Clip(alpha * 25.0), 0, 0, 0));

      shdFader.WrapMode = WrapMode.TileFlipXY;

      // The Blend peaks at 0.5, the edge line itself, and falls to 0 at both ends. Positions and
      // Factors must each hold the 11 entries given to the constructor.
      Blend blnd = new Blend(11);
      blnd.Positions = new float[] { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f };
      blnd.Factors = new float[] { 0f, 0.01f, 0.05f, 0.1f, 0.3f, 1f, 0.3f, 0.1f, 0.05f, 0.01f, 0f };
      shdFader.Blend = blnd;

      return shdFader;
    }

    /// <summary>
    /// Renders the colour slice.
    /// </summary>
    /// <param name="G">Graphics interface.</param>
    public void RenderSlice(Graphics G)
    {
      G.SmoothingMode = SmoothingMode.None;

      // A translucent white underlay shows under a colour whose alpha is below 1, so its
      // transparency can be seen.
      if (m_color.W < 1) // Alpha value is lower than 1, so render a transparency layer.
      {
        SolidBrush transparency = new SolidBrush(Color.FromArgb(80, Color.White));
        G.FillRectangle(transparency, Slice);
        transparency.Dispose();
      }

      switch (m_space)
      {
        case GH_ColourSpace.RGB:
          // Despite their names, these are the corners bottom-left, bottom-right, top-right and
          // top-left, in that order, and they pair with Color0 to Color3.
          Point tl = new Point(Slice.Left, Slice.Bottom);
          Point bl = new Point(Slice.Right, Slice.Bottom);
          Point br = new Point(Slice.Right, Slice.Top);
          Point tr = new Point(Slice.Left, Slice.Top);
          Point bi = new Point((Slice.Left + Slice.Right) / 2, (Slice.Top + Slice.Bottom) / 2);

          Color c0 = Color0;
          Color c1 = Color1;
          Color c2 = Color2;
          Color c3 = Color3;
          // The centre colour is the mean of the four corners. Without it the path gradient would
          // fade toward its default centre colour instead of blending the corners.
          Color ci = Average(c0, c1, c2, c3);

          PathGradientBrush rgbpaint = new PathGradientBrush(new Point[] { tl, bl, br, tr });
          rgbpaint.SurroundColors = new Color[] { c0, c1, c2, c3 };
          rgbpaint.CenterPoint = (PointF)bi;
          rgbpaint.CenterColor = ci;

          G.FillRectangle(rgbpaint, Slice);
          rgbpaint.Dispose();

          break;

        case GH_ColourSpace.HSV:
          // Saturation runs horizontally from the pure hue (Color3) on the left to white (Color2)
          // on the right. A vertical layer on top then darkens from clear at the top to Color0 at
          // the bottom, which gives the value axis.
          LinearGradientBrush fribl = new LinearGradientBrush(Slice, Color3, Color2, LinearGradientMode.Horizontal);
          LinearGradientBrush hsvvl = new LinearGradientBrush(Slice, Color.FromArgb(0, Color.Black), Color0, LinearGradientMode.Vertical);

          G.FillRectangle(fribl, Slice);
          G.FillRectangle(hsvvl, Slice);

          fribl.Dispose();
          hsvvl.Dispose();
          break;
      }
    }

    /// <summary>
    /// Renders the colour pivot.
    /// </summary>
    /// <param name="G">Graphics interface.</param>
    public void RenderPivot(Graphics G)
    {
      // Four small bars around the pivot leave a 3 px gap on every side, so the colour at the
      // pivot stays visible.
      Rectangle south = new Rectangle(Pivot.X - 1, Pivot.Y - 8, 2, 5);
      Rectangle east = new Rectangle(Pivot.X - 8, Pivot.Y - 1, 5, 2);
      Rectangle north = new Rectangle(Pivot.X - 1, Pivot.Y + 3, 2, 5);
      Rectangle west = new Rectangle(Pivot.X + 3, Pivot.Y - 1, 5, 2);

      // A horizontal scale of exactly 1 keeps the bars on whole pixels, so they are drawn sharp.
      // Under zoom they are antialiased instead.
      if (G.Transform.Elements[0] == 1.0f)
      {
        G.SmoothingMode = SmoothingMode.None;
      }
      else
      {
        G.SmoothingMode = SmoothingMode.HighQuality;
      }

      G.FillRectangle(Brushes.White, south);
      G.FillRectangle(Brushes.White, east);
      G.FillRectangle(Brushes.White, north);
      G.FillRectangle(Brushes.White, west);

      G.DrawRectangle(Pens.Black, south);
      G.DrawRectangle(Pens.Black, east);
      G.DrawRectangle(Pens.Black, north);
      G.DrawRectangle(Pens.Black, west);
    }

    /// <summary>
    /// Renders the control grip.
    /// </summary>
    /// <param name="G">Graphics interface.</param>
    public void RenderGrip(Graphics G)
    {
      G.SmoothingMode = SmoothingMode.None;

      Rectangle gripbox = Grip;
      GraphicsPath gripshp = new GraphicsPath();
      // Two small triangles sit in opposite corners of the grip box, one at the bottom-left and
      // one at the top-right.
      gripshp.AddLines(new PointF[] { new PointF(gripbox.Left + 2, gripbox.Bottom - 1), new PointF(gripbox.Left + 2, gripbox.Bottom - 5), new PointF(gripbox.Left + 5, gripbox.Bottom - 1) });
      gripshp.CloseFigure();
      gripshp.AddLines(new PointF[] { new PointF(gripbox.Right - 1, gripbox.Top + 2), new PointF(gripbox.Right - 1, gripbox.Top + 5), new PointF(gripbox.Right - 4, gripbox.Top + 2) });
      gripshp.CloseFigure();

      G.FillRectangle(Brushes.White, gripbox);
      G.FillPath(Brushes.Gray, gripshp);
      G.DrawRectangle(Pens.Black, gripbox);
    }

    /// <summary>
    /// The slice's edge shadows take their strength from the colour's alpha, so a more transparent
    /// colour casts a fainter shadow. Example: W=0.5 gives a peak alpha of 12.5, which Clip rounds
    /// to 12.
    /// </summary>
    public void RenderSliceEdgeShadows(Graphics G)
    {
      PointF[] shadow = null;
      Brush shadowfade = null;

      shadow = ShadowEdgeSliceBottom;
      shadowfade = EdgeShadowGradient(shadow, m_color.W);
      G.FillPolygon(shadowfade, shadow);
      shadowfade.Dispose();

      shadow = ShadowEdgeSliceLeft;
      shadowfade = EdgeShadowGradient(shadow, m_color.W);
      G.FillPolygon(shadowfade, shadow);
      shadowfade.Dispose();
    }

    public void RenderSliceDropShadow(Graphics G)
    {
      G.SmoothingMode = SmoothingMode.HighQuality;

      // The first argument picks the depth component: X (hue) for HSV, Z (blue) otherwise. This
      // matches the depth the constructor used.
      double basevalue = Utility.TernaryIf(m_space == GH_ColourSpace.HSV, m_color.X, m_color.Z);

      GraphicsPath sliceshadow = new GraphicsPath();
      Point c0 = new Point(Slice.Left, Slice.Bottom);
      // The width S2.X − C7.X is measured from the cube's shadow geometry and placed along the
      // slice's bottom edge.
      Point c1 = new Point(Slice.Left + (S2.X - S3.X), Slice.Bottom);

      Point tl = new Point(Slice.Left, Slice.Top);

      // For the front half of the depth range, the shadow's edge follows the line S0→S1 where it
      // crosses the slice bottom. Deeper slices use a plain triangle instead.
      if (basevalue < 0.5)
      {
        Line2 baseline = new Line2(Slice.Left, Slice.Bottom, Slice.Right, Slice.Bottom);
        Line2 thrustline = new Line2(S0.X, S0.Y, S1.X, S1.Y);
        Line2 shortline = new Line2(c1.X, c1.Y, tl.X, tl.Y);

        double t01 = 0;

        // If either intersection does not report a single point, no lines are added and the fill
        // below draws nothing.
        if (Line2.Intersect(thrustline, baseline, ref t01) == LineX.Point)
        {
          Node2 loc01 = thrustline.PointAt(t01);

          Line2 stemline = new Line2(loc01.x, loc01.y, loc01.x, loc01.y - 100);

          double t02 = 0;

          if (Line2.Intersect(stemline, shortline, ref t02) == LineX.Point)
          {
            Node2 loc02 = stemline.PointAt(t02);

            sliceshadow.AddLines(new Point[] {c0,
                                              new Point(Convert.ToInt32(loc01.x), Slice.Bottom), 
                                              new Point(Convert.ToInt32(loc01.x), Convert.ToInt32(loc02.y)), 
                                              tl});
          }
        }
      }
      else
      {
        // A triangle from the slice's bottom-left, along the bottom by the fixed width, then up to
        // the top-left.
        sliceshadow.AddLines(new Point[] { c0, c1, tl });
      }

      RectangleF brox = Rectangle.FromLTRB(C0.X, C0.Y, C6.X, C6.Y);

      // The alpha runs from 10+30W to 10+10W across the cube. Example: W=1 gives 40 to 20, and W=0
      // gives 10 to 10.
      Brush shadowfade = new LinearGradientBrush(
        brox,
        Color.FromArgb(Clip(10.0 + m_color.W * 30.0), 0, 0, 0),
        Color.FromArgb(Clip(10.0 + m_color.W * 10.0), 0, 0, 0),
        LinearGradientMode.Horizontal);

      ((LinearGradientBrush)shadowfade).WrapMode = WrapMode.TileFlipXY;
      
      G.FillPath(shadowfade,  sliceshadow);

      shadowfade.Dispose();
    }

    /// <summary>
    /// Drawn after the slice fill and its shadows, so the black outline stays on top. DrawRectangle
    /// covers Width+1 by Height+1 pixels.
    /// </summary>
    public void RenderSliceSilhouetteEdges(Graphics G)
    {
      Pen slicebox = new Pen(Color.Black, 1);
      slicebox.LineJoin = LineJoin.Round;

      G.DrawRectangle(slicebox, Slice);

      slicebox.Dispose();
    }

    /// <summary>
    /// Bottom-left corner colour of the slice: no red or green. The blue is fixed by depth in RGB,
    /// and the colour is black in HSV. Alpha always follows W.
    /// </summary>
    Color Color0
    {
      get
      {
        switch (m_space)
        {
          case GH_ColourSpace.RGB:
            return Color.FromArgb(Clip(255.0 * m_color.W), 0, 0, Clip(255.0 * m_color.Z));
          case GH_ColourSpace.HSV:
            return Color.FromArgb(Clip(255.0 * m_color.W), 0, 0, 0);
        }

        return Color.Black;
      }
    }
    /// <summary>
    /// Bottom-right corner colour: full green in RGB, black in HSV.
    /// </summary>
    Color Color1
    {
      get
      {
        switch (m_space)
        {
          case GH_ColourSpace.RGB:
            return Color.FromArgb(Clip(255.0 * m_color.W), 0, 255, Clip(255.0 * m_color.Z));
          case GH_ColourSpace.HSV:
            return Color.FromArgb(Clip(255.0 * m_color.W), 0, 0, 0);
        }

        return Color.Black;
      }
    }
    /// <summary>
    /// Top-right corner colour: red and green full in RGB, white in HSV.
    /// </summary>
    Color Color2
    {
      get
      {
        switch (m_space)
        {
          case GH_ColourSpace.RGB:
            return Color.FromArgb(Clip(255.0 * m_color.W), 255, 255, Clip(255.0 * m_color.Z));
          case GH_ColourSpace.HSV:
            return Color.FromArgb(Clip(255.0 * m_color.W), 255, 255, 255);
        }

        return Color.Black;
      }
    }
    /// <summary>
    /// Top-left corner colour: full red in RGB. In HSV it is the hue at full saturation and 0.5
    /// lightness, which the pure hue in the HSV gradient needs, with alpha then set from W.
    /// </summary>
    Color Color3
    {
      get
      {
        switch (m_space)
        {
          case GH_ColourSpace.RGB:
            return Color.FromArgb(Clip(255.0 * m_color.W), 255, 0, Clip(255.0 * m_color.Z));
          case GH_ColourSpace.HSV:
            ColorHSL temp = new ColorHSL(m_color.X, 1.0, 0.5);
            return Color.FromArgb(Clip(255.0 * m_color.W), temp.ToArgbColor());
        }

        return Color.Black;
      }
    }

    #region helpers

    /// <summary>
    /// Clamps to 0..255 before converting, so Convert.ToByte cannot overflow. It rounds to the
    /// nearest whole number, with halves going to the even one. Example: 127.5 gives 128, and 300
    /// gives 255.
    /// </summary>
    internal static byte Clip(double val)
    {
      if (val <= 0.0) { return 0; }
      if (val >= 255.0) { return 255; }
      return Convert.ToByte(val);
    }

    /// <summary>
    /// Turns 0..1 channels into an opaque Color. Example: (0.5, 1.2, −0.1) gives R=128, G=255, B=0.
    /// </summary>
    internal static Color Clip(double r, double g, double b)
    {
      return Color.FromArgb(Clip(r * 255.0), Clip(g * 255.0), Clip(b * 255.0));
    }

    /// <summary>
    /// Interpolates each channel, alpha included, linearly from A at t=0 to B at t=1. Values of t
    /// outside 0..1 extrapolate and are clipped. Example: R from 0 to 200 at t=0.25 gives 50.
    /// </summary>
    public Color Blend(Color A, Color B, double t)
    {
      double rr = A.R + t * (Convert.ToInt32(B.R) - A.R);
      double gg = A.G + t * (Convert.ToInt32(B.G) - A.G);
      double bb = A.B + t * (Convert.ToInt32(B.B) - A.B);
      double aa = A.A + t * (Convert.ToInt32(B.A) - A.A);

      return Color.FromArgb(Clip(aa), Clip(rr), Clip(gg), Clip(bb));
    }

    public Color Average(Color A, Color B)
    {
      return Blend(A, B, 0.5);
    }

    /// <summary>
    /// The mean of each channel over four colours, rounded by Clip. Example: reds 0, 0, 255, 255
    /// give 127.5, which becomes 128.
    /// </summary>
    public Color Average(Color A, Color B, Color C, Color D)
    {
      double r = 0.25 * (Convert.ToInt32(A.R) + B.R + C.R + D.R);
      double g = 0.25 * (Convert.ToInt32(A.G) + B.G + C.G + D.G);
      double b = 0.25 * (Convert.ToInt32(A.B) + B.B + C.B + D.B);
      double a = 0.25 * (Convert.ToInt32(A.A) + B.A + C.A + D.A);

      return Color.FromArgb(Clip(a), Clip(r), Clip(g), Clip(b));
    } 

    #endregion
  }
}
