/*
 * Draws a capsule, a box with rounded or jagged sides, onto a GDI+ Graphics in layers: background,
 * highlight, outlines, text, icon, message tab and wire grips. The static helpers build the
 * rounded, jagged and highlight-bar paths such shapes use, and map an object's palette, selection,
 * lock and preview state to a skin style. An instance wraps one GH_Capsule and reads its box,
 * shapes, radii, text, font and orientation. Most drawing methods take their alpha from
 * GH_Canvas.ZoomFadeLow or ZoomFadeMedium and return early when it is below 5.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Grasshopper.Kernel;
using System.Drawing;
using System.Drawing.Drawing2D;

// ReSharper disable UseObjectOrCollectionInitializer
namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Render engine prepares for and then initiates the rendering of components.
  /// If you think of the capsule as a lump of clay, the capsule defines where the
  /// lump goes and how whitch shape to give it, then the renderengine adds colour
  /// and textures.
  /// </summary>
  public class GH_CapsuleRenderEngine
  {
    /// <summary>
    /// Inner contour gradient ends: translucent white at the top fading to fully transparent white
    /// at the bottom; InnerContourPen fades both further with zoom.
    /// </summary>
    readonly Color m_static_innerContourPenColTop = Color.FromArgb(200, 255, 255, 255);
    readonly Color m_static_innerContourPenColBot = Color.FromArgb(0, 255, 255, 255);
    /// <summary>
    /// Overwritten by every RenderHighlight call with the highlight gradient colours for the
    /// current zoom fade; nothing else in this class reads them.
    /// </summary>
    Color m_static_renderHighlight_col_top;
    Color m_static_renderHighlight_col_bot;
    /// <summary>
    /// The capsule whose geometry, shapes and text every instance method reads; set only by the
    /// constructor.
    /// </summary>
    internal GH_Capsule m_capsule;

    internal GH_CapsuleRenderEngine(GH_Capsule capsule)
    {
      m_capsule = capsule;
    }

    /// <summary>
    /// Builds a 3 px pen with a vertical gradient over the capsule box grown by 3 on each side, so
    /// the gradient spans the whole stroke. CompoundArray {0.6, 1.0} paints only the outer 40% of
    /// the pen width, about 1.2 px. TileFlipY mirrors the gradient past the box instead of
    /// restarting it. The caller owns the pen and must dispose it; RenderOutlines only calls this
    /// at zoom 0.5 or more.
    /// </summary>
    private Pen InnerContourPen(float zoom)
    {
      var boxEnlarged = m_capsule.m_box;
      boxEnlarged.Inflate(3, 3);

      LinearGradientBrush brush = new LinearGradientBrush(boxEnlarged, GH_GraphicsUtil.FadeColour(0.5, 1.0, zoom, m_static_innerContourPenColTop), GH_GraphicsUtil.FadeColour(0.5, 1.0, zoom, m_static_innerContourPenColBot), LinearGradientMode.Vertical);
      brush.WrapMode = WrapMode.TileFlipY;

      Pen pen = new Pen(brush, 3.0f);

      pen.LineJoin = LineJoin.Round;
      pen.CompoundArray = new [] { 0.6f, 1.0f };

      return pen;
    }

    /// <summary>Render the capsule grips.</summary>
    /// <param name="G"></param>
    public void RenderGrips(Graphics G)
    {
      // ZoomFadeLow is used directly as an alpha byte, so the grips fade out together with the
      // rest of the low-zoom detail.
      var ifade = GH_Canvas.ZoomFadeLow;
      if (ifade < 5) return; //No need, we won't see them anyway.

      // Each grip is a black disc of radius 5 with a white disc of radius 3 on top, leaving a
      // white dot inside a 2 px black ring.
      int legibility = 5;
      int visibility = 3;

      var bckSB = new SolidBrush(Color.FromArgb(ifade, Color.White));
      var artSB = new SolidBrush(Color.FromArgb(ifade, Color.Black));

      // A null grip list is skipped, so a capsule without inputs or outputs simply draws nothing
      // on that side.
      if (m_capsule.m_grips_in != null)
        foreach (PointF pt in m_capsule.m_grips_in)
        {
          G.FillEllipse(artSB, pt.X - legibility, pt.Y - legibility, 2 * legibility, 2 * legibility);
          G.FillEllipse(bckSB, pt.X - visibility, pt.Y - visibility, 2 * visibility, 2 * visibility);
        }

      if (m_capsule.m_grips_out != null)
        foreach (PointF pt in m_capsule.m_grips_out)
        {
          G.FillEllipse(artSB, pt.X - legibility, pt.Y - legibility, 2 * legibility, 2 * legibility);
          G.FillEllipse(bckSB, pt.X - visibility, pt.Y - visibility, 2 * visibility, 2 * visibility);
        }

      bckSB.Dispose();
      artSB.Dispose();
    }
    /// <summary>Render the capsule grips.</summary>
    /// <param name="G"></param>
    public void RenderGrips_Alternative(Graphics G)
    {
      // Same fade, sizes and colours as RenderGrips, but draws half discs instead of full ones.
      var ifade = GH_Canvas.ZoomFadeLow;
      if (ifade < 5) return; //No need, we won't see them anyway.

      int legibility = 5;
      int visibility = 3;

      var bckSB = new SolidBrush(Color.FromArgb(ifade, Color.White));
      var artSB = new SolidBrush(Color.FromArgb(ifade, Color.Black));

      if (m_capsule.m_grips_in != null)
        foreach (PointF pt in m_capsule.m_grips_in)
        {
          // With y pointing down, a start angle of 90 and a sweep of 180 fill the left half of the
          // circle, so input grips are half discs open to the left.
          G.FillPie(artSB, pt.X - legibility, pt.Y - legibility, 2 * legibility, 2 * legibility, 90f, 180f);
          G.FillPie(bckSB, pt.X - visibility, pt.Y - visibility, 2 * visibility, 2 * visibility, 90f, 180f);
        }

      if (m_capsule.m_grips_out != null)
        foreach (PointF pt in m_capsule.m_grips_out)
        {
          // Starting at 270 and sweeping 180 fills the right half, so output grips point to the
          // right.
          G.FillPie(artSB, pt.X - legibility, pt.Y - legibility, 2 * legibility, 2 * legibility, 270f, 180f);
          G.FillPie(bckSB, pt.X - visibility, pt.Y - visibility, 2 * visibility, 2 * visibility, 270f, 180f);
        }

      bckSB.Dispose();
      artSB.Dispose();
    }

    /// <summary>Applies a checkered background behind the capsule.</summary>
    /// <param name="G"></param>
    public void RenderAlphaFill(Graphics G)
    {
      // Without an outline shape there is nothing to fill.
      if (m_capsule.OutlineShape == null) return;

      var hb = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.White, Color.FromArgb(200, 200, 200));
      G.FillPath(hb, m_capsule.OutlineShape);
      hb.Dispose();
    }

    /// <summary>
    /// Fills the capsule with the style's brush. Below zoom 0.4 the plain box rectangle is filled
    /// instead of the rounded outline.
    /// </summary>
    public void RenderBackground(Graphics G, float zoom, GH_PaletteStyle style)
    {
      if (m_capsule.OutlineShape == null) return;

      // The style builds its brush for this box and zoom, and it is disposed once the fill is
      // done.
      Brush b = style.CreateBrush(m_capsule.m_box, zoom);
      if (zoom < 0.4)
        G.FillRectangle(b, m_capsule.m_box);
      else
        G.FillPath(b, m_capsule.OutlineShape);
      b.Dispose();
    }

    /// <summary>
    /// Fills the outline with one colour instead of a style brush.
    /// </summary>
    public void RenderBackground_Alternative(Graphics G, Color colourOverride, bool drawAlphaGrid)
    {
      if (m_capsule.OutlineShape == null) return;

      // The checkerboard goes underneath only for a partly transparent colour, so the transparency
      // shows; an opaque fill would cover it completely.
      if (drawAlphaGrid && colourOverride.A < 255)
      {
        var hb = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.White, Color.LightGray);
        G.FillPath(hb, m_capsule.OutlineShape);
        hb.Dispose();
      }

      var br = new SolidBrush(colourOverride);
      G.FillPath(br, m_capsule.OutlineShape);
      br.Dispose();
    }

    /// <summary>
    /// Draws only when the capsule has a positive Highlight, a highlight shape and a medium fade of
    /// at least 5.
    /// </summary>
    public void RenderHighlight(Graphics G)
    {
      if (m_capsule.Highlight <= 0) return;
      if (m_capsule.HighlightShape == null) return;

      int ifade = GH_Canvas.ZoomFadeMedium;
      if (ifade < 5) return;

      // Both alphas scale with the fade. At ifade 255 the top alpha is 200 and the bottom 80; at
      // ifade 128 d_fade is about 0.502, giving 100 and 40.
      double d_fade = ifade / 255.0;
      m_static_renderHighlight_col_top = Color.FromArgb(Convert.ToInt32(d_fade * 200.0), 255, 255, 255);
      m_static_renderHighlight_col_bot = Color.FromArgb(Convert.ToInt32(d_fade * 80), 255, 255, 255);

      // The gradient height is the largest of the highlight size and the two radii, plus one. This
      // covers the bar that CreateHighlightBar makes at least as tall as its radii, and TileFlipXY
      // mirrors the gradient past those bounds.
      int h = Math.Max(m_capsule.m_highlight, Math.Max(m_capsule.m_radius0, m_capsule.m_radius1));
      LinearGradientBrush GB = new LinearGradientBrush(new Rectangle(m_capsule.m_box.X, m_capsule.m_box.Y, m_capsule.m_box.Width, h + 1), m_static_renderHighlight_col_top, m_static_renderHighlight_col_bot, LinearGradientMode.Vertical);
      GB.WrapMode = WrapMode.TileFlipXY;
      G.FillPath(GB, m_capsule.HighlightShape);
      GB.Dispose();
    }
    /// <summary>
    /// Draws the inner white contour first, then the edge colour on top of it.
    /// </summary>
    public void RenderOutlines(Graphics G, float zoom, GH_PaletteStyle style)
    {
      // Small means the zoomed corner radius is under one pixel, or there is no outline. For
      // example, MaxRadius 3 at zoom 0.3 gives 0.9, so plain rectangles are drawn instead of
      // paths.
      bool small = (zoom * m_capsule.MaxRadius < 1f) || m_capsule.OutlineShape == null;

      if (small)
      {
        if (zoom >= (float)0.5) //Do not render for small zoom
        {
          Pen pen = InnerContourPen(zoom);
          var rectangle = Grasshopper.Kernel.GH_Convert.ToRectangle(m_capsule.m_box);
          // The contour rectangle is inset by 1 so it sits just inside the edge rectangle drawn
          // afterwards.
          rectangle.Inflate(-1, -1);
          G.DrawRectangle(pen, rectangle);
          pen.Dispose();
        }

        Pen pen2 = new Pen(style.Edge);
        G.DrawRectangle(pen2, Grasshopper.Kernel.GH_Convert.ToRectangle(m_capsule.m_box));
        pen2.Dispose();
      }
      else
      {
        if (zoom >= (float)0.5) //Do not render for small zoom
        {
          Pen pen = InnerContourPen(zoom);
          // The inner contour follows cache_outline, while the edge uses OutlineShape.
          G.DrawPath(pen, m_capsule.cache_outline);
          pen.Dispose();
        }

        Pen uberPen = new Pen(style.Edge);
        uberPen.LineJoin = LineJoin.Round;
        G.DrawPath(uberPen, m_capsule.OutlineShape);
        uberPen.Dispose();
      }
    }

    /// <summary>
    /// Needs non-empty text, a font and a low fade of at least 5; the text alpha equals that fade.
    /// </summary>
    public void RenderText(Graphics G, Color colour)
    {
      if (m_capsule.m_text == null) return;
      if (m_capsule.m_text.Length == 0) return;
      if (m_capsule.m_font == null) return;

      int ifade = GH_Canvas.ZoomFadeLow;
      if (ifade < 5) return; //Don't bother.

      // Crisp hinting is used only for horizontal text when the transform's first element is
      // exactly 1, meaning no horizontal scaling; all other cases use smooth hinting.
      if (G.Transform.Elements[0] == 1.0 && m_capsule.m_orientation != GH_Orientation.vertical_center && m_capsule.m_orientation != GH_Orientation.vertical_near && m_capsule.m_orientation != GH_Orientation.vertical_far)
        G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      else
        G.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;

      Rectangle box = m_capsule.m_boxText; //Just create a shortcut.
      // An empty text box falls back to the whole capsule box.
      if (box.IsEmpty) box = m_capsule.m_box;

      var b = new SolidBrush(Color.FromArgb(ifade, colour));

      // Both switches list the same six orientations. Any other value leaves sf null and draws no
      // text.
      StringFormat sf = null;
      switch (m_capsule.m_orientation)
      {
        case GH_Orientation.horizontal_near:
        case GH_Orientation.vertical_near:
          sf = GH_TextRenderingConstants.NearCenter;
          break;
        case GH_Orientation.horizontal_center:
        case GH_Orientation.vertical_center:
          sf = GH_TextRenderingConstants.CenterCenter;
          break;
        case GH_Orientation.horizontal_far:
        case GH_Orientation.vertical_far:
          sf = GH_TextRenderingConstants.FarCenter;
          break;
      }

      switch (m_capsule.m_orientation)
      {
        case GH_Orientation.horizontal_center:
        case GH_Orientation.horizontal_near:
        case GH_Orientation.horizontal_far:
          G.DrawString(m_capsule.m_text, m_capsule.m_font, b, box, sf);
          break;
        case GH_Orientation.vertical_center:
        case GH_Orientation.vertical_near:
        case GH_Orientation.vertical_far:
          // Vertical text is always smooth, since rotated text is drawn through a rotated
          // transform.
          G.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
          // Width and height are swapped because the text is laid out in the rotated frame.
          var rec0 = new Rectangle(0, 0, box.Height, box.Width);
          // Graphics.Transform returns a copy, so trans2 changes nothing until it is assigned
          // back, and transform_initial keeps the original for restoring.
          Matrix transform_initial = G.Transform;
          Matrix trans2 = G.Transform;
          // The origin moves to the box's bottom-left corner and turns -90 degrees, so text runs
          // bottom to top. A box at (10,20) of size 20×80 gives rec0 = 80×20, laid out from
          // (10,100) upward.
          trans2.Translate(box.X, box.Bottom);
          trans2.Rotate(-90.0f);
          G.Transform = trans2;
          G.DrawString(m_capsule.m_text, m_capsule.m_font, b, rec0, sf);
          G.Transform = transform_initial;
          break;
      }


      b.Dispose();
    }

    //User call this one
    public void RenderIcon(Graphics G, Image icon, int offsetX = 0, int offsetY = 0)
    {
      RenderIcon(G, icon, m_capsule.m_boxText, offsetX, offsetY);
    }
    //Can be changed to user defined rectangle
    public void RenderIcon(Graphics G, Image icon, RectangleF box, int offsetX = 0, int offsetY = 0)
    {
      // Draws nothing for a null icon or a low fade below 5; an empty box falls back to the
      // capsule box.
      if (icon == null) return;

      int ifade = GH_Canvas.ZoomFadeLow;
      if (ifade < 5) return; //Don't bother.

      if (box.IsEmpty) box = m_capsule.m_box;

      int w = icon.Width;
      int h = icon.Height;
      // The icon keeps its own pixel size and is centred in the box, then shifted by the offsets.
      // A 24×24 box at the origin with a 16×16 icon gives x = 12 − 8 = 4.
      int x = Convert.ToInt32(0.5 * (box.Left + box.Right) - 0.5 * w) + offsetX;
      int y = Convert.ToInt32(0.5 * (box.Top + box.Bottom) - 0.5 * h) + offsetY;

      G.InterpolationMode = InterpolationMode.HighQualityBicubic;
      // Near full opacity the icon is drawn directly; otherwise GH_GraphicsUtil draws it faded by
      // ifade.
      if (ifade >= 250)
        G.DrawImage(icon, x, y, w, h);
      else
        GH_GraphicsUtil.RenderFadedImage(G, icon, new Rectangle(x, y, w, h), ifade);
    }

    /// <summary>
    /// Draws a filled tab hanging below the capsule box, with the message centred in it.
    /// </summary>
    public void RenderMessage(Graphics G, string message, GH_PaletteStyle style)
    {
      if (message == null) return;
      if (message.Length == 0) return;

      int alpha = GH_Canvas.ZoomFadeMedium;
      if (alpha < 5) return;

      // The tab is 3 px narrower on each side than the box, and starts at the box bottom; its
      // height is set further down.
      Rectangle rec = m_capsule.m_box;
      rec.Inflate(-3, 0);
      rec.Y = rec.Bottom;

      Font font = m_capsule.Font;
      if (font == null) font = GH_FontServer.Standard;

      bool fontCreated = false;
      // Eight pixels of padding are added to the measured width. If that is too wide, the font is
      // shrunk in proportion and the text measured again. For example, width 150+8 = 158 against a
      // 94 px tab gives a scale of about 0.595, so a 10 pt font becomes about 5.95 pt.
      Size size = GH_FontServer.MeasureString(message, font);
      size.Width += 8;
      if (size.Width > rec.Width)
      {
        double scale = rec.Width / (double)size.Width;
        font = GH_FontServer.NewFont(font, Convert.ToSingle(font.SizeInPoints * scale));
        size = GH_FontServer.MeasureString(message, font);
        fontCreated = true;
      }
      // The tab is at least 6 px tall, so even a tiny font leaves room for the 3 px corner arcs.
      rec.Height = Math.Max(size.Height, 6);

      // The top two arcs flare outward to meet the box edge above, and the bottom two round off
      // the lower corners; CloseAllFigures joins them into one outline.
      const int r = 3;
      GraphicsPath gp = new GraphicsPath();
      gp.AddArc(rec.Left - r, rec.Top, 2 * r, 2 * r, 270, 90);
      gp.AddArc(rec.Left + r, rec.Bottom - 2 * r, 2 * r, 2 * r, 180, -90);
      gp.AddArc(rec.Right - 3 * r, rec.Bottom - 2 * r, 2 * r, 2 * r, 90, -90);
      gp.AddArc(rec.Right - r, rec.Top, 2 * r, 2 * r, 180, 90);
      gp.CloseAllFigures();

      // Fill and border both use the style's edge colour at the medium fade alpha.
      var back_brush = new SolidBrush(Color.FromArgb(alpha, style.Edge));
      Pen pen = new Pen(Color.FromArgb(alpha, style.Edge));
      pen.LineJoin = LineJoin.Bevel;
      G.FillPath(back_brush, gp);
      G.DrawPath(pen, gp);
      pen.Dispose();
      back_brush.Dispose();
      gp.Dispose();

      if (G.Transform.Elements[0] == 1.0f)
        G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      else
        G.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
      // The text colour is derived by GH_GraphicsUtil from the edge colour, so it contrasts with
      // the tab fill.
      SolidBrush front_brush = new SolidBrush(Color.FromArgb(alpha, GH_GraphicsUtil.ForegroundColour(style.Edge, 200)));
      G.DrawString(message, font, front_brush, rec, GH_TextRenderingConstants.CenterCenter);
      front_brush.Dispose();

      // Only a font created here is disposed; the capsule's font and the standard font belong to
      // their owners.
      if (fontCreated) font.Dispose();
    }

    /// <summary>
    /// Uses one radius for all four corners.
    /// </summary>
    public static GraphicsPath CreateRoundedRectangle(Rectangle rec, int radius)
    {
      return CreateRoundedRectangle(rec, radius, radius, radius, radius);
    }

    /// <summary>
    /// Converts to float and forwards to the float overload.
    /// </summary>
    public static GraphicsPath CreateRoundedRectangle(Rectangle rec, int R0, int R1, int R2, int R3)
    {
      var f_rec = new RectangleF(rec.X, rec.Y, rec.Width, rec.Height);
      return CreateRoundedRectangle(f_rec, R0, R1, R2, R3);
    }

    public static GraphicsPath CreateRoundedRectangle(RectangleF rec, float radius)
    {
      return CreateRoundedRectangle(rec, radius, radius, radius, radius);
    }

    /// <summary>
    /// R0 through R3 are the top-left, top-right, bottom-right and bottom-left corners, following
    /// where each arc is placed. If every radius is zero or less, a plain rectangle is returned.
    /// </summary>
    public static GraphicsPath CreateRoundedRectangle(RectangleF rec, float R0, float R1, float R2, float R3)
    {
      GraphicsPath rounded = new GraphicsPath();

      if (R0 <= 0.0f && R1 <= 0.0f && R2 <= 0.0f && R3 <= 0.0f)
      {
        rounded.AddRectangle(rec);
        return rounded;
      }

      // Degenerate sizes are raised to 0.1 so the arcs stay valid.
      if (rec.Width < 0.1) rec.Width = 0.1f;
      if (rec.Height < 0.1) rec.Height = 0.1f;

      // Arc sizes are diameters, so each radius is doubled and then capped by both width and
      // height. For a 20×10 rectangle with radius 8, the diameter 16 is cut to 10.
      float R0m = (float)2.0 * R0;
      float R1m = (float)2.0 * R1;
      float R2m = (float)2.0 * R2;
      float R3m = (float)2.0 * R3;
      R0m = Math.Min(Math.Min(R0m, rec.Width), rec.Height);
      R1m = Math.Min(Math.Min(R1m, rec.Width), rec.Height);
      R2m = Math.Min(Math.Min(R2m, rec.Width), rec.Height);
      R3m = Math.Min(Math.Min(R3m, rec.Width), rec.Height);

      // A corner with no arc contributes a straight segment instead; GraphicsPath connects
      // consecutive segments on its own, and CloseAllFigures closes the last side.
      if (R0m > 0.0)
        rounded.AddArc(rec.Left, rec.Top, R0m, R0m, 180, 90);
      else
        rounded.AddLine(rec.Left, rec.Top, rec.Right - R1, rec.Top);

      if (R1m > 0.0)
        rounded.AddArc((rec.Right - R1m), rec.Top, R1m, R1m, 270, 90);
      else
        rounded.AddLine(rec.Right, rec.Top, rec.Right, rec.Bottom - R2);

      if (R2m > 0.0)
        rounded.AddArc(rec.Right - R2m, rec.Bottom - R2m, R2m, R2m, 0, 90);
      else
        rounded.AddLine(rec.Right, rec.Bottom, rec.Left + R3, rec.Bottom);

      if (R3m > 0.0)
        rounded.AddArc(rec.Left, rec.Bottom - R3m, R3m, R3m, 90, 90);
      else
        rounded.AddLine(rec.Left, rec.Bottom, rec.Left, rec.Top + R0);

      rounded.CloseAllFigures();

      return rounded;
    }

    #region Create Jagged rectangles
    /// <summary>
    /// Each tooth steps 4 units down and 4 units sideways, so the teeth are at 45 degrees.
    /// </summary>
    const float sawToothSize = 4.0f;

    /// <summary>
    /// Walks from top to bottom, alternating x between the left edge and 4 units outside it, then
    /// reverses the points so the edge runs bottom to top. With top 0, left 0 and height 10 the
    /// points are (0,0), (-4,4), (0,8); the next step to y 12 overshoots by 2, so the last point
    /// becomes (-2,10) on the same slope. Reversed, they start at (-2,10).
    /// </summary>
    static PointF[] CreateJaggedEdgeLeft(RectangleF rec)
    {
      float xLeft = rec.Left;
      float xJag = rec.Left - sawToothSize;
      float y0 = rec.Top;
      float y1 = rec.Bottom;
      List<float> xs = new List<float>();
      List<float> ys = new List<float>();

      xs.Add(xLeft);
      ys.Add(y0);

      bool jagged = false;
      while (true)
      {
        jagged = !jagged;
        float local_x = (jagged ? xJag : xLeft);
        float new_y = y0 + sawToothSize;

        // Landing within 0.25 of the bottom ends the walk. If it did not land exactly, a final
        // point snaps back to the edge at the bottom.
        if (Math.Abs(new_y - y1) < 0.25)//end
        {
          xs.Add(local_x);
          ys.Add(new_y);
          if (new_y != y1)
          {
            xs.Add(xLeft);
            ys.Add(y1);
          }
          break;
        }
        else if (new_y < y1)
        {
          xs.Add(local_x);
          ys.Add(new_y);
          y0 = new_y;
          continue;
        }
        else
        {
          float diff = new_y - y1;
          new_y = y1;
          if (jagged)
            local_x = xJag + diff;
          else
            local_x = xLeft - diff;
          xs.Add(local_x);
          ys.Add(new_y);
          break;
        }
      }

      int n = xs.Count - 1; var retval = new PointF[n + 1];
      for (int i = 0; i <= n; i++)
      {
        retval[n - i] = new PointF(xs[i], ys[i]);
      }
      return retval;
    }
    /// <summary>
    /// Mirrors CreateJaggedEdgeLeft on the right side, with teeth 4 units outside the right edge.
    /// Points stay in top-to-bottom order, as CreateJaggedRectangle traces that side downward.
    /// </summary>
    static PointF[] CreateJaggedEdgeRight(RectangleF rec)
    {
      float xRight = rec.Right;
      float xJag = rec.Right + sawToothSize;
      float y0 = rec.Top;
      float y1 = rec.Bottom;
      List<float> xs = new List<float>();
      List<float> ys = new List<float>();

      xs.Add(xRight);
      ys.Add(y0);

      bool jagged = false;
      while (true)
      {
        jagged = !jagged;
        float local_x = (jagged ? xJag : xRight);
        float new_y = y0 + sawToothSize;

        if (Math.Abs(new_y - y1) < 0.25)//end
        {
          xs.Add(local_x);
          ys.Add(new_y);
          if (new_y != y1)
          {
            xs.Add(xRight);
            ys.Add(y1);
          }
          break;
        }
        if (new_y < y1)
        {
          xs.Add(local_x);
          ys.Add(new_y);
          y0 = new_y;
          continue;
        }

        float diff = new_y - y1;
        new_y = y1;
        if (jagged)
          local_x = xJag - diff;
        else
          local_x = xRight + diff;
        xs.Add(local_x);
        ys.Add(new_y);
        break;
      }

      var retval = new PointF[xs.Count];
      for (int i = 0; i <= xs.Count - 1; i++)
        retval[i] = new PointF(xs[i], ys[i]);
      return retval;
    }

    /// <summary>
    /// Falls back to CreateRoundedRectangle when neither side is jagged. Otherwise it traces the
    /// left side from bottom to top, then the right side from top to bottom. A jagged side replaces
    /// both of its corners, so that side's radii are ignored.
    /// </summary>
    public static GraphicsPath CreateJaggedRectangle(RectangleF rec, float R0, float R1, float R2, float R3, bool jaggedLeft, bool jaggedRight)
    {
      if (!jaggedLeft && !jaggedRight)
        return CreateRoundedRectangle(rec, R0, R1, R2, R3);

      GraphicsPath retval = new GraphicsPath();

      // Same size clamping and diameter capping as CreateRoundedRectangle.
      if (rec.Width < 0.1) rec.Width = 0.1f;
      if (rec.Height < 0.1) rec.Height = 0.1f;

      float R0m = (float)2.0 * R0;
      float R1m = (float)2.0 * R1;
      float R2m = (float)2.0 * R2;
      float R3m = (float)2.0 * R3;
      R0m = Math.Min(Math.Min(R0m, rec.Width), rec.Height);
      R1m = Math.Min(Math.Min(R1m, rec.Width), rec.Height);
      R2m = Math.Min(Math.Min(R2m, rec.Width), rec.Height);
      R3m = Math.Min(Math.Min(R3m, rec.Width), rec.Height);

      if (jaggedLeft)
        retval.AddLines(CreateJaggedEdgeLeft(rec));
      else
      {
        if (R3m > 0.0)
          retval.AddArc(rec.Left, rec.Bottom - R3m, R3m, R3m, 90, 90);
        else
          retval.AddLine(rec.Left, rec.Bottom, rec.Left, rec.Top + R0);

        if (R0m > 0.0)
          retval.AddArc(rec.Left, rec.Top, R0m, R0m, 180, 90);
        else
          retval.AddLine(rec.Left, rec.Top, rec.Right - R1, rec.Top);
      }

      if (jaggedRight)
        retval.AddLines(CreateJaggedEdgeRight(rec));
      else
      {
        if (R1m > 0.0)
          retval.AddArc((rec.Right - R1m), rec.Top, R1m, R1m, 270, 90);
        else
          retval.AddLine(rec.Right, rec.Top, rec.Right, rec.Bottom - R2);

        if (R2m > 0.0)
          retval.AddArc(rec.Right - R2m, rec.Bottom - R2m, R2m, R2m, 0, 90);
        else
          retval.AddLine(rec.Right, rec.Bottom, rec.Left + R3, rec.Bottom);
      }

      retval.CloseAllFigures();
      return retval;
    }
    #endregion
    /// <summary>
    /// The overloads below all forward to the last one, defaulting to equal radii and no jagged
    /// sides.
    /// </summary>
    public static GraphicsPath CreateHighlightBar(Rectangle rec, int radius, int size)
    {
      return CreateHighlightBar(rec, radius, size, false, false);
    }
    public static GraphicsPath CreateHighlightBar(Rectangle rec, int radius, int size, bool jaggedLeft, bool jaggedRight)
    {
      return CreateHighlightBar(rec, radius, radius, size, jaggedLeft, jaggedRight);
    }
    public static GraphicsPath CreateHighlightBar(Rectangle rec, int R0, int R1, int size)
    {
      return CreateHighlightBar(rec, R0, R1, size, false, false);
    }
    /// <summary>
    /// The bar shares the rectangle's top edge and is as tall as the largest of size, R0 and R1,
    /// with square bottom corners. Size 4 with radius 6 gives a height of 6, so the top arcs fit.
    /// </summary>
    public static GraphicsPath CreateHighlightBar(Rectangle rec, int R0, int R1, int size, bool jaggedLeft, bool jaggedRight)
    {
      int height = size;
      height = Math.Max(height, R0);
      height = Math.Max(height, R1);
      rec.Height = height;
      return CreateJaggedRectangle(rec, R0, R1, 0, 0, jaggedLeft, jaggedRight);
    }

    /// <summary>
    /// Kept only as forwarders to GetImpliedStyle.
    /// </summary>
    [Obsolete("this method has been replaced by GetImpliedStyle")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static GH_PaletteStyle GetPaletteStyle(GH_Palette palette, bool selected, bool locked, bool hidden)
    {
      return GetImpliedStyle(palette, selected, locked, hidden);
    }
    [Obsolete("this method has been replaced by GetImpliedStyle")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static GH_PaletteStyle GetPaletteStyle(GH_Palette palette, IGH_Attributes attributes)
    {
      return GetImpliedStyle(palette, attributes);
    }

    /// <summary>
    /// Locked wins over every palette. Hidden turns only the Normal palette into Hidden, and any
    /// palette without its own case gets the transparent styles.
    /// </summary>
    public static GH_PaletteStyle GetImpliedStyle(GH_Palette palette, bool selected, bool locked, bool hidden)
    {
      if (locked)
      {
        return selected
            ? GH_Skin.palette_locked_selected
            : GH_Skin.palette_locked_standard;
      }

      if (palette == GH_Palette.Normal && hidden)
        palette = GH_Palette.Hidden;

      switch (palette)
      {
        case GH_Palette.Normal:
          return selected
              ? GH_Skin.palette_normal_selected
              : GH_Skin.palette_normal_standard;
        case GH_Palette.Warning:
          return selected
              ? GH_Skin.palette_warning_selected
              : GH_Skin.palette_warning_standard;
        case GH_Palette.Error:
          return selected
              ? GH_Skin.palette_error_selected
              : GH_Skin.palette_error_standard;
        case GH_Palette.Hidden:
          return selected ? GH_Skin.palette_hidden_selected : GH_Skin.palette_hidden_standard;
        case GH_Palette.Locked:
          return selected
              ? GH_Skin.palette_locked_selected
              : GH_Skin.palette_locked_standard;
        case GH_Palette.White:
          return selected
              ? GH_Skin.palette_white_selected
              : GH_Skin.palette_white_standard;
        case GH_Palette.Grey:
          return selected
              ? GH_Skin.palette_grey_selected
              : GH_Skin.palette_grey_standard;
        case GH_Palette.Black:
          return selected
              ? GH_Skin.palette_black_selected
              : GH_Skin.palette_black_standard;
        case GH_Palette.Brown:
          return selected
              ? GH_Skin.palette_brown_selected
              : GH_Skin.palette_brown_standard;
        case GH_Palette.Pink:
          return selected
              ? GH_Skin.palette_pink_selected
              : GH_Skin.palette_pink_standard;
        case GH_Palette.Blue:
          return selected
              ? GH_Skin.palette_blue_selected
              : GH_Skin.palette_blue_standard;
        default:
          return selected
              ? GH_Skin.palette_trans_selected
              : GH_Skin.palette_trans_standard;
      }
    }

    /// <summary>
    /// With no document object, or one that is not an IGH_PreviewObject, hidden stays true. A
    /// Normal palette then shows as Hidden, while locked stays false.
    /// </summary>
    public static GH_PaletteStyle GetImpliedStyle(GH_Palette palette, IGH_Attributes attributes)
    {
      bool selected = attributes.Selected;
      bool locked = false;
      bool hidden = true;

      var docObj = attributes.DocObject;
      if (docObj != null)
      {
        var ao = docObj as IGH_ActiveObject;
        if (ao != null)
          locked = ao.Locked;
        var po = docObj as IGH_PreviewObject;
        if (po != null)
          hidden = po.Hidden;
      }

      return GetImpliedStyle(palette, selected, locked, hidden);
    }

    /// <summary>
    /// Any runtime message level other than the three listed maps to Normal.
    /// </summary>
    public static GH_Palette GetImpliedPalette(IGH_ActiveObject obj)
    {
      switch (obj.RuntimeMessageLevel)
      {
        case GH_RuntimeMessageLevel.Blank:
          return GH_Palette.Normal;
        case GH_RuntimeMessageLevel.Warning:
          return GH_Palette.Warning;
        case GH_RuntimeMessageLevel.Error:
          return GH_Palette.Error;
      }
      return GH_Palette.Normal;
    }

    /// <summary>
    /// Static grip drawing: nothing below zoom 0.5, with the colours faded by zoom through
    /// GH_GraphicsUtil.FadeColour. Full draws a whole disc; otherwise the left half disc, as in
    /// RenderGrips_Alternative.
    /// </summary>
    public static void RenderInputGrip(Graphics G, float zoom, PointF loc, bool full)
    {
      if (zoom < 0.5) return;

      int legibility = 5;
      int visibility = 3;

      var frontBrush = new SolidBrush(GH_GraphicsUtil.FadeColour(0.5, 0.8, zoom, Color.White));
      var backBrush = new SolidBrush(GH_GraphicsUtil.FadeColour(0.5, 0.8, zoom, Color.Black));

      if (full)
      {
        G.FillEllipse(backBrush, loc.X - legibility, loc.Y - legibility, 2 * legibility, 2 * legibility);
        G.FillEllipse(frontBrush, loc.X - visibility, loc.Y - visibility, 2 * visibility, 2 * visibility);
      }
      else
      {
        G.FillPie(backBrush, loc.X - legibility, loc.Y - legibility, 2 * legibility, 2 * legibility, 90f, 180f);
        G.FillPie(frontBrush, loc.X - visibility, loc.Y - visibility, 2 * visibility, 2 * visibility, 90f, 180f);
      }

      frontBrush.Dispose();
      backBrush.Dispose();
    }
    /// <summary>
    /// Mirror of RenderInputGrip; the half disc is the right half, from 270 sweeping 180.
    /// </summary>
    public static void RenderOutputGrip(Graphics G, float zoom, PointF loc, bool full)
    {
      if (zoom < 0.5) return;

      int legibility = 5;
      int visibility = 3;

      var frontBrush = new SolidBrush(GH_GraphicsUtil.FadeColour(0.5, 0.8, zoom, Color.White));
      var backBrush = new SolidBrush(GH_GraphicsUtil.FadeColour(0.5, 0.8, zoom, Color.Black));

      if (full)
      {
        G.FillEllipse(backBrush, loc.X - legibility, loc.Y - legibility, 2 * legibility, 2 * legibility);
        G.FillEllipse(frontBrush, loc.X - visibility, loc.Y - visibility, 2 * visibility, 2 * visibility);
      }
      else
      {
        G.FillPie(backBrush, loc.X - legibility, loc.Y - legibility, 2 * legibility, 2 * legibility, 270f, 180f);
        G.FillPie(frontBrush, loc.X - visibility, loc.Y - visibility, 2 * visibility, 2 * visibility, 270f, 180f);
      }

      frontBrush.Dispose();
      backBrush.Dispose();
    }
  }
}
