// Plain stand-in of the host's API type Rhino.Geometry.CurveSimplifyOptions, written from the callers.
using System;

namespace Rhino.Geometry;

[Flags]
public enum CurveSimplifyOptions
{
  None = 0,
  SplitAtFullyMultipleKnots = 1,
  RebuildLines = 2,
  RebuildArcs = 4,
  RebuildRationals = 8,
  AdjustG1 = 16,
  Merge = 32,
  All = 63,
}
