// Plain stand-in of the host's API (RhinoCommon), written from its callers: a block instance in the document.
using Rhino.Geometry;

namespace Rhino.DocObjects
{
  public class InstanceObject : RhinoObject
  {
    internal InstanceObject(RhinoDoc doc, InstanceDefinition definition, Transform xform, ObjectAttributes attributes)
      : base(doc, null, attributes)
    {
      InstanceDefinition = definition;
      InstanceXform = xform;
    }
    public InstanceDefinition InstanceDefinition { get; }
    public Transform InstanceXform { get; internal set; }
    public Point3d InsertionPoint { get { return InstanceXform * Point3d.Origin; } }
    public override ObjectType ObjectType { get { return ObjectType.InstanceReference; } }
  }
}
