// Plain stand-in of the host's API (RhinoCommon), written from its callers: the block definitions of a document.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
  public class InstanceDefinitionTable : IEnumerable<InstanceDefinition>
  {
    readonly RhinoDoc m_doc;
    readonly List<InstanceDefinition> m_defs = new List<InstanceDefinition>();
    internal InstanceDefinitionTable(RhinoDoc doc) { m_doc = doc; }

    public int Count { get { return m_defs.Count; } }
    public InstanceDefinition this[int index] { get { return m_defs[index]; } }
    public IEnumerator<InstanceDefinition> GetEnumerator() { return m_defs.Where(d => !d.IsDeleted).GetEnumerator(); }
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

    /// <summary>A definition made of copies of the geometry; its index, or -1 when the name is taken.</summary>
    public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes)
    {
      if (Find(name, true) != null) return -1;
      var geo = geometry.ToList();
      var att = attributes?.ToList();
      var objects = geo.Select((g, i) => new RhinoObject(m_doc, g.Duplicate(), att != null && i < att.Count ? att[i].Duplicate() : null)).ToArray();
      foreach (var o in objects) o.Attributes.IsInstanceDefinitionObject = true;
      m_defs.Add(new InstanceDefinition(m_defs.Count, name, description, basePoint, objects));
      RhinoApp.WriteLine("Added block definition \"" + name + "\"");
      return m_defs.Count - 1;
    }
    public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry) { return Add(name, description, basePoint, geometry, null); }

    public InstanceDefinition Find(string instanceDefinitionName, bool ignoreDeletedInstanceDefinitions)
    {
      return m_defs.FirstOrDefault(d => string.Equals(d.Name, instanceDefinitionName, StringComparison.OrdinalIgnoreCase) && !(ignoreDeletedInstanceDefinitions && d.IsDeleted));
    }
    public InstanceDefinition Find(Guid instanceId, bool ignoreDeletedInstanceDefinitions)
    {
      return m_defs.FirstOrDefault(d => d.Id == instanceId && !(ignoreDeletedInstanceDefinitions && d.IsDeleted));
    }
    public InstanceDefinition FindIndex(int index) { return index >= 0 && index < m_defs.Count ? m_defs[index] : null; }

    /// <summary>Makes a linked definition static: it no longer refers to its file.</summary>
    public bool DestroySourceArchive(InstanceDefinition definition, bool quiet)
    {
      if (definition == null || definition.UpdateType == InstanceDefinitionUpdateType.Static) return false;
      definition.UpdateType = InstanceDefinitionUpdateType.Static;
      definition.SourceArchive = "";
      return true;
    }

    public bool Modify(InstanceDefinition idef, string newName, string newDescription, bool quiet)
    {
      if (idef == null || idef.IsDeleted) return false;
      idef.Name = newName; idef.Description = newDescription;
      RhinoApp.WriteLine("Changed block definition \"" + newName + "\"");
      return true;
    }
  }
}
