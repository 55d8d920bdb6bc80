// Plain stand-in of the host's API (RhinoCommon), written from its callers: a document object holding a Brep.
namespace Rhino.DocObjects
{
  public class BrepObject : RhinoObject
  {
    internal BrepObject(RhinoDoc doc, Rhino.Geometry.Brep brep, ObjectAttributes attributes) : base(doc, brep, attributes) { }
    public Rhino.Geometry.Brep BrepGeometry { get { return Geometry as Rhino.Geometry.Brep; } }
  }
}
