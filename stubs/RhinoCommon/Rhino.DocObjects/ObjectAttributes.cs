// Plain stand-in of the host's API (RhinoCommon), written from its callers: the attributes of a document object
// (name, layer, colour, groups, user strings).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;

namespace Rhino.DocObjects
{
  public class ObjectAttributes : IDisposable
  {
    public void Dispose() { }
    List<int> m_groups = new List<int>();
    NameValueCollection m_strings = new NameValueCollection();

    public Guid ObjectId { get; internal set; }
    public string Name { get; set; } = "";
    public int LayerIndex { get; set; }
    public Color ObjectColor { get; set; } = Color.Black;
    public ObjectColorSource ColorSource { get; set; } = ObjectColorSource.ColorFromLayer;
    internal bool Visible { get; set; } = true;
    public ObjectMode Mode { get; set; } = ObjectMode.Normal;
    public ObjectDecoration ObjectDecoration { get; set; } = ObjectDecoration.None;
    Guid m_display_mode;
    public bool SetDisplayModeOverride(Rhino.Display.DisplayModeDescription mode) { m_display_mode = mode == null ? Guid.Empty : mode.Id; return mode != null; }
    /// <summary>The colour the object shows: its own, or its layer's.</summary>
    public Color DrawColor(RhinoDoc document)
    {
      if (ColorSource == ObjectColorSource.ColorFromObject || document == null) return ObjectColor;
      var layer = document.Layers.FindIndex(LayerIndex);
      return layer == null ? ObjectColor : layer.Color;
    }
    public Rhino.DocObjects.Custom.UserDataList UserData { get; private set; } = new Rhino.DocObjects.Custom.UserDataList();

    public void AddToGroup(int groupIndex) { if (!m_groups.Contains(groupIndex)) m_groups.Add(groupIndex); }

    public bool SetUserString(string key, string value)
    {
      if (value == null) m_strings.Remove(key); else m_strings[key] = value;
      return true;
    }
    public string GetUserString(string key) { return m_strings[key]; }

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
