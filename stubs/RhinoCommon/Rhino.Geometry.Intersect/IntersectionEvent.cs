// Plain stand-in of the host's API type Rhino.Geometry.Intersect.IntersectionEvent, written from the callers.
using System;

namespace Rhino.Geometry.Intersect;

/// <summary>One intersection between two curves (or a curve and a surface): a point or an overlap.</summary>
public class IntersectionEvent
{
  internal IntersectionEvent() { }

  public bool IsPoint { get; internal set; } = true;
  public bool IsOverlap { get { return !IsPoint; } }
  public Point3d PointA { get; internal set; }
  public Point3d PointA2 { get; internal set; }
  public Point3d PointB { get; internal set; }
  public Point3d PointB2 { get; internal set; }
  public double ParameterA { get; internal set; }
  public double ParameterB { get; internal set; }
  public Interval OverlapA { get; internal set; }
  public Interval OverlapB { get; internal set; }

  internal static IntersectionEvent AtPoint(Point3d a, double ta, Point3d b, double tb)
  {
    return new IntersectionEvent
    {
      PointA = a, PointA2 = a, PointB = b, PointB2 = b,
      ParameterA = ta, ParameterB = tb,
      OverlapA = new Interval(ta, ta), OverlapB = new Interval(tb, tb),
    };
  }
}
