/*
 * Describes one parser operator by name, symbol, precedence, type and description, and orders
 * operators by symbol and then by precedence.
 */
using System;

namespace Grasshopper.Kernel.Expressions
{
  public class GH_ParserOperator : IComparable<GH_ParserOperator>
  {
    public string m_name;
    public char m_symbol;
    public string m_description;
    public GH_OperatorType m_type;
    public GH_ParserPrecedence m_precedence;

    public GH_ParserOperator(string name, char symbol, GH_ParserPrecedence precedence, GH_OperatorType type, string description)
    {
      m_name = name;
      m_symbol = symbol;
      m_precedence = precedence;
      m_type = type;
      m_description = description;
    }

    /// <summary>
    /// Orders by symbol first. With equal symbols, an Invalid precedence on either side counts as
    /// equal; otherwise the smaller precedence value sorts first. For example, two '-' operators
    /// where one is Invalid compare as 0.
    /// </summary>
    public int CompareTo(GH_ParserOperator other)
    {
      // Symbol is the major sort key.
      if (this.m_symbol > other.m_symbol)
        return +1;
      if (this.m_symbol < other.m_symbol)
        return -1;

      // Handle invalid tokens.
      if (this.m_precedence == GH_ParserPrecedence.Invalid || other.m_precedence == GH_ParserPrecedence.Invalid)
        return 0;

      // Precedence is the minor sort key.
      if (this.m_precedence > other.m_precedence)
        return +1;
      if (this.m_precedence < other.m_precedence)
        return -1;

      // If we have come this far, both symbols must be exactly alike.
      return 0;
    }

    /// <summary>
    /// Equality uses only symbol and precedence: name, type and description are ignored, and
    /// Invalid gets no special treatment here.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (!(obj is GH_ParserOperator))
        return false;

      GH_ParserOperator other = (GH_ParserOperator)obj;
      if (m_symbol != other.m_symbol)
        return false;
      if (m_precedence != other.m_precedence)
        return false;

      return true;
    }
  }
}
