// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
using System;
using MonoMac.ObjCRuntime;

namespace MonoMac.Foundation
{
  public class NSObject
  {
    public IntPtr Handle
    {
      get { return IntPtr.Zero; }
    }

    /// <summary>Without a native object no selector is answered.</summary>
    public virtual bool RespondsToSelector(Selector selector)
    {
      return false;
    }
    public virtual void PerformSelector(Selector selector, NSObject withObject, double delay)
    {
    }
  }
}
