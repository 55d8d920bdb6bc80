/*
 * Draws the 'Simplify' state tag inside the blank tag icon through the RenderShape callback.
 * RenderShape builds one closed outline from four Bézier curves and two straight three-segment
 * runs, adds a column of five 1×1 squares beneath it, and renders the whole path with
 * RenderFreeformIcon.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Resources;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a GhTag for 'Simplified' data on a Parameter.
  /// </summary>
  internal class GH_StateTag_Simplify : GH_StateTag
  {
    #region properties
    /// <summary>
    /// Gets the tag name
    /// </summary>
    public override string Name
    {
      get { return "Simplify"; }
    }

    /// <summary>
    /// Gets the tag description
    /// </summary>

    public override string Description
    {
      get { return "Data inside this parameter is simplified"; }
    }

    /// <summary>
    /// Gets the tag icon
    /// </summary>
    public override Bitmap Icon
    {
      get { return Res_ContextMenu.Modifier_Simplify_16x16; }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_StateTag_Simplify class.
    /// </summary>

    public GH_StateTag_Simplify() : base()
    {
    }

    #endregion

  #region render methods
    public override void Render(Graphics graphics)
    {
      RenderTagBlankIcon(graphics, this.RenderShape);
    }

    private void RenderShape(Graphics graphics, double alpha)
    {
      // x is the shape's vertical axis of symmetry. Every outline point and control point has a
      // mirror partner about x: b at x + 2 pairs with k at x - 2, and p3 at x + 4 pairs with p6 at
      // x - 4.
      float x = this.Stage.X + 7.5F;
      float y = this.Stage.Y + 5.0F;

      PointF a = new PointF(x + 0.0F, y + 0.0F);
      PointF b = new PointF(x + 2.0F, y - 2.5F);
      PointF c = new PointF(x + 2.0F, y - 3.5F);
      PointF d = new PointF(x + 4.0F, y - 3.5F);
      PointF e = new PointF(x + 4.0F, y - 2.5F);
      PointF f = new PointF(x + 1.0F, y + 2.5F);
      PointF g = new PointF(x - 1.0F, y + 2.5F);
      PointF h = new PointF(x - 4.0F, y - 2.5F);
      PointF i = new PointF(x - 4.0F, y - 3.5F);
      PointF j = new PointF(x - 2.0F, y - 3.5F);
      PointF k = new PointF(x - 2.0F, y - 2.5F);

      PointF p1 = new PointF(x + 0.5F, y - 1.0F);
      PointF p2 = new PointF(x + 2.0F, y - 0.8F);
      PointF p3 = new PointF(x + 4.0F, y + 1.0F);
      PointF p4 = new PointF(x + 1.0F, y + 0.25F);

      PointF p5 = new PointF(x - 1.0F, y + 0.25F);
      PointF p6 = new PointF(x - 4.0F, y + 1.0F);
      PointF p7 = new PointF(x - 2.0F, y - 0.8F);
      PointF p8 = new PointF(x - 0.5F, y - 1.0F);

      GraphicsPath gp = new GraphicsPath();
      // The segments chain a to b, b to e, e to f, f to g, g to h, h to k and k back to a. Each
      // one starts where the last ended, so CloseFigure seals a single figure.
      gp.AddBezier(a, p1, p2, b);
      gp.AddLines(new PointF[] { b, c, d, e });
      gp.AddBezier(e, p3, p4, f);
      gp.AddLine(f, g);
      gp.AddBezier(g, p5, p6, h);
      gp.AddLines(new PointF[] { h, i, j, k });
      gp.AddBezier(k, p7, p8, a);
      gp.CloseFigure();

      // Moves y down to the outline's lower edge, where f and g sit at the original y + 2.5, so
      // the squares start just below it.
      y += 2.5F;

      // The squares alternate between x - 1 and x on successive rows and form a one-unit zigzag
      // five rows tall.
      gp.AddRectangle(new RectangleF(x - 1.0F, y + 0.0F, 1.0F, 1.0F));
      gp.AddRectangle(new RectangleF(x + 0.0F, y + 1.0F, 1.0F, 1.0F));
      gp.AddRectangle(new RectangleF(x - 1.0F, y + 2.0F, 1.0F, 1.0F));
      gp.AddRectangle(new RectangleF(x + 0.0F, y + 3.0F, 1.0F, 1.0F));
      gp.AddRectangle(new RectangleF(x - 1.0F, y + 4.0F, 1.0F, 1.0F));

      RenderFreeformIcon(graphics, gp);

      // The path is disposed after rendering because it is rebuilt on each call.
      gp.Dispose();
    }
    #endregion
  }
}
