/*
 * Exposes overlay images embedded as PNG files under Grasshopper.Images.OverlayIcons, and each
 * read produces a new System.Drawing Bitmap with no caching. The class is not marked static, but
 * every member is static, so no instance is needed.
 */
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Grasshopper.Resources
{
  /// <summary>
  /// Provides access to standard overlay icons.
  /// Bitmaps are loaded from the embedded resources each time they are accessed.
  /// </summary>
  internal class Res_Overlay
  {
    static System.Drawing.Bitmap Resource(string name)
    {
      // Plus_White_7x7 resolves to "Grasshopper.Images.OverlayIcons.Plus_White_7x7.png"; a name
      // with no match gives a null stream, and the Bitmap constructor then throws.
      name = string.Format("Grasshopper.Images.OverlayIcons.{0}.png", name);
      System.IO.Stream s = typeof(Resources).Assembly.GetManifestResourceStream(name);

      return new System.Drawing.Bitmap(s);
    }
        internal static System.Drawing.Bitmap Extra_Black_24x7 => Resource("Extra_Black_24x7");

        internal static System.Drawing.Bitmap Grid_White_24x24 => Resource("Grid_White_24x24");

        internal static System.Drawing.Bitmap New_Black_18x7 => Resource("New_Black_18x7");

        internal static System.Drawing.Bitmap NonCompliantOverlay_24x24 => Resource("NonCompliantOverlay_24x24");

        internal static System.Drawing.Bitmap Obsolete_Overlay_24x24 => Resource("Obsolete_Overlay_24x24");

        internal static System.Drawing.Bitmap Plus_Black_7x7 => Resource("Plus_Black_7x7");

        internal static System.Drawing.Bitmap Plus_White_7x7 => Resource("Plus_White_7x7");
    }
}
