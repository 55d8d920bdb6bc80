// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the UndoRedo event tells.
using System;

namespace Rhino.Commands
{
  public class UndoRedoEventArgs : EventArgs
  {
    internal UndoRedoEventArgs(Guid commandId, bool isEndRecording) { CommandId = commandId; IsEndRecording = isEndRecording; }
    public Guid CommandId { get; }
    public bool IsEndRecording { get; }
    public bool IsEndRedo { get { return false; } }
  }
}
