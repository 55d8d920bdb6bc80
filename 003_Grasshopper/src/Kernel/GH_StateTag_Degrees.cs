using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Resources;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a GhTag for angles in degrees on a Parameter.
  /// </summary>
  internal class GH_StateTag_Degrees : GH_StateTag
  {
    #region properties
    /// <summary>
    /// Gets the tag name
    /// </summary>
    public override string Name
    {
      get { return "Degrees"; }
    }

    /// <summary>
    /// Gets the tag description
    /// </summary>
    public override string Description
    {
      get { return "Angles inside this parameter are defined in degrees, not radians."; }
    }

    /// <summary>
    /// Gets the tag icon
    /// </summary>
    public override Bitmap Icon
    {
      get { return Res_ContextMenu.Modifier_Degrees_16x16; }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_StateTag_Degrees class.
    /// </summary>
    public GH_StateTag_Degrees() : base()
    {
    }

    #endregion

  #region render methods
    public override void Render(Graphics graphics)
    {
      RenderTagBlankIcon(graphics, this.RenderSymbol);
    }

    private void RenderSymbol(Graphics graphics, double alpha)
    {
      GraphicsPath gp = new GraphicsPath();
      
      // Both circles are centred on (Stage.X + 9, Stage.Y + 6): 5.5 + 3.5 = 7.5 + 1.5 = 9, and 2.5
      // + 3.5 = 4.5 + 1.5 = 6.
      gp.AddEllipse(this.Stage.X + 5.5F, this.Stage.Y + 2.5F, 7.0F, 7.0F);
      gp.AddEllipse(this.Stage.X + 7.5F, this.Stage.Y + 4.5F, 3.0F, 3.0F);

      // With the GraphicsPath default Alternate fill mode, filling this path leaves the inner
      // circle as a hole, so it shows as a ring.
      RenderFreeformIcon(graphics, gp);

      gp.Dispose();
    }
    #endregion
  }
}
