// Stand-in for the conversions of the Eto Mac platform that the Mac runtime pieces (018) call: an Eto
// control to a native view (ToNative) and a page image or icon to a native image (ToNSImage). They
// return the MonoMac stand-in types, which have no native object here (each has a handle of its own).
using MonoMac.AppKit;

namespace Eto.Forms
{
  public static class MacConversions
  {
    /// <summary>The native view standing for the control.</summary>
    public static NSView ToNative(this Control control, bool attach)
    {
      return control == null ? null : new NSView();
    }

    public static NSImage ToNSImage(this Eto.Drawing.Image image)
    {
      return image == null ? null : new NSImage();
    }

    public static NSImage ToNSImage(this System.Drawing.Image image)
    {
      return image == null ? null : new NSImage();
    }
  }
}
