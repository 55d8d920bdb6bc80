// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only runtime pieces (018) use. No native image is made; each image gets its own non-zero handle.
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
  /// <summary>An image with no native object behind it; its Handle names it to the host's native side.</summary>
  public class NSImage : NSObject
  {
    public NSImage()
    {
      Handle = NewHandle();
    }
  }
}
