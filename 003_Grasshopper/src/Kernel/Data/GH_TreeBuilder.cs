/*
 * Collects unique GH_Path values in a sorted set and returns them as a list ordered by
 * PathLengthComparer, as input for GH_GraphicBranch.GrowTree, which takes the first entry as root.
 */
using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Data
{
  public class GH_TreeBuilder
  {
    protected SortedDictionary<GH_Path, bool> m_set = new SortedDictionary<GH_Path, bool>();

    public void AddPath(GH_Path p)
    {
      if (m_set.ContainsKey(p)) return;
      m_set.Add(p, true);
    }
    /// <summary>
    /// Adds the path and all its ancestors, skipping any that are already present.
    /// </summary>
    public void AddPathRecursive(GH_Path p)
    {
      if (!m_set.ContainsKey(p))
        m_set.Add(p, true);

      // Recursion continues through CullElement until a path of length 0 is reached, and that path
      // is added as well.
      if (p.Length > 0)
      {
        p = p.CullElement();
        AddPathRecursive(p);
      }
    }
    public List<GH_Path> AllPaths
    {
      get {
        List<GH_Path> paths = new List<GH_Path>(m_set.Count);
        paths.AddRange(m_set.Keys);

        GH_Path.PathLengthComparer comparer = new GH_Path.PathLengthComparer();
        paths.Sort(comparer);

        return paths;
      }
    }
  }
}
