// Plain stand-in of the host's API (RhinoCommon), written from its callers: a block definition: named geometry
// that instances place.
using System;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
  public class InstanceDefinition
  {
    internal RhinoObject[] m_objects;

    internal InstanceDefinition(int index, string name, string description, Point3d basePoint, RhinoObject[] objects)
    {
      Index = index; Name = name; Description = description; BasePoint = basePoint; m_objects = objects; Id = Guid.NewGuid();
    }
    public Guid Id { get; }
    public int Index { get; }
    public string Name { get; set; }
    public string Description { get; set; }
    internal Point3d BasePoint { get; }
    public InstanceDefinitionUpdateType UpdateType { get; internal set; } = InstanceDefinitionUpdateType.Static;
    public string SourceArchive { get; internal set; } = "";
    public bool IsDeleted { get; internal set; }
    public int ObjectCount { get { return m_objects.Length; } }
    public RhinoObject Object(int index) { return m_objects[index]; }
    public RhinoObject[] GetObjects() { return (RhinoObject[])m_objects.Clone(); }
  }
}
