// Plain stand-in of the host's API (RhinoCommon), written from its callers: an option of a prompt. Choosing it
// flips a toggle, or takes the value after "=" (else the next answer) for numbers and lists.
using System;
using System.Globalization;

namespace Rhino.Input.Custom
{
  public class CommandLineOption
  {
    internal CommandLineOption(string englishName) { EnglishName = englishName; }

    public string EnglishName { get; }
    public int Index { get; internal set; }
    public int CurrentListOptionIndex { get; internal set; } = -1;
    internal string StringOptionValue;
    internal OptionToggle Toggle;
    internal OptionDouble Double;
    internal OptionInteger Integer;
    internal string[] ListValues;

    internal string Describe()
    {
      if (Toggle != null) return EnglishName + "=" + Toggle.Text;
      if (Double != null) return EnglishName + "=" + Double.CurrentValue.ToString(CultureInfo.InvariantCulture);
      if (Integer != null) return EnglishName + "=" + Integer.CurrentValue.ToString(CultureInfo.InvariantCulture);
      if (ListValues != null && CurrentListOptionIndex >= 0 && CurrentListOptionIndex < ListValues.Length) return EnglishName + "=" + ListValues[CurrentListOptionIndex];
      if (StringOptionValue != null) return EnglishName + "=" + StringOptionValue;
      return EnglishName;
    }

    /// <summary>Applies the choice; false when a value it needs could not be read.</summary>
    internal bool Choose(string value)
    {
      if (Toggle != null)
      {
        if (value == null) Toggle.CurrentValue = !Toggle.CurrentValue;
        else Toggle.CurrentValue = string.Equals(value, Toggle.OnText, StringComparison.OrdinalIgnoreCase) || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        return true;
      }
      if (Double == null && Integer == null && ListValues == null) return true;
      if (value == null) value = RhinoGet.ReadAnswer(EnglishName);
      if (value == null) return false;
      if (ListValues != null)
      {
        int i = Array.FindIndex(ListValues, v => v.StartsWith(value, StringComparison.OrdinalIgnoreCase));
        if (i < 0) { RhinoApp.WriteLine("Unknown value: " + value); return false; }
        CurrentListOptionIndex = i;
        return true;
      }
      if (!RhinoGet.TryParseNumber(value, out double number)) { RhinoApp.WriteLine("A number is expected: " + value); return false; }
      if (Double != null) Double.CurrentValue = number;
      else Integer.CurrentValue = (int)Math.Round(number);
      return true;
    }
  }
}
