internal static class RhinoBuildConstants
{
  /// <summary>
  /// Human readable version string like "6.17.20170.13501" or "6.123.65212.22145-wip.abc1234"
  /// </summary>
  public const string VERSION_STRING = "5.5.96.0";

  /// <summary>
  /// Human readable version string like "6.17", "6.0" or "5.789"
  /// </summary>
  public const string MAJOR_MINOR_VERSION_STRING = "5.5";

  /// <summary> This is the major version number like "6" or "5" and used to
  /// determine the max MSI version that can be installed </summary>
  public const string MAJOR_VERSION_STRING = "5";

  /// <summary> This is the major version number like 5 or 6 and is incremented
  /// with each major release </summary>
  public const int MAJOR_VERSION = 5;

  /// <summary> This is the minor version number like 0, 17, or 23 and is
  /// incremented with each minor point release, usually (if ever) done near
  /// the end of the year </summary>
  public const int MINOR_VERSION = 5;

  /// <summary> Build year. This is a constant based on when the product was built</summary>
  public const int YEAR = 2019;
  /// <summary> Build Month. This is a constant based on when the product was built </summary>
  public const int MONTH = 12;
  /// <summary> Build day of the month. This is a constant based on when the product was built</summary>
  public const int DAY_OF_MONTH = 4;
  /// <summary> Build hour. This is a constant based on when the product was built</summary>
  public const int HOUR = 9;
  /// <summary> Build minute. This is a constant based on when the product was built </summary>
  public const int MINUTE = 32;
  /// <summary> Set to true if this is a pre-release build </summary>
  public const bool PRE_RELEASE = false;
  /// <summary> Set to true if commercial license checking should be used </summary>
  public const bool USE_COMMERCIAL_LICENSE = true;


  /// <summary>Registry subkey for the current build</summary>
  public static string RegistryRoot
  {
    get { return string.Format(@"Software\TelteRa\Rhinoceros\{0}.0", RhinoBuildConstants.MAJOR_VERSION); }
  }
}
