namespace TelteRa.License
{
  /// <summary>
  /// The outcome of a licence validation. The validation server answers with these numbers, and
  /// the installer's exit code is the number (0 for Success). 914 has no name on purpose.
  /// </summary>
  public enum ValidationStatus
  {
    Unknown = 0,
    Success = 200,

    InvalidValidationCodeVersion = 302,
    BadKeyChecksum = 303,
    BadLicenseHash = 304,
    BadKeyVersion = 305,
    BadValidationCodeVersion = 306,
    CantSetValidationCode = 307,
    UnableToWriteFile = 308,
    FileReadError = 309,
    FileWriteError = 310,

    ConnectionFailure = 400,

    ResponseIsNotValid = 700,
    ErrorReadingServerResponse = 701,

    InvalidLicense = 800,
    InvalidKey = 801,

    BadKey = 901,
    ExceededMaxValidationCount = 902,
    BadValidationCode = 903,
    BadExpirationDate = 904,
    BadKeyValue = 905,
    BadLocale = 907,
    BadTimeZone = 908,
    ExpiredLicense = 909,

    // Answers of ValidationCode.IsValid
    InvalidHash = 1001,
    InvalidChecksum = 1002,
    InvalidValidationCode = 1003,
    InvalidToleranceUnit = 1004,
    ValidationCodeTooOld = 1005,
    ValidationCodeTooNew = 1006,

    UnknownFailure = 1998,
    UnknownError = 1999,
  }
}
