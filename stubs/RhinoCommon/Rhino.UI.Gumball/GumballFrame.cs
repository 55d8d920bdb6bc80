// Plain stand-in of the host's API (RhinoCommon), written from its callers: the frame of a gumball.
using Rhino.Geometry;

namespace Rhino.UI.Gumball
{
  public class GumballFrame
  {
    public Plane Plane { get; set; } = Plane.WorldXY;
    public Vector3d ScaleGripDistance { get; set; } = new Vector3d(1, 1, 1);
  }
}
