// Plain stand-in of the macOS binding (MonoMac), written from its callers: only the members that the
// Mac-only branches of the editor call. Those branches never run off macOS; nothing here calls native code.
using System;

namespace MonoMac.ObjCRuntime
{
  /// <summary>A selector name. The stand-in has no native handle.</summary>
  public class Selector
  {
    private readonly string m_name;

    public Selector(string name)
    {
      m_name = name;
    }

    public IntPtr Handle
    {
      get { return IntPtr.Zero; }
    }
  }
}
