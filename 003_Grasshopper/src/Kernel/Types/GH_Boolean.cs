/*
 * Wraps a bool as Grasshopper data, with duplication, casting to and from other objects, quick
 * casts used for distance and ordering, serialization under the key "boolean", and an editing
 * proxy. Quick casts map true to 1, 1.0, 1+0i and White, and false to 0, 0.0, 0+0i and Black;
 * point, vector, interval and matrix casts throw InvalidCastException. The proxy parses text into
 * the owner's value and records whether the last parse succeeded.
 */
using System;

using Rhino.Geometry;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Parameters.Hints;

using System.ComponentModel;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  public class GH_Boolean : GH_Goo<bool>, IGH_QuickCast
  {
    public GH_Boolean()
    {
    }
    public GH_Boolean(bool @bool)
      : base(@bool)
    {
    }
    /// <summary>
    /// Copies the other instance's stored bool; DuplicateBoolean uses this to return a separate
    /// instance.
    /// </summary>
    public GH_Boolean(GH_Boolean other)
      : base(other.m_value)
    {
    }

    public override IGH_Goo Duplicate()
    {
      return DuplicateBoolean();
    }

    /// <summary>
    /// Duplicate Boolean data.
    /// </summary>
    /// <returns>A deep duplicate of this.</returns>
    public GH_Boolean DuplicateBoolean()
    {
      return new GH_Boolean(this);
    }

    #region properties
    public override bool IsValid
    {
      get { return true; }
    }

    public override string ToString()
    {
      return GH_Format.FormatBoolean(m_value);
    }

    public override string TypeDescription
    {
      get { return "A Boolean value"; }
    }

    public override string TypeName
    {
      get { return "Boolean"; }
    }

    #endregion

    #region casting methods
    public override bool CastFrom(object source)
    {
      // Conversion writes straight into m_value. The return value reports whether any conversion
      // in either direction succeeded.
      return GH_Convert.ToBoolean(source, ref m_value, GH_Conversion.Both);
    }

    public override bool CastTo<T>(out T target)
    {
      // Succeeds when T can hold a bool, such as bool or object. The value is boxed through object
      // because a generic T cannot be cast directly from bool; any other T gets default(T) and
      // false.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_bool))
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
      get { return GH_QuickCastType.@bool; }
    }

    public int QC_Hash()
    {
      return m_value.GetHashCode();
    }

    public double QC_Distance(IGH_QuickCast other)
    {
      // Bool against bool gives 0 or 1. For int and num, this value becomes 0 or 1 first, so true
      // against integer 3 gives |3 − 1| = 2. For text, the other side measures against the string
      // "True" or "False". Any other type throws.
      switch (other.QC_Type)
      {
        case GH_QuickCastType.@bool:
          if (other.QC_Bool() == m_value)
            return 0.0;
          return 1.0;
        case GH_QuickCastType.@int:
          // Casting one side to double keeps the subtraction in floating point, so an int
          // difference cannot overflow.
          return Math.Abs(other.QC_Int() - (double)this.QC_Int());
        case GH_QuickCastType.num:
          return Math.Abs(other.QC_Num() - this.QC_Num());
        case GH_QuickCastType.text:
          if (m_value)
            return other.QC_Distance(new GH_String("True"));
          return other.QC_Distance(new GH_String("False"));
        default:
          throw new InvalidOperationException("GH_Boolean.QC_Distance cannot be called with a parameter of type " + other.GetType().FullName);
      }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool QC_Bool()
    {
      return m_value;
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Complex QC_Complex()
    {
      // True maps to 1 + 0i.
      if (m_value) return new Complex(1.0, 0.0);
      return new Complex(0.0, 0.0);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int QC_Int()
    {
      if (m_value) return 1;
      return 0;
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double QC_Num()
    {
      if (m_value) return 1.0;
      return 0.0;
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string QC_Text()
    {
      return GH_Format.FormatBoolean(m_value);
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Point3d QC_Pt()
    {
      throw new InvalidCastException("GH_Boolean cannot be cast to Rhino.Geometry.Point3d");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Vector3d QC_Vec()
    {
      throw new InvalidCastException("GH_Boolean cannot be cast to Rhino.Geometry.Vector3d");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Color QC_Col()
    {
      if (m_value) return Color.White;
      return Color.Black;
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Interval QC_Interval()
    {
      throw new InvalidCastException("GH_Boolean cannot be cast to Rhino.Geometry.Interval");
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Matrix QC_Matrix()
    {
      throw new InvalidCastException("GH_Boolean cannot be cast to Rhino.Geometry.Matrix");
    }

    public int QC_CompareTo(IGH_QuickCast other)
    {
      // Values of different quick-cast types are ordered by type first. Two booleans compare with
      // bool.CompareTo, where false sorts before true.
      if (this.QC_Type != other.QC_Type)
        return this.QC_Type.CompareTo(other.QC_Type);
      return (m_value.CompareTo(other.QC_Bool()));
    }

    #endregion

    #region input/output
    public override bool Write(GH_IWriter writer)
    {
      // Read uses the same "boolean" key to restore the value.
      writer.SetBoolean("boolean", m_value);
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      m_value = reader.GetBoolean("boolean");
      return true;
    }
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Boolean.GH_Proxy(this);
    }
    private class GH_Proxy : GH_GooProxy<GH_Boolean>
    {
      public GH_Proxy(GH_Boolean Value)
        : base(Value)
      {
      }
      /// <summary>
      /// Starts true and holds the result of the last FromString call. A failed parse leaves
      /// Owner.Value unchanged but makes BooleanValue show "Invalid".
      /// </summary>
      private bool m_valid = true;
      public override bool IsParsable
      {
        get { return true; }
      }
      public override bool FromString(string @in)
      {
        bool value = false;
        if (GH_Convert.ToBoolean(@in, ref value, GH_Conversion.Both))
        {
          Owner.Value = value;
          m_valid = true;
        }
        else
        {
          m_valid = false;
        }
        return m_valid;
      }

      /// <summary>
      /// Text that parses is rewritten in the standard Boolean format; text that does not parse
      /// comes back unchanged.
      /// </summary>
      public override string MutateString(string @in)
      {
        bool value = false;
        if (GH_Convert.ToBoolean(@in, ref value, GH_Conversion.Both))
        {
          return GH_Format.FormatBoolean(value);
        }
        return @in;
      }

      [Description("Boolean flag")]
      [Category("Properties")]
      [DisplayName("Value")]
      public string BooleanValue
      {
        get
        {
          if (!Valid)
            return "Invalid";
          if (Owner.Value)
            return "True";
          return "False";
        }
      }

      public override bool Valid
      {
        get { return m_valid; }
      }
    }
    #endregion
  }
}
