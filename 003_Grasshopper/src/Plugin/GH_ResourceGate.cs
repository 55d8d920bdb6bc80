/*
 * A static, read-only facade that hands plugins the program's bitmap resources. It covers two
 * 24-pixel object icons and four signal families (OK, Warning, Error and Info), each at 40, 24, 16
 * and 12 pixels. Every property returns whatever the matching Res_ObjectIcons or Res_SignalIcons
 * property returns. Nothing is cached or stored here.
 */
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Resources;

namespace Grasshopper.Plugin
{
    /// <summary>
    /// GH_ResourceGate provides an easy-to-use interface for custom plugins
    /// to access most Grasshopper native resources with minimal knowledge about
    /// iconography and bitmaps. Since the resources are referenced by native Grasshopper
    /// code, please note that you cannot change anything referenced in this class.
    /// </summary>
    public sealed class GH_ResourceGate
    {
        /// <summary>
        /// The private constructor stops instances from being made, so the class is used only
        /// through its static properties.
        /// </summary>
        GH_ResourceGate()
        {
        }

        /// <summary>
        /// Object icons come from Res_ObjectIcons, and all the other properties come from
        /// Res_SignalIcons.
        /// </summary>
        public static Bitmap WhiteIcon
        {
            get { return Res_ObjectIcons.Icon_White_24x24; }
        }

        public static Bitmap BlackIcon
        {
            get { return Res_ObjectIcons.Icon_Black_24x24; }
        }

        /// <summary>
        /// The OK family follows, from largest to smallest; the same four sizes repeat for each
        /// family below.
        /// </summary>
        public static Bitmap OK_40x40
        {
            get { return Res_SignalIcons.OK_40x40; }
        }

        public static Bitmap OK_24x24
        {
            get { return Res_SignalIcons.OK_24x24; }
        }

        public static Bitmap OK_16x16
        {
            get { return Res_SignalIcons.OK_16x16; }
        }

        public static Bitmap OK_12x12
        {
            get { return Res_SignalIcons.OK_12x12; }
        }

        /// <summary>
        /// Warning signal icons, in the same four sizes.
        /// </summary>
        public static Bitmap Warning_40x40
        {
            get { return Res_SignalIcons.Warning_40x40; }
        }

        public static Bitmap Warning_24x24
        {
            get { return Res_SignalIcons.Warning_24x24; }
        }

        public static Bitmap Warning_16x16
        {
            get { return Res_SignalIcons.Warning_16x16; }
        }

        public static Bitmap Warning_12x12
        {
            get { return Res_SignalIcons.Warning_12x12; }
        }

        /// <summary>
        /// Error signal icons, in the same four sizes.
        /// </summary>
        public static Bitmap Error_40x40
        {
            get { return Res_SignalIcons.Error_40x40; }
        }

        public static Bitmap Error_24x24
        {
            get { return Res_SignalIcons.Error_24x24; }
        }

        public static Bitmap Error_16x16
        {
            get { return Res_SignalIcons.Error_16x16; }
        }

        public static Bitmap Error_12x12
        {
            get { return Res_SignalIcons.Error_12x12; }
        }

        /// <summary>
        /// Info signal icons, the last family, in the same four sizes.
        /// </summary>
        public static Bitmap Info_40x40
        {
            get { return Res_SignalIcons.Info_40x40; }
        }

        public static Bitmap Info_24x24
        {
            get { return Res_SignalIcons.Info_24x24; }
        }

        public static Bitmap Info_16x16
        {
            get { return Res_SignalIcons.Info_16x16; }
        }

        public static Bitmap Info_12x12
        {
            get { return Res_SignalIcons.Info_12x12; }
        }
    }
}
