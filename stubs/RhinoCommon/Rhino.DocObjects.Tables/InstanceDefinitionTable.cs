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
      return m_defs.FirstOrDefault(d => d.Id == instanceId && !(ignoreDeletedInstanceDefinitions && d.IsDeleted));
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
      if (idef == null || idef.IsDeleted) return false;
      idef.Name = newName; idef.Description = newDescription;
      RhinoApp.WriteLine("Changed block definition \"" + newName + "\"");
      return true;
    }
  }
}
