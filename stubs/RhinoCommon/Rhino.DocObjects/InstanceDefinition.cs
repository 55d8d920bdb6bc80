// Plain stand-in of the host's API (RhinoCommon), written from its callers: a block definition:
// named geometry that instances place.
using System;

namespace Rhino.DocObjects
{
  public class InstanceDefinition
  {
    internal RhinoObject[] m_objects = new RhinoObject[0];
    internal InstanceDefinition() { }
    public Guid Id { get; } = Guid.NewGuid();
    public int Index { get; internal set; } = -1;
    public string Name { get; internal set; } = "";
    public string Description { get; internal set; } = "";
    public InstanceDefinitionUpdateType UpdateType { get; internal set; } = InstanceDefinitionUpdateType.Static;
    public string SourceArchive { get; internal set; } = "";
    public RhinoObject[] GetObjects() { return (RhinoObject[])m_objects.Clone(); }
  }
}
