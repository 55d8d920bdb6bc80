/// <summary>Rhino build constants.</summary>
internal static class RhinoBuildConstants
{
  /// <summary>Rhino version in string format, for example "5.0.50000.0".</summary>
  public const string VERSION_STRING = "5.5.96.0";

  /// <summary>Rhino major minor, for example "5.0".</summary>
  public const string MAJOR_MINOR_VERSION_STRING = "5.5";

  /// <summary>Rhino major in string format, for example "5".</summary>
  public const string MAJOR_VERSION_STRING = "5";

  /// <summary>Rhino major build constant, for example 5</summary>
  public const int MAJOR_VERSION = 5;

  /// <summary>Rhino minor build constant, for example 0</summary>
  public const int MINOR_VERSION = 5;

  /// <summary>Rhino build year, for example 2019</summary>
  public const int YEAR = 2019;

  /// <summary>Rhino build constant, for example 12</summary>
  public const int MONTH = 12;

  /// <summary>Rhino build constant, for example 4</summary>
  public const int DAY_OF_MONTH = 4;

  /// <summary>Rhino build constant, for example 9</summary>
  public const int HOUR = 9;

  /// <summary>Rhino build constant, for example 32</summary>
  public const int MINUTE = 32;

  /// <summary>Rhino build constant, for example false</summary>
  public const bool PRE_RELEASE = false;

  /// <summary>Rhino build constant, for example false</summary>
  public const bool USE_COMMERCIAL_LICENSE = true;


  /// <summary>Rhino regstry root.</summary>
  public static string RegistryRoot
  {
    // The doubled backslashes are C# escapes, so the path has single backslash separators. Only
    // the major version appears, always followed by a fixed .0, so the minor version never changes
    // the key. Example: MAJOR_VERSION 5 gives a key ending in 5.0.
    get { return string.Format("Software\\TelteRa\\Rhinoceros\\{0}.0", MAJOR_VERSION); }
  }
}
