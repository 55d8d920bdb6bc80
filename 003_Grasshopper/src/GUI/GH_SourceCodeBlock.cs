/*
 * Defines a contiguous, inclusive range of line indices that share one read-only flag.
 * GH_SourceCodeLines.Blocks builds these ranges and GetLines reads them back.
 */
using System;
namespace Grasshopper.GUI
{
  public class GH_SourceCodeBlock
  {
    protected int m_0;

    protected int m_1;

    protected bool m_readonly;

    public GH_SourceCodeBlock(int start, int end, bool b_readonly)
    {
      this.m_0 = start;
      this.m_1 = end;
      this.m_readonly = b_readonly;
    }

    /// <summary>
    /// Widens the range just enough to cover line_index, on either side. Indices already inside
    /// leave it unchanged.
    /// </summary>
    public void Grow(int line_index)
    {
      this.m_0 = Math.Min(this.m_0, line_index);
      this.m_1 = Math.Max(this.m_1, line_index);
    }

    public int Start
    {
      get
      {
        return this.m_0;
      }
    }

    public int End
    {
      get
      {
        return this.m_1;
      }
    }

    /// <summary>
    /// Both ends are inclusive, so a block with Start 3 and End 5 holds 3 lines, and a single-line
    /// block holds 1.
    /// </summary>
    public int LineCount
    {
      get
      {
        return this.m_1 - this.m_0 + 1;
      }
    }

    public bool Readonly
    {
      get
      {
        return this.m_readonly;
      }
    }
  }
}
