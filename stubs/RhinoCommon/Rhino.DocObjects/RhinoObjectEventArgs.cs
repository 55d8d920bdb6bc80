// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the object events of the document tell.
using System;

namespace Rhino.DocObjects
{
  public class RhinoObjectEventArgs : EventArgs
  {
    internal RhinoObjectEventArgs(RhinoObject obj) { TheObject = obj; }
    public RhinoObject TheObject { get; }
    public Guid ObjectId { get { return TheObject.Id; } }
  }
}
