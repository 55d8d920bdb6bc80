// Plain stand-in of the host's API (RhinoCommon), written from its callers: a gumball: a frame that can be dragged.
using System;
using Rhino.Geometry;

namespace Rhino.UI.Gumball
{
  public class GumballObject : IDisposable
  {
    public GumballFrame Frame { get; set; } = new GumballFrame();
    public bool SetFromPlane(Plane plane) { Frame = new GumballFrame { Plane = plane }; return plane.IsValid; }
    public void Dispose() { }
  }
}
