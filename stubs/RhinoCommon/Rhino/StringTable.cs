// Plain stand-in of the host's API (RhinoCommon), written from its callers: the named strings a document keeps,
// by section and key.
using System.Collections.Generic;

namespace Rhino
{
  public class StringTable
  {
    readonly Dictionary<string, string> m_strings = new Dictionary<string, string>();
    static string Key(string section, string entry) { return section + "\\" + entry; }
    public string GetValue(string section, string entry) { return m_strings.TryGetValue(Key(section, entry), out var v) ? v : null; }
    public string SetString(string section, string entry, string value)
    {
      string old = GetValue(section, entry);
      m_strings[Key(section, entry)] = value;
      return old;
    }
  }
}
