// Plain stand-in of the host's API type Rhino.Geometry.Intersect.PlaneSphereIntersection, written from the callers.
namespace Rhino.Geometry.Intersect;

public enum PlaneSphereIntersection
{
  None,
  Point,
  Circle,
}
