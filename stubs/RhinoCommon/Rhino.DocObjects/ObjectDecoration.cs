// Plain stand-in of the host's API (RhinoCommon), written from its callers: the arrowheads of a curve object.
using System;

namespace Rhino.DocObjects
{
  [Flags]
  public enum ObjectDecoration
  {
    None = 0,
    StartArrowhead = 8,
    EndArrowhead = 16,
    BothArrowhead = 24
  }
}
