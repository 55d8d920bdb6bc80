using System;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Represents a group of numbers criterion.
  /// </summary>
  public class GH_RuleGroup : IGH_Rule
  {
    private readonly List<int> m_numbers = new List<int>();
    private readonly bool m_negate;

    /// <summary>
    /// Initialises a new instance of this rule.
    /// </summary>
    /// <param name="numbers">List of numbers. Numbers will be deduplicated internally.</param>
    /// <param name="negate">Negate this rule.</param>
    public GH_RuleGroup(IEnumerable<int> numbers, bool negate)
    {
      if (numbers == null)
        throw new ArgumentNullException("numbers");

      m_negate = negate;

      foreach (var number in numbers)
      {
        // Numbers are kept sorted and without repeats, so Apply can use a binary search. The input
        // {5,2,5} is stored as 2,5.
        if (m_numbers.Count == 0)
        {
          m_numbers.Add(number);
          continue;
        }

        var result = m_numbers.BinarySearch(number);
        if (result >= 0) continue;

        // The bitwise complement of a negative BinarySearch result gives the insertion point that
        // keeps the list sorted.
        result = result ^ -1;
        m_numbers.Insert(result, number);
      }
    }

    #region IGH_Rule Members
    /// <summary>
    /// Gets the notation for this rule.
    /// </summary>
    public string Notation
    {
      get
      {
        string nonNotation = string.Empty;

        if (m_negate) nonNotation = '!'.ToString();

        string openParen = '('.ToString();
        string closeParen = ')'.ToString();
        string joinTok = ','.ToString();

        var numbers = string.Join(joinTok, m_numbers);
        // Arguments 3 and 2 swap places, so the output reads like !(2,5).
        return string.Format("{0}{1}{3}{2}", nonNotation, openParen, closeParen, numbers);
      }
    }

    /// <summary>
    /// Gets the RuleKind for this rule.
    /// </summary>
    public GH_RuleKind Kind
    {
      get { return GH_RuleKind.Group; }
    }

    /// <summary>
    /// Applys the group rule to an input number.
    /// </summary>
    /// <param name="number">The number to check.</param>
    /// <returns>True if the rule passed otherwise false.</returns>
    public bool Apply(int number)
    {
      int index = m_numbers.BinarySearch(number);
      bool rc = (index >= 0);
      if (m_negate) rc = !rc;
      return rc;
    }
    #endregion
  }
}
