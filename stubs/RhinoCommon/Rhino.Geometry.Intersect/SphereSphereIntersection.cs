// Plain stand-in of the host's API type Rhino.Geometry.Intersect.SphereSphereIntersection, written from the callers.
namespace Rhino.Geometry.Intersect;

public enum SphereSphereIntersection
{
  None,
  Point,
  Circle,
  Overlap,
}
