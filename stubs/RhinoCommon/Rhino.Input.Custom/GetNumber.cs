// Plain stand-in of the host's API (RhinoCommon), written from its callers: a prompt for a number.
namespace Rhino.Input.Custom
{
  public class GetNumber : GetBaseClass
  {
    public GetNumber() { AcceptNumber(true, true); }
    internal override bool TryAnswer(string answer, out GetResult result)
    {
      result = GetResult.NoResult;
      if (!RhinoGet.TryParseNumber(answer, out var n)) return false;
      SetNumber(n);
      result = GetResult.Number;
      return true;
    }
    public GetResult Get() { return Ask(); }
  }
}
