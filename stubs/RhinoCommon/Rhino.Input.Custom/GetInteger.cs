// Plain stand-in of the host's API (RhinoCommon), written from its callers: a prompt for a whole number.
namespace Rhino.Input.Custom
{
  internal class GetInteger : GetBaseClass
  {
    internal void SetDefaultInteger(int defaultValue) { SetDefaultNumber(defaultValue); }
    internal override bool TryAnswer(string answer, out GetResult result)
    {
      result = GetResult.NoResult;
      if (!int.TryParse(answer, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var n)) return false;
      SetNumber(n);
      result = GetResult.Number;
      return true;
    }
    public new int Number() { return (int)base.Number(); }
    public GetResult Get() { return Ask(); }
  }
}
