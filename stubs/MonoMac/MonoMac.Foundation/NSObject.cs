// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor and the Mac runtime pieces (018) call; nothing here calls native code.
using System;
using MonoMac.ObjCRuntime;

namespace MonoMac.Foundation
{
  public class NSObject
  {
    static long g_last_handle;

    /// <summary>Zero, unless the object stands for a native one (a view or an image made here).</summary>
    public IntPtr Handle { get; protected set; }

    /// <summary>A handle no other object made in this process has.</summary>
    protected static IntPtr NewHandle()
    {
      return new IntPtr(System.Threading.Interlocked.Increment(ref g_last_handle));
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
