// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
namespace MonoMac.Foundation
{
  public class NSProcessInfo : NSObject
  {
    private static readonly NSProcessInfo m_info = new NSProcessInfo();

    public static NSProcessInfo ProcessInfo
    {
      get { return m_info; }
    }
  }
}
