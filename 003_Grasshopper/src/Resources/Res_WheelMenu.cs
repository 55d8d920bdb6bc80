/*
 * Exposes the wheel-menu icons as System.Drawing bitmaps decoded on each read from PNG resources
 * under Grasshopper.Images.WheelMenu. No instance or cache is kept: every property builds a fresh
 * Bitmap through Resource. A name without a matching embedded file throws when its property is
 * read.
 */
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Grasshopper.Resources
{
  /// <summary>
  /// Provides access to standard wheel menu icons.
  /// Bitmaps are loaded from the embedded resources each time they are accessed.
  /// </summary>
  internal class Res_WheelMenu
  {
        static System.Drawing.Bitmap Resource(string name)
    {
      name = string.Format("Grasshopper.Images.WheelMenu.{0}.png", name);
      // For Zoom_24x24 this looks up "Grasshopper.Images.WheelMenu.Zoom_24x24.png". The stream is
      // left open because a bitmap built from a stream needs that stream for its lifetime.
      System.IO.Stream s = typeof(Resources).Assembly.GetManifestResourceStream(name);
      
      return new System.Drawing.Bitmap(s);
    }

        internal static System.Drawing.Bitmap Bake_24x24 => Resource("Bake_24x24");

        internal static System.Drawing.Bitmap Cluster_24x24 => Resource("Cluster_24x24");

        /// <summary>
        /// Enabled, Preview and Solver each have separate Off and On images, and choosing between
        /// them by state is left to the caller.
        /// </summary>
        internal static System.Drawing.Bitmap EnabledOff_24x24 => Resource("EnabledOff_24x24");

        internal static System.Drawing.Bitmap EnabledOn_24x24 => Resource("EnabledOn_24x24");

        internal static System.Drawing.Bitmap Find_24x24 => Resource("Find_24x24");

        internal static System.Drawing.Bitmap Group_24x24 => Resource("Group_24x24");

        internal static System.Drawing.Bitmap Navigate_24x24 => Resource("Navigate_24x24");

        internal static System.Drawing.Bitmap Preferences_24x24 => Resource("Preferences_24x24");

        internal static System.Drawing.Bitmap PreviewOff_24x24 => Resource("PreviewOff_24x24");

        internal static System.Drawing.Bitmap PreviewOn_24x24 => Resource("PreviewOn_24x24");

        internal static System.Drawing.Bitmap Recompute_24x24 => Resource("Recompute_24x24");

        internal static System.Drawing.Bitmap SolverOff_24x24 => Resource("SolverOff_24x24");

        internal static System.Drawing.Bitmap SolverOn_24x24 => Resource("SolverOn_24x24");

        internal static System.Drawing.Bitmap Zoom_24x24 => Resource("Zoom_24x24");
    }
}
