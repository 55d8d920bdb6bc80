// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only runtime pieces (018) use. Those pieces never run off macOS; nothing here calls native code.
namespace MonoMac.AppKit
{
  /// <summary>A view with no native object behind it, so its Handle stays zero.</summary>
  public class NSView : NSResponder
  {
  }
}
