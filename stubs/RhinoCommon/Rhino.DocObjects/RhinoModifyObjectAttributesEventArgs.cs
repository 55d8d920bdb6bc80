// Plain stand-in of the host's API (RhinoCommon), written from its callers: what the modify-attributes event tells.
using System;

namespace Rhino.DocObjects
{
  public class RhinoModifyObjectAttributesEventArgs : EventArgs
  {
    internal RhinoModifyObjectAttributesEventArgs(RhinoDoc doc, RhinoObject obj, ObjectAttributes oldAttributes, ObjectAttributes newAttributes)
    {
      Document = doc; RhinoObject = obj; NewAttributes = newAttributes;
    }
    public RhinoDoc Document { get; }
    public RhinoObject RhinoObject { get; }
    public ObjectAttributes NewAttributes { get; }
  }
}
