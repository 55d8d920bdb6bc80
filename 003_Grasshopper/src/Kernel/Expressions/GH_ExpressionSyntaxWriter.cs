/*
 * Converts expression text between two forms by ordered substring and token replacements on a
 * GH_CodeString. The display form turns ASCII operators and angle-bracket tags into single
 * symbols. The evaluator form turns word operators, component accessors, brackets and some display
 * symbols into what the parser reads. RewriteAll applies the display pass and then the evaluator
 * pass to the same code object, so symbols produced by the first, such as ∑ or ≠, are the ones the
 * second picks up. The string overloads return an empty string for null or empty input, and
 * otherwise wrap, rewrite and Flatten.
 */
using System;

namespace Grasshopper.Kernel.Expressions
{
  /// <summary>
  /// Represents a utility class for converting expressions into a format acceptable to Grasshopper's expression parser, and conversly, into a friendly varient.
  /// </summary>
  public sealed class GH_ExpressionSyntaxWriter
  {
    /// <summary>
    /// Private constructor, since every member is static.
    /// </summary>
    private GH_ExpressionSyntaxWriter()
    {
    }

    public static string RewriteAll(string Expression)
    {
      if (Expression == null)
      {
        return string.Empty;
      }

      if (Expression.Length == 0)
      {
        return string.Empty;
      }

      var sCode = new GH_CodeString(Expression);
      RewriteForGraphicInterface(sCode);
      RewriteForEvaluator(sCode);
      return sCode.Flatten();
    }
    public static string RewriteForGraphicInterface(string expression)
    {
      if (expression == null)
      {
        return string.Empty;
      }

      if (expression.Length == 0)
      {
        return string.Empty;
      }

      var sCode = new GH_CodeString(expression);
      RewriteForGraphicInterface(sCode);
      return sCode.Flatten();
    }
    /// <summary>
    /// Replacements run in the listed order on the same text, so each one sees the result of the
    /// earlier ones. For example, x**y &lt;deg&gt; displays as x┴y °.
    /// </summary>
    public static void RewriteForGraphicInterface(GH_CodeString code)
    {
      code.Replace("**", "┴", true, true);
      code.Replace("<cross>", "┴", true, true);
      code.Replace("<crossproduct>", "┴", true, true);
      code.Replace("<outer>", "┴", true, true);

      code.Replace("<d>", "°", true, true);
      code.Replace("<deg>", "°", true, true);
      code.Replace("<degrees>", "°", true, true);

      code.Replace("<2>", "²", true, true);
      code.Replace("<square>", "²", true, true);

      code.Replace("<3>", "³", true, true);
      code.Replace("<cube>", "³", true, true);

      code.Replace("<project>", "↓", true, true);
      code.Replace("<pull>", "↓", true, true);
      code.Replace("<push>", "↑", true, true);

      code.Replace("<dist>", "↔", true, true);
      code.Replace("<distance>", "↔", true, true);

      // Both != and <> display as ≠. The evaluator pass also turns xor into ≠, so the parser
      // receives inequality and exclusive-or as the same symbol.
      code.Replace("!=", "≠", true, true);
      code.Replace("<>", "≠", true, true);

      // The reversed forms =< and => are accepted too, so a=>b displays as a≥b.
      code.Replace("<=", "≤", true, true);
      code.Replace("=<", "≤", true, true);

      code.Replace(">=", "≥", true, true);
      code.Replace("=>", "≥", true, true);

      code.Replace("<almost>", "≈", true, true);
      code.Replace("<almostequal>", "≈", true, true);
      code.Replace("<approx>", "≈", true, true);
      code.Replace("<approximately>", "≈", true, true);
      code.Replace("<similar>", "≈", true, true);
      // A bare tilde anywhere becomes ≈, not only between operands.
      code.Replace("~", "≈", true, true);

      code.Replace("<sum>", "∑", true, true);
      code.Replace("<sumtotal>", "∑", true, true);
      code.Replace("<summate>", "∑", true, true);

      code.Replace("<prod>", "∏", true, true);
      code.Replace("<product>", "∏", true, true);

      code.Replace("<average>", "Ā", true, true);
      code.Replace("<mean>", "Ā", true, true);

      code.Replace("<hmean>", "Ū", true, true);
      code.Replace("<harmonic>", "Ū", true, true);
      code.Replace("<harmonicmean>", "Ū", true, true);

      code.Replace("<gmean>", "Ġ", true, true);
      code.Replace("<geometric>", "Ġ", true, true);
      code.Replace("<geometricmean>", "Ġ", true, true);

      code.Replace("<pi>", "π", true, true);
      code.Replace("<phi>", "φ", true, true);

      code.Replace("<inf>", "∞", true, true);
      code.Replace("<infinity>", "∞", true, true);

      code.Replace("<1/2>", "½", true, true);
      code.Replace("<0.5>", "½", true, true);
      code.Replace("<half>", "½", true, true);

      code.Replace("<1/4>", "¼", true, true);
      code.Replace("<0.25>", "¼", true, true);
      code.Replace("<quarter>", "¼", true, true);

      code.Replace("<3/4>", "¾", true, true);
      code.Replace("<0.75>", "¾", true, true);
      code.Replace("<threequarters>", "¾", true, true);

      code.Replace("<1/3>", "⅓", true, true);
      code.Replace("<third>", "⅓", true, true);

      code.Replace("<2/3>", "⅔", true, true);
      code.Replace("<twothirds>", "⅔", true, true);
    }
    public static string RewriteForEvaluator(string Expression)
    {
      if (Expression == null)
      {
        return string.Empty;
      }

      if (Expression.Length == 0)
      {
        return string.Empty;
      }

      var cCode = new GH_CodeString(Expression);
      RewriteForEvaluator(cCode);
      return cCode.Flatten();
    }
    /// <summary>
    /// Word operators go through ReplaceToken while every other rule uses Replace: mod, or, and,
    /// xor and not become %, |, Λ, ≠ and ¬.
    /// </summary>
    public static void RewriteForEvaluator(GH_CodeString sCode)
    {
      //BOOL OPERATORS
      sCode.ReplaceToken("mod", "%", true, true);
      sCode.ReplaceToken("or", "|", true, true);
      sCode.ReplaceToken("and", "Λ", true, true);
      sCode.ReplaceToken("xor", "≠", true, true);
      sCode.ReplaceToken("not", "¬", true, true);

        //VECTOR & COMPLEX ACCESSORS
        sCode.Replace(".x", "α", true, true);
        // Longer accessors are replaced before the single letters they start with, so ".real" is
        // not left as "α" plus "eal"; keep this order in mind when adding accessors.
        sCode.Replace(".u", "α", true, true);
        sCode.Replace(".real", "α", true, true);
        sCode.Replace(".r", "α", true, true);
        // The second component's accessors become β and the third's become γ, so p.y + c.imag
        // rewrites to pβ + cβ.
        sCode.Replace(".y", "β", true, true);
        sCode.Replace(".v", "β", true, true);
        // For c.imaginary the full form is replaced first, giving cβ, instead of .imag matching
        // and leaving cβinary.
        sCode.Replace(".imaginary", "β", true, true);
        sCode.Replace(".imag", "β", true, true);
        sCode.Replace(".i", "β", true, true);
        sCode.Replace(".z", "γ", true, true);
        sCode.Replace(".w", "γ", true, true);
        sCode.Replace(".o", "ο", true, true);

        //FUNCTIONS
        sCode.Replace("{", " Define(", true, true);
        sCode.Replace("}", ")", true, true);
        sCode.Replace("[", " Unitize(", true, true);
        sCode.Replace("]", ")", true, true);

        // These symbols come from the display pass, which is how RewriteAll turns <sum> into ∑ and
        // then into Sum. The symbols π, φ, ∞ and the fractions are left unchanged here.
        sCode.Replace("∑", " Sum", true, true);
        sCode.Replace("∏", " Prod", true, true);
        sCode.Replace("Ā", " Mean", true, true);
        sCode.Replace("Ū", " HMean", true, true);
        sCode.Replace("Ġ", " GMean", true, true);
    }
  }
}
