/*
 * Holds a per-component path shift, an item shift and two wrap flags, and applies them to a path
 * and index to find a partner location. ParseString builds an offset from a path-like mask and
 * ToString writes it back with explicit signs. The first OffsetPath overload is plain addition.
 * The second checks the result against a tree, optionally wrapping path components among existing
 * paths and the item index within the target branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Contains a path offset and snipping options.
  /// The path offset is used to pair two paths in a structure by adding an offset to each child index.
  /// Wrapping usually refers to an operation where an index that has exceeded the maximum (or minimum) 
  /// is wrapped to the other end of the sequence.
  /// </summary>
  public class GH_PathOffset
  {
    #region members
    private int m_item_shift;

    /// <summary>
    /// Both OffsetPath overloads return false unless this list has exactly as many entries as the
    /// path has components.
    /// </summary>
    private List<int> m_path_shift = new List<int>();

    private bool m_path_wrap;
    private bool m_item_wrap;
    #endregion

    #region constructors
    public GH_PathOffset()
    {
      
    }
    public GH_PathOffset(IEnumerable<int> pathShift)
    {
      m_path_shift.AddRange(pathShift);
    }
    public GH_PathOffset(IEnumerable<int> pathShift, int itemShift)
    {
      m_path_shift.AddRange(pathShift);
      m_item_shift = itemShift;
    }
    public GH_PathOffset(IEnumerable<int> pathShift, int itemShift, bool pathWrap, bool itemWrap)
    {
      m_path_shift.AddRange(pathShift);
      m_item_shift = itemShift;
      m_path_wrap = pathWrap;
      m_item_wrap = itemWrap;
    }
    #endregion

    #region parsing
    /// <summary>
    /// Returns null if the mask cannot be split or any component or item part is not an integer; a
    /// missing item part leaves the item shift at 0.
    /// </summary>
    public static GH_PathOffset ParseString(string mask)
    {
      string[] components = null;
      string itempart = null;

      if (!GH_Path.SplitPathLikeString(mask, ref components, ref itempart)) return null;

      GH_PathOffset output_offset = new GH_PathOffset();

      foreach (string elem in components)
      {
        int offset = 0;
        if (!GH_Convert.ToInt32_Secondary(elem, ref offset)) return null;
        output_offset.m_path_shift.Add(offset);
      }

      if (!string.IsNullOrEmpty(itempart))
      {

        if (!GH_Convert.ToInt32_Secondary(itempart, ref output_offset.m_item_shift))
          return null;
      }

      return output_offset;
    }
    #endregion

    #region properties
    public int ItemOffset
    {
      get { return m_item_shift; }
      set { m_item_shift = value; }
    }
    public List<int> PathOffset
    {
      get { return m_path_shift; }
    }
    public bool PathWrap
    {
      get { return m_path_wrap; }
      set { m_path_wrap = value; }
    }
    public bool ItemWrap
    {
      get { return m_item_wrap; }
      set { m_item_wrap = value; }
    }
    #endregion

    #region methods
    public override string ToString()
    {
      string[] output_strings = new string[m_path_shift.Count];
      string itemstring = OffsetToString(m_item_shift);

      for (int i = 0; i <= m_path_shift.Count - 1; i++)
      {
        output_strings[i] = OffsetToString(m_path_shift[i]);
      }

      // The doubled braces are literal braces, so shifts [1,0,-2] with item shift 3 give
      // "{+1;0;-2}(+3)".
      return String.Format("{{{0}}}({1})", string.Join(";", output_strings), itemstring);
    }

    private string OffsetToString(int offset)
    {
      if (offset <= 0)
        return offset.ToString();
      else
        return "+" + offset.ToString();
    }

    /// <summary>
    /// Sign of the summed shifts, e.g. [2,-3] sums to -1 and returns -1.
    /// </summary>
    private int OffsetDirection()
    {
      int shift = 0;
      foreach (int i in m_path_shift)
      {
        shift += i;
      }

      if (shift > 0) return 1;
      if (shift < 0) return -1;
      return 0;
    }

    /// <summary>
    /// No tree and no wrapping, so the result may name a missing branch or a negative index.
    /// Example: path {0;5}, shifts [1,-2], index 3, item shift 1 gives {1;3} and index 4.
    /// </summary>
    public bool OffsetPath(GH_Path path, int index, ref GH_Path rel_path, ref int rel_index)
    {
      if (path.Length != m_path_shift.Count) return false;

      rel_path = new GH_Path(path);
      rel_index = index + m_item_shift;

      for (int i = 0; i <= rel_path.m_idx.Length - 1; i++)
      {
        rel_path[i] += m_path_shift[i];
      }

      return true;
    }

    public bool OffsetPath(GH_Path path, int index, IGH_Structure tree, ref GH_Path relativePath, ref int relativeIndex)
    {
      // Outputs are set before the checks, so on a false return they hold a copy of the input path
      // and the unshifted index.
      relativePath = new GH_Path(path);
      relativeIndex = index;

      if (path.Length != m_path_shift.Count) return false;
      if (tree.PathCount == 0) return false;

      if (!PathWrap)
      {
        for (int i = 0; i <= m_path_shift.Count - 1; i++)
        {
          relativePath.m_idx[i] += m_path_shift[i];
        }
      }
      else
      { 
        //HARD WRAPPING GOES HERE
        List<GH_Path> valid_paths = new List<GH_Path>();
        // Only paths of the same depth take part in wrapping.
        foreach(GH_Path current_path in tree.Paths)
        {
          if (current_path.Length == path.Length) valid_paths.Add(current_path);
        }
        
        // Components are resolved in order and the candidate list shrinks after each, so later min
        // and max come only from paths sharing the prefix already chosen.
        for (int iteration = 0; iteration <= path.Length - 1; iteration++)
        {
          int item_target = path[iteration];

          int min = int.MaxValue;
          int max = int.MinValue;
          
          foreach(GH_Path current_path in valid_paths)
          {
            min = Math.Min(min, current_path[iteration]);
            max = Math.Max(max, current_path[iteration]);
          }

          // Shift indices
          if (m_path_shift[iteration] == 0)
          {

          }
          else if (m_path_shift[iteration] > 0)
          {
            // Steps one at a time, jumping from past max back to min. Example: values 0..2, start
            // 2, shift +2 goes 2, 0, 1, giving 1.
            for (int k = 1; k <= m_path_shift[iteration]; k++)
            {
              item_target += 1;
              if (item_target > max)
              {
                item_target = min;
              }
            }
          }
          else if(m_path_shift[iteration] < 0)
          {
            // Mirror of the positive case, jumping from below min up to max.
            for (int k = -1; k >= m_path_shift[iteration]; k += -1)
            {
              item_target -= 1;
              if (item_target < min)
              {
                item_target = max;
              }
            }
          }

          // We're now at the end of the line.
          // Make sure that there are remaining paths that match the current iteration.
          bool found = false;
          // Stepping visits every integer between min and max, so a value that no candidate path
          // uses fails here.
          foreach (GH_Path current_path in valid_paths)
          {
            if (current_path[iteration] == item_target)
            {
              found = true;
              break;
            }
          }
 
          if (!found)
            return false;

          // Remove all non-matching paths from the list
          for (int current_index = valid_paths.Count - 1; current_index >= 0; current_index += -1)
          {
            // Walks backwards so RemoveAt does not shift entries not yet checked.
            if (valid_paths[current_index][iteration] != item_target)
            {
              valid_paths.RemoveAt(current_index);
            }
          }

          relativePath[iteration] = item_target;
        }
      }

      //VALIDITY CHECKS AND FINAL INDEX RESOLVING

      if (!tree.PathExists(relativePath)) return false;
      // The branch must exist and be non-empty for any index, even with item wrapping.
      System.Collections.IList branch = tree.Branch(relativePath);
      if (branch == null) return false;
      if (branch.Count == 0) return false;

      //we assume that the original index is within the original branch range here. 
      relativeIndex = index + m_item_shift;

      // Without item wrapping an out-of-range index fails; with it, the index is handed to
      // GH_MathUtil.WrapInteger with bounds 0 and the branch count.
      if (relativeIndex < 0 || relativeIndex >= branch.Count)
      {
        if (!m_item_wrap) return false;

        relativeIndex = GH_MathUtil.WrapInteger(relativeIndex, 0, branch.Count);
      }

      return true;
    }

    #endregion
  }
}
