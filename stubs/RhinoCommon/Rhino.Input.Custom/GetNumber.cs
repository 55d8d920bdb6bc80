// Plain stand-in of the host's API (RhinoCommon), written from its callers: a prompt for a number within limits.
namespace Rhino.Input.Custom
{
  public class GetNumber : GetBaseClass
  {
    double m_lower = double.MinValue, m_upper = double.MaxValue;
    public GetNumber() { AcceptNumber(true, true); }
    public void SetLowerLimit(double lowerLimit, bool strictlyGreaterThan) { m_lower = lowerLimit; }
    public void SetUpperLimit(double upperLimit, bool strictlyLessThan) { m_upper = upperLimit; }
    protected override bool TryAnswer(string answer, out GetResult result)
    {
      result = GetResult.NoResult;
      if (!RhinoGet.TryParseNumber(answer, out var n)) return false;
      if (n < m_lower || n > m_upper) { RhinoApp.WriteLine("The number is out of range: " + answer); return false; }
      SetNumber(n);
      result = GetResult.Number;
      return true;
    }
    public GetResult Get() { return Ask(); }
  }
}
