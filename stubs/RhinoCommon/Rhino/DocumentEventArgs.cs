// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the document events tell.
using System;

namespace Rhino
{
  public class DocumentEventArgs : EventArgs
  {
    internal DocumentEventArgs(RhinoDoc doc) { Document = doc; }
    public RhinoDoc Document { get; }
    public int DocumentId { get { return (int)DocumentSerialNumber; } }
    internal uint DocumentSerialNumber { get { return Document == null ? 0 : Document.RuntimeSerialNumber; } }
  }
}
