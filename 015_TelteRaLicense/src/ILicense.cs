namespace TelteRa.License
{
  /// <summary>
  /// An installed licence: its key, its validation code and the transport string that holds both.
  /// </summary>
  public interface ILicense
  {
    string LicenseString { get; set; }
    IKey Key { get; set; }
    IValidationCode ValidationCode { get; set; }
    bool HasBeenValidated { get; }
    int GetDaysUntilValidationGracePeriodExpires();
  }
}
