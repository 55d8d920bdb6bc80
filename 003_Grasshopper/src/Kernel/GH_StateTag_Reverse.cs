/*
 * Draws the 'Reverse' state tag as one freeform outline inside the blank tag icon. Render passes
 * RenderArrow to RenderTagBlankIcon as a callback. RenderArrow builds the outline from eleven
 * points joined by straight segments and two arcs, then hands the path to RenderFreeformIcon.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Grasshopper.Resources;
using Grasshopper.GUI;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Provides a GhTag indicating 'Reversed' data
  /// </summary>
  internal class GH_StateTag_Reverse : GH_StateTag
  {
    #region properties
    /// <summary>
    /// Gets the tag name
    /// </summary>
    public override string Name
    {
      get { return "Reverse"; }
    }

    /// <summary>
    /// Gets the tag description
    /// </summary>
    public override string Description
    {
      get { return "Data inside this parameter is reversed"; }
    }

    /// <summary>
    /// Gets the tag icon
    /// </summary>
    public override Bitmap Icon
    {
      get { return Res_ContextMenu.Modifier_Reverse_16x16; }
    }
    #endregion

    #region constructor

    /// <summary>
    /// Initializes a new instance of the GH_StateTag_Reverse class.
    /// </summary>
    public GH_StateTag_Reverse() : base()
    {
    }

    #endregion

  #region render methods
    public override void Render(Graphics graphics)
    {
      RenderTagBlankIcon(graphics, this.RenderArrow);
    }

    private void RenderArrow(Graphics graphics, double alpha)
    {
      GraphicsPath gp = new GraphicsPath();

      // Points are offset from a spot 2.5 units inside the stage's bottom-left corner. The shape
      // spans 0 to 8.8 across and 0 to 9.7 upward from there.
      float x = this.Stage.X + 2.5F;
      float y = this.Stage.Bottom - 2.5F;

      PointF p1 = new PointF(x + 5.5F, y);
      PointF p2 = new PointF(x + 8.8F, y - 3.2F);
      PointF p3 = new PointF(x + 3.5F, y - 9.0F);
      PointF p4 = new PointF(x + 2.6F, y - 8.2F);
      PointF p5 = new PointF(x + 1.0F, y - 9.7F);
      PointF p6 = new PointF(x + 0.0F, y - 4.3F);
      PointF p7 = new PointF(x + 5.5F, y - 5.2F);
      PointF p8 = new PointF(x + 3.8F, y - 6.9F);
      PointF p9 = new PointF(x + 4.5F, y - 7.5F);
      PointF p10 = new PointF(x + 7.5F, y - 4.5F);
      PointF p11 = new PointF(x + 3.0F, y + 0.0F);

      // Each addition starts where the last one ended: edge p1 to p2, arc to p3, the straight run
      // p3 to p9, a second arc to p10 and the final edge to p11. Together they form one continuous
      // outline.
      gp.AddLine(p1, p2);
      GH_GraphicsUtil.AppendArc(p2, p3, new SizeF(1.0F, -1.0F), gp);
      gp.AddLines(new PointF[] { p3, p4, p5, p6, p7, p8, p9 });
      GH_GraphicsUtil.AppendArc(p9, p10, new SizeF(1.0F, -1.0F), gp);
      gp.AddLine(p10, p11);

      RenderFreeformIcon(graphics, gp);

      // The path is created for each draw and released once it has been rendered.
      gp.Dispose();
    }
    #endregion
  }
}
