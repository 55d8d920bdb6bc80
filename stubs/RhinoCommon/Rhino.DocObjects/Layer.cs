// Plain stand-in of the host's API (RhinoCommon), written from its callers: a layer of the document.
using System;
using System.Drawing;

namespace Rhino.DocObjects
{
  public class Layer
  {
    public Layer() { Id = Guid.NewGuid(); }
    public static Layer GetDefaultLayerProperties() { return new Layer(); }

    public Guid Id { get; internal set; }
    public int Index { get; internal set; } = -1;
    public int LayerIndex { get { return Index; } }
    public bool IsExpanded { get; set; }
    public string Name { get; set; } = "";
    public string FullPath { get { return Name; } }
    public Color Color { get; set; } = Color.Black;
    public bool IsVisible { get; set; } = true;
    public bool IsLocked { get; set; }
    public Guid ParentLayerId { get; set; }
    public bool IsDeleted { get; internal set; }
  }
}
