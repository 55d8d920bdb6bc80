namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Represents a [?] criterion which always succeeds.
  /// </summary>
  public class GH_RuleAnyNumber : IGH_Rule
  {
    /// <summary>Initialises a new instance of this rule.</summary>
    public GH_RuleAnyNumber() { }

    /// <summary>
    /// Returns true. Always.
    /// </summary>
    /// <param name="number">Ignored.</param>
    public bool Apply(int number)
    {
      // Matches any number, the same as [*]. Only Kind and Notation tell the two apart.
      return true;
    }

    /// <summary>
    /// Gets the notation for this rule.
    /// </summary>
    public string Notation
    {
      get { return '?'.ToString(); }
    }

    /// <summary>
    /// Gets the RuleKind for this rule.
    /// </summary>
    public GH_RuleKind Kind
    {
      get { return GH_RuleKind.AnyNumber; }
    }
  }
}
