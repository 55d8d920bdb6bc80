// Plain stand-in of the host's API (RhinoCommon), written from its callers: a drawing hook of the viewports. Its
// Enabled state is kept; as nothing is drawn in this host, its draw methods are never called.
namespace Rhino.Display
{
  public abstract class DisplayConduit
  {
    public bool Enabled { get; set; }
    protected virtual void PreDrawObject(DrawObjectEventArgs e) { }
    protected virtual void DrawOverlay(DrawEventArgs e) { }
  }
}
