// Plain stand-in of the host's API type Rhino.Geometry.BrepSolidOrientation, written from the callers.
namespace Rhino.Geometry;

public enum BrepSolidOrientation
{
  None = 0,
  Outward = 1,
  Inward = -1,
  Unknown = 2,
}
