using System;
using System.Collections.Generic;
using System.Text;

namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// A complex rule consists of multiple fragments, each fragment
  /// has an operator attached to it which dictates the logical mode of
  /// interpretation.
  /// </summary>
  public class GH_RuleComplex : IGH_Rule
  {
    readonly List<IGH_Rule> m_fragments = new List<IGH_Rule>();
    readonly List<GH_RuleOperator> m_operators = new List<GH_RuleOperator>();

    /// <summary>
    /// Creates a new pattern.
    /// </summary>
    /// <param name="fragments">Pattern components.</param>
    /// <param name="operators">Interconnecting operators.</param>
    public GH_RuleComplex(IEnumerable<IGH_Rule> fragments, IEnumerable<GH_RuleOperator> operators)
    {
      if (fragments == null)
        throw new ArgumentNullException("fragments");
      if (operators == null)
        throw new ArgumentNullException("operators");

      foreach (var rule in fragments)
      {
        // Null fragments and wildcard fragments are rejected. Each fragment has to be able to turn
        // a number down, or the combined rule would mean nothing.
        if (rule == null) throw new ArgumentNullException("fragment in fragments");
        switch (rule.Kind)
        {
          case GH_RuleKind.AnyNumber:
            throw new InvalidOperationException(@"A complex pattern element may not contain wildcard elements such as [?]");
          case GH_RuleKind.AnyNumbers:
            throw new InvalidOperationException(@"A complex pattern element may not contain wildcard elements such as [*]");
          case GH_RuleKind.None:
            throw new InvalidOperationException(@"A complex pattern element may not contain null elements");
        }
        m_fragments.Add(rule);
      }

      foreach (var op in operators) m_operators.Add(op);

      if (m_fragments.Count == 0) throw new ArgumentNullException(@"fragments is empty");
      // Operator i sits between fragment i and fragment i+1, so there must be exactly one fewer
      // operator than fragments.
      if ((m_fragments.Count - 1) != m_operators.Count)
        throw new InvalidOperationException(@"Operator count must be one less than fragment count.");
    }

    #region IGH_Rule members
    /// <summary>
    /// Applies this rule to an incoming number.
    /// The number will be evaluated against all patterns logically interconnected according to
    /// the specified operators.
    /// </summary>
    /// <param name="number">The number to check.</param>
    /// <returns>True if the rule passed otherwise false.</returns>
    public bool Apply(int number)
    {
      // Results are combined strictly from left to right, with no precedence. "a or b and c" is
      // worked out as (a or b) and c. Every fragment is always evaluated.
      var baseResult = m_fragments[0].Apply(number);

      for (var i = 1; i < m_fragments.Count; i++)
      {
        var tp = m_fragments[i].Apply(number);
        switch (m_operators[i - 1])
        {
          case GH_RuleOperator.Conjunction:
            baseResult &= tp;
            break;
          case GH_RuleOperator.Disjunction:
            baseResult |= tp;
            break;
        }
      }

      return baseResult;
    }

    /// <summary>
    /// Gets the notation for this rule.
    /// </summary>
    public string Notation
    {
      get
      {
        var sb = new StringBuilder();

        for (var i = 0; i < m_fragments.Count; i++)
        {
          if (i > 0)
          {
            switch (m_operators[i - 1])
            {
              case GH_RuleOperator.Conjunction:
                sb.Append(" and ");
                break;
              case GH_RuleOperator.Disjunction:
                sb.Append(" or ");
                break;
            }
          }

          var notation = m_fragments[i].Notation;
          sb.Append(notation);
        }

        return sb.ToString();
      }
    }

    /// <summary>
    /// Gets the RuleKind for this rule.
    /// </summary>
    public GH_RuleKind Kind
    {
      get { return GH_RuleKind.Complex; }
    }
    #endregion
  }
}
