/*
 * Wraps a 32-bit int as Grasshopper goo so it can move between parameters, be cast to and from
 * other data, be compared and measured against other quick-cast values, and be saved and loaded.
 * CastFrom and the proxy's FromString both go through GH_Convert.ToInt32, while CastTo only hands
 * the raw int out to types assignable from it. The QC_ members let generic code hash, compare,
 * measure distance and convert without knowing the concrete type; conversions that make no sense
 * for a number throw InvalidCastException. Write and Read share the single key "number". The
 * nested proxy shows the value to a property grid in decimal, hex, octal and binary.
 */
using System;
using System.ComponentModel;
using GH_IO.Serialization;

using Rhino.Geometry;
using Grasshopper;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Types;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Defines a Grasshopper data structure containing an integer number.
  /// </summary>
  public class GH_Integer : GH_Goo<int>, IGH_QuickCast
  {
    #region constructors
    /// <summary>
    /// Initializes a new instance of the GH_Integer class.
    /// </summary>
    public GH_Integer()
    {
    }

    /// <summary>
    /// Initializes a new instance of the GH_Integer class.
    /// </summary>
    /// <param name="number"></param>
    public GH_Integer(int number)
    {
      this.m_value = number;
    }
    public GH_Integer(GH_Integer other)
    {
      this.m_value = other.m_value;
    }
    /// <summary>
    /// Returns a separate GH_Integer built by the copy constructor, so changing the duplicate's
    /// value leaves this instance alone.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      return DuplicateInteger();
    }
    public GH_Integer DuplicateInteger()
    {
      return new GH_Integer(this);
    }
    #endregion

    /// <summary>
    /// Gets a value indicating whether or not an instance
    /// of this class holds a valid value.
    /// </summary>
    public override bool IsValid
    {
      // Every int is accepted, so there is no invalid state to report.
      get { return true; }
    }

    /// <summary>
    /// Gets a string representing the current value.
    /// </summary>
    public override string ToString()
    {
      return m_value.ToString();
    }


    public override string TypeDescription
    {
      get
      {
        return "A 32bit, signed integer";
      }
    }

    public override string TypeName
    {
      get
      {
        return "Integer";
      }
    }

    /// <summary>
    /// Cast an arbitrary object to this data type.
    /// </summary>
    /// <param name="source">Object to cast to this type.</param>
    public override bool CastFrom(object source)
    {
      // Conversion writes straight into m_value through the ref argument; the returned flag says
      // whether source could be read as an integer.
      return GH_Convert.ToInt32(source, ref this.m_value, GH_Conversion.Both);
    }
    /// <summary>
    /// Retrieves member object from this instance.
    /// </summary>
    /// <typeparam name="T">Type of member object.</typeparam>
    /// <param name="target">Pointer to output variable.</param>
    public override bool CastTo<T>(out T target)
    {
      // Succeeds only when a variable of type T can hold the type in GH_TypeLib.t_int32, for
      // example object. The value is boxed first because an int cannot be cast directly to an open
      // T. On failure target gets default(T) and the result is false.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_int32))
      {
        object objTarget = m_value;
        target = (T)objTarget;
        return true;
      }

      target = default(T);
      return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public GH_QuickCastType QC_Type { get { return GH_QuickCastType.@int; } }
    /// <summary>
    /// Hashes only the number, so two instances with equal values hash alike.
    /// </summary>
    public int QC_Hash()
    {
      return m_value.GetHashCode();
    }
    /// <summary>
    /// Distance is the absolute difference of the two values. A bool is read through its QC_Int
    /// form, and num compares as double, so 3 against 4.5 gives 1.5. For text, this number is
    /// formatted into a GH_String and the other side measures, so the text rules stay with the
    /// string type. Any other kind throws.
    /// </summary>
    public double QC_Distance(IGH_QuickCast other)
    {
      switch (other.QC_Type)
      {
        case GH_QuickCastType.@bool:
          return Math.Abs(other.QC_Int() - m_value);

        case GH_QuickCastType.@int:
          return Math.Abs(other.QC_Int() - m_value);

        case GH_QuickCastType.num:
          return Math.Abs(other.QC_Num() - m_value);

        case GH_QuickCastType.text:
          return other.QC_Distance(new GH_String(GH_Format.FormatInteger(m_value)));
      }

      throw new InvalidOperationException("GH_Integer.QC_Distance cannot be called with a parameter of type " + other.GetType().FullName);
    }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public bool QC_Bool() { return (m_value != 0); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Complex QC_Complex() { return new Complex(m_value); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Rhino.Geometry.Matrix QC_Matrix() { throw new InvalidCastException("GH_Integer cannot be cast to Rhino.Geometry.Matrix"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public int QC_Int() { return m_value; }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public double QC_Num() { return m_value; }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public string QC_Text() { return m_value.ToString(); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Point3d QC_Pt() { throw new InvalidCastException("GH_Integer cannot be cast to Rhino.Geometry.Point3d"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Vector3d QC_Vec() { throw new InvalidCastException("GH_Integer cannot be cast to Rhino.Geometry.Vector3d"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public System.Drawing.Color QC_Col() { int i = Math.Min(Math.Max(m_value, 0), 255); return System.Drawing.Color.FromArgb(i, i, i); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Rhino.Geometry.Interval QC_Interval() { throw new InvalidCastException("GH_Integer cannot be cast to Rhino.Geometry.Interval"); }
    /// <summary>
    /// Values of different quick-cast kinds are ordered by their QC_Type enum value first. Only two
    /// integers compare by number, so other.QC_Int is called only on another integer.
    /// </summary>
    public int QC_CompareTo(IGH_QuickCast other)
    {
      if (QC_Type != other.QC_Type)
        return QC_Type.CompareTo(other.QC_Type);

      return m_value.CompareTo(other.QC_Int());
    }

    #region Overrides
    /// <summary>
    /// Stores the value under "number"; Read must use the same key.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      writer.SetInt32("number", m_value);
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      // Reads back the key written by Write and replaces the current value.
      m_value = reader.GetInt32("number");
      return true;
    }
    #endregion

    #region Grasshopper Proxy...
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }

    private class GH_Proxy : GH_GooProxy<GH_Integer>
    {
      /// <summary>
      /// Result of the last FromString; it starts true so a fresh proxy reports Valid.
      /// </summary>
      bool m_valid = true;
      public GH_Proxy(GH_Integer Value)
        : base(Value)
      {
      }

      public override bool IsParsable
      {
        get { return true; }
      }
      /// <summary>
      /// A string that does not parse resets the owner to 0 and marks the proxy invalid, rather
      /// than keeping the old number.
      /// </summary>
      public override bool FromString(string @in)
      {
        int iTarget = 0;
        if (GH_Convert.ToInt32(@in, ref iTarget, GH_Conversion.Both))
        {
          m_valid = true;
          Owner.Value = iTarget;
        }
        else
        {
          m_valid = false;
          Owner.Value = 0;
        }

        return m_valid;
      }

      [Description("The sign of the number"), Category("Number")]
      public string Sign
      {
        get
        {
          if (Owner.Value == 0)
            return "no sign";

          if (Owner.Value > 0)
            return "positive";

          if (Owner.Value < 0)
            return "negative";

          return "unspecified";
        }
      }

      /// <summary>
      /// Setting Dec writes straight into the owner, so the other notations follow the new value.
      /// </summary>
      [Description("Decimal notation"), Category("Format"), DisplayName("Dec")]
      public int DecimalFormat
      {
        get
        {
          return Owner.Value;
        }
        set
        {
          Owner.Value = value;
        }
      }

      [Description("Hexadecimal notation"), Category("Format"), DisplayName("Hex")]
      public string HexadecimalFormat
      {
        get
        {
          // Negative values print in two's complement, so -1 gives #FFFFFFFF.
          return string.Format("#{0:X}", Owner.Value);
        }
      }

      [Description("Octal notation"), Category("Format"), DisplayName("Oct")]
      public string OctalFormat
      {
        get
        {
          // Base-8 conversion also uses two's complement for negatives, so no minus sign appears.
          return string.Format("@{0}", Convert.ToString(Owner.Value, 8));
        }
      }

      [Description("Binary notation"), Category("Format"), DisplayName("Bin")]
      public string BinaryFormat
      {
        get
        {
          string text = string.Empty;
          // The sign is noted here, but the bits come from the absolute value. During the loop the
          // "-" drifts to the end as bits are prepended, and TrimEnd removes it before it is put
          // back at the front.
          if (Owner.Value < 0)
            text = "-";

          uint val = Convert.ToUInt32(Math.Abs(Owner.Value));
          // Prepends bits from least to most significant, leaving a fixed-width string with
          // leading zeros.
          for (int i = 0; i <= 32; i++)
          {
            if ((val & 0x00000001) == 0x00000001)
              text = "1" + text;
            else
              text = "0" + text;

            val = val >> 1;
          }
          // Leading zeros are stripped, then the text is padded back to at least 8 digits: 5
          // becomes 00000101, 0 becomes 00000000 and -5 becomes -00000101.
          text = text.TrimStart("0".ToCharArray()).TrimEnd('-');
          if (text.Length < 8)
            text = new string('0', 8 - text.Length) + text;

          if (Owner.Value < 0)
            text = "-" + text;

          return text;
        }
      }

      public override bool Valid
      {
        get
        {
          return m_valid;
        }
      }
    }
    #endregion

  }

}
