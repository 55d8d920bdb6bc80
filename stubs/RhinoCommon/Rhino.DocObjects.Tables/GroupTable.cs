// Plain stand-in of the host's API (RhinoCommon), written from its callers: the groups of a document.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.DocObjects.Tables
{
  public class GroupTable
  {
    readonly RhinoDoc m_doc;
    readonly List<Group> m_groups = new List<Group>();
    internal GroupTable(RhinoDoc doc) { m_doc = doc; }

    public int Count { get { return m_groups.Count; } }
    public int Add() { return Add("Group" + (m_groups.Count + 1).ToString("00")); }
    public int Add(string groupName)
    {
      m_groups.Add(new Group(m_groups.Count, groupName));
      return m_groups.Count - 1;
    }
    /// <summary>A new group holding those objects; its index.</summary>
    public int Add(IEnumerable<Guid> objectIds) { return Add(null, objectIds); }
    public int Add(string groupName, IEnumerable<Guid> objectIds)
    {
      int index = groupName == null ? Add() : Add(groupName);
      foreach (var id in objectIds) AddToGroup(index, id);
      return index;
    }
    public bool AddToGroup(int groupIndex, Guid objectId)
    {
      var obj = m_doc.Objects.FindId(objectId);
      if (obj == null || groupIndex < 0 || groupIndex >= m_groups.Count) return false;
      var attributes = obj.Attributes.Duplicate();
      attributes.AddToGroup(groupIndex);
      return m_doc.Objects.ModifyAttributes(obj, attributes, true);
    }
    public RhinoObject[] GroupMembers(int groupIndex)
    {
      return m_doc.Objects.Where(o => (o.Attributes.GetGroupList() ?? new int[0]).Contains(groupIndex)).ToArray();
    }
    public Group FindIndex(int groupIndex) { return groupIndex >= 0 && groupIndex < m_groups.Count ? m_groups[groupIndex] : null; }
  }
}
