using System;

namespace TelteRa.License
{
  /// <summary>
  /// A validation code: the server's answer that ties a key to the time its validation began.
  /// </summary>
  public interface IValidationCode
  {
    string ValidationCodeString { get; set; }
    DateTime ValidationInitiationDate { get; set; }
    ValidationStatus IsValid(IKey key);
  }
}
