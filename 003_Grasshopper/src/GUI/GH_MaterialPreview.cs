/*
 * Builds a material preview picture by stacking fixed resource bitmaps over a background image,
 * choosing and tinting the layers from the alpha and RGB of one colour. Image includes a selection
 * frame when Selected is set. Thumbnail leaves the frame out and rescales the result to a clamped
 * square size. The shadow and shading layers have their channels scaled through GH_MemoryBitmap
 * before ComputePreview draws them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
  public class GH_MaterialPreview
  {
    bool m_selected;
    /// <summary>
    /// This default stands until a caller sets a colour; its alpha decides which layers
    /// ComputePreview draws.
    /// </summary>
    Color m_colour = Color.Pink;

    public GH_MaterialPreview() { }

    public Color Colour
    {
      get { return m_colour; }
      set { m_colour = value; }
    }
    
    public bool Selected
    {
      get { return m_selected; }
      set { m_selected = value; }
    }

    public Bitmap Image()
    {
      return ComputePreview(true);
    }

    public Bitmap Thumbnail(int size)
    {
      // Clamps the requested size to the range 16 to 100, so 200 becomes 100 and 5 becomes 16.
      size = Math.Min(size, 100);
      size = Math.Max(size, 16);

      Bitmap bmpBuffer = ComputePreview(false);
      // When the composed bitmap already has the requested size, it is returned directly and no
      // resampling happens.
      if (bmpBuffer.Width == size && bmpBuffer.Height == size)
        return bmpBuffer;

      // The resized copy is 24-bit RGB, so it carries no alpha channel.
      Bitmap bmpRes    = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
      Graphics gResize = Graphics.FromImage(bmpRes);

      gResize.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
      gResize.DrawImage(bmpBuffer, 0, 0, size, size);
      gResize.Flush();
      gResize.Dispose();

      // The composed buffer is disposed once it has been copied, and the caller owns the returned
      // bmpRes.
      bmpBuffer.Dispose();
      return bmpRes;
    }

    private Bitmap ComputePreview(bool includeSelection)
    {
      Bitmap bmpRes    = Resources.Res_MaterialEditor.BackGround_100x100;
      Graphics gResult = Graphics.FromImage(bmpRes);

      // Alpha picks the layers: at 0 only back edges, highlight and front edges are drawn, at 255
      // back edges are skipped, and in between all six are drawn.
      int transparency = m_colour.A;
      int width        = bmpRes.Width;
      int height       = bmpRes.Height;

      // Each layer paints over the ones before it, so the highlight and front edges always end up
      // on top.
      if (transparency > 0)
        gResult.DrawImage(GroundShadow(), 0,0, width, height);
      if (transparency < 255)
        gResult.DrawImage(EdgesBack(), 0, 0, width, height);
      if (transparency > 0)
        gResult.DrawImage(SphereShading(), 0, 0, width, height);
      if (transparency > 0)
        gResult.DrawImage(SelfShadow(), 0, 0, width, height);

      gResult.DrawImage(HighLight(), 0, 0, width, height);
      gResult.DrawImage(EdgesFront(), 0, 0, width, height);

      // A frame is drawn only when the caller asked for it and the preview is selected, so
      // Thumbnail never shows one.
      if (includeSelection & m_selected)
      {
        Pen pen = new Pen(SystemColors.Highlight, 7.0f);
        gResult.DrawRectangle(pen, 0, 0, width-3, height-3);
        pen.Dispose();
      }

      gResult.Flush();
      gResult.Dispose();
      return bmpRes;
    }

    private Bitmap HighLight()
    {
      return Resources.Res_MaterialEditor.Highlight_100x100;
    }

    private Bitmap EdgesBack()
    {
      return Resources.Res_MaterialEditor.BackEdges_100x100;
    }

    private Bitmap EdgesFront()
    {
      return Resources.Res_MaterialEditor.FrontEdges_100x100;
    }

    private Bitmap SelfShadow()
    {
      Bitmap bmp               = Resources.Res_MaterialEditor.SelfShadow_100x100;
      GH_MemoryBitmap bmp_data = new GH_MemoryBitmap(bmp);

      // Scales the shadow's alpha by the colour's alpha, so alpha 128 gives a factor of about
      // 0.502 and a shadow roughly half as strong.
      bmp_data.Filter_Multiply(GH_BitmapChannel.A, m_colour.A / 255.0);
      bmp_data.Release(true);
      return bmp;
    }

    private Bitmap GroundShadow()
    {
      Bitmap bmp               = Resources.Res_MaterialEditor.GroundShadow_100x100;
      GH_MemoryBitmap bmp_data = new GH_MemoryBitmap(bmp);

      bmp_data.Filter_Multiply(GH_BitmapChannel.A, m_colour.A / 255.0);
      bmp_data.Release(true);
      return bmp;
    }

    private Bitmap SphereShading()
    {
      Bitmap bmp               = Resources.Res_MaterialEditor.SphereShading_100x100;
      GH_MemoryBitmap bmp_data = new GH_MemoryBitmap(bmp);

      bmp_data.Filter_Multiply(GH_BitmapChannel.A, m_colour.A / 255.0);
      // Multiplying each channel by its colour component tints the shading, so pure red (255,0,0)
      // keeps R and zeroes G and B.
      bmp_data.Filter_Multiply(GH_BitmapChannel.R, m_colour.R / 255.0);
      bmp_data.Filter_Multiply(GH_BitmapChannel.G, m_colour.G / 255.0);
      bmp_data.Filter_Multiply(GH_BitmapChannel.B, m_colour.B / 255.0);
      bmp_data.Release(true);

      return bmp;
    }
  }
}
