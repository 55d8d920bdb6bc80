using System.Drawing;
using Grasshopper.Resources;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a GhTag for 'Flattened' data on a Parameter.
  /// </summary>
  internal class GH_StateTag_Flatten : GH_StateTag
  {
    #region properties
    /// <summary>
    /// Gets the tag name
    /// </summary>
    public override string Name
    {
      get { return "Flatten"; }
    }

    /// <summary>
    /// Gets the tag description
    /// </summary>
    public override string Description
    {
      get { return "Data inside this parameter is flattened"; }
    }

    /// <summary>
    /// Gets the tag icon
    /// </summary>
    public override Bitmap Icon
    {
      get { return Res_ContextMenu.Modifier_Flatten_16x16; }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_StateTag_Flatten class.
    /// </summary>
    public GH_StateTag_Flatten() : base()
    {
    }

    #endregion

  #region render methods
    public override void Render(Graphics graphics)
    {
      // The polygon is mirrored about x, so x is the arrow's axis. y is the arrow tip, 3.5 above
      // the stage bottom, and the shaft reaches 10 units above it.
      float x = this.Stage.X + 7.5F;
      float y = this.Stage.Bottom - 3.5F;

      PointF[] pl =
      {
        new PointF(x + 0.0F, y + 0.0F),
        new PointF(x + 5.0F, y - 5.0F),
        new PointF(x + 3.5F, y - 6.5F),
        new PointF(x + 1.0F, y - 3.5F),
        new PointF(x + 1.0F, y - 10.0F),
        new PointF(x - 1.0F, y - 10.0F),
        new PointF(x - 1.0F, y - 3.5F),
        new PointF(x - 3.5F, y - 6.5F),
        new PointF(x - 5.0F, y - 5.0F)
      };

      // The blank background has to be drawn before the polygon, or it would paint over the arrow.
      RenderTagBlankIcon(graphics);
      RenderTagPolygonIcon(graphics, pl);
    }
    #endregion
  }
}
