/*
 * Draws the 'Synchronize' state tag inside the blank tag icon through the RenderSymbol callback.
 * RenderSymbol strokes two opposed arcs, widens them into a filled outline and renders that
 * outline with RenderFreeformIcon.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Resources;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a GhTag for 'Synchronized' data on a Parameter.
  /// </summary>
  internal class GH_StateTag_Synchronize : GH_StateTag
  {
    #region properties
    /// <summary>
    /// Gets the tag name
    /// </summary>
    public override string Name
    {
      get { return "Synchronize"; }
    }

    public override string Description
    {
      get { return "Data in this parameter is kept up-to-date with the referred file."; }
    }

    /// <summary>
    /// Gets the tag icon
    /// </summary>
    public override Bitmap Icon
    {
      get { return Res_ContextMenu.Modifier_Synchronize_16x16; }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_StateTag_Synchronize class.
    /// </summary>
    public GH_StateTag_Synchronize() : base()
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

      // Two arcs with a 4.7-unit bounding square, each sweeping 270 degrees, in opposite
      // directions. Their squares are offset from each other by 3.3 units both across and down.
      gp.AddArc(this.Stage.X + 3.5F, this.Stage.Y + 6.8F, 4.7F, 4.7F, 225.0F, -270.0F);
      gp.AddArc(this.Stage.X + 6.8F, this.Stage.Y + 3.5F, 4.7F, 4.7F, 135.0F, 270.0F);

      // Elements[0] is the x scale of the current transform. Flatness is 0.25 divided by it and
      // clamped to 0.01–0.25: zoom 4 gives 0.0625, while zoom 0.5 gives 0.5, which is cut to 0.25.
      float zoom = graphics.Transform.Elements[0];
      float dim = 1.0F / zoom * 0.25F;
      if (dim < 0.01f) dim = 0.01f;
      if (dim > 0.25f) dim = 0.25f;

      using (Pen pen = new Pen(Color.Black, 2.0F))
      {
        pen.StartCap = LineCap.Round;
        pen.EndCap = LineCap.Round;
        // Widen turns the 2-unit round-capped stroke into an outline, so the arcs are filled as
        // shapes rather than drawn as lines.
        gp.Widen(pen, new Matrix(), dim);
      }

      RenderFreeformIcon(graphics, gp);

      gp.Dispose();
    }
    #endregion
  }
}
