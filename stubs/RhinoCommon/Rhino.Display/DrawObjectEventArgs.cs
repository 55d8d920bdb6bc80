// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a conduit is told before an
// object is drawn.
namespace Rhino.Display
{
  public class DrawObjectEventArgs : DrawEventArgs
  {
    internal DrawObjectEventArgs(RhinoViewport viewport, DisplayPipeline display, Rhino.DocObjects.RhinoObject obj) : base(viewport, display) { RhinoObject = obj; }
    public Rhino.DocObjects.RhinoObject RhinoObject { get; }
    public bool DrawObject { get; set; } = true;
  }
}
