// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the deselect-all event tells.
using System;

namespace Rhino.DocObjects
{
  public class RhinoDeselectAllObjectsEventArgs : EventArgs
  {
    internal RhinoDeselectAllObjectsEventArgs(RhinoDoc doc) { Document = doc; }
    public RhinoDoc Document { get; }
  }
}
