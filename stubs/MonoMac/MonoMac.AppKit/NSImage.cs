// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only runtime pieces (018) use. Those pieces never run off macOS; nothing here calls native code.
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
  /// <summary>An image with no native object behind it, so its Handle stays zero.</summary>
  public class NSImage : NSObject
  {
  }
}
