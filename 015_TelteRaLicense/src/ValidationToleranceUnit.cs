namespace TelteRa.License
{
  /// <summary>
  /// The unit of the tolerance a validation code carries.
  /// </summary>
  public enum ValidationToleranceUnit
  {
    Seconds,
    Minutes,
    Hours,
  }
}
