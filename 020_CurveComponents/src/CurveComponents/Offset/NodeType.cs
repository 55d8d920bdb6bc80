namespace CurveComponents.Offset
{
  /// <summary>
  /// Represents the intersection type of a polyline vertex
  /// </summary>
  public enum NodeType
  {
    /// <summary>
    /// Represents a standard join using the offset distance
    /// </summary>
    Offset = 0,

    /// <summary>
    /// Represents a cross join, where the two vectors intersect
    /// </summary>
    Cross = 1
  }
}
