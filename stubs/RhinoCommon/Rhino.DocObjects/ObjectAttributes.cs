// Plain stand-in of the host's API (RhinoCommon), written from its callers: the attributes of a document object
// (name, layer, colour, groups, user strings).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;

namespace Rhino.DocObjects
{
  public class ObjectAttributes
  {
    List<int> m_groups = new List<int>();
    NameValueCollection m_strings = new NameValueCollection();

    public Guid ObjectId { get; internal set; }
    public string Name { get; set; } = "";
    public int LayerIndex { get; set; }
    public Color ObjectColor { get; set; } = Color.Black;
    public ObjectColorSource ColorSource { get; set; } = ObjectColorSource.ColorFromLayer;
    public bool Visible { get; set; } = true;
    public ObjectMode Mode { get; set; } = ObjectMode.Normal;
    public bool IsInstanceDefinitionObject { get; internal set; }
    public ObjectDecoration ObjectDecoration { get; set; } = ObjectDecoration.None;
    public Guid DisplayModeOverride { get; private set; }
    public bool SetDisplayModeOverride(Rhino.Display.DisplayModeDescription mode) { DisplayModeOverride = mode == null ? Guid.Empty : mode.Id; return mode != null; }
    /// <summary>The colour the object shows: its own, or its layer's.</summary>
    public Color DrawColor(RhinoDoc document)
    {
      if (ColorSource == ObjectColorSource.ColorFromObject || document == null) return ObjectColor;
      var layer = document.Layers.FindIndex(LayerIndex);
      return layer == null ? ObjectColor : layer.Color;
    }
    public int GroupCount { get { return m_groups.Count; } }
    public Rhino.DocObjects.Custom.UserDataList UserData { get; private set; } = new Rhino.DocObjects.Custom.UserDataList();

    public void AddToGroup(int groupIndex) { if (!m_groups.Contains(groupIndex)) m_groups.Add(groupIndex); }
    public void RemoveFromGroup(int groupIndex) { m_groups.Remove(groupIndex); }
    public void RemoveFromAllGroups() { m_groups.Clear(); }
    public int[] GetGroupList() { return m_groups.Count == 0 ? null : m_groups.ToArray(); }

    public bool SetUserString(string key, string value)
    {
      if (value == null) m_strings.Remove(key); else m_strings[key] = value;
      return true;
    }
    public string GetUserString(string key) { return m_strings[key]; }
    public NameValueCollection GetUserStrings() { return new NameValueCollection(m_strings); }
    public int UserStringCount { get { return m_strings.Count; } }

    public ObjectAttributes Duplicate()
    {
      var dup = (ObjectAttributes)MemberwiseClone();
      dup.m_groups = new List<int>(m_groups);
      dup.m_strings = new NameValueCollection(m_strings);
      dup.UserData = UserData.Copy();
      return dup;
    }
  }
}
