using System.Drawing;
using Grasshopper.Resources;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a GhTag for expression post-processed data on a Parameter.
  /// </summary>
  internal class GH_StateTag_Expression : GH_StateTag
  {
    #region properties
    /// <summary>
    /// Gets the tag name
    /// </summary>
    public override string Name
    {
      get { return "Expression"; }
    }

    /// <summary>
    /// Gets the tag description
    /// </summary>
    public override string Description
    {
      get { return "Data inside this parameter is post-processed by an expression"; }
    }

    /// <summary>
    /// Gets the tag icon
    /// </summary>
    public override Bitmap Icon
    {
      get { return Res_ContextMenu.Modifier_Expression_16x16; }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_StateTag_Expression class.
    /// </summary>
    public GH_StateTag_Expression(string expression) : base()
    {
      // The expression text is kept as the state description, so each tag carries its own
      // expression.
      this.StateDescription = expression;
    }

    #endregion

  #region render methods
    public override void Render(Graphics graphics)
    {
      // x is the axis of symmetry and y lies 2.5 below the stage top. The shape spans y to y+10.
      float x = this.Stage.X + 7.5F;
      float y = this.Stage.Y + 2.5F;

      // The points run down the left half, through the centre point (x, y+6.6), then up the
      // mirrored right half. This order traces one closed outline.
      PointF[] pl =
      {
        new PointF(x - 1.5F,  y -  0.0F),
        new PointF(x - 1.0F,  y +  3.7F),
        new PointF(x - 4.1F,  y +  2.4F),
        new PointF(x - 5.0F,  y +  5.1F),
        new PointF(x - 1.5F,  y +  5.5F),
        new PointF(x - 4.0F,  y +  8.3F),
        new PointF(x - 1.7F,  y + 10.0F),

        new PointF(x      ,  y +  6.6F),

        new PointF(x + 1.7F,  y + 10.0F),
        new PointF(x + 4.0F,  y +  8.3F),
        new PointF(x + 1.5F,  y +  5.5F),
        new PointF(x + 5.0F,  y +  5.1F),
        new PointF(x + 4.1F,  y +  2.4F),
        new PointF(x + 1.0F,  y +  3.7F),
        new PointF(x + 1.5F,  y -  0.0F)
      };

      // The blank background is drawn first, so the polygon ends up on top.
      RenderTagBlankIcon(graphics);
      RenderTagPolygonIcon(graphics, pl);
    }
    #endregion
  }
}
