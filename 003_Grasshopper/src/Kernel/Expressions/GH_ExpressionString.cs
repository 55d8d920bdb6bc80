/*
 * Holds expression text as a list of characters plus a parallel list of character classes, which
 * BuildLUT fills by one left-to-right scan with two quote states. A single quote opens a comment
 * that runs to the next line break. A double quote opens a string that ends at the next lone
 * double quote. Outside both, the scanner tags punctuation, whitespace and line-continuation
 * underscores. Char, Next and Prev give bounds-checked access that returns the invalid sentinel
 * instead of throwing, which lets the scanner look one character ahead or behind at the ends of
 * the text.
 */
using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Expressions
{
  public class GH_ExpressionString : List<char>
  {
    /// <summary>
    /// Class of each character, index-aligned with the list after BuildLUT. Editing the list
    /// through the inherited List methods does not update it, so BuildLUT has to run again after
    /// any edit.
    /// </summary>
    protected List<GH_CharType> m_t = new List<GH_CharType>();

    protected static char invalid = 'ﭏ';
    protected static char quote = '\'';
    protected static char dquote = '\"';
    protected static char space = ' ';
    protected static char dot = '.';
    protected static char comma = ',';
    protected static char colon = ':';
    protected static char scolon = ';';
    protected static char underbar = '_';
    protected static char tab = '\t';
    protected static char linefeed = '\n';
    protected static char @return = '\r';

    protected static char paren_open = '(';
    protected static char paren_close = ')';
    protected static char bracket_open = '{';
    protected static char bracket_closed = '}';

    /// <summary>
    /// Null or empty input leaves both the characters and the class list empty, and BuildLUT is not
    /// run.
    /// </summary>
    public GH_ExpressionString(string @in)
    {
      if (string.IsNullOrEmpty(@in))
      {
        return;
      }

      AddRange(@in.ToCharArray());
      BuildLUT();
    }
    public override string ToString()
    {
      if (Count == 0)
      {
        return string.Empty;
      }

      var chArray = ToArray();
      return new string(chArray);
    }
    public void BuildLUT()
    {
      m_t.Clear();
      m_t.Capacity = Count;

      var isDoubleQuote = false;
      var isSingleQuote = false;

      for (var i = 0; i <= Count - 1; i++)
      {
        var c = Char(i);

        if (isSingleQuote)
        {
          // A line break ends the comment and is itself tagged newline. Outside comments, line
          // breaks fall through to undefined.
          if ((((c == linefeed) || (c == @return))))
          {
            isSingleQuote = false;
            m_t.Add(GH_CharType.newline);
          }
          else
          {
            m_t.Add(GH_CharType.commentbody);
          }
        }
        else if (isDoubleQuote)
        {
          if (c == dquote)
          {
            // A doubled double quote inside a string is an escaped quote: both characters are
            // tagged stringbody and i skips the second, keeping one tag per character. In "a""b"
            // the middle pair stays inside the string and only the last quote is tagged stringend.
            if (Next(i) == dquote)
            {
              m_t.Add(GH_CharType.stringbody);
              m_t.Add(GH_CharType.stringbody);
              i++;
            }
            else
            {
              m_t.Add(GH_CharType.stringend);
              isDoubleQuote = false;
            }
          }
          else
          {
            m_t.Add(GH_CharType.stringbody);
          }
        }
        else
        {
          //Not within quotes....
          if (c == quote)
          {
            m_t.Add(GH_CharType.commentstart);
            isSingleQuote = true;
          }
          else if (c == dquote)
          {
            m_t.Add(GH_CharType.stringstart);
            isDoubleQuote = true;
          }
          else if (c == dot)
          {
            m_t.Add(GH_CharType.dot);
          }
          else if (c == comma)
          {
            m_t.Add(GH_CharType.comma);
          }
          else if (c == colon)
          {
            m_t.Add(GH_CharType.colon);
          }
          else if (c == scolon)
          {
            m_t.Add(GH_CharType.semicolon);
          }
          else if ((((c == space) || (c == tab))))
          {
            m_t.Add(GH_CharType.whitespace);
          }
          else
          {
            // An underscore preceded by a space, and either last in the text or followed by a line
            // break, is a line continuation, as in a + _ at the end of a line. The continue
            // statement skips the undefined tag, so only one tag is added for that character.
            if ((((c == underbar)) && Prev(i) == space))
            {
              if ((((i == Count - 1)) || (((Next(i) == linefeed) || (Next(i) == @return)))))
              {
                m_t.Add(GH_CharType.continuation);
                continue;
              }
            }

            //Nothing special, just a normal character.
            m_t.Add(GH_CharType.undefined);
          }
        }
      }
    }
    /// <summary>
    /// Returns the invalid sentinel for any index outside 0..Count-1.
    /// </summary>
    public char Char(int index)
    {
      if (index < 0)
      {
        return invalid;
      }

      if (index >= Count)
      {
        return invalid;
      }

      return this[index];
    }
    public char Next(int index)
    {
      // Index Count-1 or beyond has no next character, and that includes every index on an empty
      // list, where Count-1 is -1.
      if (index >= Count - 1)
      {
        return invalid;
      }

      return this[index + 1];
    }
    public char Prev(int index)
    {
      // Index 0 or below has no previous character.
      if (index <= 0)
      {
        return invalid;
      }

      return this[index - 1];
    }
    /// <summary>
    /// Unlike Char, this indexes directly, so an out-of-range index throws.
    /// </summary>
    public bool IsWhiteSpace(int index)
    {
      return ((this[index] == space || this[index] == tab));
    }
  }
}
