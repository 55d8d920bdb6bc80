/*
 * Compile-time build constants for the version number and build stamp, plus a registry key path
 * built from MAJOR_VERSION.
 */
using System;

internal static class RhinoBuildConstants
{
  public const string VERSION_STRING = "5.5.96.0";
  public const string MAJOR_MINOR_VERSION_STRING = "5.5";
  public const string MAJOR_VERSION_STRING = "5";
  public const Int32 MAJOR_VERSION = 5;
  public const Int32 MINOR_VERSION = 5;
  public const Int32 YEAR = 2019;
  public const Int32 MONTH = 12;
  public const Int32 DAY_OF_MONTH = 4;
  public const Int32 HOUR = 09;
  public const Int32 MINUTE = 32;
  public const bool PRE_RELEASE = false;
  public const bool USE_COMMERCIAL_LICENSE = true;
  /// <summary>
  /// The last path segment is MAJOR_VERSION followed by ".0", so with 5 it ends in "5.0".
  /// </summary>
  public static string RegistryRoot { get { return string.Format("Software\\TelteRa\\Rhinoceros\\{0}.0", MAJOR_VERSION); } }
}
