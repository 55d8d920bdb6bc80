using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Grasshopper.GUI.HTML
{
  /// <summary>
  /// Describes a single CSS style property.
  /// </summary>
  public class GH_CssProperty : IComparable<GH_CssProperty>
  {
    #region fields
    private string m_property;
    /// <summary>
    /// The one-argument constructor assigns a new list again; the others rely on this initializer.
    /// </summary>
    private List<string> m_values = new List<string>(1); 
    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new empty instance of the GH_CssProperty class.
    /// </summary>
    /// <param name="property">Property name.</param>
    public GH_CssProperty(string property)
    {
      // An empty name is rejected just like null.
      if(string.IsNullOrEmpty(property))
        throw  new ArgumentNullException("property must be a valid string");

      m_property = property;
      m_values = new List<string>(1);
    }

    /// <summary>
    /// Initializes a new empty instance of the GH_CssProperty class.
    /// </summary>
    /// <param name="property">Property name.</param>
    /// <param name="value">Single property value..</param>
    public GH_CssProperty(string property, string value)
    {
      if (string.IsNullOrEmpty(property))
        throw new ArgumentNullException("property must be a valid string");

      m_property = property;
      // A null value throws; an empty value leaves the property with zero values.
      AddValue(value);
    }

    /// <summary>
    /// Initializes a new instance of the GH_CssProperty class.
    /// </summary>
    /// <param name="property">Property name.</param>
    /// <param name="values">Property values.</param>
    public GH_CssProperty(string property, IEnumerable<string> values)
    {
      if (string.IsNullOrEmpty(property))
        throw new ArgumentNullException("property must be a valid string");

      m_property = property;
      AddValues(values);
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets the Name of the property.
    /// </summary>
    public string Name
    {
      // Never returns null.
      get { return m_property ?? string.Empty; }
    }

    /// <summary>
    /// Gets the total amoutn of values in this CSS property.
    /// </summary>
    public int ValueCount
    {
      get { return m_values.Count; }
    }
    
    /// <summary>
    /// Gets the value at the specified index.
    /// </summary>
    /// <param name="index">Index of value to fetch.</param>
    /// <exception cref="System.IndexOutOfRangeException">
    /// If index is less than zero.
    /// If index is equal or greater than the size of the underlying collection.
    /// </exception>
    public string this[int index]
    {
      get
      {
        // Valid range is 0 to ValueCount - 1.
        if (index < 0)
          throw new IndexOutOfRangeException("index must be equal to or larger than zero.");
        if (index >= m_values.Count)
          throw new IndexOutOfRangeException("index must be smaller than the size of the collection.");

        return m_values[index];
      }
    }

    /// <summary>
    /// Gets a read-only instance of all property values.
    /// </summary>
    public ReadOnlyCollection<string> Values
    {
      // The wrapper views the live list, so values added later show through it.
      get { return m_values.AsReadOnly(); }
    }
    #endregion

    #region methods
    /// <summary>
    /// Adds a new property value to this CSS property.
    /// If the value is empty, this method will do nothing.
    /// </summary>
    /// <param name="value">Value to add.</param>
    public void AddValue(string value)
    {
      if(value==null)
        throw new ArgumentNullException("value");
      // Empty values are skipped quietly, so ValueCount counts only non-empty values.
      if (value.Length == 0)
        return;

      m_values.Add(value);
    }

    /// <summary>
    /// Adds a range of property values.
    /// </summary>
    /// <param name="values">Values to add.</param>
    public void AddValues(IEnumerable<string> values)
    {
      if (values == null)
        throw new ArgumentNullException("values");

      // A null element throws partway through; values added before it stay.
      foreach (string value in values)
        AddValue(value);
    }

    /// <summary>
    /// Formats a string representation of this CSS Property.
    /// </summary>
    /// <param name="indent">Amount of indent to apply.</param>
    public string FormatCss(int indent)
    {
      string space = string.Empty;
      if (indent > 0)
        space = new string(' ', indent*2);

      string name = Name;
      if (name.Length == 0)
        return space + "/*invalid css-property specification*/";

      StringBuilder values = new StringBuilder();
      if (ValueCount > 0)
      {
        for (int i = 0; i < m_values.Count; i++)
        {
          // Values are joined with ", ". Name font-family with values Arial and sans-serif gives
          // "font-family: Arial, sans-serif;". With no values the result is "name: ;".
          if (i == m_values.Count - 1)
            values.AppendFormat("{0}", m_values[i]);
          else
            values.AppendFormat("{0}, ", m_values[i]);
        }
      }
      return string.Format("{0}{1}: {2};", space, name, values);
    }
    #endregion

    #region IComparable<T>

    /// <summary>
    /// Compares this CSS property with another CSS property.
    /// </summary>
    public int CompareTo(GH_CssProperty other)
    {
      if (other == null)
        return 1;

      // Ordered by name using the current culture, then by value count, then by the values
      // pairwise.
      int rc = m_property.CompareTo(other.m_property);
      if (rc != 0)
        return rc;

      // Fewer values sorts first, whatever the contents.
      if (m_values.Count < other.m_values.Count)
        return -1;
      if (m_values.Count > other.m_values.Count)
        return 1;

      for (int i = 0; i < m_values.Count; i++)
      {
        rc = m_values[i].CompareTo(other.m_values[i]);
        if (rc != 0)
          return rc;
      }

      return 0;
    }

    #endregion

  }
}
