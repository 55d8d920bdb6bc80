namespace CurveComponents.Offset
{

  /// <summary>
  /// Represents a status regarding the validity of an offset edge
  /// </summary>
  public enum EdgeValidity
  {
    Unset = 0,
    Valid = 1,
    AntiParallel = 2,
    Intersecting = 3,
    TooClose = 4
  }
}
