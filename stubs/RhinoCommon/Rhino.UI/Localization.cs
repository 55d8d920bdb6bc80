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

    /// <summary>The name of a unit system ("Millimeters", or "millimeter", or "mm").</summary>
    public static string UnitSystemName(UnitSystem units, bool capitalize, bool singular, bool abbreviate)
    {
      string name;
      if (abbreviate)
      {
        switch (units)
        {
          case UnitSystem.Microns: name = "um"; break;
          case UnitSystem.Millimeters: name = "mm"; break;
          case UnitSystem.Centimeters: name = "cm"; break;
          case UnitSystem.Meters: name = "m"; break;
          case UnitSystem.Kilometers: name = "km"; break;
          case UnitSystem.Inches: name = "in"; break;
          case UnitSystem.Feet: name = "ft"; break;
          case UnitSystem.Yards: name = "yd"; break;
          case UnitSystem.Miles: name = "mi"; break;
          default: name = units.ToString(); break;
        }
        return name;
      }
      name = units.ToString();
      if (singular && name.EndsWith("s")) name = name.Substring(0, name.Length - 1);
      if (singular && name == "Fee") name = "Foot";
      if (singular && name == "Inche") name = "Inch";
      return capitalize ? name : name.ToLowerInvariant();
    }
  }
}
