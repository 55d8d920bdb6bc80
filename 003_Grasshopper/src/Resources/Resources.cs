/*
 * Exposes the palette banner image from a PNG embedded in this assembly. Each read opens a new
 * stream and returns a fresh Bitmap that the caller owns.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Resources {
  public static class Resources {
    /// <summary>Gets the palette banner image.</summary>
    public static Bitmap GrasshopperBannerImage_Palette {
      get {
        var stream = typeof(Grasshopper.Resources.Resources).Assembly.GetManifestResourceStream("Grasshopper.Images.GrasshopperBannerImage_Palette.png");
        return new Bitmap(stream);
      }
    }
  }
}
