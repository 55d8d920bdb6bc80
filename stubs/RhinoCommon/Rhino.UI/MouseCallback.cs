// Plain stand-in of the host's API (RhinoCommon), written from its callers: a hook on the mouse in the viewports.
// This host has no viewports on screen, so no mouse event ever reaches it.
namespace Rhino.UI
{
  public abstract class MouseCallback
  {
    public bool Enabled { get; set; }
    protected virtual void OnMouseDown(MouseCallbackEventArgs e) { }
    protected virtual void OnMouseMove(MouseCallbackEventArgs e) { }
    protected virtual void OnMouseUp(MouseCallbackEventArgs e) { }
  }
}
