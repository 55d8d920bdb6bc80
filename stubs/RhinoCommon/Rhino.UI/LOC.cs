// Plain stand-in of the host's API (RhinoCommon), written from its callers: the host's short translation calls.
// This host runs in English: each text is returned as given.
namespace Rhino.UI
{
  public static class LOC
  {
    public static string STR(string english) { return english; }
    public static string STR(string english, object assemblyOrObject) { return english; }
    public static string COMMANDNAME(string english) { return english; }
  }
}
