/*
 * Holds fixed build constants: the version as a full string, a major-minor string, a major string
 * and two integers, the build time split into separate integer fields, and flags for pre-release
 * and commercial licensing. The registry root path is formatted from the major version each time
 * it is read.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
internal static class RhinoBuildConstants
{
    /// <summary>
    /// Each version constant is its own literal, and nothing derives one from another, so changing
    /// the version means editing all of them to match.
    /// </summary>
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
                             get {
                                 // Uses only the major version, so with MAJOR_VERSION 5 this
                                 // yields "Software\TelteRa\Rhinoceros\5.0" even though the minor
                                 // version is 5.
                                 return System.String.Format("Software\\TelteRa\\Rhinoceros\\{0}.0", MAJOR_VERSION);
                             }
                         }
}
