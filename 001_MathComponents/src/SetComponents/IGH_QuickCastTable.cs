/*
 * Stores IGH_QuickCast items grouped by QC_Hash, with one list per hash value, so that items
 * sharing a hash are told apart by QC_CompareTo returning 0. AddItem accepts duplicates itself, so
 * each caller shown checks IsDefined first.
 */
using System.Collections.Generic;

using Grasshopper.Kernel.Types;

namespace MathComponents.SetComponents
{
  class IGH_QuickCastTable
  {
    private Dictionary<int, List<IGH_QuickCast>> m_table
      = new Dictionary<int, List<IGH_QuickCast>>();

    public IGH_QuickCastTable() { }

    public bool IsDefined(IGH_QuickCast qc)
    {
      // Unequal items may share a hash, so a hash hit is confirmed by comparing against each item
      // in that bucket.
      int hash = qc.QC_Hash();
      if (!m_table.ContainsKey(hash)) return false;

      List<IGH_QuickCast> set = m_table[hash];
      foreach (IGH_QuickCast key in set)
      {
        if (key.QC_CompareTo(qc) == 0)
          return true;
      }

      return false;
    }
    public void AddItem(IGH_QuickCast qc)
    {
      int hash = qc.QC_Hash();

      if (m_table.ContainsKey(hash))
      {
        List<IGH_QuickCast> set = m_table[hash];
        set.Add(qc);
      }
      else
      {
        List<IGH_QuickCast> set = new List<IGH_QuickCast>(1);
        set.Add(qc);
        m_table.Add(hash, set);
      }
    }

    public List<IGH_QuickCast> Items
    {
      get
      {
        // Builds a new list on each call by joining the buckets.
        List<IGH_QuickCast> items = new List<IGH_QuickCast>();
        foreach (List<IGH_QuickCast> l in m_table.Values)
        {
          items.AddRange(l);
        }
        return items;
      }
    }
  }
}
