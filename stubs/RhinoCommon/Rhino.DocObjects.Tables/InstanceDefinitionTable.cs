// Plain stand-in of the host's API (RhinoCommon), written from its callers: the block definitions of a document.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
  public class InstanceDefinitionTable
  {
    readonly RhinoDoc m_doc;
    readonly List<InstanceDefinition> m_defs = new List<InstanceDefinition>();
    internal InstanceDefinitionTable(RhinoDoc doc) { m_doc = doc; }

    public InstanceDefinition Find(Guid instanceId, bool ignoreDeletedInstanceDefinitions)
    {
      return m_defs.FirstOrDefault(d => d.Id == instanceId);
    }

    public InstanceDefinition this[int index] { get { return index >= 0 && index < m_defs.Count ? m_defs[index] : null; } }

    /// <summary>A new definition of copies of the geometry, moved so that basePoint is its origin; -1 when the name is taken.</summary>
    public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes)
    {
      if (string.IsNullOrEmpty(name) || m_defs.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase))) return -1;
      var idef = new InstanceDefinition { Name = name, Description = description ?? "", Index = m_defs.Count };
      idef.m_objects = DefinitionObjects(geometry, attributes, Transform.Translation(Point3d.Origin - basePoint));
      m_defs.Add(idef);
      RhinoApp.WriteLine("Added block definition \"" + name + "\"");
      return idef.Index;
    }

    /// <summary>Puts copies of the geometry in place of the definition's objects; every instance shows them.</summary>
    public bool ModifyGeometry(int idefIndex, IEnumerable<GeometryBase> newGeometry, IEnumerable<ObjectAttributes> newAttributes)
    {
      var idef = this[idefIndex];
      if (idef == null || newGeometry == null) return false;
      idef.m_objects = DefinitionObjects(newGeometry, newAttributes, Transform.Identity);
      RhinoApp.WriteLine("Changed block definition \"" + idef.Name + "\" geometry (" + idef.m_objects.Length + " objects)");
      return true;
    }

    /// <summary>Reloading a linked definition reads its model file, which this stand-in does not do: false.</summary>
    public bool RefreshLinkedBlock(InstanceDefinition definition) { return false; }

    RhinoObject[] DefinitionObjects(IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes, Transform xform)
    {
      var geometries = geometry.ToList();
      var attrs = (attributes ?? Enumerable.Empty<ObjectAttributes>()).ToList();
      var objects = new List<RhinoObject>();
      for (int i = 0; i < geometries.Count; i++)
      {
        if (geometries[i] == null) continue;
        var a = i < attrs.Count && attrs[i] != null ? attrs[i].Duplicate() : new ObjectAttributes();
        if (geometries[i] is InstanceReferenceGeometry iref)
        {
          var nested = m_defs.FirstOrDefault(d => d.Id == iref.ParentIdefId);
          if (nested != null) objects.Add(new InstanceObject(m_doc, nested, xform * iref.Xform, a));
          continue;
        }
        var g = geometries[i].Duplicate();
        g.Transform(xform);
        objects.Add(new RhinoObject(m_doc, g, a));
      }
      return objects.ToArray();
    }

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
      if (idef == null) return false;
      idef.Name = newName; idef.Description = newDescription;
      RhinoApp.WriteLine("Changed block definition \"" + newName + "\"");
      return true;
    }
  }
}
