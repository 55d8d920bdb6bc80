// Plain stand-in of the host's API type Rhino.Geometry.Intersect.LineSphereIntersection, written from the callers.
namespace Rhino.Geometry.Intersect;

public enum LineSphereIntersection
{
  None,
  Single,
  Multiple,
}
