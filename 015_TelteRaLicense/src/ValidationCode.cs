using System;

namespace TelteRa.License
{
  public class ValidationCode : IValidationCode
  {
    readonly DateTime m_reference_date = new DateTime(1999, 3, 17, 0, 0, 0);

    private int m_tolerance;


    #region Constructor
    public ValidationCode()
    {
      
    }

    public ValidationCode(string validationCode, DateTime initiationDate)
    {
      SetValidationCode(validationCode);
      ValidationInitiationDate = initiationDate;
    }
    #endregion

    #region Properties
    public int TimeZoneOffset
    {
      get
      {
        DateTime currentTime = DateTime.Now;
        TimeSpan span = System.TimeZoneInfo.Local.GetUtcOffset(currentTime);
        int offset = (int)span.TotalMinutes;
        offset = 1 - offset;

        return offset;
      }
    }

    public string ValidationCodeString
    {
      get
      {
        return FormatValidationCode(true);
      }
      set
      {
        SetValidationCode(value);
      }
    }
    public DateTime Timestamp
    {
      get
      {
        return IntToDateTime(TimestampInt);
      }
      set
      {
        TimestampInt = DateTimeToInt(value);
      }
    }


    public DateTime ValidationInitiationDate { get; set; }
    #endregion

    #region Private Properties
    int TimestampInt { get; set; }

    int Tolerance
    {
      get
      {
        return m_tolerance;
      }
      set
      {
        if (value > 604800) // 7 days
          throw new ArgumentOutOfRangeException();
        if (value < 0)
          throw new ArgumentOutOfRangeException();
        m_tolerance = value;
      }
    }

    string KeyHash { get; set; }
    string Checksum { get; set; }
    #endregion


    #region IsValid
    public ValidationStatus IsValid(IKey key)
    {
      ValidationToleranceUnit unit = GetValidationToleranceUnit(key);

      string computed_keyHash = ComputeKeyHash(key);
      // Is this Validation Code meant for this license?
      if (computed_keyHash != KeyHash)
        return ValidationStatus.InvalidHash;

      string validationCodeString = FormatValidationCode(false);
      string computed_checksum = ComputeChecksum(validationCodeString);
      // is the checksum still valid?
      if (computed_checksum != Checksum)
        return ValidationStatus.InvalidChecksum;

      DateTime initTime = ValidationInitiationDate;

      if (initTime.Year < 2000)
        return ValidationStatus.InvalidValidationCode;

      DateTime initiationTime = ValidationInitiationDate;
      initiationTime = initiationTime.ToUniversalTime();
      TimeSpan span = initiationTime - Timestamp;


      TimeSpan tolerance = new TimeSpan();

      switch (unit)
      {
        case ValidationToleranceUnit.Seconds:
          tolerance = new TimeSpan(0, 0, Tolerance);
          break;
        case ValidationToleranceUnit.Minutes:
          tolerance = new TimeSpan(0, Tolerance, 0);
          break;
        case ValidationToleranceUnit.Hours:
          tolerance = new TimeSpan(Tolerance, 0, 0);
          break;
        default:
          return ValidationStatus.InvalidToleranceUnit;
      }
      if (tolerance.TotalDays > 7)
        tolerance = new TimeSpan(7, 0, 0, 0);

      if (Math.Abs(span.TotalSeconds) > Math.Abs(tolerance.TotalSeconds))
      {
        if (Timestamp < initiationTime)
          return ValidationStatus.ValidationCodeTooOld;
        if (Timestamp > initiationTime)
          return ValidationStatus.ValidationCodeTooNew;
      }

      return ValidationStatus.Success;
    }
    #endregion

    #region GetValidationToleranceUnit
    private ValidationToleranceUnit GetValidationToleranceUnit(IKey key)
    {
      if (key.Product == Product.Rhino && key.Version == 5)
      {
        if (key.Edition == Edition.Beta || key.Edition == Edition.BetaLab)
        {
          return ValidationToleranceUnit.Seconds;
        }
      }

      if (key.Product == Product.Rhino || key.Product == Product.Rhino2)
      {
        if (key.Version == 4)
        {
          return ValidationToleranceUnit.Minutes;
        }
      }

      return ValidationToleranceUnit.Hours;
    }
    #endregion

