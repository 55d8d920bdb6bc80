// Plain stand-in of the host's API (RhinoCommon), written from its callers: a prompt for one of its options.
namespace Rhino.Input.Custom
{
  public class GetOption : GetBaseClass
  {
    public GetResult Get() { return Ask(); }
  }
}
