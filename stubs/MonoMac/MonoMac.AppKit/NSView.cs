// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only runtime pieces (018) use. No native view is made; each view gets its own non-zero handle.
namespace MonoMac.AppKit
{
  /// <summary>A view with no native object behind it; its Handle names it to the host's native side.</summary>
  public class NSView : NSResponder
  {
    public NSView()
    {
      Handle = NewHandle();
    }
  }
}
