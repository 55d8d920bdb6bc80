// Plain stand-in of the host's API type Rhino.Geometry.Intersect.PlaneCircleIntersection, written from the callers.
namespace Rhino.Geometry.Intersect;

public enum PlaneCircleIntersection
{
  None,
  Tangent,
  Secant,
  Parallel,
  Coincident,
}
