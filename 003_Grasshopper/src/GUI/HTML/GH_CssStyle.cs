using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Grasshopper.GUI.HTML
{
  /// <summary>
  /// Describes a single css style.
  /// </summary>
  public class GH_CssStyle : IComparable<GH_CssStyle>
  {
    #region fields
    /// <summary>
    /// Stays null for the default constructor and when an empty selector is passed.
    /// </summary>
    private string m_selector;
    private List<GH_CssProperty> m_properties = new List<GH_CssProperty>();
    private List<string> m_comments = new List<string>();
    #endregion

    #region constructors
    public GH_CssStyle()
    {
    }

    public GH_CssStyle(string selector)
      : this(selector, new GH_CssProperty[0])
    {
    }

    public GH_CssStyle(string selector, GH_CssProperty property)
      : this(selector, new[] { property })
    {
    }

    public GH_CssStyle(string selector, IEnumerable<GH_CssProperty> properties)
    {
      // An empty selector is stored as null.
      if(!string.IsNullOrEmpty(selector))
        m_selector = selector;

      if (properties != null)
      {
        foreach (GH_CssProperty property in properties)
        {
          // Null entries are skipped. Unlike AddProperty, repeated names are not filtered here.
          if (property == null)
            continue;

          m_properties.Add(property);
        }
      }
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets or sets the style selector.
    /// </summary>
    public string Selector
    {
      get { return m_selector; }
      set { m_selector = value; }
    }

    /// <summary>
    /// Gets a representation of all the css properties.
    /// </summary>
    public ReadOnlyCollection<GH_CssProperty> Properties
    {
      get { return m_properties.AsReadOnly(); }
    }

    /// <summary>
    /// Gets a representation of all comments in the style definition.
    /// </summary>
    public ReadOnlyCollection<string> Comments
    {
      get { return m_comments.AsReadOnly(); }
    }

    /// <summary>
    /// Gets a boolean that indicates if the selector contains multiple selectors.
    /// </summary>
    public bool IsPluralSelector
    {
      get
      {
        if (string.IsNullOrEmpty(m_selector))
          return false;

        // Any comma counts, so "h1, h2" is plural.
        return m_selector.Contains(",");
      }
    }

    /// <summary>
    /// Gets a boolean that indicates if the selector is a class selector.
    /// </summary>
    public bool IsClassSelector
    {
      get
      {
        if (string.IsNullOrEmpty(m_selector))
          return false;
        if (IsPluralSelector)
          return false;

        // Plural selectors are excluded, so ".a, .b" is not treated as a class selector.
        return Selector.StartsWith(".");
      }
    }

    /// <summary>
    /// Gets a boolean that indicates if the selector is an id selector.
    /// </summary>
    public bool IsIdSelector
    {
      get
      {
        if (string.IsNullOrEmpty(m_selector))
          return false;
        if (IsPluralSelector)
          return false;

        return Selector.StartsWith("#");
      }
    }
    #endregion 

    #region methods
    /// <summary>
    /// Adds a new css property to this style.
    /// </summary>
    /// <param name="property">Property to add.</param>
    public void AddProperty(GH_CssProperty property)
    {
      if (property == null)
        throw new ArgumentNullException("property");

      // The first property with a given name wins. A later one with the same name (ordinal,
      // case-sensitive) is dropped without notice, even if its values differ.
      foreach (GH_CssProperty defined in m_properties)
      {
        if (defined.Name.Equals(property.Name, StringComparison.Ordinal))
          return;
      }

      m_properties.Add(property);
    }

    /// <summary>
    /// Adds a new css property to this style.
    /// </summary>
    /// <param name="name">Name of property to add.</param>
    /// <param name="value">Property value to add.</param>
    public void AddProperty(string name, string value)
    {
      // Throws if name is null or empty, or if value is null.
      AddProperty(new GH_CssProperty(name, value));
    }

    /// <summary>
    /// Adds a comment to this css style.
    /// </summary>
    /// <param name="comment">Comment to add.</param>
    public void AddComment(string comment)
    {
      if (string.IsNullOrEmpty(comment))
        throw new ArgumentNullException("comment must be a valid string");

      m_comments.Add(comment);
    }

    /// <summary>
    /// Formats a string representation of this CSS Style.
    /// </summary>
    /// <param name="indent">Amount of indent to apply.</param>
    public string FormatCss(int indent)
    {
      string space = string.Empty;
      if (indent > 0)
        space = new string(' ', indent * 2);

      StringBuilder rc = new StringBuilder();

      // Comments are written even when the style itself turns out to be invalid.
      foreach (string comment in m_comments)
        rc.AppendLine(string.Format("{0}/*{1}*/", space, comment));

      if (string.IsNullOrEmpty(Selector))
      {
        rc.AppendLine(string.Format("{0}/*Invalid css style (invalid selector)*/", space));
        return rc.ToString();
      }
      
      // A single property is written inline, as "p { color: red; }". Two or more go one per line,
      // indented one level deeper than the selector.
      switch (m_properties.Count)
      {
        case 0:
          rc.AppendLine(string.Format("{0}/*Invalid css style (no properties were defined)*/", space));
          break;

        case 1:
          // Indent 0, because the property sits on the selector's own line.
          rc.AppendLine(string.Format("{0}{1} {{ {2} }}", space, Selector, m_properties[0].FormatCss(0)));
          break;

        default:
          rc.AppendLine(string.Format("{0}{1} {{", space, Selector));
          foreach (GH_CssProperty prop in m_properties)
            rc.AppendLine(string.Format("{0}", prop.FormatCss(indent + 1)));
          rc.AppendLine(string.Format("{0}}}", space));
          break;
      }

      return rc.ToString();
    }
    #endregion

    #region IComparable<T>
    /// <summary>
    /// Compares this CSS style with another CSS style.
    /// </summary>
    public int CompareTo(GH_CssStyle other)
    {
      if (other == null)
        return 1;

      // Ordered by selector, then by property count, then by the properties pairwise; comments
      // take no part in the order.
      int rc = string.Compare(m_selector, other.m_selector);
      if (rc != 0)
        return rc;

      if (m_properties.Count < other.m_properties.Count)
        return -1;
      if (m_properties.Count > other.m_properties.Count)
        return 1;

      for (int i = 0; i < m_properties.Count; i++)
      {
        rc = m_properties[i].CompareTo(other.m_properties[i]);
        if (rc != 0)
          return rc;
      }

      return 0;
    }

    #endregion
  }
}
