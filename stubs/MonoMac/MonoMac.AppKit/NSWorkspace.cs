// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
using MonoMac.Foundation;

namespace MonoMac.AppKit
{
  public class NSWorkspace : NSObject
  {
    private static readonly NSWorkspace m_shared = new NSWorkspace();

    public static NSWorkspace SharedWorkspace
    {
      get { return m_shared; }
    }

    /// <summary>There is no Finder here; nothing is shown.</summary>
    public void ActivateFileViewer(NSUrl[] fileUrls)
    {
    }
  }
}
