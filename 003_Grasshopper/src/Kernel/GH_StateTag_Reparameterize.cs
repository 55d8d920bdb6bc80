using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Resources;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a GhTag for 'Reparameterized' data on a Parameter (domains forced to 0.0 ~ 1.0).
  /// </summary>
  internal class GH_StateTag_Reparameterize : GH_StateTag
  {
    #region properties
    /// <summary>
    /// Gets the tag name
    /// </summary>
    public override string Name
    {
      get { return "Reparameterize"; }
    }

    /// <summary>
    /// Gets the tag description
    /// </summary>
    public override string Description
    {
      get { return "Geometry inside this parameter is reparameterized to unit domains"; }
    }

    /// <summary>
    /// Gets the tag icon
    /// </summary>
    public override Bitmap Icon
    {
      get { return Res_ContextMenu.Modifier_Normalise_16x16; }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_StateTag_Reparameterize class.
    /// </summary>
    public GH_StateTag_Reparameterize() : base()
    {
    }

    #endregion

    #region render methods
    public override void Render(Graphics graphics)
    {
      RenderTagBlankIcon(graphics, this.RenderDomain);
    }

    /// <summary>
    /// A unit domain: a bar between two end ticks.
    /// </summary>
    private void RenderDomain(Graphics graphics, double alpha)
    {
      float x = this.Stage.X + 2.5F;
      float y = this.Stage.Y + 7.5F;

      GraphicsPath gp = new GraphicsPath();
      gp.AddRectangle(new RectangleF(x, y - 4.0F, 1.5F, 8.0F));
      gp.AddRectangle(new RectangleF(x + 8.5F, y - 4.0F, 1.5F, 8.0F));
      gp.AddRectangle(new RectangleF(x + 1.5F, y - 0.75F, 7.0F, 1.5F));

      RenderFreeformIcon(graphics, gp);
      gp.Dispose();
    }
    #endregion
  }
}
