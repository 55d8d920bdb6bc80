/*
 * Splits an expression string into code segments and double-quoted literal segments, so that text
 * replacements can skip string literals and the pieces can later be joined back. The constructor
 * or ParseNewString rebuilds the shared segment list, and Flatten, Replace and ReplaceToken then
 * walk that list in order.
 */
using System;


using Grasshopper.Kernel.Data;

namespace Grasshopper.Kernel.Expressions
{
  public class GH_CodeString
  {
    // Fields
    protected const char DoubleQuote = '"';
    /// <summary>
    /// Segments in source order; concatenating them reproduces the parsed input exactly.
    /// </summary>
    protected System.Collections.Generic.List <GH_CodeStringSegment> m_Segments = new System.Collections.Generic.List <GH_CodeStringSegment>();

    // Constructors
    public GH_CodeString(string input)
    {
      this.ParseNewString(input);
    }

    // Methods
    public void ParseNewString(string input)
    {
      if (input == null)
      {
        throw new System.Exception("GH_CodeString cannot be constructed with a null-reference");
      }
      this.m_Segments.Clear();
      bool inQuotes = false;
      int startIndex = 0;
      int index = 0;
      int lastIndex = input.Length - 1;
      startIndex = 0;
      index = 0;
      lastIndex = input.Length - 1;
      while (true)
      {
        if (index > lastIndex)
        {
          if (index == startIndex)
          {
            break;
          }
          // End of input: the leftover text becomes a final segment, so an unterminated literal is
          // kept as non-code.
          this.m_Segments.Add(new GH_CodeStringSegment(input.Substring(startIndex), !inQuotes));
          break;
        }
        if (input[index] == '"')
        {
          if (inQuotes)
          {
            // A doubled quote inside a literal is an escaped quote, so "a""b" stays one literal
            // segment.
            if ((index < lastIndex) && (input[index + 1] == '"'))
            {
              index += 2;
              continue;
            }
            // Closing quote: the literal segment keeps both of its quotes and is marked non-code.
            this.m_Segments.Add(new GH_CodeStringSegment(input.Substring(startIndex, ((index - startIndex) + 1)), false));
            startIndex = index + 1;
            index++;
            inQuotes = false;
            continue;
          }
          // Avoids an empty code segment when a literal starts the input or directly follows
          // another literal.
          if (index != startIndex)
          {
            this.m_Segments.Add(new GH_CodeStringSegment(input.Substring(startIndex, index - startIndex), true));
          }
          startIndex = index;
          index++;
          inQuotes = true;
        }
        else
        {
          index++;
        }
      }
    }

    public string Flatten()
    {
      string str = string.Empty;
      foreach (GH_CodeStringSegment segment in this.m_Segments)
      {
        str = str + segment.String;
      }
      return str;
    }

    public void Replace(string search, string replace, bool bIgnoreCase = true, bool bOmitNonCode = true)
    {
      foreach (GH_CodeStringSegment segment in this.m_Segments)
      {
        // With bOmitNonCode false, quoted literals are edited too.
        if (bOmitNonCode && !segment.IsCode)
        {
          continue;
        }
        segment.Replace(search, replace, bIgnoreCase);
      }
    }

    public void ReplaceToken(string search, string replace, bool bIgnoreCase = true, bool bOmitNonCode = true)
    {
      foreach (GH_CodeStringSegment segment in this.m_Segments)
      {
        if (bOmitNonCode && !segment.IsCode)
        {
          continue;
        }
        segment.ReplaceToken(search, replace, bIgnoreCase);
      }
    }

    // Properties
    public System.Collections.Generic.List<GH_CodeStringSegment> Segments
    {
      get
      {
        return this.m_Segments;
      }
    }
  }
}
