// Plain stand-in of the host's API type Rhino.Geometry.CurveEvaluationSide, written from the callers.
namespace Rhino.Geometry;

public enum CurveEvaluationSide
{
  Default,
  Below,
  Above,
}
