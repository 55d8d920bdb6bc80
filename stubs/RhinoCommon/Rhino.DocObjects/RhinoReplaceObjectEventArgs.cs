// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the replace-object event tells.
using System;

namespace Rhino.DocObjects
{
  public class RhinoReplaceObjectEventArgs : EventArgs
  {
    internal RhinoReplaceObjectEventArgs(RhinoDoc doc, RhinoObject oldObject, RhinoObject newObject)
    {
      Document = doc; OldRhinoObject = oldObject; NewRhinoObject = newObject;
    }
    public RhinoDoc Document { get; }
    public Guid ObjectId { get { return OldRhinoObject.Id; } }
    public RhinoObject OldRhinoObject { get; }
    public RhinoObject NewRhinoObject { get; }
  }
}
