// Plain stand-in of the host's API (RhinoCommon), written from its callers: what BeginCommand and EndCommand tell.
using System;

namespace Rhino.Commands
{
  public class CommandEventArgs : EventArgs
  {
    internal CommandEventArgs(Command command, Result result, RhinoDoc doc)
    {
      CommandId = command.Id;
      CommandEnglishName = command.EnglishName;
      CommandResult = result;
      Document = doc;
      DocumentRuntimeSerialNumber = doc == null ? 0 : doc.RuntimeSerialNumber;
    }
    public Guid CommandId { get; }
    public string CommandEnglishName { get; }
    public Result CommandResult { get; }
    public RhinoDoc Document { get; }
    public uint DocumentRuntimeSerialNumber { get; }
  }
}
