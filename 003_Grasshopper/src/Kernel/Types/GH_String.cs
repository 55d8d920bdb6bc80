using System;
using System.ComponentModel;
using System.Drawing;

using Rhino.Geometry;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Wraps a string as graph data. Quick casts parse the text into the other kinds.
  /// </summary>
  public class GH_String : GH_Goo<string>, IGH_QuickCast
  {
    public GH_String()
    {
      // A new instance holds an empty string, not null, so it is valid.
      m_value = string.Empty;
    }
    /// <summary>
    /// The text may be null, and IsValid then reports false.
    /// </summary>
    public GH_String(string text)
      : base(text)
    {
    }
    public GH_String(GH_String other)
      : base(other.m_value)
    {
    }

    public override IGH_Goo Duplicate()
    {
      return new GH_String(this);
    }

    #region properties
    public override bool IsValid
    {
      get { return m_value != null; }
    }

    public override string ToString()
    {
      // A null value is returned as null.
      return m_value;
    }

    public override string TypeDescription
    {
      get { return "A text string"; }
    }

    public override string TypeName
    {
      get { return "Text"; }
    }
    #endregion

    #region casting methods
    public override bool CastFrom(object source)
    {
      return GH_Convert.ToString(source, ref m_value, GH_Conversion.Both);
    }

    public override bool CastTo<T>(out T target)
    {
      // This covers every type a string can be assigned to, such as string or object.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_string))
      {
        object alpha = m_value;
        target = (T)alpha;
        return true;
      }

      target = default(T);
      return false;
    }
    #endregion

    #region IQuickCast Members
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public GH_QuickCastType QC_Type
    {
      get { return GH_QuickCastType.text; }
    }

    public int QC_Hash()
    {
      // A null value hashes to 0.
      if (m_value == null) return 0;
      return m_value.GetHashCode();
    }

    /// <summary>
    /// Text is measured against the text of the other value, as the number of single character
    /// edits between them.
    /// </summary>
    public double QC_Distance(IGH_QuickCast other)
    {
      // A null on either side is measured as empty text. "cat" against "cart" gives 1.
      return GH_StringMatcher.LevenshteinDistance(m_value ?? string.Empty, other.QC_Text() ?? string.Empty);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool QC_Bool()
    {
      bool rc = false;
      // Each quick cast throws InvalidCastException when the text does not convert, instead of
      // returning a default value.
      if (GH_Convert.ToBoolean(m_value, ref rc, GH_Conversion.Both)) return rc;
      throw new InvalidCastException("GH_String cannot be cast to System.Boolean");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int QC_Int()
    {
      int rc = 0;
      if (GH_Convert.ToInt32(m_value, ref rc, GH_Conversion.Both)) return rc;
      throw new InvalidCastException("GH_String cannot be cast to System.Int32");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double QC_Num()
    {
      double rc = 0.0;
      if (GH_Convert.ToDouble(m_value, ref rc, GH_Conversion.Both)) return rc;
      throw new InvalidCastException("GH_String cannot be cast to System.Double");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string QC_Text()
    {
      return m_value;
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Color QC_Col()
    {
      Color rc = Color.Empty;
      if (GH_Convert.ToColor(m_value, ref rc, GH_Conversion.Both)) return rc;
      throw new InvalidCastException("GH_String cannot be cast to System.Drawing.Color");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Point3d QC_Pt()
    {
      Point3d rc = Point3d.Unset;
      if (GH_Convert.ToPoint3d(m_value, ref rc, GH_Conversion.Both)) return rc;
      throw new InvalidCastException("GH_String cannot be cast to Rhino.Geometry.Point3d");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Vector3d QC_Vec()
    {
      Vector3d rc = Vector3d.Unset;
      if (GH_Convert.ToVector3d(m_value, ref rc, GH_Conversion.Both)) return rc;
      throw new InvalidCastException("GH_String cannot be cast to Rhino.Geometry.Vector3d");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Complex QC_Complex()
    {
      Complex rc = new Complex(0.0, 0.0);
      if (GH_Convert.ToComplex(m_value, ref rc, GH_Conversion.Both)) return rc;
      throw new InvalidCastException("GH_String cannot be cast to Grasshopper.Kernel.Types.Complex");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Interval QC_Interval()
    {
      Interval rc = Interval.Unset;
      if (GH_Convert.ToInterval(m_value, ref rc, GH_Conversion.Both)) return rc;
      throw new InvalidCastException("GH_String cannot be cast to Rhino.Geometry.Interval");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Matrix QC_Matrix()
    {
      // Text is never converted to a matrix.
      throw new InvalidCastException("GH_String cannot be cast to Rhino.Geometry.Matrix");
    }

    public int QC_CompareTo(IGH_QuickCast other)
    {
      // Values of different quick cast types are ordered by their type alone.
      if (this.QC_Type != other.QC_Type)
        return this.QC_Type.CompareTo(other.QC_Type);
      // The ordinal comparison orders by character code, so "B" sorts before "a".
      return string.Compare(m_value, other.QC_Text(), StringComparison.Ordinal);
    }
    #endregion

    #region input/output
    public override bool Write(GH_IWriter writer)
    {
      // The key "string" must match the one used in Read.
      writer.SetString("string", m_value);
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      m_value = reader.GetString("string");
      return true;
    }
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_String.GH_Proxy(this);
    }
    private class GH_Proxy : GH_GooProxy<GH_String>
    {
      public GH_Proxy(GH_String Value)
        : base(Value)
      {
      }
      public override bool IsParsable
      {
        get { return true; }
      }
      public override bool FromString(string @in)
      {
        // Any input is accepted as text, so parsing from the editor always succeeds.
        Owner.Value = @in;
        return true;
      }

      [Description("Text")]
      [Category("Properties")]
      [DisplayName("Value")]
      public string Text
      {
        // The property grid edits the owner's value directly.
        get { return Owner.Value; }
        set { Owner.Value = value; }
      }
    }
    #endregion
  }
}
