// Plain stand-in of the host's API type Rhino.Geometry.CurveEnd, written from the callers.
namespace Rhino.Geometry;

public enum CurveEnd
{
  None = 0,
  Start = 1,
  End = 2,
  Both = 3,
}
