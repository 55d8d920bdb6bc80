// Plain stand-in of the host's API (RhinoCommon), written from its callers: the attributes of a document object
// (name, layer, colour, user strings).
using System;
using System.Collections.Specialized;
using System.Drawing;

namespace Rhino.DocObjects
{
  public class ObjectAttributes : IDisposable
  {
    public void Dispose() { }
    NameValueCollection m_strings = new NameValueCollection();

    public Guid ObjectId { get; internal set; }
    public string Name { get; set; } = "";
    public int LayerIndex { get; set; }
    public Color ObjectColor { get; set; } = Color.Black;
    public ObjectColorSource ColorSource { get; set; } = ObjectColorSource.ColorFromLayer;
    public ObjectMode Mode { get; set; } = ObjectMode.Normal;
    public ObjectDecoration ObjectDecoration { get; set; } = ObjectDecoration.None;
    /// <summary>Nothing is drawn in this host: the override is not kept.</summary>
    public bool SetDisplayModeOverride(Rhino.Display.DisplayModeDescription mode) { return mode != null; }
    /// <summary>The colour the object shows: its own, or its layer's.</summary>
    public Color DrawColor(RhinoDoc document)
    {
      if (ColorSource == ObjectColorSource.ColorFromObject || document == null) return ObjectColor;
      var layer = document.Layers.FindIndex(LayerIndex);
      return layer == null ? ObjectColor : layer.Color;
    }
    public Rhino.DocObjects.Custom.UserDataList UserData { get; private set; } = new Rhino.DocObjects.Custom.UserDataList();

    /// <summary>Nothing in this host reads groups back: the membership is not kept.</summary>
    public void AddToGroup(int groupIndex) { }

    public bool SetUserString(string key, string value)
    {
      if (value == null) m_strings.Remove(key); else m_strings[key] = value;
      return true;
    }
    public string GetUserString(string key) { return m_strings[key]; }

    public ObjectAttributes Duplicate()
    {
      var dup = (ObjectAttributes)MemberwiseClone();
      dup.m_strings = new NameValueCollection(m_strings);
      dup.UserData = UserData.Copy();
      return dup;
    }
  }
}
