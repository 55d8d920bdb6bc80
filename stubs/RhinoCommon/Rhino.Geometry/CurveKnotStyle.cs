// Plain stand-in of the host's API type Rhino.Geometry.CurveKnotStyle, written from the callers.
namespace Rhino.Geometry;

public enum CurveKnotStyle
{
  Uniform,
  Chord,
  SqrtChord,
  UniformPeriodic,
  ChordPeriodic,
  SqrtChordPeriodic,
}
