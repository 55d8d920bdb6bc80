// Plain stand-in of the host's API type Rhino.Geometry.Morphs.TwistSpaceMorph, written from the callers.
using System;
using Rhino.Geometry;

namespace Rhino.Geometry.Morphs;

/// <summary>Rotates space about the axis, by nothing at its start up to the full angle at its end.</summary>
public class TwistSpaceMorph : SpaceMorph
{
  public Line TwistAxis { get; set; }
  public double TwistAngleRadians { get; set; }
  public bool InfiniteTwist { get; set; }

  public override Point3d MorphPoint(Point3d point)
  {
    Line axis = TwistAxis;
    double t = MorphMath.AxisParameter(axis.From, axis.To, point);
    if (!InfiniteTwist) t = Math.Max(0.0, Math.Min(1.0, t));
    Vector3d d = new Vector3d(axis.To.X - axis.From.X, axis.To.Y - axis.From.Y, axis.To.Z - axis.From.Z);
    return MorphMath.Rotate(point, axis.From, d, t * TwistAngleRadians);
  }
}
