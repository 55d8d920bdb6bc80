// Plain stand-in of the host's API (RhinoCommon), written from its callers: an on/off value of a prompt's option.
namespace Rhino.Input.Custom
{
  public class OptionToggle
  {
    public OptionToggle(bool initialValue, string offValue, string onValue)
    {
      CurrentValue = initialValue; OffText = offValue; OnText = onValue;
    }
    public bool CurrentValue { get; set; }
    internal string OffText { get; }
    internal string OnText { get; }
    internal string Text { get { return CurrentValue ? OnText : OffText; } }
  }
}
