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
    public bool IsExpanded { get; }
    public string Name { get; set; } = "";
    internal Color Color { get; set; } = Color.Black;
    public bool IsVisible { get; } = true;
    public bool IsLocked { get; }
    public Guid ParentLayerId { get; }
    public bool IsDeleted { get; }
  }
}
