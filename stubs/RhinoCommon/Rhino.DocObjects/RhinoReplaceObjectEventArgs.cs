// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the replace-object event tells.
using System;

namespace Rhino.DocObjects
{
  public class RhinoReplaceObjectEventArgs : EventArgs
  {
    internal RhinoReplaceObjectEventArgs(RhinoDoc doc, RhinoObject oldObject, RhinoObject newObject)
    {
      Document = doc; ObjectId = oldObject.Id;
    }
    public RhinoDoc Document { get; }
    public Guid ObjectId { get; }
  }
}
