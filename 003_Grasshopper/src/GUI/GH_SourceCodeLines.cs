/*
 * Stores source lines in order and groups neighbouring lines with the same read-only flag into
 * GH_SourceCodeBlock ranges. Blocks is recomputed on every read, and FindNthBlock and GetLines
 * work from those ranges. StringSplit is the shared newline splitter, also used by the editor.
 */
using System;
using System.Collections.Generic;
namespace Grasshopper.GUI
{
  public class GH_SourceCodeLines : List<GH_SourceCodeLine>
  {
    public GH_SourceCodeLines()
    {
    }

    /// <summary>
    /// Stores the text unchanged as one line unless the split yields at least two pieces. When it
    /// does, each piece becomes its own line with the same flag.
    /// </summary>
    public void Add(string text, bool @readonly)
    {
      List<string> list = GH_SourceCodeLines.StringSplit(Environment.NewLine, text);
      if (list == null || list.Count < 2)
      {
        base.Add(new GH_SourceCodeLine(text, @readonly));
      }
      else
      {
        using (List<string>.Enumerator enumerator = list.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            string n_text = enumerator.Current;
            base.Add(new GH_SourceCodeLine(n_text, @readonly));
          }
        }
      }
    }

    /// <summary>
    /// Scans once, growing the current block while the flag matches and starting a new block at the
    /// first mismatch. For flags [T,T,F,T] this gives blocks 0–1 read-only, 2–2 editable and 3–3
    /// read-only. An empty list gives no blocks.
    /// </summary>
    public List<GH_SourceCodeBlock> Blocks
    {
      get
      {
        var blocks = new List<GH_SourceCodeBlock>();
        if (base.Count == 0)
        {
          return blocks;
        }
        var readonly_ = base[0].Readonly;
        var block = new GH_SourceCodeBlock(0, 0, readonly_);
        int i = 0;
        for (var count = Count - 1; i <= count; ++i)
        {
          if (base[i].Readonly == readonly_)
          {
            block.Grow(i);
          }
          else
          {
            if (block.LineCount > 0)
            {
              blocks.Add(block);
            }
            readonly_ = !readonly_;
            block = new GH_SourceCodeBlock(i, i, readonly_);
          }
        }
        if (block.LineCount > 0)
        {
          blocks.Add(block);
        }
        return blocks;
      }
    }

    /// <summary>
    /// N counts from 1 among blocks that pass the two include filters. For blocks [RO, Ed, RO, Ed]
    /// with only editable included, N = 2 returns the block at index 3. It returns null when N
    /// exceeds the block count or too few blocks match.
    /// </summary>
    public GH_SourceCodeBlock FindNthBlock(int N, bool b_include_readonly, bool b_include_editable)
    {
      var blocks = Blocks;
      if (blocks == null)
      {
        return null;
      }
      if (blocks.Count == 0)
      {
        return null;
      }
      if (blocks.Count < N)
      {
        return null;
      }
      var i = 0;
      int j = 0;
      for (var count = blocks.Count - 1; j <= count; ++j)
      {
        if (blocks[j].Readonly)
        {
          if (b_include_readonly)
          {
            i++;
          }
        }
        else if (b_include_editable)
        {
          i++;
        }
        if (i == N)
        {
          return blocks[j];
        }
      }
      return null;
    }

    /// <summary>
    /// Returns the pieces between delimiters, keeping empty ones in the middle. For example, "a|" +
    /// "|b" with delim "|" gives "a", "" and "b". A delimiter at the very end adds no trailing
    /// empty piece, and text without the delimiter comes back as one piece.
    /// </summary>
    public static List<string> StringSplit(string delim, string stream)
    {
      var start = 0;
      int index;
      var list = new List<string>();
      for (; ; )
      {
        index = stream.IndexOf(delim, start);
        if (index < 0)
        {
          list.Add(stream.Substring(start));
          break;
        }
        list.Add(stream.Substring(start, index - start));
        start = index + delim.Length;
        if (start >= stream.Length)
        {
          break;
        }
      }
      return list;
    }

    /// <summary>
    /// Reads lines Start through End inclusive by index, so the block must come from this list's
    /// current Blocks. Otherwise the indices may fall outside the list.
    /// </summary>
    public List<string> GetLines(GH_SourceCodeBlock block)
    {
      var list = new List<string>();
      for (var i = block.Start; i <= block.End; i++)
      {
        list.Add(base[i].Text);
      }
      return list;
    }
  }
}
