// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
using System;

namespace MonoMac.ObjCRuntime
{
  public static class Messaging
  {
    /// <summary>No Objective-C runtime is present: no message is sent and false is returned.</summary>
    public static bool bool_objc_msgSend_IntPtr_IntPtr_IntPtr(IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3)
    {
      return false;
    }
  }
}
