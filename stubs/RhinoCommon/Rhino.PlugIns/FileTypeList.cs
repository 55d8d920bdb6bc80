// Plain stand-in of the host's API (RhinoCommon), written from its callers: the file types a file plug-in offers.
using System.Collections.Generic;

namespace Rhino.PlugIns
{
  public class FileTypeList
  {
    readonly List<KeyValuePair<string, string[]>> m_types = new List<KeyValuePair<string, string[]>>();
    public int AddFileType(string description, params string[] extensions)
    {
      m_types.Add(new KeyValuePair<string, string[]>(description, extensions));
      return m_types.Count - 1;
    }
  }
}
