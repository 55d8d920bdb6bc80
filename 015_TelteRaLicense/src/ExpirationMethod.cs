namespace TelteRa.License
{
  /// <summary>
  /// How a key expires; a key stores it in 3 bits and the serial number in one digit.
  /// </summary>
  public enum ExpirationMethod
  {
    Undefined = 0,
    NeverExpires = 1,
    MonthsFromActivation = 2,
    /// <summary>Expires on the date held by the expiration counter (and its days from version 6).</summary>
    FixedDate = 3,
    Count = 4,
  }
}
