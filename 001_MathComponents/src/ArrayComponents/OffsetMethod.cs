namespace MathComponents.ArrayComponents
{
  /// <summary>
  /// How Relative Item has offset paths and items in the current solution; None before any solve.
  /// </summary>
  public enum OffsetMethod
  {
    None
  }
}
