/*
 * Holds a list of rows and renders them as one HTML table string. The output is the opening TABLE
 * tag carrying the width, border and padding, then each row's own FormatHtml output in order, then
 * the closing tag, all joined with newlines. Cell text and widths live in the rows; the table
 * methods only index into them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Grasshopper.GUI.HTML
{
  /// <summary>
  /// Provides a very basic HTML table.
  /// </summary>
  public class GH_HtmlTable
  {
    protected List<GH_HtmlTableRow> m_rows = new List<GH_HtmlTableRow>();
    /// <summary>
    /// Defaults give a 1 px border, 2 px cell padding and 100% width.
    /// </summary>
    protected int m_border = 1;
    protected int m_padding = 2;
    protected int m_width = 100;

    public GH_HtmlTable()
    {
    }

    /// <summary>
    /// Each row gets the same column count. Only the first row can become a header. A row count of
    /// zero or less leaves the table empty, and the guard avoids indexing a missing first row.
    /// </summary>
    public GH_HtmlTable(int rows, int columns, bool FirstRowIsHeader)
    {
      for (int i = 1; i <= rows; i++)
      {
        m_rows.Add(new GH_HtmlTableRow(columns));
      }

      if (rows > 0) m_rows[0].Header = FirstRowIsHeader;
    }

    public IList<GH_HtmlTableRow> Row
    {
      get { return m_rows; }
    }

    public string Content(int row, int column)
    {
      return m_rows[row].Content[column];
    }
    public void SetContent(int row, int column, string value)
    {
      m_rows[row].Content[column] = value;
    }

    /// <summary>
    /// Reads from the first row only, which is valid because SetColumnWidth writes the same value
    /// into every row. It throws when the table has no rows.
    /// </summary>
    public int ColumnWidth(int index)
    {
      return m_rows[0].Width[index];
    }
    public void SetColumnWidth(int index, int value)
    {
      foreach (GH_HtmlTableRow row in m_rows)
        row.Width[index] = value;
    }

    public void SetAllTextSizes(int nSize)
    {
      foreach (GH_HtmlTableRow row in m_rows)
        row.Size = nSize;
    }


    public int Border
    {
      get { return m_border; }
      set { m_border = value; }
    }

    public int Padding
    {
      get { return m_padding; }
      set { m_padding = value; }
    }

    public int Width
    {
      get { return m_width; }
      // Clamps to 1..100 because the value is emitted as a percentage, so 150 becomes 100 and 0
      // becomes 1.
      set { m_width = Math.Min(Math.Max(value, 1), 100); }
    }

    public string FormatHtml()
    {
      List<string> lines = new List<string>();

      lines.Add(string.Format("<TABLE WIDTH={0}% BORDER={1} BORDERCOLOR=\"#dddddd\" CELLPADDING={2} CELLSPACING=0>", Width,Border,Padding));

      foreach (GH_HtmlTableRow row in m_rows)
      {
        lines.Add(row.FormatHtml());
      }

      lines.Add("</TABLE>");

      return string.Join(Environment.NewLine, lines.ToArray());
    }
  }
}
