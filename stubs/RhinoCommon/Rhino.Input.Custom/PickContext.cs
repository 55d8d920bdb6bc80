// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a pick is tested against.
using System;
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
  public class PickContext : IDisposable
  {
    public Rhino.Display.RhinoView View { get; set; }
    public PickStyle PickStyle { get; set; }
    public Line PickLine { get; set; }
    public void SetPickTransform(Transform transform) { }
    public void UpdateClippingPlanes() { }
    public void Dispose() { }
  }
}
