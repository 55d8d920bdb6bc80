namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Represents an exact number criterion.
  /// </summary>
  public class GH_RuleNumber : IGH_Rule
  {
    private readonly int m_number;
    private readonly bool m_negate;

    /// <summary>
    /// Initialises a new instance of a number rule.
    /// </summary>
    /// <param name="number">Number to check.</param>
    /// <param name="negate">Negate this rule.</param>
    public GH_RuleNumber(int number, bool negate)
    {
      // With negate set, every number except this one passes. For example, !3 rejects only 3.
      m_number = number;
      m_negate = negate;
    }

    /// <summary>
    /// Gets the notation for this rule.
    /// </summary>
    public string Notation
    {
      get
      {
        string nonNotation = string.Empty;
        if (m_negate) nonNotation = '!'.ToString();

        return string.Format("{0}{1}", nonNotation, m_number);
      }
    }

    /// <summary>
    /// Gets the RuleKind for this rule.
    /// </summary>
    public GH_RuleKind Kind
    {
      get { return GH_RuleKind.Number; }
    }

    /// <summary>Applies this number rule.</summary>
    /// <param name="number">The number to check.</param>
    /// <returns>True if the rule passed otherwise false.</returns>
    public bool Apply(int number)
    {
      if (m_negate)
        return (number != m_number);

      return (number == m_number);
    }
  }
}
