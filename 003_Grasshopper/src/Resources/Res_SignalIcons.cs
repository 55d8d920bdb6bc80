/*
 * Exposes message-level icons for error, info, OK, warning and no-message as System.Drawing
 * bitmaps decoded from PNG files under Grasshopper.Images.SignalIcons. Each read calls Resource,
 * which opens the embedded stream and returns a new Bitmap. Nothing is cached, and a missing file
 * throws when its property is first read.
 */
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Grasshopper.Resources
{
    /// <summary>
    /// Provides access to standard signal icons.
    /// Bitmaps are loaded from the embedded resources each time they are accessed.
    /// </summary>
    internal static class Res_SignalIcons
    {
        static System.Drawing.Bitmap Resource(string name)
        {
            // Warning_40x40 resolves to "Grasshopper.Images.SignalIcons.Warning_40x40.png".
            name = string.Format("Grasshopper.Images.SignalIcons.{0}.png", name);
            System.IO.Stream s = typeof (Resources).Assembly.GetManifestResourceStream(name);

            return new System.Drawing.Bitmap(s);
        }

        /// <summary>
        /// Error, Info, OK and Warning each come in 12, 16, 24 and 40 pixel variants. Callers pick
        /// the size by property name, because no scaling happens here.
        /// </summary>
        internal static System.Drawing.Bitmap Error_12x12 => Resource("Error_12x12");

        internal static System.Drawing.Bitmap Error_16x16 => Resource("Error_16x16");

        internal static System.Drawing.Bitmap Error_24x24 => Resource("Error_24x24");

        internal static System.Drawing.Bitmap Error_40x40 => Resource("Error_40x40");

        internal static System.Drawing.Bitmap Info_12x12 => Resource("Info_12x12");

        internal static System.Drawing.Bitmap Info_16x16 => Resource("Info_16x16");

        internal static System.Drawing.Bitmap Info_24x24 => Resource("Info_24x24");

        internal static System.Drawing.Bitmap Info_40x40 => Resource("Info_40x40");

        /// <summary>
        /// No_Message exists only at 16x16, so code that picks a size for any signal must not
        /// expect the other three sizes for this one.
        /// </summary>
        internal static System.Drawing.Bitmap No_Message_16x16 => Resource("No_Message_16x16");

        internal static System.Drawing.Bitmap OK_12x12 => Resource("OK_12x12");

        internal static System.Drawing.Bitmap OK_16x16 => Resource("OK_16x16");

        internal static System.Drawing.Bitmap OK_24x24 => Resource("OK_24x24");

        internal static System.Drawing.Bitmap OK_40x40 => Resource("OK_40x40");

        internal static System.Drawing.Bitmap Warning_12x12 => Resource("Warning_12x12");

        internal static System.Drawing.Bitmap Warning_16x16 => Resource("Warning_16x16");

        internal static System.Drawing.Bitmap Warning_24x24 => Resource("Warning_24x24");

        internal static System.Drawing.Bitmap Warning_40x40 => Resource("Warning_40x40");
    }
}
