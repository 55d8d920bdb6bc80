// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a conduit is given to grow the
// box the viewports must show.
using Rhino.Geometry;

namespace Rhino.Display
{
  public class CalculateBoundingBoxEventArgs : DrawEventArgs
  {
    BoundingBox m_box = BoundingBox.Empty;
    internal CalculateBoundingBoxEventArgs(RhinoViewport viewport, DisplayPipeline display) : base(viewport, display) { }
    public void IncludeBoundingBox(BoundingBox box) { m_box.Union(box); }
  }
}
