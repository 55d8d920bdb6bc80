using System;

namespace TelteRa.License
{
  /// <summary>A key string that does not decode to a valid key.</summary>
  public class BadKeyException : Exception
  {
    public BadKeyException() : base("Bad license key") { }
  }

  /// <summary>A licence (or its part number) that cannot be read or written.</summary>
  public class BadLicenseException : Exception
  {
    public BadLicenseException() : base("Bad license") { }
    public BadLicenseException(string message) : base(message) { }
    public BadLicenseException(string message, Exception inner) : base(message, inner) { }
  }

  /// <summary>A validation code string that does not have the validation code's form.</summary>
  public class BadValidationCodeException : Exception
  {
    public BadValidationCodeException() : base("Bad validation code") { }
  }

  /// <summary>
  /// A validation that failed, with its status. A licence that cannot be read fails with it, so it
  /// is a bad licence to the callers that catch those.
  /// </summary>
  public class ValidationException : BadLicenseException
  {
    public ValidationException(ValidationStatus status)
      : this(status, null)
    {
    }

    public ValidationException(ValidationStatus status, Exception inner)
      : base(string.Format("License validation failed: {0}", status), inner)
    {
      ValidationStatus = status;
    }

    public ValidationStatus ValidationStatus { get; private set; }
  }
}
