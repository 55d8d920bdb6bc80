// Plain stand-in of the host's API (RhinoCommon), written from its callers: a host string handed to native
// calls to fill. Its native object is one pointer-sized slot holding a NUL-terminated UTF-16 string
// that the native side allocates with malloc (null while empty); Dispose frees both.
using System;
using System.Runtime.InteropServices;

namespace Rhino.Runtime.InteropWrappers
{
  public class StringWrapper : IDisposable
  {
    IntPtr m_ptr;

    public StringWrapper()
    {
      m_ptr = Marshal.AllocHGlobal(IntPtr.Size);
      Marshal.WriteIntPtr(m_ptr, IntPtr.Zero);
    }

    public IntPtr NonConstPointer { get { return m_ptr; } }

    public override string ToString()
    {
      if (m_ptr == IntPtr.Zero) return string.Empty;
      IntPtr chars = Marshal.ReadIntPtr(m_ptr);
      return chars == IntPtr.Zero ? string.Empty : Marshal.PtrToStringUni(chars);
    }

    public void Dispose()
    {
      if (m_ptr == IntPtr.Zero) return;
      // Marshal.FreeHGlobal is free() on Mono under Linux, the allocator of the native side.
      IntPtr chars = Marshal.ReadIntPtr(m_ptr);
      if (chars != IntPtr.Zero) Marshal.FreeHGlobal(chars);
      Marshal.FreeHGlobal(m_ptr);
      m_ptr = IntPtr.Zero;
    }
  }
}
