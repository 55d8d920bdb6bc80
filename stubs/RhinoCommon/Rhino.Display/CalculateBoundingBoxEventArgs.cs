// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a conduit is given to grow the
// box the viewports must show.
using Rhino.Geometry;

namespace Rhino.Display
{
  public class CalculateBoundingBoxEventArgs : DrawEventArgs
  {
    internal CalculateBoundingBoxEventArgs(RhinoViewport viewport, DisplayPipeline display) : base(viewport, display) { }
    /// <summary>Nothing is shown, so no view is fitted to the box: it is not kept.</summary>
    public void IncludeBoundingBox(BoundingBox box) { }
  }
}
