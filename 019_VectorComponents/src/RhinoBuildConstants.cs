/// <summary>
/// Holds build constants: version strings and numbers, a build timestamp split into integer fields,
/// release and licensing flags, and a registry key path built from the major version.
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
    // Built on each read rather than stored; with MAJOR_VERSION 5 the last path segment is "5.0".
    get
    {
      // The registry path is built from MAJOR_VERSION with a ".0" suffix.
      return string.Format("Software\\TelteRa\\Rhinoceros\\{0}.0", MAJOR_VERSION);
    }
  }
}
