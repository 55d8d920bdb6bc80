// Stand-in helper of the headless Eto platform: turns a System.Drawing image into an Eto bitmap
// of the same pixels (the bitmap handler keeps them in a System.Drawing bitmap).
using System.IO;

namespace EtoHeadless
{
  public static class HeadlessImages
  {
    public static Eto.Drawing.Bitmap ToEtoBitmap(System.Drawing.Image image)
    {
      if (image == null) return null;
      using (var stream = new MemoryStream())
      {
        image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
        stream.Position = 0;
        return new Eto.Drawing.Bitmap(stream);
      }
    }
  }
}
