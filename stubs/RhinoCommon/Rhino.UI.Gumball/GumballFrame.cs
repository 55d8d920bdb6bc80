// Plain stand-in of the host's API (RhinoCommon), written from its callers: the frame of a gumball.
using Rhino.Geometry;

namespace Rhino.UI.Gumball
{
  public class GumballFrame
  {
    public Plane Plane { get; set; } = Plane.WorldXY;
  }
}
