/// <summary>
/// The string and integer constants are kept as separate values, so any change has to update both
/// together.
/// </summary>
internal static class RhinoBuildConstants
{
#region Build parameters - Updated by build script
  ///<summary>The current full version string format.MajorVersion.MinorVersion.BuildNumber</summary>
  public const string VERSION_STRING = "5.5.96.0";
  ///<summary>The current major and minor version string format.MajorVersionString.MinVersionString.</summary>
  public const string MAJOR_MINOR_VERSION_STRING = "5.5";
  ///<summary>The current forcefully typed major string.MajorVersionString.</summary>
  public const string MAJOR_VERSION_STRING = "5";
  ///<summary>The current major version.MajorVersion.</summary>
  public const int MAJOR_VERSION = 5;
  ///<summary>The current minor version.MinorVersion.</summary>
  public const int MINOR_VERSION = 5;
  ///<summary>The year the current development ring began.Year.</summary>
  public const int YEAR = 2019;
  ///<summary>The month the current development ring began.Month.</summary>
  public const int MONTH = 12;
  ///<summary>The day of month the current development ring began.DayOfMonth.</summary>
  public const int DAY_OF_MONTH = 4;
  ///<summary>The hour the current development ring began.Hour.</summary>
  public const int HOUR = 9;
  ///<summary>The minute the current development ring began.Minute.</summary>
  public const int MINUTE = 32;
  ///<summary>Check to see whether the current branch is a PreRelease branch.IsPreRelease.</summary>
  public const bool PRE_RELEASE = false;
  ///<summary>Check to see whether this build should include commercial licensing support.IsCommercial.</summary>
  public const bool USE_COMMERCIAL_LICENSE = true;
#endregion
  /// <summary>
  /// The key path is built from the major version only, so every minor release shares the same key.
  /// </summary>
  public static string RegistryRoot { get { return $"Software\\TelteRa\\Rhinoceros\\{MAJOR_VERSION}.0"; } }
}
