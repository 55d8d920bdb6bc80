// Plain stand-in of the host's API (RhinoCommon), written from its callers: a construction plane of a viewport.
using Rhino.Geometry;

namespace Rhino.DocObjects
{
  public class ConstructionPlane
  {
    public Plane Plane { get; set; } = Plane.WorldXY;
    public double GridSpacing { get; set; } = 1.0;
    public int GridLineCount { get; set; } = 70;
  }
}
