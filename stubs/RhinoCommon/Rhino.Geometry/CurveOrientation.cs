// Plain stand-in of the host's API type Rhino.Geometry.CurveOrientation, written from the callers.
namespace Rhino.Geometry;

public enum CurveOrientation
{
  Undefined = 0,
  Clockwise = -1,
  CounterClockwise = 1,
}