    #region FormatValidationCode
    private string FormatValidationCode(bool includeChecksum)
    {
      if (!IsInitialized())
        return null;

      string timestamp = "00000000";
      timestamp = TimestampInt.ToString("X8");
      timestamp = timestamp.Insert(4, "-");

      string timetolerance = "0000";
      timetolerance = Tolerance.ToString("X4");
      timetolerance = timetolerance.Substring(timetolerance.Length - 4);

      string hex = String.Empty;
      if (includeChecksum)
        hex = String.Format("{0}-{1}-{2}-{3}", KeyHash, timestamp, timetolerance, Checksum);
      else
        hex = String.Format("{0}-{1}-{2}", KeyHash, timestamp, timetolerance);

      return hex;
    }
    #endregion

    #region ComputeKeyHash
    private string ComputeKeyHash(IKey key)
    {
      string sKEy = key.ShortKeyString;
      ushort crc = CRC.CRC16(sKEy);
      return crc.ToString("X4");
    }
    #endregion

    #region ComputeChecksum
    private string ComputeChecksum(string validationCode)
    {
      if (string.IsNullOrWhiteSpace(validationCode))
        return null;
      ushort crc = CRC.CRC16(validationCode);
      return crc.ToString("X4");
    }
    #endregion


    #region ComputeValidationCode
    public string ComputeValidationCode(DateTime validationTime, IKey key, TimeSpan tolerance)
    {
      KeyHash = ComputeKeyHash(key); // just hash the short key string

      DateTime time = validationTime;
      time = time.ToUniversalTime();

      TimestampInt = DateTimeToInt(time);

      ValidationToleranceUnit unit = GetValidationToleranceUnit(key);
      switch (unit)
      {
        case ValidationToleranceUnit.Seconds:
          Tolerance = (int)(tolerance.TotalSeconds);
          break;
        case ValidationToleranceUnit.Minutes:
          Tolerance = (int)(tolerance.TotalMinutes);
          break;
        case ValidationToleranceUnit.Hours:
          Tolerance = (int)(tolerance.TotalHours);
          break;
      }

      string fullstring = FormatValidationCode(false);
      Checksum = ComputeChecksum(fullstring);

      fullstring = FormatValidationCode(true);

      return fullstring;
    }
    #endregion

    #region ToString
    public override string ToString()
    {
      return ValidationCodeString;
    }
    #endregion

    //////////////////////////////////////////////
    #region Private & Util Methods
    //////////////////////////////////////////////
    /// <summary>
    /// Are all needed fields correct?
    /// </summary>
    private bool IsInitialized()
    {
      if (TimestampInt == 0)
        return false;
      if (Tolerance == 0)
        return false;
      return true;
    }

    private void SetValidationCode(string validationCode)
    {
      string code = validationCode;

      code = code.Replace("-", string.Empty);
      code = code.Replace("O", "0");
      code = code.Replace("I", "1");
      code = code.Replace("G", "6");
      code = code.Replace("L", "1");
      code = code.Replace("S", "5");
      code = code.Replace(" ", string.Empty);
      code = code.Replace("\r", string.Empty);
      code = code.Replace("\n", string.Empty);
      code = code.Replace("\t", string.Empty);
      code = code.ToUpperInvariant();

      if (code.Length != 20)
        throw new BadValidationCodeException();

      KeyHash = code.Substring(0, 4);
      string hex_timestamp = code.Substring(4, 8);
      string hex_tolerance = code.Substring(12, 4);
      Checksum = code.Substring(16, 4);

      TimestampInt = Int32.Parse(hex_timestamp, System.Globalization.NumberStyles.HexNumber);
      Tolerance = Int32.Parse(hex_tolerance, System.Globalization.NumberStyles.HexNumber);
    }
    #endregion

    #region DateTimeToInt
    private int DateTimeToInt(DateTime timestamp)
    {
      TimeSpan span = timestamp - m_reference_date;
      Int32 n = (Int32)span.TotalSeconds;
      if (n < 0)
        return 0;
      return n;
    }
    #endregion

    #region IntToDateTime
    private DateTime IntToDateTime(int timestamp)
    {
      TimeSpan span = new TimeSpan(0, 0, timestamp);
      return m_reference_date + span;
    }
    #endregion
  }
}
