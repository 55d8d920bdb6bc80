/*
 * Sizes, resizes and draws the canvas box of a GH_ImageSampler. Layout keeps the box at least 60
 * by 60, with its corner on the pivot. Render draws the incoming wires or the body, depending on
 * the channel. The body is a capsule coloured by error state, a checker background, and the
 * display image or a warning icon inside a 6-pixel margin, followed by an optional save marker and
 * a shadowed black frame.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Provides attributes that can be attached to a GH_ImageSampler component.
  /// </summary>
  public class GH_ImageSamplerAttributes : GH_ResizableAttributes<GH_ImageSampler>
  {
    #region Properties

    public override string PathName
    {
      get { return "ImageSampler"; }
    }

    #endregion

    #region Construction

    public GH_ImageSamplerAttributes(GH_ImageSampler owner) : base(owner)
    {
      // The box starts at the display image's size; without an image it is a fixed 150 by 150.
      if (owner.DisplayImage != null)
      {
        Bounds = new Rectangle(0, 0, owner.DisplayImage.Width, owner.DisplayImage.Height);
        Bounds.Inflate(6, 6);
      }
      else
      {
        Bounds = new Rectangle(0, 0, 150, 150);
      }
    }

    #endregion

    #region Layout

    /// <summary>
    /// Keeps the top-left corner at Pivot and raises any side below the minimum, so a 40 by 80 box
    /// becomes 60 by 80. Larger sizes pass through unchanged.
    /// </summary>
    protected override void Layout()
    {
      RectangleF r = new RectangleF(Pivot, Bounds.Size);
      if (r.Width < MinimumSize.Width)
        r.Width = MinimumSize.Width;
      if (r.Height < MinimumSize.Height)
        r.Height = MinimumSize.Height;

      Bounds = GH_Convert.ToRectangle(r);
    }

    /// <summary>
    /// The 6-pixel inset matches the SizingBorders padding and the inset Render uses.
    /// </summary>
    private RectangleF ImageBounds
    {
      get
      {
        RectangleF rs = Bounds;
        rs.Inflate(-6.0f, -6.0f);
        return rs;
      }
    }

    #endregion

    #region Interaction

    protected override Size MinimumSize
    {
      get
      {
        return new Size(60, 60);
      }
    }

    protected override Padding SizingBorders
    {
      get
      {
        return new Padding(6);
      }
    }

    public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      Owner.DisplaySettings();
      return GH_ObjectResponse.Handled;
    }

    #endregion

    #region Rendering

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {
      if (channel == GH_CanvasChannel.Wires)
      {
        if (Owner.SourceCount > 0)
          RenderIncomingWires(canvas.Painter, Owner.Sources, this.Owner.WireDisplay);
      }
      else if (channel == GH_CanvasChannel.Objects)
      {
        RectangleF render_bounds = this.Bounds;
        if (!canvas.Viewport.IsVisible(ref render_bounds, 10))
          return;

        GH_Capsule capsule = null;

        // A missing image is drawn with the error palette, the same as a runtime error.
        if (Owner.RuntimeMessageLevel == GH_RuntimeMessageLevel.Error || Owner.Image == null)
        {
          capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Error, 5, 30);
        }
        else
        {
          capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Hidden, 5, 30);
        }

        capsule.AddInputGrip(InputGrip.Y);
        capsule.AddOutputGrip(OutputGrip.Y);
        capsule.Render(graphics, Selected, Owner.Locked, true);
        capsule.Dispose();

        Rectangle image_bounds = GH_Convert.ToRectangle(Bounds);
        // For a 150 by 150 box at (0, 0), the image area is (6, 6, 138, 138), with its centre at
        // (75, 75).
        image_bounds.Inflate(-6, -6);
        int wcx = Convert.ToInt32(0.5 * (image_bounds.Left + image_bounds.Right));
        int wcy = Convert.ToInt32(0.5 * (image_bounds.Top + image_bounds.Bottom));

        TextureBrush tb = new TextureBrush(Res_GUI.Alpha_Background_20x20, WrapMode.Tile);
        // Anchoring the tiles at the image centre and scaling them by the inverse zoom ties the
        // checker pattern to the box and keeps it from growing with the zoom.
        tb.TranslateTransform(wcx, wcy);
        tb.ScaleTransform(canvas.Viewport.ZoomInverse, canvas.Viewport.ZoomInverse);

        graphics.FillRectangle(tb, image_bounds);
        tb.Dispose();

        // The clip keeps the image, icons and shadow inside the image area. It is reset before the
        // frame is drawn, so the frame appears in full.
        graphics.SetClip(image_bounds);

        if (Owner.DisplayImage == null)
        {
          int cx = Convert.ToInt32(0.5 * (image_bounds.Left + image_bounds.Right));
          int cy = Convert.ToInt32(0.5 * (image_bounds.Top + image_bounds.Bottom));
          GH_GraphicsUtil.RenderUnscaledIcon(graphics, Res_SignalIcons.Warning_40x40, cx, cy, GH_Canvas.ZoomFadeLow / 255.0);
        }
        else
        {
          RectangleF display_bounds = image_bounds;
          // The destination is one pixel larger than the image area, and the source starts half a
          // pixel before the image, which lines GDI+ pixel centres up with the edges; the clip
          // trims the overhang.
          display_bounds.Inflate(1.0f, 1.0f);

          // Saved and restored so this choice does not carry over into later drawing on the shared
          // Graphics.
          InterpolationMode imode = graphics.InterpolationMode;
          if (this.Owner.SamplerInterpolate == true)
          {
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
          }
          else
          {
            graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
          }

          Bitmap image = Owner.DisplayImage;
          graphics.DrawImage(image, display_bounds, new RectangleF(-0.5f, -0.5f, image.Width, image.Height), GraphicsUnit.Pixel);
          graphics.InterpolationMode = imode;
        }

        if (Owner.ImageSaveInFile == true)
        {
          graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
          // The save marker is a 20 by 20 icon placed 3 pixels in from the image area's top-left
          // corner.
          Rectangle GH_Save_rec = new Rectangle(image_bounds.X + 3, image_bounds.Y + 3, 20, 20);
          GH_GraphicsUtil.RenderFadedImage(graphics, Res_MainMenu.Save_20x20, GH_Save_rec, GH_Canvas.ZoomFadeMedium / 255.0);
        }

        GH_GraphicsUtil.ShadowRectangle(graphics, image_bounds, 15, 50);
        graphics.ResetClip();
        graphics.DrawRectangle(Pens.Black, image_bounds);
      }
    }

    #endregion
  }
}
