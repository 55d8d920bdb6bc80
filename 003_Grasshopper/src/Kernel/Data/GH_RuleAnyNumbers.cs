namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Represents an [*] criterion which always succeeds.
  /// </summary>
  public class GH_RuleAnyNumbers : IGH_Rule
  {
    /// <summary>Initialises a new instance of this rule.</summary>
    public GH_RuleAnyNumbers() { }

    /// <summary>
    /// Returns true. Always.
    /// </summary>
    /// <param name="number">Ignored.</param>
    public bool Apply(int number)
    {
      // Matches any number, so it can never be combined inside a complex rule.
      return true;
    }

    /// <summary>
    /// Gets the notation for this rule.
    /// </summary>
    public string Notation
    {
      get { return '*'.ToString(); }
    }

    /// <summary>
    /// Gets the RuleKind for this rule.
    /// </summary>
    public GH_RuleKind Kind
    {
      get { return GH_RuleKind.AnyNumbers; }
    }
  }
}
