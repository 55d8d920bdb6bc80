using Microsoft.Win32;
using System;
using System.Globalization;
using System.Text;

namespace TelteRa.License
{
  /// <summary>
  /// Deals with all License stuff.
  /// </summary>
  public class License : ILicense
  {

    #region members
    DateTime ref_date = new DateTime(1999, 3, 17);
    #endregion

    #region Constructor
    public License()
    {
      Init();
    }
    public License(string licenseString)
    {
      Init();
      LicenseString = licenseString;
    }

    void Init()
    {
      Key = new Key();
      ValidationCode = new ValidationCode();
    }
    #endregion

    #region Properties
    public DateTime LicenseExpirationDate { get; set; }
    public DateTime ValidationGracePeriodExpirationDate { get; set; }
    public IKey Key { get; set; }
    public IValidationCode ValidationCode { get; set; }
    public NodeType NodeType { get; set; }
    #endregion

    #region LicenseString
    public string LicenseString
    {
      get
      {
        StringBuilder licenseBuilder = new StringBuilder();

        AppendData(ref licenseBuilder, "VR", 4);
        AppendData(ref licenseBuilder, "NT", (int)NodeType);
        AppendData(ref licenseBuilder, "KY", Key.ShortKeyString);

        if (ValidationCode != null)
        {
          string ac = ValidationCode.ValidationCodeString;
          if (!string.IsNullOrWhiteSpace(ac))
            AppendData(ref licenseBuilder, "AC", ac.Replace("-", string.Empty));
        }

        // Convert to UniverSal Time ... so that other systems don't get it wrong
        if (ValidationGracePeriodExpirationDate != DateTime.MinValue)
          AppendData(ref licenseBuilder, "AE", TimeToHex(ValidationGracePeriodExpirationDate.Date.ToUniversalTime()));

        // Convert to UniverSal Time ... so that other systems don't get it wrong
        if (ValidationCode != null)
        {
          if (ValidationCode.ValidationInitiationDate != DateTime.MinValue)
            AppendData(ref licenseBuilder, "AI", TimeToHex(ValidationCode.ValidationInitiationDate.ToUniversalTime()));
        }

        // add local time zone as, the above to use the local time zone
        // we need to add the correct offset to convert back to the correct time
        ValidationCode v = new ValidationCode();
        int offset = v.TimeZoneOffset;
        int minutes = -(offset / 60);

        AppendData(ref licenseBuilder, "TZ", minutes);

        return licenseBuilder.ToString();
      }
      set
      {
        try
        {
          if (string.IsNullOrWhiteSpace(value))
            throw new BadLicenseException("License is empty");
          if (!value.Contains("&"))
            throw new BadLicenseException("License doesn't include '&' character");

          int offset = 0;
          string[] fields = value.Split(new char[] { '&' });

          foreach (string field in fields)
          {
            if (!field.Contains("="))
              throw new BadLicenseException("License data not delimited by '='");
            string[] tokens = field.Split(new char[] { '=' });
            string key = tokens[0].ToUpper();
            string data = tokens[1];

            try
            {
              switch (key)
              {
                case "VR":
                  if (data != "4")
                    throw new BadLicenseException(string.Format("Unsupported license version: {0}", data));
                  break;
                case "NT":
                  NodeType nt;
                  if (Enum.TryParse(data, out nt))
                    NodeType = nt;
                  else
                    throw new BadLicenseException(string.Format("Unexpected node type: {0}", data));
                  break;
                case "KY":
                  Key.KeyString = data;
                  break;
                case "AC":
                  ValidationCode.ValidationCodeString = data;
                  break;
                case "AE":
                  if (string.IsNullOrWhiteSpace(data))
                    break;
                  else
                  {
                    DateTime tm = HexToTime(data);
                    ValidationGracePeriodExpirationDate = tm;
                  }
                  break;
                case "AI":
                  if (string.IsNullOrWhiteSpace(data))
                    break;
                  else
                  {
                    DateTime tmAI = HexToTime(data);
                    ValidationCode.ValidationInitiationDate = tmAI;
                  }
                  break;
                case "TZ":
                  offset = int.Parse(data, System.Globalization.CultureInfo.InvariantCulture);
                  break;
              }
            }
            catch (Exception ex)
            {
              throw new ArgumentException(string.Format("Cannot parse field '{0}' with value '{1}'", key, data), ex);
            }
          }

          if (ValidationCode.ValidationInitiationDate > DateTime.MinValue)
            ValidationCode.ValidationInitiationDate = ValidationCode.ValidationInitiationDate.AddHours(offset);

          if (ValidationGracePeriodExpirationDate > DateTime.MinValue)
            ValidationGracePeriodExpirationDate = ValidationGracePeriodExpirationDate.AddHours(offset);
        }
        catch (Exception ex)
        {
          throw new ValidationException(ValidationStatus.InvalidLicense, ex);
        }
      }
    }
    #endregion

