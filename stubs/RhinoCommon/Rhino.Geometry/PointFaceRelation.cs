// Plain stand-in of the host's API type Rhino.Geometry.PointFaceRelation, written from the callers.
namespace Rhino.Geometry;

public enum PointFaceRelation
{
  Exterior,
  Interior,
  Boundary,
}
