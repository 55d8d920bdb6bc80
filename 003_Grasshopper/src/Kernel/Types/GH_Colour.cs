/*
 * Wraps a System.Drawing.Color as a Grasshopper goo value that can be duplicated, validated, cast,
 * compared, serialized and edited. Incoming values are converted through GH_Convert with both
 * conversion levels. The quick-cast members give fast access to the colour as a bool, integer,
 * text, point, vector or colour, and throw for number, complex, matrix and interval requests. A
 * nested proxy exposes the value for property editing as an ARGB integer, as a colour and as four
 * clamped channels, and every property setter clears the proxy's user string.
 */
using System.Drawing;
using System;

using Rhino.Geometry;
using System.ComponentModel;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Represents a goo wrapper around System.Drawing.Color structs.
  /// </summary>
	public class GH_Colour : GH_Goo<Color>, IGH_QuickCast
	{
    public GH_Colour() { }
    public GH_Colour(Color colour) : base(colour) { }
    /// <summary>
    /// Color is a struct, so copying other.Value gives the new instance its own value, and later
    /// edits to either wrapper do not affect the other.
    /// </summary>
    public GH_Colour(GH_Colour other) : base(other.Value) { }

    public override IGH_Goo Duplicate()
    {
      // The copy is made through the copy constructor, so the duplicate is always a GH_Colour
      // rather than a plain goo.
      return DuplicateColour();
    }

    public GH_Colour DuplicateColour()
    {
      return new GH_Colour(this);
    }

    public override bool IsValid
    {
      // Color.IsEmpty is true only for an uninitialized Color, so black or fully transparent
      // colours still count as valid.
      get { return !m_value.IsEmpty; }
    }

    public override String IsValidWhyNot
    {
      get
      {
        if (IsValid) { return string.Empty; }
        return "Colour is empty.";
      }
    }

    public override string ToString()
    {
      return GH_Format.FormatColour(m_value);
    }

    public override string TypeDescription
    {
      get { return "A 32bit, ARGB colour"; }
    }

    public override string TypeName
    {
      get { return "Colour"; }
    }

    public override bool CastFrom(object source)
    {
      // The conversion writes directly into m_value through the ref argument, with both primary
      // and secondary conversions allowed.
      return GH_Convert.ToColor(source, ref m_value, GH_Conversion.Both);
    }

    public override bool CastTo<T>(out T target)
    {
      // Succeeds when T can hold the type in GH_TypeLib.t_color. The value is boxed into an object
      // first because C# cannot cast a Color straight to an unconstrained generic T.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_color))
      {
        object objKeeper = m_value;
        target = (T)objKeeper;
        return true;
      }
      target = default(T);
      return false;
    }

    #region IQuickCast Members
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public GH_QuickCastType QC_Type { get { return GH_QuickCastType.col; } }
    public int QC_Hash() { return m_value.GetHashCode(); }

    public double QC_Distance(IGH_QuickCast other)
    {
      GH_QuickCastType otherType = other.QC_Type;
      // Only another colour can be measured against this one. Each channel difference is scaled to
      // 0..1 and the four are combined as a Euclidean distance, so the result ranges from 0 to 2.
      // For example, opaque black against opaque white gives dR = dG = dB = 1 and dA = 0, which is
      // a distance of sqrt(3), about 1.732.
      if (otherType == GH_QuickCastType.col) // handle colors
      {
        Color otherValue = other.QC_Col();
        double scale = 1.0 / 255;
        var dR = scale * Math.Abs(this.m_value.R - otherValue.R);
        var dG = scale * Math.Abs(this.m_value.G - otherValue.G);
        var dB = scale * Math.Abs(this.m_value.B - otherValue.B);
        var dA = scale * Math.Abs(this.m_value.A - otherValue.A);
        return Math.Sqrt(dR * dR + dG * dG + dB * dB + dA * dA);
      }
      throw new InvalidOperationException("GH_Colour.QC_Distance cannot be called with a parameter of type " + other.GetType().FullName);
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool QC_Bool() { return this.m_value != Color.Black; }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Complex QC_Complex() { throw new InvalidCastException("GH_Colour cannot be cast to Grasshopper.Kernel.Types.Complex"); }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Rhino.Geometry.Matrix QC_Matrix() { throw new InvalidCastException("GH_Colour cannot be cast to Rhino.Geometry.Matrix"); }

    /// <summary> 32-bit color value with one byte per channel. </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public int QC_Int() { return this.m_value.ToArgb(); }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public double QC_Num() { throw new InvalidCastException("GH_Colour cannot be cast to Grasshopper.Kernel.Types.Complex"); }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public string QC_Text() { return GH_Format.FormatColour(this.m_value); }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Point3d QC_Pt()
    {
      var result = new Point3d();
      // The point comes from the colour through a secondary conversion only.
      GH_Convert.ToPoint3d(this.m_value, ref result, GH_Conversion.Secondary);
      return result;
    }
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Vector3d QC_Vec()
    {
      var result = new Vector3d();
      GH_Convert.ToVector3d(this.m_value, ref result, GH_Conversion.Secondary);
      return result;
    }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Color QC_Col() { return this.m_value; }

    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Rhino.Geometry.Interval QC_Interval() { throw new InvalidCastException("GH_Colour cannot be cast to Rhino.Geometry.Interval"); }

    /// <summary> colors are compared lexicographically, R and then G and then B and then A </summary>
    public int QC_CompareTo(IGH_QuickCast other)
    {
      // Values of different quick-cast kinds are ordered by their type enum first. The channel
      // comparison below therefore only runs when the other value is also a colour, so calling
      // QC_Col on it is valid.
      if (this.QC_Type != other.QC_Type) { return this.QC_Type.CompareTo(other.QC_Type); }
      int comparison = 0;
      comparison = this.m_value.R.CompareTo(other.QC_Col().R); if (comparison != 0) { return comparison; }
      comparison = this.m_value.G.CompareTo(other.QC_Col().G); if (comparison != 0) { return comparison; }
      comparison = this.m_value.B.CompareTo(other.QC_Col().B); if (comparison != 0) { return comparison; }
      comparison = this.m_value.A.CompareTo(other.QC_Col().A); if (comparison != 0) { return comparison; }
      return 0;
    }

    #endregion

    #region I/O
    public override bool Write(GH_IWriter writer)
    {
      // The key "color" must match the one used in Read, or stored colours will not load back.
      writer.SetDrawingColor("color", m_value);
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      m_value = reader.GetDrawingColor("color");
      return true;
    }
    #endregion

    #region Proxy
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }

    class GH_Proxy : GH_GooProxy<GH_Colour>
    {
      public GH_Proxy(GH_Colour Value) : base(Value) { }

      public override bool IsParsable { get { return true; } }
      public override bool FromString(string @in)
      {
        Color color = default(Color);
        // Parsing uses secondary conversion. If parsing fails, Owner keeps its current value and
        // false is returned.
        if (GH_Convert.ToColor(@in, ref color, GH_Conversion.Secondary))
        {
          Owner.Value = color;
          return true;
        }
        return false;
      }

      [Description("The integer representation of this colour")]
      [Category("Colour")]
      [DisplayName("Integer")]
      [RefreshProperties(RefreshProperties.All)]
      public int ARGB_Integer
      {
        get { return Owner.Value.ToArgb(); }
        // The integer is treated as a packed ARGB value, so -16777216 (0xFF000000) becomes opaque
        // black.
        set { Owner.Value = Color.FromArgb(value); UserString = null; }
      }
      [Description("The colour itself")]
      [Category("Colour")]
      [RefreshProperties(RefreshProperties.All)]
      public Color Colour
      {
        get { return Owner.Value; }
        set { Owner.Value = value; UserString = null; }
      }
      [Description("The amount of red")]
      [Category("Channels")]
      [RefreshProperties(RefreshProperties.All)]
      public int Red
      {
        get { return Owner.Value.R; }
        // The input is clamped to 0..255 before a new colour is built, while the other three
        // channels are kept from the current value. For example, 300 becomes 255 and -5 becomes 0.
        set { var CC = value; CC = Math.Max(CC, 0); CC = Math.Min(CC, 255); Owner.Value = Color.FromArgb(Owner.Value.A, CC, Owner.Value.G, Owner.Value.B); UserString = null; }
      }
      [Description("The amount of green")]
      [Category("Channels")]
      [RefreshProperties(RefreshProperties.All)]
      public int Green
      {
        get { return Owner.Value.G; }
        // Uses the same clamping as Red, applied to the green channel.
        set { var CC = value; CC = Math.Max(CC, 0); CC = Math.Min(CC, 255); Owner.Value = Color.FromArgb(Owner.Value.A, Owner.Value.R, CC, Owner.Value.B); UserString = null; }
      }
      [Description("The amount of blue")]
      [Category("Channels")]
      [RefreshProperties(RefreshProperties.All)]
      public int Blue
      {
        get { return Owner.Value.B; }
        set { var CC = value; CC = Math.Max(CC, 0); CC = Math.Min(CC, 255); Owner.Value = Color.FromArgb(Owner.Value.A, Owner.Value.R, Owner.Value.G, CC); UserString = null; }
      }
      [Description("The amount of transparency")]
      [Category("Channels")]
      [RefreshProperties(RefreshProperties.All)]
      public int Alpha
      {
        get { return Owner.Value.A; }
        // Alpha is clamped the same way, so 0 gives a fully transparent colour that keeps its RGB
        // values.
        set { var CC = value; CC = Math.Max(CC, 0); CC = Math.Min(CC, 255); Owner.Value = Color.FromArgb(CC, Owner.Value.R, Owner.Value.G, Owner.Value.B); UserString = null; }
      }
    }
    #endregion
  }


}
