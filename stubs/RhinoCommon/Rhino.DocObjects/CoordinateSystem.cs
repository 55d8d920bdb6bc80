// Plain stand-in of the host's API (RhinoCommon), written from its callers: the coordinate systems of a viewport.
namespace Rhino.DocObjects
{
  public enum CoordinateSystem
  {
    World = 0,
    Camera = 1,
    Clip = 2,
    Screen = 3
  }
}
