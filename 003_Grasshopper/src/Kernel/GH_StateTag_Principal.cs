/*
 * Draws the state tag that marks a component's principal parameter: a rounded square turned 45
 * degrees into a diamond, with an arrow polygon on top that points right. Render draws the diamond
 * first so the arrow is painted over it. The diamond's colours use the canvas zoom fade value as
 * alpha, and the diamond is skipped entirely when that value is below 5.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Resources;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a GhTag for 'Principal' parameters.
  /// </summary>
  internal class GH_StateTag_Principal : GH_StateTag
  {
    #region properties
    /// <summary>
    /// Gets the tag name
    /// </summary>
    public override string Name
    {
      get { return "Principal"; }
    }

    /// <summary>
    /// Gets the tag description
    /// </summary>
    public override string Description
    {
      get { return "This is the principal parameter of this component."; }
    }

    /// <summary>
    /// Gets the tag icon
    /// </summary>
    public override Bitmap Icon
    {
      get { return Res_ContextMenu.Modifier_Principal_16x16; }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_StateTag_Principal class.
    /// </summary>
    public GH_StateTag_Principal() : base()
    {
    }

    #endregion

  #region render methods
    public override void Render(Graphics graphics)
    {
      // Drawn first so the arrow polygon below lands on top of it.
      RenderDiamondOutline(graphics);

      // The shaft runs from x to x + 4 between y and y + 2. The head spans y - 2 to y + 4 and tips
      // at (x + 9, y + 1), level with the middle of the shaft.
      float x = this.Stage.X + 3.5F;
      float y = this.Stage.Top + 7.0F;

      PointF[] pl =
      {
        new PointF(x +  0.0F, y - 0.0F),
        new PointF(x +  4.0F, y - 0.0F),
        new PointF(x +  4.0F, y - 2.0F),
        new PointF(x +  9.0F, y + 1.0F),
        new PointF(x +  4.0F, y + 4.0F),
        new PointF(x +  4.0F, y + 2.0F),
        new PointF(x +  0.0F, y + 2.0F)
      };

      RenderTagPolygonIcon(graphics, pl);
    }

    /// <summary>
    /// Draws a diamond outline around the icon, faded according to the canvas zoom level.
    /// </summary>
    protected void RenderDiamondOutline(Graphics graphics)
    {
      // This fade value is the alpha for every colour below. Under 5 the outline would be almost
      // invisible, so nothing is drawn.
      int alpha_dot = GH_Canvas.ZoomFadeLow;
      if (alpha_dot < 5) return;

      Rectangle bounds = this.Stage;
      // The square starts above and to the right of the stage corner. Rotating 45 degrees about
      // that corner moves its centre from about (11.19, 0.02) to about (7.9, 7.9) relative to the
      // corner, near the middle of the tag.
      RectangleF diamond = new RectangleF(bounds.X + 5.2857F, bounds.Y - 5.88095F, 11.8095F, 11.8095F);
      
      GraphicsPath diamond_path_outer = GH_CapsuleRenderEngine.CreateRoundedRectangle(diamond, 2.167f);
      // Shrinking by 1 on every side makes the inner square 2 units smaller, and its smaller
      // radius keeps its corners parallel to the outer ones. It traces a highlight line just
      // inside the border.
      diamond.Inflate(-1,-1);
      GraphicsPath diamond_path_inner = GH_CapsuleRenderEngine.CreateRoundedRectangle(diamond, 1.167f);


      Matrix rotate = new Matrix();
      rotate.RotateAt(45, bounds.Location);
      diamond_path_outer.Transform(rotate);
      diamond_path_inner.Transform(rotate);

      LinearGradientBrush path_brush_0 = new LinearGradientBrush(bounds, Color.FromArgb(alpha_dot, 240, 185, 30), Color.FromArgb(alpha_dot, 255, 225, 30), LinearGradientMode.Vertical);
      // The highlight fades vertically from transparent to 80% of the fade alpha; alpha 200 gives
      // 160.
      LinearGradientBrush path_brush_1 = new LinearGradientBrush(bounds, Color.FromArgb(0, Color.White), Color.FromArgb(Convert.ToInt32(alpha_dot * 0.8), Color.White), LinearGradientMode.Vertical);
      // The rotated diamond reaches outside the brush rectangle, so the gradient is mirrored there
      // rather than restarting.
      path_brush_0.WrapMode = WrapMode.TileFlipXY;
      path_brush_1.WrapMode = WrapMode.TileFlipXY;
      Pen path_pen_0 = new Pen(Color.FromArgb(alpha_dot, 50, 50, 50));
      Pen path_pen_1 = new Pen(path_brush_1);


      graphics.FillPath(path_brush_0, diamond_path_outer);
      graphics.DrawPath(path_pen_0, diamond_path_outer);
      graphics.DrawPath(path_pen_1, diamond_path_inner);

      // The pens, brushes and paths were created in this call and are released before it returns.
      path_pen_0.Dispose();
      path_pen_1.Dispose();
      path_brush_0.Dispose();
      path_brush_1.Dispose();

      diamond_path_outer.Dispose();
      diamond_path_inner.Dispose();
    }
    #endregion
  }
}
