// Plain stand-in of the host's API type Rhino.Geometry.Intersect.LineCircleIntersection, written from the callers.
namespace Rhino.Geometry.Intersect;

public enum LineCircleIntersection
{
  None,
  Single,
  Multiple,
}
