namespace TelteRa.License
{
  /// <summary>
  /// The product a key is for; a key stores it in 4 bits, so every value stays below 16.
  /// </summary>
  public enum Product
  {
    Undefined = 0,
    Rhino = 1,
    Flamingo = 2,
    Penguin = 3,
    Bongo = 4,
    AccuRender = 5,
    Brazil = 6,
    AccuRenderNXT = 7,
    nXtRenderFarm = 8,
    Rhino2 = 9,
    MacRhino = 10,
    /// <summary>Products from here on take the newer part number layout.</summary>
    BJ = 11,
    Count = 12,
  }
}
