// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the UndoRedo event tells.
using System;

namespace Rhino.Commands
{
  public class UndoRedoEventArgs : EventArgs
  {
    internal UndoRedoEventArgs(bool isEndRecording) { IsEndRecording = isEndRecording; }
    public bool IsEndRecording { get; }
    public bool IsEndRedo { get { return false; } }
  }
}
