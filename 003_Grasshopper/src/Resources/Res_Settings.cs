/*
 * Exposes the settings-page images, eleven at 48x48 and one at 16x16, as System.Drawing bitmaps
 * decoded from embedded resources under Grasshopper.Images.Settings. Unlike its sibling icon
 * classes, Resource adds no extension, so each property passes the full file name including
 * ".png". Every read decodes a new Bitmap.
 */
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Grasshopper.Resources
{
  /// <summary>
  /// Provides access to the settings images.
  /// Bitmaps are loaded from the embedded resources each time they are accessed.
  /// </summary>
  internal static class Res_Settings
  {
    static System.Drawing.Bitmap Resource(string name)
    {
      // "Author_48x48.png" becomes "Grasshopper.Images.Settings.Author_48x48.png". A property that
      // left off ".png" would miss the resource, and the Bitmap constructor would throw.
      name=string.Format("Grasshopper.Images.Settings.{0}",name);
      System.IO.Stream s=typeof(Resources).Assembly.GetManifestResourceStream(name);
      
      // The stream stays open for the bitmap's lifetime, as GDI+ requires of bitmaps built from a
      // stream.
      return new System.Drawing.Bitmap(s);
    }
        internal static System.Drawing.Bitmap Author_48x48 => Resource("Author_48x48.png");

        internal static System.Drawing.Bitmap AutoSave_48x48 => Resource("AutoSave_48x48.png");

        internal static System.Drawing.Bitmap Canvas_48x48 => Resource("Canvas_48x48.png");

        internal static System.Drawing.Bitmap Display_48x48 => Resource("Display_48x48.png");

        internal static System.Drawing.Bitmap Fonts_48x48 => Resource("Fonts_48x48.png");

        internal static System.Drawing.Bitmap Interface_48x48 => Resource("Interface_48x48.png");

        internal static System.Drawing.Bitmap Nesting_16x16 => Resource("Nesting_16x16.png");

        internal static System.Drawing.Bitmap Skin_48x48 => Resource("Skin_48x48.png");

        internal static System.Drawing.Bitmap Solver_48x48 => Resource("Solver_48x48.png");

        internal static System.Drawing.Bitmap Unset_48x48 => Resource("Unset_48x48.png");

        internal static System.Drawing.Bitmap Viewport_48x48 => Resource("Viewport_48x48.png");

        internal static System.Drawing.Bitmap Widgets_48x48 => Resource("Widgets_48x48.png");
    }
}
