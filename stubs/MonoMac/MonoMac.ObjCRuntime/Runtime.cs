// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
using System;
using MonoMac.Foundation;

namespace MonoMac.ObjCRuntime
{
  public static class Runtime
  {
    /// <summary>No native objects exist here, so every handle maps to null.</summary>
    public static T GetNSObject<T>(IntPtr handle) where T : NSObject
    {
      return null;
    }
  }
}
