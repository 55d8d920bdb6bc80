// Plain stand-in of the host's API (RhinoCommon), written from its callers: a document object holding the
// control of a cage edit.
namespace Rhino.DocObjects
{
  public class MorphControlObject : RhinoObject
  {
    internal MorphControlObject(RhinoDoc doc, Rhino.Geometry.MorphControl control, ObjectAttributes attributes) : base(doc, control, attributes) { }
  }
}
