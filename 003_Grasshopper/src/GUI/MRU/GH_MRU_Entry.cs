using System;
using System.IO;

using Grasshopper.Kernel;

namespace Grasshopper.GUI.MRU
{
  /// <summary>
  /// Represents an entry in the Most Recently Used list of documents
  /// </summary>
  public class GH_MRU_Entry : IComparable<GH_MRU_Entry>
  {
    #region fields
    /// <summary>
    /// When no explicit name is set, m_name stays null and the name is taken from the path.
    /// </summary>
    private DateTime m_date;
    private string m_path;
    private string m_name;
    #endregion

    #region constructors
    /// <summary>
    /// Creates a new instance of this class
    /// </summary>
    /// <param name="new_date">Last access date of this MRU record</param>
    /// <param name="new_path">File path to this MRU record</param>
    public GH_MRU_Entry(DateTime new_date, string new_path)
    {
      m_date = new_date;
      m_path = new_path;
    }
    #endregion

    #region properties
    /// <summary>
    /// Date of last access of this MRU record
    /// </summary>
    public DateTime FileDate
    {
      get { return m_date; }
      set { m_date = value; }
    }

    /// <summary>
    /// File path of this MRU record
    /// </summary>
    public string FilePath
    {
      get { return m_path; }
      set { m_path = value; }
    }

    /// <summary>
    /// File name of this MRU record
    /// </summary>
    public string FileName
    {
      get
      {
        if (m_name == null)
        {
          // A missing path gives an empty name instead of an exception.
          if (m_path == null) { return string.Empty; }
          return System.IO.Path.GetFileName(m_path);
        }
        else
          return m_name;
      }
      set
      {
        m_name = value;
      }
    }
    #endregion

    #region IComparable<GH_MRU_Entry> implementation
    /// <summary>
    /// Compares two objects of this type against eachother.
    /// Comparison happens on the Date property.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public int CompareTo(GH_MRU_Entry other)
    {
      // A null entry sorts before every other entry. Entries with the same date compare as equal,
      // so sorting leaves their order undefined.
      if (other == null) { return 1; }
      return m_date.CompareTo(other.m_date);
    }
    #endregion
  }
}
