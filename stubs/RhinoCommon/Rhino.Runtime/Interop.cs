// Plain stand-in of the host's API (RhinoCommon), written from its callers: pointers to the host's native objects.
// This host has no native side: each pointer is zero.
using System;

namespace Rhino.Runtime
{
  public static class Interop
  {
    public static IntPtr NativeRhinoDocPointer(RhinoDoc doc) { return IntPtr.Zero; }
    public static IntPtr FileWriteOptionsConstPointer(Rhino.FileIO.FileWriteOptions options) { return IntPtr.Zero; }
  }
}
