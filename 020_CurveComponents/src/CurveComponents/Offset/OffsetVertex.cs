/*
 * Stores a polyline vertex, its offset direction and a scale of 1/sin of the angle between that
 * direction and the outgoing segment. For example, 90° gives 1 and 45° gives about 1.414.
 */
using System;
using Rhino.Geometry;

namespace CurveComponents.Offset
{
  public class OffsetVertex
  {
    private readonly Point3d _point;
    private readonly Vector3d _direction;
    private readonly double _factor;
    public OffsetVertex(Point3d point, Vector3d direction, Vector3d span)
    {
      _point = point;
      _direction = direction;
      var angle = Vector3d.VectorAngle(direction, span);
      _factor = 1.0 / Math.Sin(angle);
    }

    public Point3d Point { get { return _point; } }

    public Vector3d Direction { get { return _direction; } }

    public double Factor { get { return _factor; } }
  }
}