    #region RequiresValidation
    public bool RequiresValidation
    {
      get
      {
        if (Key.Product == Product.Rhino || Key.Product == Product.Rhino2)
        {
          if (Key.Version == 4)
          {
            return (Key.Edition == Edition.Beta ||
                    Key.Edition == Edition.BetaLab ||
                    Key.Edition == Edition.NFR ||
                    Key.Edition == Edition.NFRLab);
          }

          return true; // all other versions always require validation
        }

        if (Key.Product == Product.MacRhino ||
            Key.Product == Product.Bongo && Key.Version == 2)
        {
          return true;
        }

        if (NodeType != NodeType.PCLocked)
          return false;

        if (Key.RequiresValidation)
          return true;

        return false;
      }
    }
    #endregion


    public bool IsValidationGracePeriodExpired
    {
      get
      {
        if (!RequiresValidation)
          return false;
        if (GetDaysUntilValidationGracePeriodExpires() == 0)
          return true;
        return false;
      }
    }


    #region HasBeenValidated
    public bool HasBeenValidated
    {
      get
      {
        return ValidationStatus.Success == ValidationCode.IsValid(Key);
      }
    }
    #endregion

    #region InstallToString
    public string InstallToString(NodeType nodeType, IKey key, int validationGracePeriodDays)
    {
      NodeType = nodeType;
      Key = key;
      // since we will not be validating again... verify;
      if(!Key.IsValid())
        throw new ValidationException(ValidationStatus.InvalidKey);

      ValidationGracePeriodExpirationDate = DateTime.Now + new TimeSpan(validationGracePeriodDays, 0, 0, 0);


      return LicenseString;
    }
    #endregion

    #region InstallValidatedLicenseToString
    public string InstallValidatedLicenseToString(NodeType nodeType, IKey key, string validationCode, int validationGracePeriodDays)
    {
      ValidationCode = new ValidationCode(validationCode, DateTime.Now);
      return (InstallToString(nodeType, key, validationGracePeriodDays));
    }
    #endregion

    #region GetTimeUntilLicenseExpires
    public int GetDaysUntilLicenseExpires()
    {
      if (Key.ExpirationMethod == ExpirationMethod.NeverExpires)
        return 999;

      TimeSpan span = LicenseExpirationDate - DateTime.Now;

      if (span.TotalDays < 0)
      {
        return 0;
      }
      else
      {
        return (int)Math.Ceiling(span.TotalDays);
      }
    }
    #endregion

    #region GetTimeUntilValidationGracePeriodExpires
    public int GetDaysUntilValidationGracePeriodExpires()
    {
      if (!RequiresValidation)
        return 999;

      TimeSpan span = ValidationGracePeriodExpirationDate - DateTime.Now;

      if (span.TotalDays < 0)
      {
        return 0;
      }
      else
      {
        return (int)Math.Ceiling(span.TotalDays);
      }
    }
    #endregion

    #region AppendData
    void AppendData(ref StringBuilder sb, string key, int value)
    {
      AppendData(ref sb, key, value.ToString());
    }

    void AppendData(ref StringBuilder sb, string key, string value)
    {
      if (sb.Length > 0)
        sb.Append("&");

      sb.Append(key).Append("=").Append(value);
    }
    #endregion

    #region TimeToHex
    string TimeToHex(DateTime time)
    {
      TimeSpan span = time - ref_date;

      double hbm_rhino_seconds = span.TotalSeconds;
      if (hbm_rhino_seconds < 0)
        throw new ArgumentException();
      string str = ((Int32)hbm_rhino_seconds).ToString("X8");
      return str;
    }
    #endregion

    #region HexToTime
    DateTime HexToTime(string hexTime)
    {
      try
      {
        Int32 seconds = Int32.Parse(hexTime, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        DateTime dt = ref_date + new TimeSpan(0, 0, seconds);
        return dt;
      }
      catch (Exception ex)
      {
        throw new ArgumentException(string.Format("Cannot parse hexTime '{0}'", hexTime), ex);
      }
    }
    #endregion

    #region CacheKey
    // registry key we will store cached 'last known good' licenses in for offline use
    public static readonly string CacheKey = @"Software\TelteRa\LicenseCache";
    #endregion
  }
}
