using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Grasshopper.GUI.HTML
{
  /// <summary>
  /// Describes a css style sheet.
  /// </summary>
  public class GH_CssStyleSheet
  {
    #region fields
    private List<GH_CssStyle> m_styles = new List<GH_CssStyle>();
    private List<string> m_links = new List<string>();
    /// <summary>
    /// Keyed by selector, so a sheet holds at most one style per selector.
    /// </summary>
    private SortedDictionary<string, GH_CssStyle> m_lut = new SortedDictionary<string, GH_CssStyle>();
    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new instance of the GH_CssStyleSheet class.
    /// </summary>
    public GH_CssStyleSheet()
    {
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets a representation of all style definitions inside the style sheet.
    /// </summary>
    public ReadOnlyCollection<GH_CssStyle> Styles
    {
      get { return m_styles.AsReadOnly(); }
    }

    /// <summary>
    /// Gets a representation of all css file links.
    /// </summary>
    public ReadOnlyCollection<string> Links
    {
      get { return m_links.AsReadOnly(); }
    }
    #endregion

    #region methods
    /// <summary>
    /// Determines if a particular style has been defined in this style-sheet.
    /// </summary>
    /// <param name="style">Style to examine.</param>
    /// <returns>True if the style has been defined. False otherwise.</returns>
    public bool IsStyleDefined(GH_CssStyle style)
    {
      if (style == null)
        throw new ArgumentNullException("style");

      // A style must have a selector, since a null key makes SortedDictionary throw. Only a style
      // equal in selector and properties counts as defined.
      if (m_lut.ContainsKey(style.Selector))
      {
        if (m_lut[style.Selector].CompareTo(style) == 0)
          return true;
      }

      return false;
    }

    /// <summary>
    /// Adds a range of styles to this css files.
    /// </summary>
    /// <param name="styles">Styles to add.</param>
    public void AddStyle(params GH_CssStyle[] styles)
    {
      // A null array is ignored, but a null element throws in IsStyleDefined.
      if (styles == null)
        return;

      foreach (GH_CssStyle style in styles)
      {
        if (!IsStyleDefined(style))
        {
          // m_styles keeps insertion order for output; m_lut only serves lookups. Add throws if a
          // different style already uses this selector, before the style reaches m_styles.
          m_lut.Add(style.Selector, style);
          m_styles.Add(style);
        }
      }
    }

    /// <summary>
    /// Formats a string representation of this CSS style sheet.
    /// </summary>
    /// <param name="indent">Amount of indent to apply.</param>
    public string FormatCss(int indent)
    {
      string space = string.Empty;
      if (indent > 0)
        space = new string(' ', indent*2);

      StringBuilder rc = new StringBuilder();

      // Links are written before the style block.
      foreach (string link in m_links)
        rc.AppendLine(string.Format("{0}<link rel=\"stylesheet\" type=\"text/css\" href=\"{1}\" />", space, link));

      rc.AppendLine(string.Format("{0}<style type=\"text/css\">", space));
      foreach (GH_CssStyle style in m_styles)
        rc.Append(style.FormatCss(indent + 2));
      rc.AppendLine(string.Format("{0}</style>", space));

      return rc.ToString();
    }
    #endregion

  }
}
