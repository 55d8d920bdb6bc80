/*
 * Static GDI+ drawing helpers for the canvas. They cover colour arithmetic clamped to 0–255
 * channels, highlight boxes, etched lines, shadows, dents, grids, icons, text tags and speech
 * balloons, plus box geometry queries and arc fitting. Almost every drawing method creates its own
 * pens, brushes and paths and disposes them before it returns; the only shared state is the two
 * lazily cached overlay bitmaps. Many methods read `G.Transform.Elements[0]`, the horizontal
 * scale, as the zoom factor, and use it to snap to pixels, keep icons at native size or skip small
 * badges. `SolveArc` fits an arc from a start point, start tangent and end point, and `AppendArc`
 * adds it to a path or falls back to a line. `WarningIconOutline` uses that to round triangle
 * corners, and `BalloonPath` supplies the outline that `RenderBalloonTag` fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;
using Grasshopper.Kernel;
using Resources = Grasshopper.Resources;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Holds only static members; the private constructor below stops instances from being created.
  /// </summary>
  public sealed class GH_GraphicsUtil
  {
    /// <summary>
    /// Overlay bitmap loaded from resources on the first call that needs it, then reused by every
    /// later call in `RenderObjectOverlay`.
    /// </summary>
    private static Bitmap static_RenderObjectOverlay_s_compliant;
    /// <summary>
    /// Same lazy cache for the obsolete overlay bitmap; it stays null until an obsolete badge is
    /// first drawn at sufficient zoom.
    /// </summary>
    private static Bitmap static_RenderObjectOverlay_s_obsolete;
    private GH_GraphicsUtil()
    {
    }
    /// <summary>
    /// Returns a new half-transparent pen on every call; the caller owns it and must dispose it, as
    /// `RenderHighlightBox` does.
    /// </summary>
    public static Pen HighlightPen()
    {
      return new Pen(Color.FromArgb(128, 40, 115, 155));
    }
    /// <summary>
    /// Returns a new half-transparent brush on every call, paired with `HighlightPen`; the caller
    /// disposes it.
    /// </summary>
    public static Brush HighlightBrush()
    {
      return new SolidBrush(Color.FromArgb(128, 145, 200, 240));
    }
    /// <summary>
    /// Convenience overload that draws both the fill and the edge.
    /// </summary>
    public static void RenderHighlightBox(Graphics G, Rectangle box, int cornerRadius)
    {
      RenderHighlightBox(G, box, cornerRadius, true, true);
    }
    /// <summary>
    /// Uses the shared highlight pen and brush. A radius of zero or less gives a square box; a
    /// positive radius asks `FilletRectangle` for a rounded path. When that path is null, the
    /// method calls itself with radius 0, and that nested call creates and disposes its own pen and
    /// brush.
    /// </summary>
    public static void RenderHighlightBox(Graphics G, Rectangle box, int cornerRadius, bool drawFill, bool drawEdge)
    {
      Pen pen = HighlightPen();
      Brush brush = HighlightBrush();
      if (cornerRadius <= 0)
      {
        if (drawFill)
        {
          G.FillRectangle(brush, box);
        }
        if (drawEdge)
        {
          G.DrawRectangle(pen, box);
        }
      }
      else
      {
        GraphicsPath graphicsPath = GH_GDI_Util.FilletRectangle(box, cornerRadius);
        // A null fillet path is handled by redrawing with square corners, so the box is still
        // drawn.
        if (graphicsPath == null)
        {
          GH_GraphicsUtil.RenderHighlightBox(G, box, 0, drawFill, drawEdge);
        }
        else
        {
          if (drawFill)
          {
            G.FillPath(brush, graphicsPath);
          }
          if (drawEdge)
          {
            G.DrawPath(pen, graphicsPath);
          }
          // The path is disposed only in this branch, because it is created only in this branch.
          graphicsPath.Dispose();
        }
      }
      pen.Dispose();
      brush.Dispose();
    }
    /// <summary>
    /// Each part is drawn only when its colour has non-zero alpha. Passing `Color.Transparent` as
    /// the edge therefore gives a fill-only box, and a transparent fill gives an outline only.
    /// </summary>
    public static void RenderHighlightBox(Graphics G, Rectangle box, int cornerRadius, Color fill, Color edge)
    {
      SolidBrush brush = new SolidBrush(fill);
      Pen pen = new Pen(edge);
      if (cornerRadius <= 0)
      {
        if (fill.A > 0)
        {
          G.FillRectangle(brush, box);
        }
        if (edge.A > 0)
        {
          G.DrawRectangle(pen, box);
        }
      }
      else
      {
        GraphicsPath graphicsPath = GH_GDI_Util.FilletRectangle(box, cornerRadius);
        // A null fillet path falls back to square drawing inline here, rather than recursing as
        // the other overload does.
        if (graphicsPath == null)
        {
          if (fill.A > 0)
          {
            G.FillRectangle(brush, box);
          }
          if (edge.A > 0)
          {
            G.DrawRectangle(pen, box);
          }
        }
        else
        {
          if (fill.A > 0)
          {
            G.FillPath(brush, graphicsPath);
          }
          if (edge.A > 0)
          {
            G.DrawPath(pen, graphicsPath);
          }
          graphicsPath.Dispose();
        }
      }
      brush.Dispose();
      pen.Dispose();
    }
    /// <summary>
    /// Clamps a channel in place to the byte range 0–255; for example -5 becomes 0 and 300 becomes
    /// 255.
    /// </summary>
    public static void LimitInteger(ref int channel)
    {
      if (channel < 0)
      {
        channel = 0;
      }
      else
      {
        if (channel > 255)
        {
          channel = 255;
        }
      }
    }
    public static void LimitIntegers(ref int R, ref int G, ref int B)
    {
      LimitInteger(ref R);
      LimitInteger(ref G);
      LimitInteger(ref B);
    }
    /// <summary>
    /// Clamps before building the colour, so out-of-range input never reaches `Color.FromArgb`;
    /// (300, -10, 128) gives (255, 0, 128).
    /// </summary>
    public static Color ColourARGB(int R, int G, int B)
    {
      LimitIntegers(ref R, ref G, ref B);
      return Color.FromArgb(R, G, B);
    }
    /// <summary>
    /// Clamps alpha the same way as the three colour channels.
    /// </summary>
    public static Color ColourARGB(int A, int R, int G, int B)
    {
      LimitIntegers(ref R, ref G, ref B);
      LimitInteger(ref A);
      return Color.FromArgb(A, R, G, B);
    }
    /// <summary>
    /// Takes channels in the unit range, scales them by 255 and rounds with `Convert.ToInt32`,
    /// which rounds halves to even. For example 0.5 gives 127.5, which becomes 128, and 1.2 gives
    /// 306, which clamps to 255.
    /// </summary>
    public static Color ColourARGB(double R, double G, double B)
    {
      int R2 = Convert.ToInt32(R * 255.0);
      int G2 = Convert.ToInt32(G * 255.0);
      int B2 = Convert.ToInt32(B * 255.0);
      LimitIntegers(ref R2, ref G2, ref B2);
      return Color.FromArgb(R2, G2, B2);
    }
    /// <summary>
    /// Keeps alpha and mirrors each colour channel; (200, 10, 20, 30) becomes (200, 245, 235, 225).
    /// </summary>
    public static Color InvertColour(Color col)
    {
      return Color.FromArgb(col.A, 255 - col.R, 255 - col.G, 255 - col.B);
    }
    /// <summary>
    /// `GetBrightness` returns HSL lightness in 0–1. Dark colours are lightened and light colours
    /// darkened by `Contrast` per channel, so the result always moves away from the background. For
    /// example (40, 40, 40) has lightness about 0.16 and becomes (70, 70, 70).
    /// </summary>
    public static Color ForegroundColour(Color col, int Contrast = 30)
    {
      if (col.GetBrightness() < 0.5f)
      {
        return GH_GraphicsUtil.OffsetColour(col, Contrast);
      }
      return GH_GraphicsUtil.OffsetColour(col, -Contrast);
    }
    /// <summary>
    /// Adds the same shift to R, G and B and clamps each; alpha is kept. Shifting (250, 100, 0) by
    /// 10 gives (255, 110, 10).
    /// </summary>
    public static Color OffsetColour(Color col, int shift)
    {
      int red = Convert.ToInt32(col.R) + shift;
      int green = Convert.ToInt32(col.G) + shift;
      int blue = Convert.ToInt32(col.B) + shift;
      LimitIntegers(ref red, ref green, ref blue);
      return Color.FromArgb(col.A, red, green, blue);
    }
    /// <summary>
    /// Per-channel variant of the shift above, with the same clamping and the same preserved alpha.
    /// </summary>
    public static Color OffsetColour(Color col, int red_shift, int green_shift, int blue_shift)
    {
      int red = Convert.ToInt32(col.R) + red_shift;
      int green = Convert.ToInt32(col.G) + green_shift;
      int blue = Convert.ToInt32(col.B) + blue_shift;
      LimitIntegers(ref red, ref green, ref blue);
      return Color.FromArgb(col.A, red, green, blue);
    }
    /// <summary>
    /// Multiplies R, G and B by `factor` and clamps, leaving alpha unchanged. Factors above 1
    /// brighten until a channel saturates: 200 × 1.4 = 280 becomes 255.
    /// </summary>
    public static Color ScaleColour(Color col, double factor)
    {
      int R = Convert.ToInt32(col.R * factor);
      int G = Convert.ToInt32(col.G * factor);
      int B = Convert.ToInt32(col.B * factor);
      LimitIntegers(ref R, ref G, ref B);
      return Color.FromArgb(col.A, R, G, B);
    }
    /// <summary>
    /// Linearly interpolates an integer that is a0 at t0 and a1 at t1. Outside the interval it
    /// returns the nearer endpoint value, and inside it clamps the result to 0–255. For example
    /// t0=0, t1=10, a0=0, a1=200 and t=2.5 normalise to 0.25 and return 50.
    /// </summary>
    public static int BlendInteger(double t0, double t1, int a0, int a1, double t)
    {
      // Swapping the times and their values together keeps each value paired with its own time, so
      // the later comparisons can assume t0 < t1.
      if (t0 > t1)
      {
        double swapT = t0;
        t0 = t1;
        t1 = swapT;
        int swapA = a0;
        a0 = a1;
        a1 = swapA;
      }
      if (t <= t0)
      {
        return a0;
      }
      if (t >= t1)
      {
        return a1;
      }
      if (t0 == t1)
      {
        return Convert.ToInt32(0.5 * (a0 + a1));
      }
      // Normalises t to the 0–1 fraction across the interval before the interpolation.
      t = (t - t0) / (t1 - t0);
      int value = Convert.ToInt32(a0 + t * (a1 - a0));
      if (value < 0)
      {
        value = 0;
      }
      if (value > 255)
      {
        value = 255;
      }
      return value;
    }
    /// <summary>
    /// Returns `col` with its alpha ramped from 0 at t0 to full at t1. Points on the t0 side return
    /// `Color.Transparent`, points on the t1 side return `col`, and equal times return `col`
    /// unchanged. For example t0=0, t1=10, t=5 and A=200 give alpha 100.
    /// </summary>
    public static Color FadeColour(double t0, double t1, double t, Color col)
    {
      if (t1 == t0)
      {
        return col;
      }
      if (t0 > t1)
      {
        // Negating all three values turns a descending interval into an ascending one while
        // keeping the fade direction. For t0=10, t1=0 and t=2 the values become -10, 0 and -2,
        // which normalise to 0.8, so the colour is mostly opaque near the original t1.
        t0 *= -1.0;
        t1 *= -1.0;
        t *= -1.0;
      }
      if (t <= t0)
      {
        return Color.Transparent;
      }
      if (t >= t1)
      {
        return col;
      }
      t = (t - t0) / (t1 - t0);
      return Color.FromArgb(Convert.ToInt32(col.A * t), col.R, col.G, col.B);
    }
    /// <summary>
    /// Layers `top` over `bottom`: RGB moves toward `top` by top's alpha fraction, and the alpha
    /// values add up, capped at 255. Opaque red under (128, 0, 0, 255) gives mix 0.502 and RGB
    /// about (127, 0, 128), with alpha 255.
    /// </summary>
    public static Color BlendColour(Color bottom, Color top)
    {
      double mix = top.A / 255.0;
      int A = Convert.ToInt32(Math.Min(Convert.ToInt32(bottom.A) + top.A, 255));
      int R = Convert.ToInt32(bottom.R + mix * (Convert.ToInt32(top.R) - bottom.R));
      int G = Convert.ToInt32(bottom.G + mix * (Convert.ToInt32(top.G) - bottom.G));
      int B = Convert.ToInt32(bottom.B + mix * (Convert.ToInt32(top.B) - bottom.B));
      return GH_GraphicsUtil.ColourARGB(A, R, G, B);
    }
    /// <summary>
    /// Interpolates all four channels by `factor`; 0 gives `bottom` and 1 gives `top`. Factors
    /// outside 0–1 extrapolate, and the result is clamped through `ColourARGB`.
    /// </summary>
    public static Color BlendColour(Color bottom, Color top, double factor)
    {
      int A = Convert.ToInt32(bottom.A + factor * (Convert.ToInt32(top.A) - bottom.A));
      int R = Convert.ToInt32(bottom.R + factor * (Convert.ToInt32(top.R) - bottom.R));
      int G = Convert.ToInt32(bottom.G + factor * (Convert.ToInt32(top.G) - bottom.G));
      int B = Convert.ToInt32(bottom.B + factor * (Convert.ToInt32(top.B) - bottom.B));
      return GH_GraphicsUtil.ColourARGB(A, R, G, B);
    }
    /// <summary>
    /// Square root of `DistanceS`, computed in double and returned as float.
    /// </summary>
    public static float Distance(PointF A, PointF B)
    {
      return Convert.ToSingle(Math.Sqrt((double)GH_GraphicsUtil.DistanceS(A, B)));
    }
    /// <summary>
    /// Squared distance, useful for comparing distances without a square root; (0,0) to (3,4) gives
    /// 25.
    /// </summary>
    public static float DistanceS(PointF A, PointF B)
    {
      return (A.X - B.X) * (A.X - B.X) + (A.Y - B.Y) * (A.Y - B.Y);
    }
    /// <summary>
    /// Maps the point into unit-circle coordinates of the ellipse and tests radius ≤ 1. A zero or
    /// negative width or height always returns false. For the ellipse (0, 0, 20, 10) and point (15,
    /// 5), the centre is (10, 5), dx is 0.5 and dy is 0, so the sum 0.25 is inside.
    /// </summary>
    public static bool IsPointInEllipse(RectangleF ellipse, PointF point)
    {
      if (ellipse.Width <= 0f)
      {
        return false;
      }
      if (ellipse.Height <= 0f)
      {
        return false;
      }
      double centreX = 0.5 * (ellipse.Left + ellipse.Right);
      double centreY = 0.5 * (ellipse.Top + ellipse.Bottom);
      double dx = (point.X - centreX) / ((double)ellipse.Width * 0.5);
      double dy = (point.Y - centreY) / ((double)ellipse.Height * 0.5);
      return dx * dx + dy * dy <= 1.0;
    }
    /// <summary>
    /// The float overload rounds the coordinates and passes `alpha` as the light-line alpha, with
    /// the dark line fixed at 35.
    /// </summary>
    public static void EtchHorizontal(Graphics G, float x0, float x1, float y, int alpha = 50)
    {
      GH_GraphicsUtil.EtchHorizontal(G, Convert.ToInt32(x0), Convert.ToInt32(x1), Convert.ToInt32(y), alpha, 35);
    }
    /// <summary>
    /// Draws an engraved groove: a faint black line one pixel above `y`, then a brighter white line
    /// on `y`.
    /// </summary>
    public static void EtchHorizontal(Graphics G, int x0, int x1, int y, int alphaLight = 200, int alphaDark = 35)
    {
      Pen pen = new Pen(Color.FromArgb(Convert.ToInt32(alphaDark), Color.Black));
      Pen pen2 = new Pen(Color.FromArgb(alphaLight, Color.White));
      G.DrawLine(pen, x0, y - 1, x1, y - 1);
      G.DrawLine(pen2, x0, y, x1, y);
      pen.Dispose();
      pen2.Dispose();
    }
    /// <summary>
    /// Draws the same dark-over-light line pair, but each pen uses a gradient across x0..x1.
    /// `SetSigmaBellShape(0.5f)` makes the line reach full alpha at the midpoint and fade to
    /// transparent at both ends. The gradient rectangle spans rows y-1..y+1 so both lines fall
    /// inside it.
    /// </summary>
    public static void EtchFadingHorizontal(Graphics G, int x0, int x1, int y, int alphaLight = 200, int alphaDark = 35)
    {
      Rectangle rect = Rectangle.FromLTRB(x0, y - 1, x1, y + 1);
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, Color.FromArgb(0, Color.Black), Color.FromArgb(alphaDark, Color.Black), LinearGradientMode.Horizontal);
      LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rect, Color.FromArgb(0, Color.White), Color.FromArgb(alphaLight, Color.White), LinearGradientMode.Horizontal);
      linearGradientBrush.WrapMode = WrapMode.TileFlipXY;
      linearGradientBrush2.WrapMode = WrapMode.TileFlipXY;
      linearGradientBrush.SetSigmaBellShape(0.5f);
      linearGradientBrush2.SetSigmaBellShape(0.5f);
      Pen pen = new Pen(linearGradientBrush);
      Pen pen2 = new Pen(linearGradientBrush2);
      G.DrawLine(pen, x0, y - 1, x1, y - 1);
      G.DrawLine(pen2, x0, y, x1, y);
      pen.Dispose();
      pen2.Dispose();
    }
    /// <summary>
    /// Float overload that rounds all coordinates to integers.
    /// </summary>
    public static void EtchVertical(Graphics G, float x, float y0, float y1, int alpha = 50)
    {
      GH_GraphicsUtil.EtchVertical(G, Convert.ToInt32(x), Convert.ToInt32(y0), Convert.ToInt32(y1), alpha);
    }
    /// <summary>
    /// The dark line's alpha is 65% of the light line's; the default 50 gives 32 after rounding.
    /// </summary>
    public static void EtchVertical(Graphics G, int x, int y0, int y1, int alpha = 50)
    {
      Pen pen = new Pen(Color.FromArgb(Convert.ToInt32(0.65f * alpha), Color.Black));
      Pen pen2 = new Pen(Color.FromArgb(alpha, Color.White));
      G.DrawLine(pen, x - 1, y0, x - 1, y1);
      G.DrawLine(pen2, x, y0, x, y1);
      pen.Dispose();
      pen2.Dispose();
    }
    /// <summary>
    /// The coordinate order here is (y0, y1, x), unlike `EtchVertical`'s (x, y0, y1), so callers
    /// must not swap them. It draws the bell-shaped fading pair along y, with a default dark alpha
    /// of 80.
    /// </summary>
    public static void EtchFadingVertical(Graphics G, int y0, int y1, int x, int alphaLight = 200, int alphaDark = 80)
    {
      Rectangle rect = Rectangle.FromLTRB(x - 1, y0, x + 1, y1);
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, Color.FromArgb(0, Color.Black), Color.FromArgb(alphaDark, Color.Black), LinearGradientMode.Vertical);
      LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rect, Color.FromArgb(0, Color.White), Color.FromArgb(alphaLight, Color.White), LinearGradientMode.Vertical);
      linearGradientBrush.WrapMode = WrapMode.TileFlipXY;
      linearGradientBrush2.WrapMode = WrapMode.TileFlipXY;
      linearGradientBrush.SetSigmaBellShape(0.5f);
      linearGradientBrush2.SetSigmaBellShape(0.5f);
      Pen pen = new Pen(linearGradientBrush);
      Pen pen2 = new Pen(linearGradientBrush2);
      G.DrawLine(pen, x - 1, y0, x - 1, y1);
      G.DrawLine(pen2, x, y0, x, y1);
      pen.Dispose();
      pen2.Dispose();
    }
    /// <summary>
    /// Uses the same division count along both axes.
    /// </summary>
    public static void Grid(Graphics G, RectangleF rec, int density)
    {
      GH_GraphicsUtil.Grid(G, rec, density, density);
    }
    /// <summary>
    /// Default colours are a faint white background and faint black lines.
    /// </summary>
    public static void Grid(Graphics G, RectangleF rec, int density_x, int density_y)
    {
      GH_GraphicsUtil.Grid(G, rec, density_x, density_y, Color.FromArgb(30, Color.White), Color.FromArgb(40, Color.Black));
    }
    /// <summary>
    /// Fills the rectangle, then draws interior lines at fractions 1/density of the width and
    /// height. An axis gets lines only when its density exceeds 2. For density 4, the lines fall at
    /// 0.25, 0.5 and 0.75 of the span, which is three lines; the outer border is not drawn.
    /// </summary>
    public static void Grid(Graphics G, RectangleF rec, int density_x, int density_y, Color color_bg, Color color_wire)
    {
      Rectangle rectangle = GH_Convert.ToRectangle(rec);
      SolidBrush brush = new SolidBrush(color_bg);
      G.FillRectangle(brush, rectangle);
      brush.Dispose();
      Pen pen = new Pen(color_wire);
      // At a horizontal scale of exactly 1, line positions are rounded to whole pixels for crisp
      // lines; at any other zoom, float positions keep the spacing even.
      if (G.Transform.Elements[0] == 1.0)
      {
        if (density_x > 2)
        {
          double stepX = 1.0 / density_x;
          // The bound 1 - 0.5·step stops before the far edge even when repeated float additions
          // drift slightly past 1 - step.
          for (double tX = stepX; tX <= 1.0 - 0.5 * stepX; tX += stepX)
          {
            int x = Convert.ToInt32((double)rec.X + tX * (double)rec.Width);
            G.DrawLine(pen, x, rectangle.Y, x, rectangle.Bottom);
          }
        }
        if (density_y > 2)
        {
          double stepY = 1.0 / density_y;
          for (double tY = stepY; tY <= 1.0 - 0.5 * stepY; tY += stepY)
          {
            int y = Convert.ToInt32((double)rec.Y + tY * (double)rec.Height);
            G.DrawLine(pen, rectangle.X, y, rectangle.Right, y);
          }
        }
      }
      else
      {
        if (density_x > 2)
        {
          double stepX = 1.0 / density_x;
          for (double tX = stepX; tX <= 1.0 - 0.5 * stepX; tX += stepX)
          {
            float x = Convert.ToSingle((double)rec.X + tX * (double)rec.Width);
            G.DrawLine(pen, x, rectangle.Y, x, rectangle.Bottom);
          }
        }
        if (density_y > 2)
        {
          double stepY = 1.0 / density_y;
          for (double tY = stepY; tY <= 1.0 - 0.5 * stepY; tY += stepY)
          {
            float y = Convert.ToSingle((double)rec.Y + tY * (double)rec.Height);
            G.DrawLine(pen, rectangle.X, y, rectangle.Right, y);
          }
        }
      }
      pen.Dispose();
    }
    /// <summary>
    /// Float overload that rounds coordinates and size to integers.
    /// </summary>
    public static void ShadowHorizontal(Graphics G, float x0, float x1, float y, float size = 10f, bool below = true, int darkness = 50)
    {
      GH_GraphicsUtil.ShadowHorizontal(G, Convert.ToInt32(x0), Convert.ToInt32(x1), Convert.ToInt32(y), Convert.ToInt32(size), below, darkness);
    }
    /// <summary>
    /// Turns `darkness` into the alpha of a black shadow colour.
    /// </summary>
    public static void ShadowHorizontal(Graphics G, int x0, int x1, int y, int size = 10, bool below = true, int darkness = 50)
    {
      GH_GraphicsUtil.ShadowHorizontal(G, x0, x1, y, size, below, Color.FromArgb(darkness, Color.Black));
    }
    /// <summary>
    /// The gradient spans a band of 2·size centred on `y`, and its bell shape makes it fully
    /// `color` on `y` and transparent at both band edges. Only one half is filled, so the shadow is
    /// darkest at the line and fades away from it. For y=100 and size=10 the band covers 90–110,
    /// and `below` fills rows 100–110.
    /// </summary>
    public static void ShadowHorizontal(Graphics G, int x0, int x1, int y, int size, bool below, Color color)
    {
      Rectangle rect = new Rectangle(Math.Min(x0, x1), y - size, Math.Abs(x1 - x0), 2 * size);
      Rectangle rect2 = rect;
      rect2.Height = size;
      if (below)
      {
        rect2.Y += size;
      }
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, Color.FromArgb(0, color), color, LinearGradientMode.Vertical);
      linearGradientBrush.WrapMode = WrapMode.TileFlipXY;
      linearGradientBrush.SetSigmaBellShape(0.5f);
      G.FillRectangle(linearGradientBrush, rect2);
      linearGradientBrush.Dispose();
    }
    /// <summary>
    /// Float overload that rounds coordinates and size to integers.
    /// </summary>
    public static void ShadowVertical(Graphics G, float x, float y0, float y1, float size = 10f, bool right = true, int darkness = 50)
    {
      GH_GraphicsUtil.ShadowVertical(G, Convert.ToInt32(x), Convert.ToInt32(y0), Convert.ToInt32(y1), Convert.ToInt32(size), right, darkness);
    }
    public static void ShadowVertical(Graphics G, int x, int y0, int y1, int size = 10, bool right = true, int darkness = 50)
    {
      GH_GraphicsUtil.ShadowVertical(G, x, y0, y1, size, right, Color.FromArgb(darkness, Color.Black));
    }
    /// <summary>
    /// Vertical counterpart of `ShadowHorizontal`: a 2·size band centred on `x` peaks at `x`, and
    /// only the half to the right or left of it is filled.
    /// </summary>
    public static void ShadowVertical(Graphics G, int x, int y0, int y1, int size, bool right, Color color)
    {
      Rectangle rect = new Rectangle(x - size, Math.Min(y0, y1), 2 * size, Math.Abs(y1 - y0));
      Rectangle rect2 = rect;
      rect2.Width = size;
      if (right)
      {
        rect2.X += size;
      }
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, Color.FromArgb(0, color), color, LinearGradientMode.Horizontal);
      linearGradientBrush.WrapMode = WrapMode.TileFlipXY;
      linearGradientBrush.SetSigmaBellShape(0.5f);
      G.FillRectangle(linearGradientBrush, rect2);
      linearGradientBrush.Dispose();
    }
    /// <summary>
    /// A darkness of zero or less draws nothing; values above 255 are capped before they become
    /// alpha.
    /// </summary>
    public static void ShadowRectangle(Graphics G, Rectangle rec, int size = 10, int darkness = 50)
    {
      if (darkness <= 0)
      {
        return;
      }
      if (darkness > 255)
      {
        darkness = 255;
      }
      GH_GraphicsUtil.ShadowRectangle(G, rec, size, Color.FromArgb(darkness, Color.Black));
    }
    /// <summary>
    /// Each edge casts its shadow toward the inside: the top edge shadows below, the bottom above,
    /// the left to the right and the right to the left. The result is an inner shadow within `rec`.
    /// </summary>
    public static void ShadowRectangle(Graphics G, Rectangle rec, int size, Color color)
    {
      GH_GraphicsUtil.ShadowHorizontal(G, rec.Left, rec.Right, rec.Top, size, true, color);
      GH_GraphicsUtil.ShadowHorizontal(G, rec.Left, rec.Right, rec.Bottom, size, false, color);
      GH_GraphicsUtil.ShadowVertical(G, rec.Left, rec.Top, rec.Bottom, size, true, color);
      GH_GraphicsUtil.ShadowVertical(G, rec.Right, rec.Top, rec.Bottom, size, false, color);
    }
    /// <summary>
    /// Defaults are an edge alpha of 100 and a fill alpha of 30.
    /// </summary>
    public static void DentHorizontal(Graphics G, Rectangle box)
    {
      GH_GraphicsUtil.DentHorizontal(G, box, 100, 30);
    }
    /// <summary>
    /// Draws a horizontal recess. The fill gradient runs across the width with a bell profile,
    /// darkest at the centre column and transparent at the left and right ends. The top and bottom
    /// pixel rows are then stroked with the same profile. Boxes narrower than 2 or shorter than 1
    /// are ignored, and an alpha of zero or less skips that layer.
    /// </summary>
    public static void DentHorizontal(Graphics G, Rectangle box, int alphaEdge, int alphaFill)
    {
      if (box.Width < 2)
      {
        return;
      }
      if (box.Height < 1)
      {
        return;
      }
      if (alphaFill > 0)
      {
        LinearGradientBrush linearGradientBrush = new LinearGradientBrush(box, Color.FromArgb(0, Color.Black), Color.FromArgb(alphaFill, Color.Black), LinearGradientMode.Horizontal);
        linearGradientBrush.SetSigmaBellShape(0.5f);
        linearGradientBrush.WrapMode = WrapMode.TileFlipXY;
        G.FillRectangle(linearGradientBrush, box);
        linearGradientBrush.Dispose();
      }
      if (alphaEdge > 0)
      {
        LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(box, Color.FromArgb(0, Color.Black), Color.FromArgb(alphaEdge, Color.Black), LinearGradientMode.Horizontal);
        linearGradientBrush2.SetSigmaBellShape(0.5f);
        linearGradientBrush2.WrapMode = WrapMode.TileFlipXY;
        Pen pen = new Pen(linearGradientBrush2, 1f);
        G.DrawLine(pen, box.X, box.Y, box.Right, box.Y);
        G.DrawLine(pen, box.X, box.Bottom - 1, box.Right, box.Bottom - 1);
        pen.Dispose();
        linearGradientBrush2.Dispose();
      }
    }
    public static void DentVertical(Graphics G, Rectangle box)
    {
      GH_GraphicsUtil.DentVertical(G, box, 100, 30);
    }
    /// <summary>
    /// Vertical variant of the dent: the bell gradient runs down the height, and the left and right
    /// pixel columns are stroked. The size guards are the same as in the horizontal version.
    /// </summary>
    public static void DentVertical(Graphics G, Rectangle box, int alphaEdge, int alphaFill)
    {
      if (box.Width < 2)
      {
        return;
      }
      if (box.Height < 1)
      {
        return;
      }
      if (alphaFill > 0)
      {
        LinearGradientBrush linearGradientBrush = new LinearGradientBrush(box, Color.FromArgb(0, Color.Black), Color.FromArgb(alphaFill, Color.Black), LinearGradientMode.Vertical);
        linearGradientBrush.SetSigmaBellShape(0.5f);
        linearGradientBrush.WrapMode = WrapMode.TileFlipXY;
        G.FillRectangle(linearGradientBrush, box);
        linearGradientBrush.Dispose();
      }
      if (alphaEdge > 0)
      {
        LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(box, Color.FromArgb(0, Color.Black), Color.FromArgb(alphaEdge, Color.Black), LinearGradientMode.Vertical);
        linearGradientBrush2.SetSigmaBellShape(0.5f);
        linearGradientBrush2.WrapMode = WrapMode.TileFlipXY;
        Pen pen = new Pen(linearGradientBrush2, 1f);
        G.DrawLine(pen, box.X, box.Y, box.X, box.Bottom);
        G.DrawLine(pen, box.Right - 1, box.Y, box.Right - 1, box.Bottom);
        pen.Dispose();
        linearGradientBrush2.Dispose();
      }
    }
    /// <summary>
    /// Lays the text out in a rectangle anchored at the bottom-left of `rec`, with width and height
    /// swapped. It then rotates that layout -90° about the same corner, so the text reads bottom to
    /// top inside `rec`. A 1.5 px outline at 2% of the colour's alpha is drawn under the fill;
    /// alpha 255 gives outline alpha 5.
    /// </summary>
    public static void RenderVerticalString(Graphics G, string text, Font font, Color colour, RectangleF rec, StringFormat format)
    {
      GraphicsPath graphicsPath = new GraphicsPath();
      graphicsPath.AddString(text, font.FontFamily, (int)font.Style, font.Size, new RectangleF(rec.X, rec.Bottom, rec.Height, rec.Width), format);
      Matrix matrix = new Matrix();
      matrix.RotateAt(-90f, new PointF(rec.X, rec.Bottom));
      graphicsPath.Transform(matrix);
      matrix.Dispose();
      Pen pen = new Pen(Color.FromArgb(Convert.ToInt32(0.02 * colour.A), colour), 1.5f);
      SolidBrush brush = new SolidBrush(colour);
      G.DrawPath(pen, graphicsPath);
      G.FillPath(brush, graphicsPath);
      brush.Dispose();
      pen.Dispose();
      graphicsPath.Dispose();
    }
    /// <summary>
    /// Draws the icon at its native pixel size whatever the zoom: world size is divided by the
    /// horizontal scale. At zoom 2, a 24 px icon is drawn 12 units wide and appears as 24 screen
    /// pixels, centred on (cx, cy). Nearest-neighbour sampling keeps pixels sharp, and the caller's
    /// interpolation mode is restored afterwards. A null icon draws nothing.
    /// </summary>
    public static void RenderUnscaledIcon(Graphics G, Image icon, int cx, int cy)
    {
      if (icon == null)
      {
        return;
      }
      InterpolationMode interpolationMode = G.InterpolationMode;
      G.InterpolationMode = InterpolationMode.NearestNeighbor;
      float width = icon.Width;
      float height = icon.Height;
      float inverseZoom = 1f / G.Transform.Elements[0];
      width *= inverseZoom;
      height *= inverseZoom;
      float x = cx - 0.5f * width;
      float y = cy - 0.5f * height;
      G.DrawImage(icon, x, y, width, height);
      G.InterpolationMode = interpolationMode;
    }
    /// <summary>
    /// Same native-size drawing, but a `fade` below 0.99 draws through a transparency colour
    /// matrix; higher values draw the plain image.
    /// </summary>
    public static void RenderUnscaledIcon(Graphics G, Image icon, int cx, int cy, double fade)
    {
      if (icon == null)
      {
        return;
      }
      InterpolationMode interpolationMode = G.InterpolationMode;
      G.InterpolationMode = InterpolationMode.NearestNeighbor;
      float width = icon.Width;
      float height = icon.Height;
      float inverseZoom = 1f / G.Transform.Elements[0];
      width *= inverseZoom;
      height *= inverseZoom;
      float x = cx - 0.5f * width;
      float y = cy - 0.5f * height;
      if (fade < 0.99)
      {
        ColorMatrix newColorMatrix = GH_GraphicsUtil.TransparencyMatrix(fade);
        ImageAttributes imageAttributes = new ImageAttributes();
        imageAttributes.SetColorMatrix(newColorMatrix);
        // This `DrawImage` overload needs an integer destination, so the float rectangle is
        // converted first.
        G.DrawImage(icon, GH_Convert.ToRectangle(new RectangleF(x, y, width, height)), 0, 0, icon.Width, icon.Height, GraphicsUnit.Pixel, imageAttributes);
        imageAttributes.Dispose();
      }
      else
      {
        G.DrawImage(icon, x, y, width, height);
      }
      G.InterpolationMode = interpolationMode;
    }
    /// <summary>
    /// Centres the icon in `frame` at native size. The position is floored to whole pixels so the
    /// bitmap is not resampled between pixels. A frame with x=10 and width 25 and an icon 24 wide
    /// gives 10 + 12.5 - 12 = 10.5, which floors to 10.
    /// </summary>
    public static void RenderCenteredIcon(Graphics G, RectangleF frame, Image icon)
    {
      if (icon == null)
      {
        return;
      }
      int width = icon.Width;
      int height = icon.Height;
      int x = Convert.ToInt32(Math.Floor((double)(frame.X + 0.5f * frame.Width - 0.5f * width)));
      int y = Convert.ToInt32(Math.Floor((double)(frame.Y + 0.5f * frame.Height - 0.5f * height)));
      G.DrawImage(icon, x, y, width, height);
    }
    /// <summary>
    /// Same centring, with `alpha` as a 0–1 opacity; values below 0.99 go through
    /// `TransparencyMatrix`.
    /// </summary>
    public static void RenderCenteredIcon(Graphics G, RectangleF frame, Image icon, double alpha)
    {
      if (icon == null)
      {
        return;
      }
      int width = icon.Width;
      int height = icon.Height;
      int x = Convert.ToInt32(Math.Floor((double)(frame.X + 0.5f * frame.Width - 0.5f * width)));
      int y = Convert.ToInt32(Math.Floor((double)(frame.Y + 0.5f * frame.Height - 0.5f * height)));
      if (alpha < 0.99)
      {
        ColorMatrix newColorMatrix = GH_GraphicsUtil.TransparencyMatrix(alpha);
        ImageAttributes imageAttributes = new ImageAttributes();
        imageAttributes.SetColorMatrix(newColorMatrix);
        G.DrawImage(icon, new Rectangle(x, y, width, height), 0, 0, icon.Width, icon.Height, GraphicsUnit.Pixel, imageAttributes);
        imageAttributes.Dispose();
      }
      else
      {
        G.DrawImage(icon, x, y, width, height);
      }
    }
    /// <summary>
    /// Returns a new 32-bit ARGB swatch bitmap owned by the caller, drawn by `RenderColourIcon`
    /// over its full area.
    /// </summary>
    public static Bitmap CreateColourIcon(int width, int height, Color colour)
    {
      Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
      Graphics g = Graphics.FromImage(bitmap);
      GH_GraphicsUtil.RenderColourIcon(g, new Rectangle(0, 0, width, height), colour);
      return bitmap;
    }
    /// <summary>
    /// Draws a colour swatch. A translucent colour is drawn over a checkerboard so its transparency
    /// stays visible, and a fully transparent one shows only the checkerboard. It then adds a white
    /// inner frame, a black outer frame and a two-tone corner triangle.
    /// </summary>
    public static void RenderColourIcon(Graphics G, Rectangle rec, Color colour)
    {
      if (colour.A < 255)
      {
        // Setting the rendering origin ties the checker pattern to the swatch's corner, so the
        // pattern stays in the same place however the swatch is positioned.
        G.RenderingOrigin = rec.Location + new Size(2, 2);
        HatchBrush hatchBrush = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.White, Color.LightGray);
        G.FillRectangle(hatchBrush, rec);
        hatchBrush.Dispose();
      }
      if (colour.A > 0)
      {
        SolidBrush brush = new SolidBrush(colour);
        G.FillRectangle(brush, rec);
        brush.Dispose();
      }
      // Smoothing is switched off so the one-pixel frames and triangles stay crisp; the mode is
      // not restored afterwards.
      G.SmoothingMode = SmoothingMode.None;
      Brush brush2 = Brushes.White;
      Brush brush3 = Brushes.Black;
      Pen pen = Pens.White;
      Pen pen2 = Pens.Black;
      // A white 7 px triangle in the bottom-right corner, overlaid below by a black 5 px one,
      // leaves a 2 px white rim around the black corner mark.
      G.FillPolygon(brush2, new PointF[]
      {
        new PointF(rec.Right, rec.Bottom - 7),
        new PointF(rec.Right, rec.Bottom),
        new PointF(rec.Right - 7, rec.Bottom)
      });
      G.DrawRectangle(pen, rec.Left + 1, rec.Top + 1, rec.Width - 3, rec.Height - 3);
      G.FillPolygon(brush3, new PointF[]
      {
        new PointF(rec.Right, rec.Bottom - 5),
        new PointF(rec.Right, rec.Bottom),
        new PointF(rec.Right - 5, rec.Bottom)
      });
      G.DrawRectangle(pen2, rec.Left, rec.Top, rec.Width - 1, rec.Height - 1);
    }
    /// <summary>
    /// Document objects always pass false for the second flag, so only the obsolete badge can
    /// appear for them.
    /// </summary>
    public static void RenderObjectOverlay(Graphics graphics, IGH_DocumentObject obj, RectangleF target)
    {
      GH_GraphicsUtil.RenderObjectOverlay(graphics, target, obj.Obsolete, false);
    }
    /// <summary>
    /// Proxies pass the negation of `SDKCompliant` into the parameter named `compliant`.
    /// </summary>
    public static void RenderObjectOverlay(Graphics graphics, IGH_ObjectProxy obj, RectangleF target)
    {
      GH_GraphicsUtil.RenderObjectOverlay(graphics, target, obj.Obsolete, !obj.SDKCompliant);
    }
    /// <summary>
    /// The `compliant` flag takes precedence and draws its badge. Otherwise the obsolete badge is
    /// drawn only when the `CanvasObsoleteTags` setting is on. Both badges are skipped below 80%
    /// horizontal zoom, and each bitmap is fetched from resources once and then cached in its
    /// static field.
    /// </summary>
    private static void RenderObjectOverlay(Graphics graphics, RectangleF target, bool obsolete, bool compliant)
    {
      if (compliant)
      {
        if (graphics.Transform.Elements[0] < 0.8) return;
        if (static_RenderObjectOverlay_s_compliant == null) static_RenderObjectOverlay_s_compliant = Resources.Res_Overlay.NonCompliantOverlay_24x24;
        GH_GraphicsUtil.RenderCenteredIcon(graphics, target, static_RenderObjectOverlay_s_compliant);
        return;
      }
      if (obsolete && CentralSettings.CanvasObsoleteTags)
      {
        if (graphics.Transform.Elements[0] < 0.8) return;        
        if (static_RenderObjectOverlay_s_obsolete == null) static_RenderObjectOverlay_s_obsolete = Resources.Res_Overlay.Obsolete_Overlay_24x24;
        GH_GraphicsUtil.RenderCenteredIcon(graphics, target, static_RenderObjectOverlay_s_obsolete);
        return;
      }
    }
    /// <summary>
    /// Converts a byte alpha to a 0–1 fraction; 128 becomes about 0.502.
    /// </summary>
    public static ColorMatrix TransparencyMatrix(int alpha)
    {
      return GH_GraphicsUtil.TransparencyMatrix(alpha / 255.0);
    }
    /// <summary>
    /// Clamps `fade` to 0–1 and returns an identity colour matrix whose alpha diagonal is `fade`,
    /// so drawn pixel alpha is multiplied by it. For example `fade` 0.5 halves every pixel's alpha,
    /// and the Matrix44 entry of 1 keeps the homogeneous term intact.
    /// </summary>
    public static ColorMatrix TransparencyMatrix(double fade)
    {
      if (fade < 0.0)
      {
        fade = 0.0;
      }
      else
      {
        if (fade > 1.0)
        {
          fade = 1.0;
        }
      }
      return new ColorMatrix
      {
        Matrix00 = 1f,
        Matrix11 = 1f,
        Matrix22 = 1f,
        Matrix33 = Convert.ToSingle(fade),
        Matrix44 = 1f
      };
    }
    /// <summary>
    /// Byte-alpha overload; 255 becomes 1.0, which draws the image plain.
    /// </summary>
    public static void RenderFadedImage(Graphics graphics, Image image, Rectangle destination, int alpha)
    {
      GH_GraphicsUtil.RenderFadedImage(graphics, image, destination, alpha / 255.0);
    }
    /// <summary>
    /// A null `graphics` throws, while a null image does nothing. Fades of 0.02 or less are skipped
    /// as invisible, fades of 0.99 or more are drawn without a colour matrix, and fades in between
    /// go through `TransparencyMatrix`.
    /// </summary>
    public static void RenderFadedImage(Graphics graphics, Image image, Rectangle destination, double fade)
    {
      if (graphics == null)
      {
        throw new ArgumentNullException("graphics");
      }
      if (image == null)
      {
        return;
      }
      if (fade <= 0.02)
      {
        return;
      }
      if (fade >= 0.99)
      {
        graphics.DrawImage(image, destination, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
      }
      else
      {
        ColorMatrix newColorMatrix = GH_GraphicsUtil.TransparencyMatrix(fade);
        ImageAttributes imageAttributes = new ImageAttributes();
        imageAttributes.SetColorMatrix(newColorMatrix);
        graphics.DrawImage(image, destination, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
        imageAttributes.Dispose();
      }
    }

    /// <summary>
    /// Draws a warning triangle inside the circle of `radius` around `center`. It fills the rounded
    /// outline in orange, then strokes a white-to-transparent highlight that fades downward, then a
    /// 1 px black frame. An alpha of zero or less draws nothing, and alpha above 255 is capped.
    /// </summary>
    public static void RenderWarningIcon(Graphics graphics, PointF center, float radius, int alpha)
    {
      if (alpha <= 0) return;
      if (alpha > 255) alpha = 255;
      RectangleF box = RectangleF.FromLTRB(center.X - radius, center.Y - radius, center.X + radius, center.Y + radius);
      GraphicsPath path = GH_GraphicsUtil.WarningIconOutline(center, radius);

      Color back1 = Color.FromArgb(alpha, 255, 220, 0);
      Color back2 = Color.FromArgb(alpha, 255, 155, 0);
      // The highlight alpha is scaled to a 200 maximum; an input alpha of 255 gives 200, and an
      // input of 7 or less gives 5 or less, which skips the highlight.
      Color top1 = Color.FromArgb(Convert.ToInt32(alpha / 255.0 * 200.0), Color.White);
      Color top2 = Color.FromArgb(0, Color.White);
      LinearGradientBrush backBrush = new LinearGradientBrush(box, back2, back2, LinearGradientMode.Vertical);
      backBrush.WrapMode = WrapMode.TileFlipXY;

      graphics.FillPath(backBrush, path);
      backBrush.Dispose();

      if (top1.A > 5)
      {
        RectangleF topBox = box;
        // Shortening the gradient box by 5 px makes the highlight reach full transparency slightly
        // above the icon's bottom.
        topBox.Height -= 5f;
        LinearGradientBrush topBrush = new LinearGradientBrush(topBox, top1, top2, LinearGradientMode.Vertical);
        topBrush.WrapMode = WrapMode.TileFlipXY;

        Pen topPen = new Pen(topBrush, 3f);
        // A compound array of {0.5, 1.0} paints only the stripe from half to full pen width, so
        // the 3 px pen leaves a 1.5 px band on one side of the outline.
        topPen.CompoundArray = new float[] { 0.5f, 1.0f };

        graphics.DrawPath(topPen, path);
        topPen.Dispose();
        topBrush.Dispose();
      }

      Pen framePen = new Pen(Color.FromArgb(alpha, Color.Black), 1.0f);
      graphics.DrawPath(framePen, path);
      framePen.Dispose();

      path.Dispose();
    }
    /// <summary>
    /// Builds a rounded equilateral triangle. Its corners sit on the circle at -90°, +30° and
    /// +150°, which in screen space (y down) means top, lower right and lower left. Each corner is
    /// replaced by two circle points 0.1 rad to either side, and straight edges join them.
    /// </summary>
    private static GraphicsPath WarningIconOutline(PointF center, float radius)
    {
      Rhino.Geometry.Circle circle = new Rhino.Geometry.Circle(new Rhino.Geometry.Point3d(center.X, center.Y, 0.0), radius);

      double angle1 = -0.5 * Math.PI;
      double angle2 = angle1 + 2.0 * Math.PI / 3.0;
      double angle3 = angle2 + 2.0 * Math.PI / 3.0;
      double delta = 0.1;

      Rhino.Geometry.Point3d pt1a = circle.PointAt(angle1 - delta);
      Rhino.Geometry.Point3d pt1b = circle.PointAt(angle1 + delta);
      Rhino.Geometry.Point3d pt2a = circle.PointAt(angle2 - delta);
      Rhino.Geometry.Point3d pt2b = circle.PointAt(angle2 + delta);
      Rhino.Geometry.Point3d pt3a = circle.PointAt(angle3 - delta);
      Rhino.Geometry.Point3d pt3b = circle.PointAt(angle3 + delta);

      PointF gpt1a = GH_Convert.ToPointF(pt1a);
      PointF gpt1b = GH_Convert.ToPointF(pt1b);
      PointF gpt2a = GH_Convert.ToPointF(pt2a);
      PointF gpt2b = GH_Convert.ToPointF(pt2b);
      PointF gpt3a = GH_Convert.ToPointF(pt3a);
      PointF gpt3b = GH_Convert.ToPointF(pt3b);

      GraphicsPath path = new GraphicsPath();
      path.AddLine(gpt3b, gpt1a);
      // The arc's start tangent is the direction of the incoming edge, so each corner arc
      // continues its edge without a kink.
      GH_GraphicsUtil.AppendArc(gpt1a, gpt1b, new SizeF(gpt1a.X - gpt3b.X, gpt1a.Y - gpt3b.Y), path);
      path.AddLine(gpt1b, gpt2a);
      GH_GraphicsUtil.AppendArc(gpt2a, gpt2b, new SizeF(gpt2a.X - gpt1b.X, gpt2a.Y - gpt1b.Y), path);
      path.AddLine(gpt2b, gpt3a);
      GH_GraphicsUtil.AppendArc(gpt3a, gpt3b, new SizeF(gpt3a.X - gpt2b.X, gpt3a.Y - gpt2b.Y), path);
      path.CloseFigure();

      return path;
    }
    /// <summary>
    /// Draws a pill-shaped bar whose end caps are semicircles with a diameter equal to
    /// `rec.Height`. The body gradient runs from the colour scaled by 1.4 at the top to the colour
    /// scaled by 0.6 at the bottom, and the outline uses the colour scaled by 0.2.
    /// </summary>
    public static void RenderRoundBar(Graphics graphics, RectangleF rec, Color colour)
    {
      Color brightest = GH_GraphicsUtil.ScaleColour(colour, 1.4);
      Color darkest = GH_GraphicsUtil.ScaleColour(colour, 0.6);
      Color topleft = Color.FromArgb(150, Color.White);
      Color topright = Color.FromArgb(100, Color.White);
      RectangleF box2 = new RectangleF(rec.X, rec.Y, rec.Width, rec.Height * 0.5f);
      LinearGradientBrush frameBrush = new LinearGradientBrush(rec, brightest, darkest, LinearGradientMode.Vertical);
      LinearGradientBrush topBrush = new LinearGradientBrush(box2, topleft, topright, LinearGradientMode.Vertical);
      frameBrush.WrapMode = WrapMode.TileFlipXY;
      topBrush.WrapMode = WrapMode.TileFlipXY;
      Pen pen = new Pen(GH_GraphicsUtil.ScaleColour(colour, 0.2));
      GraphicsPath frame = new GraphicsPath();
      GraphicsPath top = new GraphicsPath();
      float xtra = rec.Height;

      frame.AddArc(rec.Left, rec.Top, xtra, xtra, 90.0f, 180.0f);
      frame.AddArc(rec.Right - xtra, rec.Top, xtra, xtra, 270.0f, 180.0f);
      
      // The highlight path uses only the upper quarter of each end arc. Closing it draws a
      // straight line across at mid-height, so the white gloss covers the top half.
      top.AddArc(rec.Left, rec.Top, xtra, xtra, 180.0f, 90.0f);
      top.AddArc(rec.Right - xtra, rec.Top, xtra, xtra, 270.0f, 90.0f);

      frame.CloseFigure();
      top.CloseFigure();

      graphics.FillPath(frameBrush, frame);
      graphics.FillPath(topBrush, top);
      graphics.DrawPath(pen, frame);

      pen.Dispose();
      frameBrush.Dispose();
      topBrush.Dispose();
      frame.Dispose();
      top.Dispose();
    }

    /// <summary>
    /// Draws nothing for a null graphics, null or empty text, or a fully transparent colour.
    /// Otherwise it centres the `MeasureString` box on `center`.
    /// </summary>
    public static void RenderCenteredText(Graphics G, string text, Font font, Color color, PointF center)
    {
      if (G == null) return;
      if (text == null) return;
      if (text.Length == 0) return;
      if (color.A <= 0) return;

      SizeF textBox = G.MeasureString(text, font);
      float x0 = center.X - 0.5f * textBox.Width;
      float y0 = center.Y - 0.5f * textBox.Height;

      SolidBrush brush = new SolidBrush(color);
      G.DrawString(text, font, brush, new PointF(x0, y0));
      brush.Dispose();
    }

    /// <summary>
    /// Sizes a box 2 px larger than the measured text and aligns it inside `frame` per the two
    /// alignments. A box larger than the frame can extend outside it. Fill and border use the box
    /// converted to integers, while the text is centred in the float box.
    /// </summary>
    public static void RenderTag(Graphics G, string tag, Font font, Color back_color, Color fore_color, RectangleF frame, StringAlignment align_h, StringAlignment align_v)
    {
      SizeF textSize = G.MeasureString(tag, font);
      RectangleF textBox = new RectangleF(0, 0, textSize.Width + 2, textSize.Height + 2);
      switch (align_h)
      {
        case StringAlignment.Near:
          textBox.Offset(frame.Left, 0);
          break;
        case StringAlignment.Center:
          textBox.Offset(0.5f * (frame.Left + frame.Right) - 0.5f * textBox.Width, 0);
          break;
        case StringAlignment.Far:
          textBox.Offset(frame.Right - textBox.Width, 0);
          break;
      }
      switch (align_v)
      {
        case StringAlignment.Near:
          textBox.Offset(0, frame.Top);
          break;
        case StringAlignment.Center:
          textBox.Offset(0, 0.5f * (frame.Top + frame.Bottom) - 0.5f * textBox.Height);
          break;
        case StringAlignment.Far:
          textBox.Offset(0, frame.Bottom - textBox.Height);
          break;
      }

      Rectangle outBox = GH_Convert.ToRectangle(textBox);
      Pen pen = new Pen(fore_color, 1);
      SolidBrush back_brush = new SolidBrush(back_color);
      SolidBrush fore_brush = new SolidBrush(fore_color);

      G.FillRectangle(back_brush, outBox);
      G.DrawRectangle(pen, outBox);
      G.DrawString(tag, font, fore_brush, textBox, GH_TextRenderingConstants.CenterCenter);

      pen.Dispose();
      back_brush.Dispose();
      fore_brush.Dispose();
    }

    /// <summary>
    /// Uses the small font from `GH_FontServer`.
    /// </summary>
    public static void RenderBalloonTag(Graphics G, string text, PointF tip, RectangleF container)
    {
      GH_GraphicsUtil.RenderBalloonTag(G, text, GH_FontServer.Small, tip, container);
    }
    /// <summary>
    /// Uses a white background and black text and outline.
    /// </summary>
    public static void RenderBalloonTag(Graphics G, string text, Font font, PointF tip, RectangleF container)
    {
      GH_GraphicsUtil.RenderBalloonTag(G, text, font, Color.White, Color.Black, tip, container);
    }
    /// <summary>
    /// Crisp text hinting is used only at exactly 1:1 zoom. The balloon goes above the tip unless
    /// the space between the tip and the container's top is less than its height plus 6. For
    /// container.Y=0, height 16 and tip.Y=20, 20 &lt; 22, so the balloon goes below at y=26.
    /// </summary>
    public static void RenderBalloonTag(Graphics G, string text, Font font, Color back_color, Color fore_color, PointF tip, RectangleF container)
    {
      if (G.Transform.Elements[0] == 1f)
      {
        G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      }
      else
      {
        G.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
      }
      SizeF size = (SizeF)GH_FontServer.MeasureString(text, font);
      size.Width += 6f;
      size.Height += 2f;
      RectangleF out_rec;
      if (tip.Y < container.Y + size.Height + 6f)
      {
        out_rec = new RectangleF(tip.X - 0.5f * size.Width, tip.Y + 6f, size.Width, size.Height);
      }
      else
      {
        out_rec = new RectangleF(tip.X - 0.5f * size.Width, tip.Y - (6f + size.Height), size.Width, size.Height);
      }
      // Horizontal clamping applies the left edge first and the right edge last. A balloon wider
      // than the container therefore ends right-aligned, overflowing on the left.
      if (out_rec.X < container.X)
      {
        out_rec.X = container.X;
      }
      if (out_rec.Right > container.Right)
      {
        out_rec.X = container.Right - out_rec.Width;
      }
      out_rec = (RectangleF)GH_Convert.ToRectangle(out_rec);
      // The background gradient runs from the back colour lightened by 40 at the top to darkened
      // by 40 at the bottom. The outline is drawn after the text so it sits on top.
      LinearGradientBrush backBrush = new LinearGradientBrush(out_rec, GH_GraphicsUtil.OffsetColour(back_color, 40), GH_GraphicsUtil.OffsetColour(back_color, -40), LinearGradientMode.Vertical);
      backBrush.WrapMode = WrapMode.TileFlipXY;
      SolidBrush foreBrush = new SolidBrush(fore_color);
      Pen forePen = new Pen(fore_color, 1f);
      forePen.LineJoin = LineJoin.Round;
      GraphicsPath path = GH_GraphicsUtil.BalloonPath(out_rec, tip);
      G.FillPath(backBrush, path);
      G.DrawString(text, font, foreBrush, out_rec, GH_TextRenderingConstants.CenterCenter);
      G.DrawPath(forePen, path);
      path.Dispose();
      backBrush.Dispose();
      foreBrush.Dispose();
      forePen.Dispose();
    }
    /// <summary>
    /// `upright` places the balloon above the tip and otherwise below it, with no container
    /// clamping. The width padding here is 2 px instead of the 6 px used by the container overload.
    /// </summary>
    public static void RenderBalloonTag(Graphics G, string text, Font font, Color back_color, Color fore_color, PointF tip, bool upright)
    {
      if (G.Transform.Elements[0] == 1f)
      {
        G.TextRenderingHint = GH_TextRenderingConstants.GH_CrispText;
      }
      else
      {
        G.TextRenderingHint = GH_TextRenderingConstants.GH_SmoothText;
      }
      SizeF sizeF = (SizeF)Grasshopper.Kernel.GH_FontServer.MeasureString(text, font);
      sizeF.Width += 2f;
      sizeF.Height += 2f;
      RectangleF rectangleF;
      if (upright)
      {
        rectangleF = new RectangleF(tip.X - 0.5f * sizeF.Width, tip.Y - (6f + sizeF.Height), sizeF.Width, sizeF.Height);
      }
      else
      {
        rectangleF = new RectangleF(tip.X - 0.5f * sizeF.Width, tip.Y + 6f, sizeF.Width, sizeF.Height);
      }
      rectangleF = (RectangleF)GH_Convert.ToRectangle(rectangleF);
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangleF, GH_GraphicsUtil.OffsetColour(back_color, 40), GH_GraphicsUtil.OffsetColour(back_color, -40), LinearGradientMode.Vertical);
      linearGradientBrush.WrapMode = WrapMode.TileFlipXY;
      SolidBrush brush = new SolidBrush(fore_color);
      Pen pen = new Pen(fore_color, 1f);
      pen.LineJoin = LineJoin.Round;
      GraphicsPath graphicsPath = GH_GraphicsUtil.BalloonPath(rectangleF, tip);
      G.FillPath(linearGradientBrush, graphicsPath);
      G.DrawString(text, font, brush, rectangleF, GH_TextRenderingConstants.CenterCenter);
      G.DrawPath(pen, graphicsPath);
      graphicsPath.Dispose();
      linearGradientBrush.Dispose();
      brush.Dispose();
      pen.Dispose();
    }
    /// <summary>
    /// Builds a closed speech-balloon outline around box, with a pointed spike to tip. The spike
    /// half-width is 5 px, clamped so it never leaves the box edge. A tip above the box puts
    /// the spike on the top edge. A tip below the box puts it on the bottom edge, walked in reverse
    /// so the winding is the same.
    /// </summary>
    private static GraphicsPath BalloonPath(RectangleF box, PointF tip)
    {
      int spikeHalfWidth = 5;
      PointF pointF = default(PointF);
      PointF pointF2 = default(PointF);
      PointF pointF3 = default(PointF);
      PointF pointF4 = default(PointF);
      PointF pointF5 = default(PointF);
      PointF pointF6 = default(PointF);
      PointF pointF7 = default(PointF);
      if (tip.Y < box.Y)
      {
        pointF = new PointF(box.X, box.Y);
        // Clamping the spike base to the box keeps a tip near a corner from pushing the spike past
        // the edge. For a box spanning x 10–60 and tip.X=12, the left base is max(7, 10) = 10,
        // which coincides with the corner.
        pointF2 = new PointF(Math.Max(tip.X - spikeHalfWidth, box.X), box.Y);
        pointF3 = tip;
        pointF4 = new PointF(Math.Min(tip.X + spikeHalfWidth, box.Right), box.Y);
        pointF5 = new PointF(box.Right, box.Y);
        pointF6 = new PointF(box.Right, box.Bottom);
        pointF7 = new PointF(box.X, box.Bottom);
      }
      if (tip.Y > box.Bottom)
      {
        pointF = new PointF(box.Right, box.Bottom);
        pointF2 = new PointF(Math.Min(tip.X + spikeHalfWidth, box.Right), box.Bottom);
        pointF3 = tip;
        pointF4 = new PointF(Math.Max(tip.X - spikeHalfWidth, box.X), box.Bottom);
        pointF5 = new PointF(box.X, box.Bottom);
        pointF6 = new PointF(box.X, box.Y);
        pointF7 = new PointF(box.Right, box.Y);
      }
      GraphicsPath graphicsPath = new GraphicsPath();
      // Zero-length segments are skipped when consecutive points coincide, for example a spike
      // base clamped onto the corner as above.
      if (pointF != pointF2)
      {
        graphicsPath.AddLine(pointF, pointF2);
      }
      if (pointF2 != pointF3)
      {
        graphicsPath.AddLine(pointF2, pointF3);
      }
      if (pointF3 != pointF4)
      {
        graphicsPath.AddLine(pointF3, pointF4);
      }
      if (pointF4 != pointF5)
      {
        graphicsPath.AddLine(pointF4, pointF5);
      }
      if (pointF5 != pointF6)
      {
        graphicsPath.AddLine(pointF5, pointF6);
      }
      if (pointF6 != pointF7)
      {
        graphicsPath.AddLine(pointF6, pointF7);
      }
      if (pointF7 != pointF)
      {
        graphicsPath.AddLine(pointF7, pointF);
      }
      graphicsPath.CloseAllFigures();
      // When the tip lies within the box's vertical span, neither branch runs and every point
      // stays at the default. No line is added, so the path is empty and null is returned.
      if (graphicsPath.PointCount < 2)
      {
        return null;
      }
      return graphicsPath;
    }
    /// <summary>
    /// Moves the point right by its vertical distance outside the box, then clamps it to the box.
    /// For the box (0, 0, 100, 50) and pt (20, -30), the offset is max(30, -80) = 30, giving (50,
    /// -30), which clamps to (50, 0). Points within the vertical span get no offset.
    /// </summary>
    public static PointF BoxClosestArcPoint(PointF pt, RectangleF box)
    {
      float offset = Math.Max(box.Y - pt.Y, pt.Y - box.Bottom);
      offset = Math.Max(offset, 0f);
      return GH_GraphicsUtil.BoxClosestPoint(new PointF(pt.X + offset, pt.Y), box);
    }
    /// <summary>
    /// Returns `pt` unchanged when it is inside; otherwise it clamps each coordinate independently
    /// into the box range. For the box (0, 0, 100, 50), pt (120, 20) gives (100, 20).
    /// </summary>
    public static PointF BoxClosestPoint(PointF pt, RectangleF box)
    {
      if (box.Contains(pt))
      {
        return pt;
      }
      float x = 0f;
      float y = 0f;
      if (pt.X < box.X)
      {
        x = box.X;
      }
      else
      {
        if (pt.X > box.Right)
        {
          x = box.Right;
        }
        else
        {
          x = pt.X;
        }
      }
      if (pt.Y < box.Y)
      {
        y = box.Y;
      }
      else
      {
        if (pt.Y > box.Bottom)
        {
          y = box.Bottom;
        }
        else
        {
          y = pt.Y;
        }
      }
      return new PointF(x, y);
    }
    /// <summary>
    /// Integer version of the same clamp, with identical results for whole-number input.
    /// </summary>
    public static Point BoxClosestPoint(Point pt, Rectangle box)
    {
      if (box.Contains(pt))
      {
        return pt;
      }
      int x = 0;
      int y = 0;
      if (pt.X < box.X)
      {
        x = box.X;
      }
      else
      {
        if (pt.X > box.Right)
        {
          x = box.Right;
        }
        else
        {
          x = pt.X;
        }
      }
      if (pt.Y < box.Y)
      {
        y = box.Y;
      }
      else
      {
        if (pt.Y > box.Bottom)
        {
          y = box.Bottom;
        }
        else
        {
          y = pt.Y;
        }
      }
      return new Point(x, y);
    }
    /// <summary>
    /// Picks the corner diagonally opposite the point's quadrant relative to the box centre. A
    /// point exactly at the centre maps to the bottom-right corner. For the box (0, 0, 100, 50) and
    /// pt (80, 10), the centre is (50, 25), so the result is (0, 50).
    /// </summary>
    public static PointF BoxFurthestPoint(PointF pt, RectangleF box)
    {
      float x = box.X + box.Width / 2f;
      float y = box.Y + box.Height / 2f;
      if (pt.X > x)
      {
        x = box.Left;
      }
      else
      {
        x = box.Right;
      }
      if (pt.Y > y)
      {
        y = box.Top;
      }
      else
      {
        y = box.Bottom;
      }
      return new PointF(x, y);
    }
    /// <summary>
    /// Integer version; the centre is found with integer division, so a width of 5 puts the centre
    /// 2 px in.
    /// </summary>
    public static Point BoxFurthestPoint(Point pt, Rectangle box)
    {
      int x = box.X + box.Width / 2;
      int y = box.Y + box.Height / 2;
      if (pt.X > x)
      {
        x = box.Left;
      }
      else
      {
        x = box.Right;
      }
      if (pt.Y > y)
      {
        y = box.Top;
      }
      else
      {
        y = box.Bottom;
      }
      return new Point(x, y);
    }
    /// <summary>
    /// Returns a closed polygon from `pt` around the box corners that outline the box as seen from
    /// the point. It returns null when the point is inside. The point is classified into eight
    /// regions around the box.
    /// </summary>
    public static GraphicsPath BoxViewCone(PointF pt, RectangleF box)
    {
      if (box.Contains(pt))
      {
        return null;
      }
      PointF pointF = new PointF(box.Left, box.Top);
      PointF pointF2 = new PointF(box.Right, box.Top);
      PointF pointF3 = new PointF(box.Right, box.Bottom);
      PointF pointF4 = new PointF(box.Left, box.Bottom);
      // The capacity of 5 holds the point plus up to four corners.
      List<PointF> list = new List<PointF>(5);
      list.Add(pt);
      // A diagonal region adds the three corners other than the nearest one, which falls inside
      // the cone. For a point above-left, the polygon is pt, top-right, bottom-right, bottom-left.
      if (pt.Y < box.Top && pt.X < box.Left)
      {
        list.Add(pointF2);
        list.Add(pointF3);
        list.Add(pointF4);
      }
      else
      {
        // An edge-adjacent region adds all four corners, starting clockwise from the corner after
        // the near edge, so the polygon wraps the whole box back toward the point.
        if (pt.Y < box.Top && pt.X >= box.Left && pt.X <= box.Right)
        {
          list.Add(pointF2);
          list.Add(pointF3);
          list.Add(pointF4);
          list.Add(pointF);
        }
        else
        {
          if (pt.Y < box.Top && pt.X > box.Right)
          {
            list.Add(pointF3);
            list.Add(pointF4);
            list.Add(pointF);
          }
          else
          {
            if (pt.Y >= box.Top && pt.Y <= box.Bottom && pt.X > box.Right)
            {
              list.Add(pointF3);
              list.Add(pointF4);
              list.Add(pointF);
              list.Add(pointF2);
            }
            else
            {
              if (pt.Y > box.Bottom && pt.X > box.Right)
              {
                list.Add(pointF4);
                list.Add(pointF);
                list.Add(pointF2);
              }
              else
              {
                if (pt.Y > box.Bottom && pt.X >= box.Left && pt.X <= box.Right)
                {
                  list.Add(pointF4);
                  list.Add(pointF);
                  list.Add(pointF2);
                  list.Add(pointF3);
                }
                else
                {
                  if (pt.Y > box.Bottom && pt.X < box.Left)
                  {
                    list.Add(pointF);
                    list.Add(pointF2);
                    list.Add(pointF3);
                  }
                  else
                  {
                    if (pt.Y >= box.Top && pt.Y <= box.Bottom && pt.X < box.Left)
                    {
                      list.Add(pointF);
                      list.Add(pointF2);
                      list.Add(pointF3);
                      list.Add(pointF4);
                    }
                  }
                }
              }
            }
          }
        }
      }
      GraphicsPath graphicsPath = new GraphicsPath();
      graphicsPath.AddLines(list.ToArray());
      graphicsPath.CloseAllFigures();
      return graphicsPath;
    }
    /// <summary>
    /// Converts to doubles and delegates to the core solver.
    /// </summary>
    public static bool SolveArc(PointF p0, PointF p1, SizeF dir, ref RectangleF box, ref float angle, ref float sweep)
    {
      return GH_GraphicsUtil.SolveArc((double)p0.X, (double)p0.Y, (double)p1.X, (double)p1.Y, (double)dir.Width, (double)dir.Height, ref box, ref angle, ref sweep);
    }
    /// <summary>
    /// Delegates using only the X and Y of the Rhino points and vector.
    /// </summary>
    public static bool SolveArc(Rhino.Geometry.Point3d p0, Rhino.Geometry.Point3d p1, Rhino.Geometry.Vector3d dir, ref RectangleF box, ref float angle, ref float sweep)
    {
      return GH_GraphicsUtil.SolveArc(p0.X, p0.Y, p1.X, p1.Y, dir.X, dir.Y, ref box, ref angle, ref sweep);
    }
    /// <summary>
    /// Fits the arc that leaves `p0` along `dir` and ends at `p1`, returning it in GDI+ form. The
    /// box is the bounding square of the whole circle, the start angle comes from atan2 in degrees,
    /// and the sweep is signed. For example p0=(0,0), dir=(1,0) and p1=(10,10) give centre (0,10),
    /// box (-10, 0, 20, 20), angle -90 and sweep 90.
    /// </summary>
    public static bool SolveArc(double p0x, double p0y, double p1x, double p1y, double dx, double dy, ref RectangleF box, ref float angle, ref float sweep)
    {
      Rhino.Geometry.Arc arc = new Rhino.Geometry.Arc(new Rhino.Geometry.Point3d(p0x, p0y, 0.0), new Rhino.Geometry.Vector3d(dx, dy, 0.0), new Rhino.Geometry.Point3d(p1x, p1y, 0.0));
      // Returns false when the Rhino arc is invalid, leaving callers such as `AppendArc` to draw a
      // straight line instead.
      if (!arc.IsValid)
      {
        return false;
      }
      Rhino.Geometry.Point3d center = arc.Center;
      double radius = arc.Radius;
      box = RectangleF.FromLTRB(Convert.ToSingle(center.X - radius), Convert.ToSingle(center.Y - radius), Convert.ToSingle(center.X + radius), Convert.ToSingle(center.Y + radius));
      double startRadians = Math.Atan2(p0y - center.Y, p0x - center.X);
      angle = Convert.ToSingle(180.0 * startRadians / Math.PI);
      sweep = Convert.ToSingle(arc.AngleDegrees);
      // Sweeps under a quarter degree are rejected, so callers draw a line rather than a near-zero
      // arc.
      if (sweep < 0.25)
      {
        return false;
      }
      // The arc angle is unsigned. A plane normal pointing along negative Z means the arc runs
      // toward decreasing atan2 angles, so the sweep is negated to make GDI+ trace it from p0
      // toward p1.
      if (arc.Plane.ZAxis.Z < 0.0)
      {
        sweep = -sweep;
      }
      return true;
    }
    /// <summary>
    /// Appends the fitted arc to `path`; when no arc can be solved it appends the straight segment
    /// p0→p1, so the path still reaches p1.
    /// </summary>
    public static void AppendArc(PointF p0, PointF p1, SizeF dir, GraphicsPath path)
    {
      RectangleF box = RectangleF.Empty;
      float angle = 0f;
      float sweep = 0f;
      if (!GH_GraphicsUtil.SolveArc(p0, p1, dir, ref box, ref angle, ref sweep))
      {
        path.AddLine(p0, p1);
        return;
      }
      path.AddArc(box, angle, sweep);
    }
    /// <summary>
    /// Rhino-point variant: it ignores Z, and falls back to a straight segment converted to float
    /// points.
    /// </summary>
    public static void AppendArc(Rhino.Geometry.Point3d p0, Rhino.Geometry.Point3d p1, Rhino.Geometry.Vector3d dir, GraphicsPath path)
    {
      RectangleF box = RectangleF.Empty;
      float angle = 0f;
      float sweep = 0f;
      if (!GH_GraphicsUtil.SolveArc(p0, p1, dir, ref box, ref angle, ref sweep))
      {
        path.AddLine(new PointF(Convert.ToSingle(p0.X), Convert.ToSingle(p0.Y)), new PointF(Convert.ToSingle(p1.X), Convert.ToSingle(p1.Y)));
        return;
      }
      path.AddArc(box, angle, sweep);
    }
  }
}
