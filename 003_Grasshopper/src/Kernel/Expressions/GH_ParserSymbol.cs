/*
 * Holds one parser token with its token class and precedence level, and orders tokens by their
 * text and then by level.
 */
using System;

namespace Grasshopper.Kernel.Expressions
{
  [System.Diagnostics.DebuggerDisplay("{m_token} ({m_class})")]
  public class GH_ParserSymbol : IComparable<GH_ParserSymbol>
  {
    public string m_token;
    public GH_ParserTokenClass m_class;
    public GH_ParserPrecedence m_level;

    public GH_ParserSymbol()
    {
    }

    public GH_ParserSymbol(string token, GH_ParserTokenClass @class, GH_ParserPrecedence level)
    {
      m_token = token;
      m_class = @class;
      m_level = level;
    }

    public override string ToString()
    {
      return string.Format("Symbol: {0} -> {1}", m_class, m_token);
    }

    /// <summary>
    /// Token text is the major key, compared with string.CompareTo, which is culture-sensitive, so
    /// m_token must be non-null. With equal text, an Invalid level on either side gives 0;
    /// otherwise the smaller level sorts first.
    /// </summary>
    public int CompareTo(GH_ParserSymbol other)
    {
      int tokComp = m_token.CompareTo(other.m_token);
      if (tokComp != 0)
        return tokComp;


      // Handle invalid tokens.
      if (m_level == GH_ParserPrecedence.Invalid || other.m_level == GH_ParserPrecedence.Invalid)
        return 0;

      // Precedence is the minor sort key.
      if (m_level > other.m_level)
        return +1;
      if (m_level < other.m_level)
        return -1;

      // If we have come this far, both symbols must be exactly alike.
      return 0;
    }

    /// <summary>
    /// Unlike CompareTo, equality also requires the same token class, and Invalid levels are
    /// compared like any other level.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (!(obj is GH_ParserSymbol))
        return false;

      GH_ParserSymbol other = (GH_ParserSymbol)obj;
      if (m_token != other.m_token)
        return false;
      if (m_level != other.m_level)
        return false;
      if (m_class != other.m_class)
        return false;

      return true;
    }
  }
}
