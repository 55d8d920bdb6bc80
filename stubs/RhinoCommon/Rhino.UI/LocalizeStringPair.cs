// Plain stand-in of the host's API (RhinoCommon), written from its callers: an English text with its local
// translation (the same text here); it can stand where a string is expected.
namespace Rhino.UI
{
  public class LocalizeStringPair
  {
    public LocalizeStringPair(string english, string local) { English = english; Local = local; }
    internal string English { get; }
    public string Local { get; }
    public override string ToString() { return Local; }
    public static implicit operator string(LocalizeStringPair pair) { return pair?.Local; }
  }
}
