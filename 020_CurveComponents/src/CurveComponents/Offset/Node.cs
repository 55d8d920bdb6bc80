/*
 * A point on an offset outline with its node type, plus the shared tolerances used for coincidence
 * and length checks.
 */
using System;
using Rhino.Geometry;

namespace CurveComponents.Offset
{
  public class Node
  {
    public const double CoincidenceTolerance = 1.0e-8;
    public const double ZeroLengthTolerance = 1.0e-6;

    public Node(Point3d point, NodeType type)
    {
      Point = point;
      Type = type;
    }
    public Point3d Point { get; set; }
    public NodeType Type { get; set; }
  }
}
