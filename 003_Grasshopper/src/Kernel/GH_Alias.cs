using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Aliases sort by name, ignoring case, so "abc" and "ABC" compare equal; the target Guid plays
  /// no part in ordering.
  /// </summary>
  public class GH_Alias : IComparable<GH_Alias>
  {
    #region fields
    private string m_alias;
    private Guid m_target;
    #endregion
    #region constructor
    public GH_Alias() { }
    public GH_Alias(string alias, Guid target) { m_alias = alias; m_target = target; }
    /// <summary>
    /// Copies both fields; the string is shared, which is harmless because strings are immutable.
    /// </summary>
    public GH_Alias(GH_Alias other)
    {
      this.m_alias = other.m_alias;
      this.m_target = other.m_target;
    }
    #endregion
    #region properties
    public string Alias { get { return m_alias; } set { m_alias = value; } }
    public Guid Target { get { return m_target; } set { m_target = value; } }
    #endregion
    #region basic declarations

    /// <summary>
    /// Converts a list of aliases into a string that can be used by a Text parameter.
    /// </summary>
    /// <param name="aliases">Aliases to convert.</param>
    /// <returns>A (potentially empty) string that can be safely parsed.</returns>
    public static string AliasToString(IEnumerable<string> aliases)
    {
      // A null or empty sequence yields an empty string, never null, so callers can always hand
      // the result to a Text parameter.
      if (aliases == null) return string.Empty;
      string[] ja = aliases.ToArray();
      if (ja == null) return string.Empty;
      if (ja.Length == 0) return string.Empty;

      return string.Join(", ", ja);
    }

    /// <summary>
    /// Converts an input string to a list of aliases.
    /// </summary>
    /// <param name="text">Text data taken from some text capable Param, potentially containing whitespace or commas.</param>
    /// <returns>null if no aliases were found or could be converted</returns>
    /// <remarks>
    /// Spaces are skipped over so &quot;A B&#160;&#160;&#160;C D&quot; will be converted to &quot;A&quot;, &quot;B&quot;, &quot;C&quot;, &quot;D&quot;.
    /// Commas are also skipped, so &quot;A, B, C, D&quot; will be converted in the same way.
    /// </remarks>
    public static string[] StringToAlias(string text)
    {
      if (string.IsNullOrEmpty(text)) return null;
      // Commas become spaces so "A, B" and "A B" split alike; the empty entries this leaves are
      // dropped by RemoveEmptyEntries.
      text = text.Replace(",", " "); // Remove commas from string.
      // A text of only spaces or commas returns an empty array, not null.
      return text.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
    }
    #endregion
    #region interface Implementation
		
    /// <summary>
    /// Throws if other is null because its field is read directly.
    /// </summary>
    public int CompareTo(GH_Alias other)
    {
      return string.Compare(m_alias, other.m_alias, StringComparison.OrdinalIgnoreCase);
    }

    #endregion
  }
}
