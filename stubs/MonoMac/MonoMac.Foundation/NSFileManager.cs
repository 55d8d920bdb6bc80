// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
namespace MonoMac.Foundation
{
  public class NSFileManager : NSObject
  {
    private static readonly NSFileManager m_default = new NSFileManager();

    public static NSFileManager DefaultManager
    {
      get { return m_default; }
    }
  }
}
