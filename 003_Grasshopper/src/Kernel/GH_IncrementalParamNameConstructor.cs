/*
 * Names parameters by formatting an integer counter into FormatMask. Next increments before
 * formatting, so with the defaults the first Next gives "1" while Current before any Next gives
 * "0"; Reset restores the start index.
 */
namespace Grasshopper.Kernel
{
  public class GH_IncrementalParamNameConstructor : IGH_ParamNameConstructor
  {
    protected int m_start;
    protected int m_index;
    protected string m_format = "{0}";

    public GH_IncrementalParamNameConstructor(string format_mask = "{0}", int start_index = 0)
    {
      m_start = start_index;
      m_index = start_index;
      m_format = format_mask;
    }

    public void Reset()
    {
      m_index = m_start;
    }

    public string FormatMask
    {
      get { return m_format; }
      set { m_format = value; }
    }

    public string Next()
    {
      m_index++;
      return Current();
    }

    public string Current()
    {
      return string.Format(m_format, m_index);
    }
  }
}
