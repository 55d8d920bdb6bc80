// Plain stand-in of the host's API (RhinoCommon), written from its callers: what BeginCommand and EndCommand tell.
using System;

namespace Rhino.Commands
{
  public class CommandEventArgs : EventArgs
  {
    internal CommandEventArgs(Command command, Result result, RhinoDoc doc)
    {
      DocumentRuntimeSerialNumber = doc == null ? 0 : doc.RuntimeSerialNumber;
    }
    public uint DocumentRuntimeSerialNumber { get; }
  }
}
