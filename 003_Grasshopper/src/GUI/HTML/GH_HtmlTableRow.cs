/*
 * Models one HTML table row as parallel lists of cell text and cell width percentages, plus
 * formatting flags. FormatHtml writes a TR element with one TD per cell. Each cell's text is
 * wrapped in optional font, bold and italic tags, which are produced by the private tag properties
 * only when their flag or size is set. Header rows get a grey cell background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Grasshopper.GUI.HTML
{
  /// <summary>
  /// Provides a very basic HTML table row.
  /// </summary>
  public class GH_HtmlTableRow
  {
    protected List<string> m_cells;
    protected List<int> m_width;
    protected Color m_backcolor;
    protected Color m_forecolor;
    protected bool m_header;
    protected bool m_italic;
    protected bool m_bold;
    /// <summary>
    /// A size of -1, or any value of zero or less, means no font tag is emitted.
    /// </summary>
    protected int m_size = -1;

    /// <summary>
    /// Every cell starts as an empty string with width -1, meaning an equal share. A count of zero
    /// or less gives a row with no cells.
    /// </summary>
    public GH_HtmlTableRow(int n_Cells)
    {
      m_cells = new List<string>(n_Cells);
      m_width = new List<int>(n_Cells);
      for (int i = 0; i <= n_Cells - 1; i++)
      {
        m_cells.Add(string.Empty);
        m_width.Add(-1);
      }
    }

    public Color BackColor
    {
      get { return m_backcolor; }
      set { m_backcolor = value; }
    }

    public Color ForeColor
    {
      get { return m_forecolor; }
      set { m_forecolor = value; }
    }

    public bool Header
    {
      get { return m_header; }
      set { m_header = value; }
    }

    public bool Italic
    {
      get { return m_italic; }
      set { m_italic = value; }
    }

    public bool Bold
    {
      get { return m_bold; }
      set { m_bold = value; }
    }

    public int Size
    {
      get { return m_size; }
      set { m_size = value; }
    }

    private string ItalicStartTag
    {
      get
      {
        if (!m_italic)
          return string.Empty;

        return "<i>";
      }
    } 
    private string ItalicEndTag
    {
      get
      {
        if (!m_italic)
          return string.Empty;

        return "</i>";
      }
    } 

    private string BoldStartTag
    {
      get
      {
        if (!m_bold)
          return string.Empty;

        return "<b>";
      }
    } 
    private string BoldEndTag
    {
      get
      {
        if (!m_bold)
          return string.Empty;

        return "</b>";
      }
    } 

    private string SizeStartTag
    {
      get
      {
        // The start and end properties test the same condition, so a font tag is always emitted in
        // a matched pair.
        if (m_size <= 0)
          return string.Empty;

        return string.Format("<font size={0}>", Size);
      }
    } 
    private string SizeEndTag
    {
      get
      {
        if (m_size <= 0)
          return string.Empty;

        return "</font>";
      }
    } 

    /// <summary>
    /// The list is returned directly, so callers such as GH_HtmlTable.SetContent edit cells in
    /// place. Width must keep at least as many entries as Content, because FormatHtml indexes both
    /// with the same index.
    /// </summary>
    public IList<string> Content
    {
      get { return m_cells; }
    }

    public IList<int> Width
    {
      get { return m_width; }
    }

    public string FormatHtml()
    {
      List<string> lines = new List<string>();

      lines.Add("<TR VALIGN=TOP>");
      for (int i = 0; i <= m_cells.Count - 1; i++)
      {
        string width = string.Empty;
        // A width of zero or less falls back to an equal share using integer division, so with 3
        // cells each gets WIDTH=33%.
        if (m_width[i] > 0)
          width = string.Format("WIDTH={0:0}%", m_width[i]);
        else
          width = string.Format("WIDTH={0:0}%", 100 / m_cells.Count);


        // The start tags open in the order font, bold, italic and close in reverse, so they nest
        // correctly. The cell text is padded with one space on each side.
        if (Header)
        {
          lines.Add(string.Format("  <TD {0} BGCOLOR=\"#dddddd\">", width));
          lines.Add(string.Format("    <P>{0}{1}{2} {3} {4}{5}{6}</P>", SizeStartTag, BoldStartTag, ItalicStartTag, m_cells[i], ItalicEndTag, BoldEndTag, SizeEndTag));
        }
        else
        {
          lines.Add(string.Format("  <TD {0}>", width));
          lines.Add(string.Format("    <P>{0}{1}{2} {3} {4}{5}{6}</P>", SizeStartTag, BoldStartTag, ItalicStartTag, m_cells[i], ItalicEndTag, BoldEndTag, SizeEndTag));
        }
        lines.Add("  </TD>");
      }
      lines.Add("</TR>");

      return string.Join(Environment.NewLine, lines.ToArray());
    }
  }
}
