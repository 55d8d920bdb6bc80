// Plain stand-in of the host's API (RhinoCommon), written from its callers: a layer of the document.
using System;
using System.Drawing;

namespace Rhino.DocObjects
{
  public class Layer
  {
    internal Layer() { Id = Guid.NewGuid(); }

    public Guid Id { get; internal set; }
    internal int Index { get; set; } = -1;
    public int LayerIndex { get { return Index; } }
    public bool IsExpanded { get; set; }
    public string Name { get; set; } = "";
    internal Color Color { get; set; } = Color.Black;
    public bool IsVisible { get; set; } = true;
    public bool IsLocked { get; set; }
    public Guid ParentLayerId { get; set; }
    public bool IsDeleted { get; internal set; }
  }
}
