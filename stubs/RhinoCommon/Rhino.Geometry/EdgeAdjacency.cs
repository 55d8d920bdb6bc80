// Plain stand-in of the host's API type Rhino.Geometry.EdgeAdjacency, written from the callers.
namespace Rhino.Geometry;

public enum EdgeAdjacency
{
  None,
  Naked,
  Interior,
  NonManifold,
}
