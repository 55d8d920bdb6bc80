using System;

namespace VectorComponents.PointComponents
{
  /// <summary>
  /// Each axis is its own bit, so values can be combined. XY is 1|2 = 3, XZ is 1|4 = 5, YZ is 2|4 =
  /// 6 and XYZ is 7. This form cannot express order, so YX and XY are the same value.
  /// </summary>
  [Flags]
  public enum CoordinateMaskLegacy
  {
    None = 0,
    X = 1,
    Y = 2,
    Z = 4,
    XY = X | Y,
    XZ = X | Z,
    YZ = Y | Z,
    XYZ = XY | Z,
  }

  /// <summary>
  /// Each value names its axes in the order they are used, so XZY differs from XYZ. The numbers
  /// come from declaration order, with X = 1 up to ZYX = 15. Add new members only at the end,
  /// because stored or cast integers depend on these positions. The numbers do not match
  /// CoordinateMaskLegacy: XY is 2 here but 3 there, so converting between the two needs an
  /// explicit mapping.
  /// </summary>
  public enum CoordinateMask : int
  {
    /// <summary>
    /// Unset
    /// </summary>
    Unset = 0,

    /// <summary>
    /// Single coordinate
    /// </summary>
    X,

    /// <summary>
    /// Dual coordinate
    /// </summary>
    XY,

    /// <summary>
    /// Dual coordinate
    /// </summary>
    XZ,

    /// <summary>
    /// Triple coordinate
    /// </summary>
    XYZ,

    /// <summary>
    /// Triple coordinate
    /// </summary>
    XZY,

    /// <summary>
    /// Single coordinate
    /// </summary>
    Y,

    /// <summary>
    /// Dual coordinate
    /// </summary>
    YX,

    /// <summary>
    /// Dual coordinate
    /// </summary>
    YZ,

    /// <summary>
    /// Triple coordinate
    /// </summary>
    YXZ,

    /// <summary>
    /// Triple coordinate
    /// </summary>
    YZX,

    /// <summary>
    /// Single coordinate
    /// </summary>
    Z,

    /// <summary>
    /// Dual coordinate
    /// </summary>
    ZX,

    /// <summary>
    /// Dual coordinate
    /// </summary>
    ZY,

    /// <summary>
    /// Triple coordinate
    /// </summary>
    ZXY,

    /// <summary>
    /// Triple coordinate
    /// </summary>
    ZYX,
  }
}
