using System;
using System.Linq;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Represents the notion of an additive sequence.
  /// For example, if a sequence 1, 2, 4 is specified, this rule
  /// will consider the numbers 1, 2, 4, 5, 7, 8, 10 and so on to be correct.
  /// </summary>
  public class GH_RuleSequence : IGH_Rule
  {
    private readonly List<int> m_sequence = new List<int>();
    private readonly int m_limit;
    private readonly bool m_negate;

    private const int CacheSize = 100;
    private readonly bool[] m_cache;
    private readonly int m_cacheSum;
    private readonly int m_cacheIdx;

    /// <summary>
    /// Initialises a new sequence rule.
    /// </summary>
    /// <param name="sequence">Sequence elements.</param>
    /// <param name="limit">Greatest index.</param>
    /// <param name="negate">Negate the rule?</param>
    public GH_RuleSequence(IEnumerable<int> sequence, int limit, bool negate)
    {
      if (sequence == null)
        throw new ArgumentNullException("sequence");

      m_negate = negate;
      m_limit = limit;

      foreach (var val in sequence)
      {
        if (val == int.MaxValue)
          throw new InvalidOperationException("Sequence may not contain infinities");
        if (val < 0)
          throw new InvalidOperationException("Sequence may not contain negative numbers");

        if (m_sequence.Count == 0)
        {
          m_sequence.Add(val);
          continue;
        }

        // Only values that strictly increase and are not negative can be used, because the steps
        // between them must be positive for the scanning loops to stop.
        if (val <= m_sequence[m_sequence.Count-1])
          throw new InvalidOperationException("Sequence must contain strictly increasing numbers");

        m_sequence.Add(val);
      }

      if (m_sequence.Count < 2)
        throw new InvalidOperationException("Sequence must contain at least two numbers");

      //Fill/cache the smallest 100 numbers of this sequence.
      Array.Resize(ref m_cache, CacheSize);
      for (var i = 0; i <= 99; i++)
        m_cache[i] = false;

      // The first value is the start, and the gaps between later values repeat in a cycle. For
      // 1,2,4 the gaps are 1 and 2, giving 1,2,4,5,7,8 and so on. This fills the cache for every
      // member below 100 that is not above the limit.
      var idx = 0;
      var sum = m_sequence[0];
      m_cacheSum = sum;
      while (true)
      {
        if (sum >= CacheSize) break;
        if (sum > m_limit) break;

        // Holds the last member below 100 and its position in the cycle, so that Apply can go on
        // scanning from there.
        m_cacheIdx = idx;
        m_cacheSum = sum;
        if (sum >= 0) m_cache[sum] = true;

        idx++;
        if (idx >= m_sequence.Count)
          idx = 1;
        sum += (m_sequence[idx] - m_sequence[idx - 1]);
      }
    }

    #region IGH_Rule members
    /// <summary>
    /// Gets the notation for this rule.
    /// </summary>
    public string Notation
    {
      get
      {
        string nonNotation = string.Empty;
        const string openParen = "(";
        const string closeParen = ")";
        const string joinToken = ",";
        const string ellipsis = "...";

        if (m_negate)
          nonNotation = '!'.ToString();

        string limitStr = string.Empty;
        if (m_limit < int.MaxValue)
          limitStr = string.Format("{0}{1}", ',', m_limit);

        string series = string.Join(joinToken, m_sequence);
        return string.Format("{0}{1}{5}{3}{4}{6}{2}", 
                             nonNotation, 
                             openParen, 
                             closeParen, 
                             joinToken, 
                             ellipsis, 
                             series, 
                             limitStr);
      }
    }

    /// <summary>
    /// Gets the RuleKind for this rule.
    /// </summary>
    public GH_RuleKind Kind
    {
      get { return GH_RuleKind.Sequence; }
    }

    /// <summary>
    /// Applies this sequence rule.
    /// </summary>
    /// <param name="number">The number to check.</param>
    /// <returns>True if the rule passed otherwise false.</returns>
    public bool Apply(int number)
    {
      // Any number above the limit never belongs to the sequence; with negate set, it always
      // passes.
      if (number > m_limit)
      {
        if (m_negate)
          return true;
        return false;
      }

      if (number < CacheSize)
      {
        if (m_negate)
          return !m_cache[number];
        return m_cache[number];
      }

      // For numbers of 100 or more, the sequence is stepped forward from the last cached member
      // until it reaches or passes the number. A large number can make this loop run for a long
      // time.
      var rc = false;
      var idx = m_cacheIdx;
      var csum = m_cacheSum;

      while (true)
      {
        if (csum == number)
        {
          rc = true;
          break;
        }

        if (csum > number)
        {
          rc = false;
          break;
        }

        idx++;
        if (idx > m_sequence.Count - 1) idx = 1;
        csum += m_sequence[idx] - m_sequence[idx - 1];
      }

      if (m_negate) rc = !rc;

      return rc;
    }
    #endregion
  }
}
