// Plain stand-in of the host's API type Rhino.Geometry.ComponentIndexType, written from the callers.
namespace Rhino.Geometry;

public enum ComponentIndexType
{
  InvalidType,
  PolycurveSegment,
  BrepVertex,
  BrepEdge,
  BrepFace,
  BrepTrim,
  BrepLoop,
  MeshVertex,
  MeshTopologyVertex,
  MeshTopologyEdge,
  MeshFace,
}
