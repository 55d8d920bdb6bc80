// Plain stand-in of the host's API (RhinoCommon), written from its callers: what a gumball pick hit.
namespace Rhino.UI.Gumball
{
  public class GumballPickResult
  {
    public GumballMode Mode { get; internal set; } = GumballMode.None;
  }
}
