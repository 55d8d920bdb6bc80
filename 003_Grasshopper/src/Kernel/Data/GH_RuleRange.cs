namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Represents a range of numbers criterion.
  /// </summary>
  public class GH_RuleRange : IGH_Rule
  {
    private readonly int m_min;
    private readonly int m_max;
    private readonly bool m_negate;

    /// <summary>
    /// Initialises a new instance of a range criterion.
    /// </summary>
    /// <param name="min">One end of the range.</param>
    /// <param name="max">Other end of the range.</param>
    /// <param name="negate">True if the criterion needs to be negated.</param>
    public GH_RuleRange(int min, int max, bool negate)
    {
      m_negate = negate;

      // The ends are put in order, so (9,2) and (2,9) describe the same closed range, with both
      // ends included.
      m_min = System.Math.Min(min, max);
      m_max = System.Math.Max(min, max);
    }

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

        if (m_negate) nonNotation = '!'.ToString();

        // int.MaxValue is used to mean infinity in the notation. Apply still compares against it
        // as an ordinary number.
        if (m_min == int.MaxValue)
          return string.Format("{0}{1}infinity to infinity{2}", nonNotation, openParen, closeParen);
        if (m_max == int.MaxValue)
          return string.Format("{0}{1}{3} to infinity{2}", nonNotation, openParen, closeParen, m_min);
        return string.Format("{0}{1}{3} to {4}{2}", nonNotation, openParen, closeParen, m_min, m_max);
      }
    }

    /// <summary>
    /// Gets the RuleKind for this rule.
    /// </summary>
    public GH_RuleKind Kind
    {
      get { return GH_RuleKind.Range; }
    }

    /// <summary>Applies the range rule.</summary>
    /// <param name="number">The number to check.</param>
    /// <returns>True if the rule passed otherwise false.</returns>
    public bool Apply(int number)
    {
      bool rc = (number >= m_min) && (number <= m_max);

      if (m_negate) rc = !rc;

      return rc;
    }
  }
}
