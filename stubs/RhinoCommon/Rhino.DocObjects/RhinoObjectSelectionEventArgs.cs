// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the select and deselect events tell.
using System;

namespace Rhino.DocObjects
{
  public class RhinoObjectSelectionEventArgs : EventArgs
  {
    internal RhinoObjectSelectionEventArgs(RhinoDoc doc, RhinoObject[] objects, bool selected)
    {
      Document = doc; RhinoObjects = objects;
    }
    public RhinoDoc Document { get; }
    public RhinoObject[] RhinoObjects { get; }
  }
}
