// Plain stand-in of the host's API (RhinoCommon), written from its callers: the file types a file plug-in offers.
using System;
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
    /// <summary>The index of the first file type that lists the extension (case does not matter), or -1.</summary>
    internal int IndexOf(string extension)
    {
      return m_types.FindIndex(t => Array.Exists(t.Value, e => string.Equals(e, extension, StringComparison.OrdinalIgnoreCase)));
    }
  }
}
