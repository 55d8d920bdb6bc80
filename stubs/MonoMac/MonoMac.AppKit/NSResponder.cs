// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
  public class NSResponder : NSObject
  {
  }
}
