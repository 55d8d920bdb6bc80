using System;

namespace TelteRa.License
{
  /// <summary>
  /// A licence key as the licence and its validation code read it.
  /// </summary>
  public interface IKey
  {
    string KeyString { get; set; }
    string ShortKeyString { get; }
    Product Product { get; }
    double Version { get; }
    Edition Edition { get; }
    bool RequiresValidation { get; }
    bool Upgrade { get; }
    ExpirationMethod ExpirationMethod { get; }
    DateTime ExpirationDate { get; }
    bool IsValid();
  }
}
