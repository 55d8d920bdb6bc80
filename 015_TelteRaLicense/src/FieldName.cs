namespace TelteRa.License
{
  /// <summary>
  /// The fields of the 100-bit binary key.
  /// </summary>
  public enum FieldName
  {
    ImplementationVersion,
    Product,
    Version,
    RequiresValidation,
    Locked,
    Upgrade,
    Edition,
    Language,
    ExpirationMethod,
    ExpirationCounter,
    ExpirationCounterDays,
    SequenceNumber,
    Fingerprint,
    VendorId,
    LicenseCount,
    Reserved,
    Checksum,
  }
}
