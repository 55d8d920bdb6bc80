// Plain stand-in of the host's API (RhinoCommon), written from its callers: a prompt for a string.
namespace Rhino.Input.Custom
{
  public class GetString : GetBaseClass
  {
    public GetString() { AcceptString(true); }
    public GetResult Get() { return Ask(); }
    /// <summary>The whole answer as the string, spaces and option names included.</summary>
    public GetResult GetLiteralString() { return AskLiteral(); }
  }
}
