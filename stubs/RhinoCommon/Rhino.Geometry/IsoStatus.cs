// Plain stand-in of the host's API type Rhino.Geometry.IsoStatus, written from the callers.
namespace Rhino.Geometry;

public enum IsoStatus
{
  None,
  X,
  Y,
  West,
  South,
  East,
  North,
}
