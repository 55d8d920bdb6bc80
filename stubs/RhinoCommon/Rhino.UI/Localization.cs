// Plain stand-in of the host's API (RhinoCommon), written from its callers: the host's translations. This host
// runs in English: each text is returned as given.
namespace Rhino.UI
{
  public static class Localization
  {
    public static string LocalizeString(string english, int contextId) { return english; }
    public static string LocalizeString(string english, object assemblyOrObject, int contextId) { return english; }
    public static LocalizeStringPair LocalizeCommandOptionName(string english, int contextId) { return new LocalizeStringPair(english, english); }
    public static LocalizeStringPair LocalizeCommandOptionValue(string english, int contextId) { return new LocalizeStringPair(english, english); }
    public static void SetLanguageId(int id) { }

    /// <summary>The name of a unit system in the form its callers ask for: capitalized, plural, written out ("Millimeters").</summary>
    public static string UnitSystemName(UnitSystem units, bool capitalize, bool singular, bool abbreviate) { return units.ToString(); }
  }
}
