// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
namespace MonoMac.AppKit
{
  /// <summary>Off macOS there is no application object with windows or events.</summary>
  public class NSApplication : NSResponder
  {
    private static readonly NSApplication m_shared = new NSApplication();

    public static NSApplication SharedApplication
    {
      get { return m_shared; }
    }
    public NSWindow KeyWindow
    {
      get { return null; }
    }
    public NSEvent CurrentEvent
    {
      get { return null; }
    }
  }
}
