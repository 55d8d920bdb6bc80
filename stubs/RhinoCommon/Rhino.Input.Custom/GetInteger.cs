// Plain stand-in of the host's API (RhinoCommon), written from its callers: a prompt for a whole number within limits.
namespace Rhino.Input.Custom
{
  public class GetInteger : GetBaseClass
  {
    int m_lower = int.MinValue, m_upper = int.MaxValue;
    public void SetDefaultInteger(int defaultValue) { SetDefaultNumber(defaultValue); }
    public void SetLowerLimit(int lowerLimit, bool strictlyGreaterThan) { m_lower = lowerLimit; }
    public void SetUpperLimit(int upperLimit, bool strictlyLessThan) { m_upper = upperLimit; }
    protected override bool TryAnswer(string answer, out GetResult result)
    {
      result = GetResult.NoResult;
      if (!int.TryParse(answer, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out var n)) return false;
      if (n < m_lower || n > m_upper) { RhinoApp.WriteLine("The number is out of range: " + answer); return false; }
      SetNumber(n);
      result = GetResult.Number;
      return true;
    }
    public new int Number() { return (int)base.Number(); }
    public GetResult Get() { return Ask(); }
  }
}
