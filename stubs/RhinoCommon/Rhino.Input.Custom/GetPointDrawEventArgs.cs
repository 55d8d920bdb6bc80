// Plain stand-in of the host's API (RhinoCommon), written from its callers: what GetPoint.DynamicDraw tells.
using Rhino.Geometry;

namespace Rhino.Input.Custom
{
  public class GetPointDrawEventArgs : Rhino.Display.DrawEventArgs
  {
    internal GetPointDrawEventArgs(Rhino.Display.RhinoViewport viewport, Rhino.Display.DisplayPipeline display)
      : base(viewport, display)
    {
    }
  }
}
