// Plain stand-in of the host's API (RhinoCommon), written from its callers: the part of a gumball a pick hit (none here).
namespace Rhino.UI.Gumball
{
  public enum GumballMode
  {
    None = 0
  }
}
