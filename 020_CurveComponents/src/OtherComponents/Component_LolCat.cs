/*
 * Places a fixed-size notice on the canvas saying that LolCat images are no longer available. The
 * object has no grips, inputs or outputs and a hidden exposure, and its attributes only lay out
 * and paint the box.
 */
using System;
using Grasshopper.Kernel;
using System.Drawing;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;

namespace OtherComponents
{
  public class LolCatAttributes : GH_Attributes<LolCat>
  {
    public LolCatAttributes(LolCat owner)
      : base(owner)
    {
    }

    public override bool HasInputGrip
    {
      get { return false; }
    }

    public override bool HasOutputGrip
    {
      get { return false; }
    }

    /// <summary>
    /// The size is fixed at 250 by 80 regardless of content, anchored at the pivot.
    /// </summary>
    protected override void Layout()
    {
      SizeF size = new Size(250, 80);
      Bounds = new RectangleF(Pivot, size);
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Objects)
      {
        // The capsule uses the error palette so the notice is drawn in the error colours.
        GH_Capsule capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Error);
        capsule.Render(graphics, Selected, false, true);
        capsule.Dispose();

        // The white panel sits 4 pixels inside the capsule and the text a further 4 pixels inside
        // the panel, so the text never touches the panel edge.
        Rectangle boundsRC = GH_Convert.ToRectangle(Bounds);
        boundsRC.Inflate(-4, -4);

        Rectangle textRC = boundsRC;
        textRC.Inflate(-4, -4);


        graphics.FillRectangle(Brushes.White, boundsRC);
        GH_GraphicsUtil.ShadowRectangle(graphics, boundsRC, 10, 50);
        graphics.DrawString("We're sorry but Cheezburger.com\nhas changed their servers and\nall the LolCat urls no longer work.", SystemFonts.CaptionFont, Brushes.Black, textRC, GH_TextRenderingConstants.CenterCenter);
        graphics.DrawRectangle(Pens.Black, boundsRC);
      }
    }
  }

  public class LolCat : GH_DocumentObject
  {
    public LolCat()
      : base("Oh noes!", "LolCat", "We're sorry but LolCat images are no longer available", "Params", "Util")
    {
    }

    public override void CreateAttributes()
    {
      m_attributes = new LolCatAttributes(this);
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{BBB4DE00-6316-46f5-BF18-B8B8A61092D7}"); }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    protected override Bitmap Icon
    {
      get
      {
        return CurveComponents.Properties.Resources.LolCats_24x24;
      }
    }
  }
}
