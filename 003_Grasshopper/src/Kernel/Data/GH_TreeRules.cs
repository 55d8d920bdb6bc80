/*
 * Parses a text notation for data-tree selection into per-branch path rules plus an optional item
 * rule, and tests tree paths and item indices against the result. FromString drives the parse.
 * ProcessRuleString uppercases the text, turns word operators into symbols, strips whitespace and
 * checks the bracket structure. The text is then split into a path fragment between '{' and '}'
 * and an item fragment between '[' and ']', and ParseRule turns each piece into a complex,
 * sequence, range, group, number or wildcard rule. Results are cached in a static table shared by
 * all callers. Apply matches a GH_Path element by element, letting '*' absorb any run of elements,
 * then checks the index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Grasshopper.Kernel.Data
{
  /// <summary>
  /// Represents a set of rules for a single rank item.
  /// </summary>
  [DebuggerDisplay("{ToString()}")]
  public sealed class GH_TreeRules
  {
    /// <summary>
    /// Carries every notation error raised while parsing; FromString catches it and copies its text
    /// into the message parameter.
    /// </summary>
    private class RuleException : Exception
    {
      public RuleException(string message) : base(message)
      {
      }

      /// <summary>
      /// Fills placeholders such as {0} with the offending character or block name, so messages
      /// that show literal brackets pass those brackets in as arguments.
      /// </summary>
      public RuleException(string message, params object[] data) : base(string.Format(message, data))
      {
      }
    }

    /// <summary>
    /// Maps rule text to its parsed instance for all calls of FromString, keyed by the normalized
    /// text and also by the raw input, so repeated parses return the same object.
    /// </summary>
    private static readonly SortedDictionary<string, GH_TreeRules> PatternTable = new SortedDictionary<string, GH_TreeRules>();
    /// <summary>
    /// One rule per path element, in order; rule i is compared with element i unless an AnyNumbers
    /// rule shifts the alignment.
    /// </summary>
    private readonly List<IGH_Rule> m_pathRules = new List<IGH_Rule>();
    /// <summary>
    /// Rule for the item index; null lets every index pass.
    /// </summary>
    private readonly IGH_Rule m_indexRule;
    /// <summary>
    /// Character for logical OR operator.
    /// </summary>
    public const char OrOperator = '|';
    /// <summary>
    /// Character for logical AND operator.
    /// </summary>
    public const char AndOperator = '&';
    /// <summary>
    /// Character for logical NOT operator.
    /// </summary>
    public const char NotOperator = '!';
    /// <summary>
    /// Character for logical RANGE operator.
    /// </summary>
    public const char RangeSymbol = '~';
    /// <summary>
    /// Character for constant separation operator.
    /// </summary>
    public const char Separator = ',';
    /// <summary>
    /// Character for logical SEQUENCE operator.
    /// </summary>
    public const char SequenceSymbol = '.';
    /// <summary>
    /// Notation for logical SEQUENCE operator.
    /// </summary>
    public const string SequenceCode = "...";
    /// <summary>
    /// Constant branch separator.
    /// </summary>
    public const char PathSeparator = ';';
    /// <summary>
    /// Any branch.
    /// </summary>
    public const char AnyNumberSymbol = '?';
    /// <summary>
    /// Any branches.
    /// </summary>
    public const char AnyNumbersSymbol = '*';
    /// <summary>
    /// Character for opening branch braces.
    /// </summary>
    public const char PathOpenBracket = '{';
    /// <summary>
    /// Character for closing branch braces.
    /// </summary>
    public const char PathCloseBracket = '}';
    /// <summary>
    /// Character for opening item braces.
    /// </summary>
    public const char ItemOpenBracket = '[';
    /// <summary>
    /// Character for closing item braces.
    /// </summary>
    public const char ItemCloseBracket = ']';
    /// <summary>
    /// Character for opening rule braces (sequences and ranges).
    /// </summary>
    public const char RuleOpenBracket = '(';
    /// <summary>
    /// Character for closing rule braces (sequences and ranges).
    /// </summary>
    public const char RuleCloseBracket = ')';
    /// <summary>
    /// String for branch braces.
    /// </summary>
    public const string PathBrackets = "{ }";
    /// <summary>
    /// String for item braces.
    /// </summary>
    public const string ItemBrackets = "[ ]";
    /// <summary>
    /// String for rule braces.
    /// </summary>
    public const string RuleBrackets = "( )";

    /// <summary>
    /// Allowed characters in the Rule notation.
    /// </summary>
    public const string AllowedChars = "0123456789-|~&!,.;?*{}[]()<>=";
    private static Dictionary<string, int> fq;
    private static Dictionary<string, int> fr;

    /// <summary>
    /// Records which comparison prefix ParseNumber found, which decides whether one number becomes
    /// a number rule or an open-ended range.
    /// </summary>
    private enum RangeNotation
    {
      Normal,
      SmallerThan,
      SmallerThanOrEqual,
      LargerThan,
      LargerThanOrEqual,
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GH_TreeRules"/> object from a set of native components.
    /// </summary>
    /// <param name="pathRules">Collection of path rules.</param>
    /// <param name="indexRule">Item rule. This is the rule that is applied to the selected item in every sub-tree.</param>
    public GH_TreeRules(IEnumerable<IGH_Rule> pathRules, IGH_Rule indexRule)
    {
      m_pathRules.AddRange(pathRules);
      m_indexRule = indexRule;
    }

    /// <summary>
    /// Converts this instance to string form, suitable for parsing with <see cref="FromString"/>.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // With no path rules the output is the bare path brackets, followed by the item block when
      // an item rule exists.
      if (m_pathRules.Count == 0)
      {
        if (m_indexRule == null) return PathBrackets;
        return PathBrackets + string.Format("{0}{2}{1}", ItemOpenBracket, ItemCloseBracket, m_indexRule.Notation);
      }


      var rules = new List<string>();
      foreach (var rule in m_pathRules)
        rules.Add(rule.Notation);

      var rule_str = string.Empty;
      if (m_indexRule != null)
      {
        rule_str = string.Format("{0}{2}{1}", ItemOpenBracket, ItemCloseBracket, m_indexRule.Notation);
      }

      // Joins each rule's Notation with ';' inside braces and appends the bracketed item notation,
      // giving the shape {A;B}[C].
      return string.Format("{0}{2}{1}{3}", PathOpenBracket, PathCloseBracket, string.Join(PathSeparator.ToString(), rules), rule_str);
    }

    /// <summary>
    /// Creates a new instance of the <see cref="GH_TreeRules"/> object.
    /// </summary>
    /// <param name="text">Serialized representation of tree rule.</param>
    /// <param name="message">Error message.</param>
    /// <returns>A new instance of the tree rule or null on failure.</returns>
    public static GH_TreeRules FromString(string text, ref string message)
    {
      // Reset first so that a successful parse leaves message null.
      message = null;
      var original_text = text;

      if (string.IsNullOrWhiteSpace(text))
        return null;
      try
      {
        // A lookup on the raw text skips normalization for input that has been seen before.
        if (PatternTable.ContainsKey(text))
          return PatternTable[text];

        //Examine and normalize input string.
        text = ProcessRuleString(text);
        // A second lookup catches inputs that differ only in case, word operators or whitespace
        // from one already cached.
        if (PatternTable.ContainsKey(text))
          return PatternTable[text];

        //Find the path and item substrings.
        string[] path_rules = null;
        string item_rule = null;
        // A path block is required: without '{' both indices are -1, the copy loop never runs and
        // the empty-rule exception is thrown.
        GetPathFragments(text, ref path_rules);
        GetItemFragment(text, ref item_rule);

        //Compile all substrings into rules and evaluate.
        var rules = new List<IGH_Rule>();
        foreach (var rule_str in path_rules)
        {
          var rule = ParseRule(rule_str);
          if (rule == null)
            throw new RuleException("Rule notation was violated in an unhandled manner");
          rules.Add(rule);
        }

        IGH_Rule index_rule = null;
        // An empty item block "[]" leaves item_rule null, so no index rule is set.
        if (!string.IsNullOrWhiteSpace(item_rule))
          index_rule = ParseRule(item_rule);

        var ghrule = new GH_TreeRules(rules, index_rule);
        // Only successful parses reach this point, because every failure throws earlier, so errors
        // are never cached.
        PatternTable.Add(text, ghrule);
        // The raw form is cached too, so the first lookup hits on the next identical call.
        if (!original_text.Equals(text, StringComparison.OrdinalIgnoreCase))
          PatternTable.Add(original_text, ghrule);
        return ghrule;
      }
      catch (Exception e)
      {
        // Any exception, not only a RuleException, becomes a null result plus its message.
        message = e.Message;
        return null;
      }
    }

    private static string ProcessRuleString(string ruleString)
    {
      // Uppercasing lets the word operators below match in any case, for example "{0 to 5}"
      // becomes "{0 TO 5}", then "{0 ~ 5}", then "{0~5}" once spaces go.
      var text = ruleString.ToUpperInvariant();
      text = text.Replace("AND", AndOperator.ToString());
      text = text.Replace("OR", OrOperator.ToString());
      text = text.Replace("NOT", NotOperator.ToString());
      text = text.Replace("TO", RangeSymbol.ToString());
      text = text.Replace("ANY", AnyNumberSymbol.ToString());
      text = text.Replace("ALL", AnyNumbersSymbol.ToString());
      // Filler words are dropped so they can sit in a phrase without changing the rule.
      text = text.Replace("BUT", string.Empty);
      text = text.Replace("ALSO", string.Empty);
      text = text.Replace("ELSE", string.Empty);
      text = text.Replace("EITHER", string.Empty);
      text = text.Replace(" ", string.Empty);
      text = text.Replace("\t", string.Empty);
      // Input made only of whitespace or filler words ends here.
      if (string.IsNullOrWhiteSpace(text))
        throw new RuleException("Rule string has no meaningful content: '{0}'", ruleString);

      //Char scan to ensure parentheses are being used correctly.
      var openPath = false;
      var openItem = false;
      var openRule = false;
      var bracket_path = 0;
      var bracket_item = 0;
      var bracket_rule = 0;
      var previous = default(char);
      // Single pass that tracks which block is open, counts blocks and remembers the previous
      // character for the repeated-symbol checks.
      foreach (var chr in text)
      {
        if (!AllowedChars.Contains(chr))
          throw new RuleException("Char '{0}' is not a recognized rule notation symbol", chr);
        // Outside any block only the two openers are accepted, so the text must start with '{' or
        // '['; "3{0}" fails at '3'.
        if ((chr != PathOpenBracket) && (chr != ItemOpenBracket) && (!openPath && !openItem))
          throw new RuleException("Rule notation disallows the use of any symbol outside of '{0}' or '{1}' blocks", PathBrackets, ItemBrackets);

        switch (chr)
        {
          case '{':
            if (openPath)
              throw new RuleException("Rule notation allows the use of only one '{0}'", chr);
            if (openItem)
              throw new RuleException("Rule notation disallows the usage of '{0}' inside a '{1}' block", chr, ItemBrackets);
            if (openRule)
              throw new RuleException("Rule notation disallows the usage of '{0}' inside a '{1}' block", chr, RuleBrackets);
            openPath = true;

            // The counter, not just the open flag, rejects a second path block opened after the
            // first has closed.
            bracket_path++;
            if (bracket_path > 1)
              throw new RuleException("Rule notation disallows the use of more than one '{0}' block", PathBrackets);
            break;
          case '[':
            // The item block cannot sit inside the path block, so it has to come after the closing
            // '}'.
            if (openPath)
              throw new RuleException("Rule notation disallows the usage of '{0}' inside a '{1}' block", chr, PathBrackets);
            if (openRule)
              throw new RuleException("Rule notation disallows the usage of '{0}' inside a '{1}' block", chr, RuleBrackets);
            if (openItem)
              throw new RuleException("Rule notation disallows the nesting of '{0}' braces", chr);
            openItem = true;

            bracket_item++;
            if (bracket_item > 1)
              throw new RuleException("Rule notation disallows the use of more than one '{0}' block", ItemBrackets);
            break;
          case '(':
            // Parentheses only group text inside a block and never nest.
            if (openRule)
              throw new RuleException("Rule notation disallows the nesting of '{0}' brackets", chr);
            if (!openPath && !openItem)
              throw new RuleException("Rule notation only allows usage of '{0}' inside '{1}' or '{2}' blocks", chr, PathBrackets, ItemBrackets);

            openRule = true;
            bracket_rule++;
            break;
          case '}':
            // "{}" is rejected, so a path block always holds at least one character.
            if (previous == '{')
              throw new RuleException("Rule notation disallows the usage of empty '{0}' blocks", PathBrackets);
            if (!openPath)
              throw new RuleException("Rule notation demands that every '{0}' is preceded by a '{1}'", chr, PathOpenBracket);
            openPath = false;
            break;
          case ')':
            if (previous == '(')
              throw new RuleException("Rule notation disallows the usage of empty '{0}' blocks", RuleBrackets);
            if (!openRule)
              throw new RuleException("Rule notation demands that every '{0}' is preceded by a '{1}'", chr, RuleOpenBracket);
            openRule = false;
            break;
          case ']':
            if (!openItem)
              throw new RuleException("Rule notation demands that every '{0}' is preceded by a '{1}'", chr, ItemOpenBracket);
            openItem = false;
            break;
          case ';':
            // ';' separates path elements, so it is valid only at the top level of the path block.
            if (previous == ';')
              throw new RuleException("Rule notation disallows the use of consecutive '{0}' separators", chr);
            if (!openPath)
              throw new RuleException("Rule notation demands that every '{0}' is inside a '{1}' block", chr, PathBrackets);
            if (openRule)
              throw new RuleException("Rule notation disallows the usage of '{0}' inside a '{1}' block", chr, RuleBrackets);
            if (openItem)
              throw new RuleException("Rule notation disallows the usage of '{0}' inside a '{1}' block", chr, ItemBrackets);
            break;
          case ',':
            if (previous == ',')
              throw new RuleException("Rule notation disallows the use of consecutive '{0}' separators", chr);
            break;
          case '&':
      // '&' and '|' may not follow each other, and they are barred inside parentheses because the
      // parentheses are removed after this scan and cannot group boolean terms.
      if (previous == '&')
              throw new RuleException("Rule notation disallows the usage of consecutive 'and'/'or' operators");
      if (previous == '|')
              throw new RuleException("Rule notation disallows the usage of consecutive 'and'/'or' operators");
            if (openRule)
              throw new RuleException("Rule notation disallows the usage of 'and' operators inside a '{0}' block", RuleBrackets);
            break;
          case '|':
      if (previous == '&')
              throw new RuleException("Rule notation disallows the usage of consecutive 'and'/'or' operators");
      if (previous == '|')
              throw new RuleException("Rule notation disallows the usage of consecutive 'and'/'or' operators");
            if (openRule)
              throw new RuleException("Rule notation disallows the usage of 'or' operators inside a '{0}' block", RuleBrackets);
            break;
        }

        previous = chr;
      }

      // Only an unclosed '(' is reported here; an unclosed '{' fails later when the path fragment
      // turns out empty.
      if (openRule)
        throw new RuleException("Rule notation demands that every '{0}' is followed by a closing '{1}'", RuleOpenBracket, RuleCloseBracket);

      //Cancel out parentheses that only wrap rules.
      if (bracket_rule > 0)
      {
        // Removing every parenthesis makes "(0~3)" and "0~3" parse the same, and since no operator
        // can sit inside one, no boolean grouping is lost.
        text = text.Replace(RuleOpenBracket.ToString(), string.Empty);
        text = text.Replace(RuleCloseBracket.ToString(), string.Empty);
      }

      return text;
    }
    /// <summary>
    /// Splits the text between the first '{' and the first '}' on ';'; for example "{0;1~3}[2]"
    /// gives "0" and "1~3", while "{0;}" or "{;0}" throws on the empty piece.
    /// </summary>
    private static void GetPathFragments(string text, ref string[] fragments)
    {
      fragments = null;

      var indexOpen = text.IndexOf(PathOpenBracket);
      var indexClose = text.IndexOf(PathCloseBracket);

      var items = new List<string>();
      var buffer = new StringBuilder();
      for (int x = indexOpen + 1; x <= indexClose - 1; x++)
      {
        var chr = text[x];
        if (chr == PathSeparator)
        {
          if (buffer.Length == 0)
            throw new RuleException("Rule notation disallows empty rules");

          items.Add(buffer.ToString());
          buffer.Clear();
        }
        else buffer.Append(chr);
      }
      // The last piece has no trailing ';', so it is checked and added after the loop.
      if (buffer.Length == 0)
        throw new RuleException("Rule notation disallows empty rules");
      items.Add(buffer.ToString());

      fragments = items.ToArray();
    }
    /// <summary>
    /// Returns the text between '[' and ']', for example "{0}[2]" gives indices 3 and 5 and the
    /// fragment "2"; the fragment stays null when there is no item block or it is "[]".
    /// </summary>
    private static void GetItemFragment(string text, ref string fragment)
    {
      fragment = null;
      var indexOpen = text.IndexOf(ItemOpenBracket);
      var indexClose = text.IndexOf(ItemCloseBracket);
      if ((indexOpen < 0) && (indexClose < 0)) return;
      if (indexOpen + 1 == indexClose) return;
      if (indexOpen > 0 && indexClose > indexOpen + 1)
      {
        fragment = text.Substring(indexOpen + 1, indexClose - indexOpen - 1);
        return;
      }

      throw new RuleException("Rule notation demands that every '{0}' is followed by a closing '{1}'", ItemOpenBracket, ItemCloseBracket);
    }
    /// <summary>
    /// Splits one rule on '&amp;' and '|' and keeps the operators in order; "1&amp;3|5~7" gives
    /// rules "1", "3", "5~7" and operators "&amp;", "|", and operators stays null when there are
    /// none.
    /// </summary>
    private static void GetRuleFragments(string text, ref string[] rules, ref string[] operators)
    {
      rules = null;
      operators = null;

      if (string.IsNullOrWhiteSpace(text))
        throw new RuleException("Rule notation disallows empty elements");

      var rt_list = new List<string>();
      var op_list = new List<string>();
      var buffer = new StringBuilder();
      for (int i = 0; i <= text.Length - 1; i++)
      {
        var chr = text[i];
        if ((chr == AndOperator) || (chr == OrOperator))
        {
          // A leading operator such as "&3" has no left operand.
          if (i == 0)
            throw new RuleException("Rule notation disallows the usage of 'and'/'or' operators at the start of a rule");
          if (buffer.Length == 0)
            throw new RuleException("Rule notation disallows the usage of consecutive 'and'/'or' operators");
          rt_list.Add(buffer.ToString());
          op_list.Add(chr.ToString());
          buffer.Clear();
        }
        else buffer.Append(chr);
      }
      // A trailing operator such as "1&" leaves the buffer empty here.
      if (buffer.Length == 0)
        throw new RuleException("Rule notation disallows the usage of consecutive 'and'/'or' operators");

      rt_list.Add(buffer.ToString());
      if (rt_list.Count != op_list.Count + 1)
        throw new RuleException("Rule notation demands that the number of 'and'/'or' operators is one less than the number of rules");

      rules = rt_list.ToArray();
      if (op_list.Count > 0)
        operators = op_list.ToArray();
    }
    private static IGH_Rule ParseRule(string text)
    {
      if (string.IsNullOrEmpty(text))
        throw new RuleException("Rule notation disallows empty rules");

      // A leading '?' or '*' makes the whole fragment a wildcard rule, so nothing after it is
      // parsed.
      switch (text.FirstOrDefault())
      {
        case AnyNumberSymbol: return new GH_RuleAnyNumber();
        case AnyNumbersSymbol: return new GH_RuleAnyNumbers();
      }

      string[] tokens = null;
      string[] boolean_operators = null;
      GetRuleFragments(text, ref tokens, ref boolean_operators);
      // Boolean operators are split first, so "1~3|5" becomes a complex rule over a range and a
      // number; each piece then comes back here without operators, which ends the recursion.
      if (boolean_operators != null && boolean_operators.Length > 0)
        return ParseComplex(tokens, boolean_operators);
      // Sequences are tested before ranges and groups because "0,2,...,10" also contains ','.
      if (text.Contains(SequenceCode))
        return ParseSequence(text);
      if (text.Contains(RangeSymbol))
        return ParseRange(text);
      if (text.Contains(Separator))
        return ParseGroup(text);

      return ParseNumber(text);
    }
    private static IGH_Rule ParseRange(string text)
    {
      //Examine for logical notation operators.
      var negative = text.Contains(NotOperator);
      if (negative)
        text = text.Replace(NotOperator.ToString(), string.Empty);

      //Extract 
      var fragments = text.Split(new[] { RangeSymbol }, StringSplitOptions.RemoveEmptyEntries);
      if (fragments.Length != 2)
        throw new RuleException("Rule notation demands that a range is defined by two integers only: 'A to B'");

      //Parse the 'from' to integer notation
      var from = -1;
      switch (fragments[0].ToUpperInvariant())
      {
        case "MIN":
        case "MINIMUM":
        case "MINVALUE":
          from = 0;
          break;
        case "MAX":
        case "MAXIMUM":
        case "MAXVALUE":
        case "INFINITY":
        case "INF":
          from = int.MaxValue;
          break;
        default:
          if (!int.TryParse(fragments[0], out from))
            throw new RuleException("Invalid number encountered in range notation: {0}", fragments[0]);
          break;
      }

      //Parse the 'to' integer notation
      var to = -1;
      switch (fragments[1].ToUpperInvariant())
      {
        case "MIN":
        case "MINIMUM":
        case "MINVALUE":
          to = 0;
          break;
        case "MAX":
        case "MAXIMUM":
        case "MAXVALUE":
        case "INFINITY":
        case "INF":
          to = int.MaxValue;
          break;
        default:
          if (!int.TryParse(fragments[1], out to))
            throw new RuleException("Invalid number encountered in range notation: {0}", fragments[1]);
          break;
      }

      //A range from 1 to 1 is a number.
      from = Math.Max(0, from);
      to = Math.Max(0, to);
      // Equal bounds collapse to a single number, for example "4~4" gives the number rule 4.
      if (from == to)
      {
        if (from == int.MaxValue && to == int.MaxValue)
          throw new RuleException("Invalid range notation: {0}infinity-infinity{1}", RuleOpenBracket, RuleCloseBracket);
        return new GH_RuleNumber(from, negative);
      }

      //Create the correct class.
      if (from < to)
        return new GH_RuleRange(from, to, negative);
      return new GH_RuleRange(to, from, negative);
    }
    private static IGH_Rule ParseGroup(string text)
    {
      //Examine for logical notation operators.
      var negative = text.Contains(NotOperator);
      if (negative)
        text = text.Replace(NotOperator.ToString(), string.Empty);

      //Extract
      var fragments = text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
      var values = new List<int>();
      for (int i = 0; i <= fragments.Length - 1; i++)
      {
        var val = -1;
        if (int.TryParse(fragments[i], out val))
        {
          if (val < 0)
            throw new RuleException("Rule notation disallows the usage of negative numbers");
          values.Add(val);
        }
        else
          throw new RuleException("Rule notation disallows the usage of non-numerals in groups: {0}", fragments[i]);
      }

      if (values.Count == 0)
        throw new RuleException("Rule notation disallows the usage of empty sub-rules");
      if (values.Count == 1)
        return new GH_RuleNumber(values[0], negative);
      return new GH_RuleGroup(values, negative);
    }
    /// <summary>
    /// Numbers before the "..." piece are the seed values and the number after it is the limit;
    /// "0,3,..." gives seeds 0 and 3 with limit int.MaxValue.
    /// </summary>
    private static IGH_Rule ParseSequence(string text)
    {
      //Examine for logical notation operators.
      var negative = text.Contains(NotOperator);
      if (negative)
        text = text.Replace(NotOperator.ToString(), string.Empty);

      //Extract 
      var fragments = text.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
      var values = new List<int>();
      var max = int.MaxValue;
      var dots = false;
      for (int i = 0; i <= fragments.Length - 1; i++)
      {
        if (fragments[i].Contains(SequenceCode))
          dots = true;
        else
        {
          var temp = -1;
          if (int.TryParse(fragments[i], out temp))
          {
            if (temp < 0)
              throw new RuleException("Rule notation disallows the use of negative numbers in sequences");
            // Once dots are seen, a number becomes the limit and must be the last piece;
            // "0,2,...,10,12" throws at "10".
            if (dots)
            {
              max = temp;
              if (i < fragments.Length - 1)
                throw new RuleException("Rule notation disallows the use of more than one sequence limit");
            }
            else
              values.Add(temp);
          }
          else
            throw new RuleException("Rule notation demands the use of numerals in sequences: {0}", fragments[i]);
        }
      }

      return new GH_RuleSequence(values, max, negative);
    }
    /// <summary>
    /// Operator i-1 joins rule i-1 to rule i, so the operator list always has one entry fewer than
    /// the rule list.
    /// </summary>
    private static IGH_Rule ParseComplex(string[] ruleTexts, string[] operatorTexts)
    {
      var rules = new List<IGH_Rule>();
      var boolOps = new List<GH_RuleOperator>();

      for (int i = 0; i <= ruleTexts.Length - 1; i++)
      {
        var ghrule = ParseRule(ruleTexts[i]);
        rules.Add(ghrule);

        if (i > 0)
        {
          switch (operatorTexts[i - 1].FirstOrDefault())
          {
            case AndOperator: boolOps.Add(GH_RuleOperator.Conjunction); break;
            case OrOperator: boolOps.Add(GH_RuleOperator.Disjunction); break;
            default: throw new RuleException("Unknown rule operator: {0}", operatorTexts[i - 1]);
          }
        }
      }

      return new GH_RuleComplex(rules, boolOps);
    }
    /// <summary>
    /// Handles a plain number or one with a comparison prefix, optionally negated by '!' anywhere
    /// in the text.
    /// </summary>
    private static IGH_Rule ParseNumber(string text)
    {
      //Examine for logical notation operators.
      var negative = text.Contains(NotOperator);
      if (negative)
        text = text.Replace(NotOperator.ToString(), string.Empty);

      //Extract 
      var rtno = RangeNotation.Normal;
      var len0 = text.Length;
      // "<=" and ">=" are tested before "<" and ">" because the shorter prefixes also match them.
      if (text.StartsWith("<=", StringComparison.Ordinal))
      {
        rtno = RangeNotation.SmallerThanOrEqual;
        // Replace removes every occurrence, so a drop of more than the prefix length means the
        // symbol appeared again; "<=5" goes from 3 to 1 and passes, "<<5" fails in the '<' branch.
        text = text.Replace("<=", string.Empty);

        if (text.Length < len0 - 2)
          throw new RuleException("Rule notation only allows a single occurance of '<='");
      }
      else if (text.StartsWith(">=", StringComparison.Ordinal))
      {
        rtno = RangeNotation.LargerThanOrEqual;
        text = text.Replace(">=", string.Empty);

        if (text.Length < len0 - 2)
          throw new RuleException("Rule notation only allows a single occurance of '>='");
      }
      else if (text.StartsWith("<", StringComparison.Ordinal))
      {
        rtno = RangeNotation.SmallerThan;
        text = text.Replace("<", string.Empty);

        if (text.Length < len0 - 1)
          throw new RuleException("Rule notation only allows a single occurance of '<'");
      }
      else if (text.StartsWith(">", StringComparison.Ordinal))
      {
        rtno = RangeNotation.LargerThan;
        text = text.Replace(">", string.Empty);

        if (text.Length < len0 - 1)
          throw new RuleException("Rule notation only allows a single occurance of '>'");
      }

      var number = -1;
      // If the parse fails, the text is not an integer and an exception is raised.
      if (int.TryParse(text, out number))
      {
        // "-3" parses as an integer but is rejected here, so every rule number is zero or more.
        if (number < 0)
          throw new RuleException("Rule notation demands positive integers: {0}", text);
      }
      else
        throw new RuleException("Rule notation demands the use of integers: {0}", text);

      switch (rtno)
      {
        case RangeNotation.SmallerThan:
          // Strict comparisons shift the bound by one: "<5" becomes 0 to 4 and ">5" becomes 6 to
          // int.MaxValue.
          return new GH_RuleRange(0, number - 1, negative);
        case RangeNotation.SmallerThanOrEqual:
          return new GH_RuleRange(0, number, negative);
        case RangeNotation.LargerThan:
          return new GH_RuleRange(number + 1, int.MaxValue, negative);
        case RangeNotation.LargerThanOrEqual:
          return new GH_RuleRange(number, int.MaxValue, negative);
      }
      return new GH_RuleNumber(number, negative);
    }

    /// <summary>
    /// Gets the number of segments in this Rule.
    /// </summary>
    public int PathRuleCount { get { return m_pathRules.Count; } }

    /// <summary>
    /// Gets a value that indicates if this Tree rule has a path component or not.
    /// </summary>
    public bool HasPathRules { get { return PathRuleCount > 0; } }

    /// <summary>
    /// Gets a value that indicates if this Tree rule has an item component or not.
    /// </summary>
    public bool HasItemRule { get { return m_indexRule != null; } }

    /// <summary>
    /// Linear scan used to decide whether a '*' rule lets the path length differ from the rule
    /// count.
    /// </summary>
    private bool ContainsRule(GH_RuleKind rule)
    {
      foreach (var path_rule in m_pathRules)
        if (path_rule.Kind == rule)
          return true;
      return false;
    }
    /// <summary>
    /// Tests this rule for validity against a specified path and index.
    /// </summary>
    /// <param name="path">Input branch path.</param>
    /// <param name="index">Input branch index.</param>
    /// <returns>True if the rule is valid, false otherwise.</returns>
    public bool Apply(GH_Path path, int index)
    {
      // The index rule is tested only when the path already matches.
      if (!Apply(path))
        return false;

      return m_indexRule == null || m_indexRule.Apply(index);
    }
    /// <summary>
    /// Tests this rule for validity against a specified collection of rules.
    /// </summary>
    /// <param name="path">Input branch path.</param>
    /// <returns>True if the rule is valid, false otherwise.</returns>
    public bool Apply(GH_Path path)
    {
      // A null path never matches, and a rule with no path rules matches only the empty path.
      if (path == null) return false;

      if (m_pathRules.Count == 0)
        return path.Length == 0;

      // A lone '*' matches any path and a lone '?' matches any path with exactly one element,
      // without running the recursive matcher.
      if (m_pathRules.Count == 1)
      {
        switch (m_pathRules[0].Kind)
        {
          case GH_RuleKind.AnyNumbers: return true;
          case GH_RuleKind.AnyNumber: return path.Length == 1;
        }
      }

      // Without '*' the lengths must agree, so {0;?} rejects {0;1;2} before any element is
      // compared.
      if (!ContainsRule(GH_RuleKind.AnyNumbers) && m_pathRules.Count != path.Length)
        return false;

      return Apply(path, 0, 0);
    }

    /// <summary>
    /// Backtracking matcher. For rules {*;3} against {1;2;3}, '*' first tries rule 3 at element 0,
    /// then 1, then 2, where 3 matches and both indices run out together, giving true.
    /// </summary>
    private bool Apply(GH_Path path, int pathIndex, int ruleIndex)
    {
      if (ruleIndex >= m_pathRules.Count)
      {
        // Success requires the rules and the path to be used up together; leftover elements mean
        // no match.
        if (pathIndex >= path.Length)
          return true;
        return false;
      }

      var rule = m_pathRules[ruleIndex];
      if (rule.Kind == GH_RuleKind.AnyNumbers)
      {
        //'any-number' wildcard can match zero or more elements
        //move along the path and try to match next rule
        if (ruleIndex == m_pathRules.Count - 1) return true; //last wildcard matches everything
        while (true)
        {
          // Trying the next rule before advancing lets '*' match zero elements.
          if (Apply(path, pathIndex, ruleIndex + 1))
            return true;
          pathIndex++;
          if (pathIndex >= path.Length)
            return false;
        }
      }
      else
      {
        //test the rule and advance both pathIndex and ruleIndex
        if (pathIndex >= path.Length)
          return false;
        if (!rule.Apply(path[pathIndex]))
          return false;
        // Fixed rules consume exactly one element each.
        return Apply(path, pathIndex + 1, ruleIndex + 1);
      }
    }
  }
}
