/*
 * Declares the numeric shape type codes and a choice between big and little byte order.
 */
using System;

namespace IOComponents.ShapeFile
{
  /// <summary>
  /// Enum of all shape types.
  /// </summary>
  internal enum ShapeType
  {
    /// <summary>
    /// Codes are explicit and not contiguous, so casting an unlisted integer, such as 2, gives a
    /// value that matches no named member.
    /// </summary>
    Null = 0,
    Point = 1,
    PolyLine = 3,
    Polygon = 5,
    MultiPoint = 8,
    PointZ = 11,
    PolyLineZ = 13,
    PolygonZ = 15,
    MultiPointZ = 18,
    PointM = 21,
    PolyLineM = 23,
    PolygonM = 25,
    MultiPointM = 28,
    MultiPatch = 31
  };

  internal enum EndianOrder
  {
    Big,
    Little
  }
}
