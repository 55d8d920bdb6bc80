/*
 * Wraps the license library's License and Key types in static helpers. They turn a
 * transport-format license string or a CD-Key into the values the wizard needs: days left in the
 * validation grace period, whether the license is validated, the embedded key, and the key's
 * serial number, upgrade flag and product display name. Each helper builds a new License or Key
 * from its string argument, so no state is shared between calls. ValidationReturnCodeDescription
 * turns a ValidationStatus into a localized message. InstallValidationCode checks a validation
 * code against a license's key and, on success, hands back the updated license string.
 */
using TelteRa.License;
using Rhino.UI;
using System;
using System.Security.Cryptography;

namespace InstallLicense
{
  static class LicenseUtil
  {
    /// <summary>
    /// The built-in localized text wins. Only when the one-argument overload returns null does this
    /// fall back to defaultMessage with the status appended in parentheses, or to a localized
    /// "Unknown Error" text when defaultMessage is null or empty. For example, an unmapped status
    /// with defaultMessage "Could not validate" gives "Could not validate (" plus the status and
    /// ")".
    /// </summary>
    public static string ValidationReturnCodeDescription(ValidationStatus returnCode, string defaultMessage)
    {
      string msg = ValidationReturnCodeDescription(returnCode);
      if (string.IsNullOrEmpty(msg))
      {
        if (string.IsNullOrEmpty(defaultMessage))
        {
          return string.Format(Localization.LocalizeString("Unknown Error ({0})", 40), returnCode);
        }
        return string.Format(defaultMessage + " ({0})", returnCode);
      }
      return msg;
    }

    /// <summary>
    /// Returns null for Unknown and for any status without a case; the two-argument overload relies
    /// on that null to choose its fallback.
    /// </summary>
    public static string ValidationReturnCodeDescription(ValidationStatus returnCode)
    {
      switch (returnCode)
      {
        case ValidationStatus.ExceededMaxValidationCount: //902
          return Localization.LocalizeString("Your license has been validated too many times and cannot be validated again.", 1);
        case ValidationStatus.ConnectionFailure: //400 HttpConectionFailure
          return Localization.LocalizeString("Failure to connect to validation server (HttpConectionFailure)", 2);
        case ValidationStatus.BadKey: //901
        case ValidationStatus.BadKeyValue:
          return Localization.LocalizeString("Your CD-Key is not valid", 3);
        case ValidationStatus.BadKeyChecksum: //303
          return Localization.LocalizeString("Invalid Checksum", 4);
        case ValidationStatus.BadExpirationDate: //904
          return Localization.LocalizeString("Invalid Expiration Date", 5);
        case ValidationStatus.BadLicenseHash: //304
          return Localization.LocalizeString("Invalid Hash", 6);
        case ValidationStatus.InvalidLicense: //800
          return Localization.LocalizeString("Invalid License", 7);
        case ValidationStatus.BadLocale: //907
          return Localization.LocalizeString("Invalid Locale ID", 8);
        case ValidationStatus.ResponseIsNotValid: //700
          return Localization.LocalizeString("Invalid Response", 9);
        // These three separate statuses all get the same message about the clock and time zone.
        case ValidationStatus.BadTimeZone: //908
        case ValidationStatus.BadKeyVersion: //305
        case ValidationStatus.BadValidationCodeVersion: //306
          return Localization.LocalizeString("Your date, time, or time zone is not set properly", 10);
        case ValidationStatus.BadValidationCode: //903
          return Localization.LocalizeString("Invalid validation code", 11);
        case ValidationStatus.InvalidValidationCodeVersion: //302
          return Localization.LocalizeString("Unexpected validation code version", 12);
        case ValidationStatus.ExpiredLicense: //909
          return Localization.LocalizeString("Your license is expired", 13);
        case ValidationStatus.CantSetValidationCode: //307
          return Localization.LocalizeString("Unable to set the validation code", 14);
        case ValidationStatus.Success: //200
          return Localization.LocalizeString("Success", 15);
        case ValidationStatus.UnableToWriteFile: //308
          return Localization.LocalizeString("Unable to write file", 17);
        // Matches a raw numeric status that has no named enum member, so it still gets its own
        // message.
        case (ValidationStatus)914:
          return Localization.LocalizeString("License validation has encountered an error (914).", 21);
        case ValidationStatus.Unknown:
        default:
          return null;
      }
    }

    /// <summary>
    /// Parses the transport string into a throwaway License only to query it. ValidateData calls
    /// this inside a catch for BadLicenseException.
    /// </summary>
    public static int GetDaysUntilActivationExpiration(string sTransportFormat)
    {
		License license = new License();
      license.LicenseString = sTransportFormat;

      return license.GetDaysUntilValidationGracePeriodExpires();
    }

    public static bool LicenseIsValidated(string sTransportFormat)
    {
		License license = new License();
      license.LicenseString = sTransportFormat;

      return license.HasBeenValidated;
    }

    public static bool GetKeyUpgrade(string sKey)
    {
      var key = new Key(sKey);
      return key.Upgrade;
    }

    public static string GetKeyFromTransportFormat(string sTransportFormat)
    {
		var license = new License();
      license.LicenseString = sTransportFormat;

      return license.Key.KeyString;
    }

    public static string GetKeyTransportFormat(string sKey)
    {
      return null;
    }

    public static string GetKeySerialNumber(string sKey)
    {
      var key = new Key(sKey);
      return key.SerialNumber;
    }

    /// <summary>
    /// An exception while parsing the key and a product with no case both give null, so callers
    /// must handle a null name.
    /// </summary>
    public static string GetKeyProductName(string sKey)
    {
      try
      {
		  Key key = new Key(sKey);
        switch (key.Product)
        {
          case Product.AccuRender:
            return "AccuRender";
          case Product.AccuRenderNXT:
            return "AccuRender nXt";
          case Product.Bongo:
            return "Bongo";
          case Product.Brazil:
            return "Brazil";
          case Product.Flamingo:
            return "Flamingo";
          case Product.MacRhino:
            return "Rhino for Mac";
          case Product.nXtRenderFarm:
            return "nXt Render Farm";
          case Product.Penguin:
            return "Penguin";
          case Product.Rhino:
          case Product.Rhino2:
            return "Rhinoceros";
        }
      }
      catch { }
      return null;
    }

    public static double GetKeyVersion(string sKey)
    {
		var key = new Key();
      return key.Version;
    }

    /// <summary>
    /// Rebuilds a license from sTransportFormat and attaches the code, stamped with the current
    /// local time. The key is checked first: an invalid key gives InvalidLicense. Any non-Success
    /// result from the code check is reduced to BadValidationCode, so the specific status is lost.
    /// </summary>
    public static ValidationStatus InstallValidationCode(string sTransportFormat, string validationCode, ref string validatedTransportFormat)
    {
      var license = new License();
      license.LicenseString = sTransportFormat;
      license.ValidationCode = new ValidationCode(validationCode, DateTime.Now);

      if (!license.Key.IsValid())
        return ValidationStatus.InvalidLicense;

      if (license.ValidationCode.IsValid(license.Key) != ValidationStatus.Success)
        return ValidationStatus.BadValidationCode;

      // The license string is read back after the validation code was attached. The ref argument
      // is written only here, so on any failure the caller's value stays as it was passed in.
      validatedTransportFormat = license.LicenseString;
      return ValidationStatus.Success;
    }
  }
}
