/*
 * Generates names by counting in a positional system whose digits are the entries of a character
 * pool. m_seq holds one pool index per position, lowest position first, with -1 marking a position
 * not yet used. Next carries like an odometer, and Current reads positions from highest to lowest.
 */
using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel
{
  public class GH_StringPattern : IGH_ParamNameConstructor
  {
    protected List<string> m_charpool;
    protected List<int> m_seq;
    protected string m_format = "{0}";

    public GH_StringPattern()
    {
      StackDepth = 4;
    }

    public GH_StringPattern(string char_pool)
    {
      StackDepth = 4;
      SetCharPool(char_pool);
    }

    public GH_StringPattern(string char_pool, int depth)
    {
      depth = Math.Max(depth, 1);
      StackDepth = depth;
      SetCharPool(char_pool);
    }

    /// <summary>
    /// Setting the depth discards the current position and refills m_seq with value entries of -1.
    /// A value of zero or less leaves it empty, so IsValid fails.
    /// </summary>
    public virtual int StackDepth
    {
      get
      {
        if (m_seq == null) return 0;
        return m_seq.Count;
      }
      set
      {
        m_seq = new List<int>();
        for (int i = 0; i <= value - 1; i++)
        {
          m_seq.Add(-1);
        }
      }
    }

    public virtual void Reset()
    {
      if (m_seq == null) return;

      for (int i = 0; i <= m_seq.Count - 1; i++)
      {
        m_seq[i] = -1;
      }
    }

    public virtual void SetCharPool(string char_pool)
    {
      m_charpool = null;

      if (string.IsNullOrEmpty(char_pool)) return;

      m_charpool = new List<string>();

      // Each character becomes its own one-character entry. A null or empty string leaves the pool
      // null, so Next and Current return null.
      foreach (var letter in char_pool)
      {
        m_charpool.Add(letter.ToString());
      }
    }

    public virtual void SetCharPool(IEnumerable<string> char_pool)
    {
      m_charpool = null;

      if (char_pool == null)
        return;

      m_charpool = new List<string>();
      m_charpool.AddRange(char_pool);
    }

    protected virtual bool IsValid()
    {
      if (m_charpool == null) return false;
      if (m_seq == null) return false;
      if (m_charpool.Count == 0) return false;
      if (m_seq.Count == 0) return false;
      return true;
    }

    public string FormatMask
    {
      get { return m_format; }
      set { m_format = value; }
    }

    public virtual string Next()
    {
      if (!IsValid()) return null;
      if (!IncrementStack()) return null;
      return Current();
    }

    public virtual string Current()
    {
      if (!IsValid()) return null;

      var rc = string.Empty;
      for (int i = m_seq.Count - 1; i >= 0; i--)
      {
        var index = m_seq[i];
        // Unused positions add nothing, so after Reset the result is the mask applied to an empty
        // string.
        if (index < 0) continue;

        rc += m_charpool[index];
      }
      return string.Format(m_format, rc);
    }

    protected virtual bool IncrementStack()
    {
      return IncrementStack(0);
    }

    /// <summary>
    /// Example with pool "AB": after "B" the stack is [1,-1,...]. Digit 0 wraps to 0 and carries
    /// into digit 1, which goes from -1 to 0, giving "AA". Once every position has wrapped, this
    /// returns false with each digit left at 0.
    /// </summary>
    protected virtual bool IncrementStack(int index)
    {
      if (index == m_seq.Count)
        return false;

      var pool_max = m_charpool.Count - 1;
      if (m_seq[index] < pool_max)
      {
        m_seq[index]++;
        return true;
      }
      else
      {
        m_seq[index] = 0;
        return IncrementStack(index + 1);
      }
    }
  }
}
