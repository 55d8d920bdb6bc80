// Plain stand-in of the host's API type Rhino.ApplicationSettings.AppearanceSettings, written from
// the callers: the language of the host's interface. This host runs in English.
namespace Rhino.ApplicationSettings
{
  public static class AppearanceSettings
  {
    /// <summary>The Windows locale id of the interface language: 1033, English (United States).</summary>
    public static int LanguageIdentifier { get { return 1033; } }
  }
}
