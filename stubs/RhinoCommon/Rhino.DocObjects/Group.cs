// Plain stand-in of the host's API (RhinoCommon), written from its callers: a group of the document.
using System;

namespace Rhino.DocObjects
{
  public class Group
  {
    internal Group(int index, string name) { Index = index; Name = name; Id = Guid.NewGuid(); }
    public Guid Id { get; }
    public int Index { get; }
    public string Name { get; set; }
  }
}
