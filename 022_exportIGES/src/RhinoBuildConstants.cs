/// <summary>
/// Holds compile-time build constants (version strings and numbers, build timestamp parts, release
/// and licensing flags) and derives a registry key path from the major version.
/// </summary>
internal static class RhinoBuildConstants
{
  public const string VERSION_STRING = "5.5.96.0";
  public const string MAJOR_MINOR_VERSION_STRING = "5.5";
  public const string MAJOR_VERSION_STRING = "5";
  public const int MAJOR_VERSION = 5;
  public const int MINOR_VERSION = 5;
  public const int YEAR = 2019;
  public const int MONTH = 12;
  public const int DAY_OF_MONTH = 4;
  public const int HOUR = 9;
  public const int MINUTE = 32;
  public const bool PRE_RELEASE = false;
  public const bool USE_COMMERCIAL_LICENSE = true;

  public static string RegistryRoot
  {
    get
    {
      // Always appends a fixed ".0" to the major version, so MAJOR_VERSION 5 gives a path ending
      // in "\5.0"; MINOR_VERSION is not used here.
      return string.Format("Software\\TelteRa\\Rhinoceros\\{0}.0", RhinoBuildConstants.MAJOR_VERSION);
    }
  }
}
