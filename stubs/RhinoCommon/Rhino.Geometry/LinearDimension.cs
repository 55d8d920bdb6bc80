// Plain stand-in of the host's API type Rhino.Geometry.LinearDimension, written from the callers.
using System;
using System.Collections.Generic;

namespace Rhino.Geometry;

/// <summary>A linear dimension between two points of its plane, with the text at a third.</summary>
[Serializable]
public class LinearDimension : AnnotationBase
{
  public LinearDimension(Plane dimensionPlane, Point2d extensionLine1End, Point2d extensionLine2End, Point2d pointOnDimensionLine)
  {
    Plane = dimensionPlane;
    ExtensionLine1End = extensionLine1End;
    ExtensionLine2End = extensionLine2End;
    DimensionLinePoint = pointOnDimensionLine;
  }

  internal Point2d ExtensionLine1End { get; set; }
  internal Point2d ExtensionLine2End { get; set; }
  internal Point2d DimensionLinePoint { get; set; }

  internal override IEnumerable<Point2d> PlanePoints()
  {
    return new Point2d[] { ExtensionLine1End, ExtensionLine2End, DimensionLinePoint };
  }

  internal override GeometryBase DuplicateCore()
  {
    return new LinearDimension(Plane, ExtensionLine1End, ExtensionLine2End, DimensionLinePoint) { Text = Text, TextHeight = TextHeight };
  }
}
