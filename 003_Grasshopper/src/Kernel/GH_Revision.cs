/*
 * A single revision entry: a timestamp taken at construction plus a text description. It can be
 * serialized with Write and restored with Read using the keys "Date" and "Content".
 */
using System;
using System.ComponentModel;
using System.Text;
using Grasshopper.GUI.Base;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Stores a single revision message.
  /// </summary>
  public class GH_Revision : GH_IO.GH_ISerializable
  {
    #region fields
    protected DateTime m_Date = DateTime.Now;
    protected string m_Description = string.Empty;
    #endregion fields

    #region constructors
    /// <summary>
    /// Initializes a new instance of the GH_Revision class.
    /// </summary>
    public GH_Revision()
    {
    }
    #endregion constructors

    #region props
    public string Description
    {
      get { return m_Description; }
      set
      {
        m_Description = value;
        // A null description is stored as an empty string.
        if (m_Description == null)
        {
          m_Description = string.Empty;
        }
      }
    }
    /// <summary>
    /// Shares m_Date with Date; this is the settable, grid-hidden accessor.
    /// </summary>
    [Browsable(false)]
    public DateTime DateTag
    {
      get { return m_Date; }
      set
      {
        m_Date = value;
      }
    }
    [Description("Revision date"), Category("Properties")]
    public DateTime Date
    {
      get { return m_Date; }
    }
    public override string ToString()
    {
      // Example output pairs the long date with the short time, with no seconds.
      return string.Format("{0} {1}", m_Date.ToLongDateString(), m_Date.ToShortTimeString());
    }
    #endregion props
    #region (de)serialization
    public bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The archive comment uses the long time form, including seconds.
      writer.AddComment(string.Format("Revision made on: {0} {1}", Date.ToLongDateString(),
        Date.ToLongTimeString()));
      writer.SetDate("Date", this.Date);
      writer.SetString("Content", this.Description);

      return true;
    }
    #endregion (de)serialization
    public bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      this.m_Date = reader.GetDate("Date");
      // Assigns the field directly, so the setter's null-to-empty mapping does not run here.
      this.m_Description = reader.GetString("Content");

      return true;
    }
  }
}
