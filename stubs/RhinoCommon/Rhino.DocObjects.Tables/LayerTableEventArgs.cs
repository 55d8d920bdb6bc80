// Plain stand-in of the host's API (RhinoCommon), written from its callers: what RhinoDoc.LayerTableEvent tells.
using System;

namespace Rhino.DocObjects.Tables
{
  public class LayerTableEventArgs : EventArgs
  {
    internal LayerTableEventArgs(RhinoDoc doc, LayerTableEventType type, int index, Layer oldState, Layer newState)
    {
      EventType = type; OldState = oldState; NewState = newState;
    }
    public LayerTableEventType EventType { get; }
    public Layer OldState { get; }
    public Layer NewState { get; }
  }
}
