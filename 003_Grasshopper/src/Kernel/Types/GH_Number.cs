using System;
using System.Linq;

using Rhino;
using Rhino.Geometry;
using GH_IO.Serialization;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Expressions;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Represents a double floating point number container class.
  /// </summary>
  public class GH_Number : GH_Goo<double>, IGH_QuickCast
  {
    #region constructors
    /// <summary>
    /// Default constructor, sets value to 0.
    /// </summary>
    public GH_Number() : base() { }
    /// <summary>
    /// Value Constructor, sets value.
    /// </summary>
    /// <param name="number">Number to wrap.</param>
    public GH_Number(double number)
      : base(number)
    {
    }
    /// <summary>
    /// Copy Constructor, clones content.
    /// </summary>
    /// <param name="other">Number to clone.</param>
    public GH_Number(GH_Number other)
      : base(other.Value)
    {
    }
    #endregion

    #region properties
    /// <summary>
    /// <para>Duplicates this instance.</para>
    /// <para>All user data is copied into a new instance.</para>
    /// </summary>
    /// <returns>An instance of this number that is a duplicate of this number.</returns>
    public override IGH_Goo Duplicate() { return this.DuplicateNumber(); }
    /// <summary>
    /// Duplicates this number, specific to Grasshopper.Kernel.Types.GH_Number.
    /// All user data is copied into a new instance.
    /// </summary>
    /// <returns>An instance of this number that is a duplicate of this number.</returns>
    public GH_Number DuplicateNumber() { return new GH_Number(this); }

    /// <summary>
    /// Gets a value indicating whether or not this number is valid.
    /// A valid floating point number is neither infinite, NaN nor the unset value.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        return RhinoMath.IsValidDouble(m_value);
      }
    }
    /// <summary>
    /// Returns information on why the Number is invalid
    /// </summary>
    public override string IsValidWhyNot
    {
      get
      {
        return  GH_Format.FormatDoubleValidity(this.m_value,"Number");
      }
    }
    /// <summary>
    /// Retrieves a text representation of this number
    /// </summary>
    /// <returns>String formatted double.</returns>
    public override string ToString()
    {
      return GH_Format.FormatDouble(this.m_value);
    }
    #endregion

    #region IGH_Goo overrides
    /// <summary>
    /// Gets a short description string of the type of data wrapped by this IGH_Goo instance.
    /// Examples include all the different types of 'int', 'bool', 'geometry', 'rhino', etc.
    /// </summary>
    public override string TypeDescription
    {
      get
      {
        return "A double-precision, floating point number";
      }
    }
    /// <summary>
    /// Gets a short type name string of the type of data wrapped by this IGH_Goo instance.
    /// </summary>
    public override string TypeName
    {
      get
      {
        return "Number";
      }
    }
    /// <summary>
    /// Attempt to convert source value to a double floating point number.
    /// </summary>
    /// <param name="source">Source to convert from.</param>
    /// <returns>Whether conversion was successful.</returns>
    public override bool CastFrom(object source)
    {
      // On a failed cast the wrapped value may already have been overwritten through the out
      // parameter.
      return GH_Convert.ToDouble(source, ref this.m_value, GH_Conversion.Both);
    }

    /// <summary>
    /// Attempt to convert this structure to something else.
    /// </summary>
    /// <param name="target">Target to convert to.</param>
    /// <typeparam name="T">Type of target to convert to.</typeparam>
    /// <returns>True if the cast was successful, false if it was not.</returns>
    public override bool CastTo<T>(out T target)
    {
      // Succeeds only when T accepts a double (double, object or a base of double); no conversion
      // to int or string happens here.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_double))
      {
        object objThing = m_value;
        target = (T)objThing;
        return true;
      }
      target = default(T);
      return false;
    }
    #endregion

    #region IGH_QuickCast Members

    /// <summary>
    /// Gets the quickcast type for this number, this is 'num' for a number.
    /// </summary>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public GH_QuickCastType QC_Type 
    { 
      get { 
        return GH_QuickCastType.num; 
      } 
    }
    /// <summary>
    /// Gets a hash number for this number. The hash of a number is the hash of the number
    /// value, which itself is a simple float/double. The rule is that this hash code
    /// needs to be equal to the hash codes of objects that can be freely substituted for this one.
    /// These values are: Numbers, Integers, Booleans and *possibly* Strings.
    /// </summary>
    /// <returns>The number rounded to 9 decimal places and then the .Net Framework hashing
    /// algorithm is applied to that value.</returns>
    public int QC_Hash()
    {
      // Values closer than 1e-9 may still hash differently (0.49999999995 rounds to 0.5,
      // 0.49999999994 rounds to 0.4999999999), so hash equality is only approximate.
      return Math.Round(m_value,9).GetHashCode();
    }
    /// <summary>
    /// Gets the relative distance between this number and another quickcast object.
    /// The more similar two values are, the lower the distance value should be.
    /// Supported types are numbers (relative difference), booleans and integers.
    /// A string or any other type of object should not reimplement this method as it will always 
    /// attempt to convert the other instance to a number.
    /// An invalid cast or unsupported data type exception should be thrown for those instances.
    /// </summary>
    /// <param name="other">Other quickcast object.</param>
    /// <returns>Zero (0) when both numbers are the same, otherwise a positive number that describes
    /// the distance between value. The type of distance is not specified.</returns>
    public double QC_Distance(IGH_QuickCast other)
    {
      switch (other.QC_Type)
      {
        case GH_QuickCastType.num:
          // Plain absolute difference, not relative: 1000 and 1001 are as far apart as 0 and 1.
          return Math.Abs(other.QC_Num() - m_value);
        case GH_QuickCastType.@int:
          return Math.Abs(other.QC_Int() - m_value);
        case GH_QuickCastType.@bool:
          // Booleans take the integer path, so true counts as 1 and false as 0.
          return Math.Abs(other.QC_Int() - m_value);
        case GH_QuickCastType.text:
          // Text is compared from the text side, with this number first formatted to a string, so
          // a string's own distance rules decide the result.
          return other.QC_Distance(new GH_String(GH_Format.FormatDouble(m_value)));
        default:          
          // Other quickcast types such as points, vectors or matrices have no numeric distance and
          // throw instead of returning a value.
          throw new InvalidOperationException("GH_Number.QC_Distance cannot be called with a parameter of type " + other.GetType().FullName);
      }
    }
    /// <summary>
    /// Gets the value of this number as a boolean number.
    /// </summary>
    /// <returns>True or false.</returns>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool QC_Bool() { return (m_value != 0d); }
    /// <summary>
    /// Gets the value of this number as a complex number.
    /// </summary>
    /// <returns>The real number.</returns>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Complex QC_Complex() { return new Complex(m_value); }
    /// <summary>
    /// Gets the value of this number as a real Rhino matrix.
    /// </summary>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Rhino.Geometry.Matrix QC_Matrix() { throw new InvalidCastException("GH_Number cannot be cast to Rhino.Geometry.Matrix"); }
    /// <summary>
    /// Gets the value of this number as an integer number.
    /// </summary>
    /// <returns>Integer number.</returns>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public int QC_Int() { return Convert.ToInt32(this.m_value); }
    /// <summary>
    /// Gets the value of this number as a double.
    /// </summary>
    /// <returns>Double.</returns>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public double QC_Num() { return this.m_value; }
    /// <summary>
    /// Gets a string representation of this number.
    /// </summary>
    /// <returns>String.</returns>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public string QC_Text() { return GH_Format.FormatDouble(this.m_value); }
    /// <summary>
    /// A number cannot be converted to a Rhino point.
    /// </summary>
    /// <returns>Never returns, always throws an InvalidCastException.</returns>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Point3d QC_Pt() { throw new InvalidCastException("GH_Number cannot be cast to Rhino.Geometry.Point3d"); }
    /// <summary>
    /// A number cannot be converted to a Rhino vector.
    /// </summary>
    /// <returns>Never returns, always throws an InvalidCastException.</returns>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Vector3d QC_Vec() { throw new InvalidCastException("GH_Number cannot be cast to Rhino.Geometry.Vector3d"); }
    /// <summary>
    /// Gets the value of this number as a System.Drawing color.
    /// The number is clamped to [0,1]. Subsequently an 8bit colour channel
    /// value is computed.
    /// </summary>
    /// <returns>Greyscale colour.</returns>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public System.Drawing.Color QC_Col() 
    { 
      // Clamping before scaling keeps the channel inside 0..255; 0.5 gives 127.5, which rounds to
      // even and becomes 128.
      int chnl = Convert.ToInt32(Math.Min(Math.Max(this.m_value, 0d), 1d) * 255d);
      return System.Drawing.Color.FromArgb(chnl, chnl, chnl); 
    }
    /// <summary>
    /// A number cannot be converted to a Rhino interval.
    /// </summary>
    /// <returns>Never returns, always throws an InvalidCastException.</returns>
    [System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public Interval QC_Interval() { throw new InvalidCastException("GH_Number cannot be cast to Rhino.Geometry.Interval"); }
    /// <summary>
    /// Compare this value to another quickcast object. The algorithm used depends on the two objects' quickcast types.
    /// <see cref="Grasshopper.Kernel.GH_QuickCastType"/>.
    /// </summary>
    /// <param name="other">Other quickcast object to compare this value to.</param>
    /// <returns>-1 if this value compares less than the other object, +1 if this value compares 
    /// bigger than the other object and zero when they are exactly the same.</returns>
    public int QC_CompareTo(IGH_QuickCast other)
    {
      // Mixed types are ordered by their quickcast type first, so a number never compares equal to
      // an integer or a boolean.
      if (this.QC_Type != other.QC_Type)
        return this.QC_Type.CompareTo(other.QC_Type);

      double diff = other.QC_Num();
      // Differences below 1e-9 count as equal, matching the nine decimal places used by QC_Hash.
      if (Math.Abs(diff - this.m_value) < 0.000000001)
        return 0;

      return this.m_value.CompareTo(diff);
    }
    #endregion

    #region IO
    /// <summary>
    /// Serializes this instance to a Grasshopper Object Model Writer. Do not forget
    /// to call the base class implementation. Only override this method to store
    /// additional data members on your class.
    /// </summary>
    /// <param name="writer">Writer to store the data in.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetDouble("number", this.m_value);
      return true;
    }
    /// <summary>
    /// Deserializes this instance from a Grasshopper Object Model Reader. Do not forget
    /// to call the base class implementation. Only override this method to store
    /// additional data members on your class.
    /// </summary>
    /// <param name="reader">Reader to retrieve the data from.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Any value stored under "number" is accepted as is, including NaN or infinity; IsValid
      // reports such values later.
      this.m_value = reader.GetDouble("number");
      return true;
    }
    /// <summary>
    /// Provides an internal proxy class to represent this number.
    /// </summary>
    /// <returns>An IGH_GooProxy instance.</returns>
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }
    #endregion

    #region proxy class
    /// <summary>
    /// Provides a number proxy class, as well as parsable properties.
    /// </summary>
    private class GH_Proxy : GH_GooProxy<GH_Number>
    {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="Value"></param>
      public GH_Proxy(GH_Number Value)
        : base(Value)
      {
      }
      /// <summary>
      /// A proxy can be parsable.
      /// </summary>
      public override bool IsParsable
      {
        get { return true; }
      }

      /// <summary>
      /// Attempt to parse the property input as a Grasshopper Type.
      /// </summary>
      public override bool FromString(string input)
      {
        double x = 0d;
        if (GH_Convert.ToDouble(input, ref x, GH_Conversion.Both))
        {
          Owner.Value = x;
          return true;
        }
        // A failed parse leaves the owner holding NaN instead of its previous value, so the number
        // becomes invalid.
        Owner.Value = double.NaN;
        return false;
      }

      /// <summary>
      /// Gets a text representation of the number, using names for special values.
      /// </summary>
      public override string ToString()
      {
        // Special values are checked before the named constants so that infinity and NaN never
        // reach the general formatter.
        if (double.IsPositiveInfinity(Owner.Value))
          return string.Format("{0}", double.PositiveInfinity);
        if (double.IsNegativeInfinity(Owner.Value))
          return string.Format("{0}",double.NegativeInfinity);
        if (double.IsNaN(Owner.Value))
          return string.Format("{0}",double.NaN);

        // Exact equality: only the exact double constants are named, and a value that merely
        // rounds near Pi is printed as a number.
        if(Owner.Value == double.Epsilon)
          return "Epsilon";
        if(Owner.Value == Math.PI)
          return "Pi";
        if(Owner.Value == Math.E)
          return "e";

        return Owner.ToString();
      }


      /// <summary>
      /// Gets the scientific numeric format of the number.
      /// </summary>
      [System.ComponentModel.Description("The scientific numeric format of the value"),
        System.ComponentModel.Category("Format"),
        System.ComponentModel.DisplayName("Scientific notation")]
      public string FormatScientific
      {
        get
        {
          if (double.IsPositiveInfinity(Owner.Value))
            return "Positive Infinity";
          if(double.IsNegativeInfinity(Owner.Value))
            return "Negative Infinity";
          if(!RhinoMath.IsValidDouble(Owner.Value))
            return "Invalid";

          return string.Format("{0:E}", Owner.Value);
        }
      }



      /// <summary>
      /// Gets the sign of the number, may be either positive or negative
      /// </summary>
      [System.ComponentModel.Description("The sign of the number"),
       System.ComponentModel.Category("Format")]
      public string Sign
      {
        get
        {
          if (!RhinoMath.IsValidDouble(Owner.Value))
            return "Invalid";
          if (Owner.Value == 0.0)
            return "no sign";

          if (Owner.Value > 0.0)
            return "positive";
          if (Owner.Value < 0.0)
            return "negative";

          // Reached only if the comparisons above all fail, which a valid double never does.
          return "unspecified";
        }
      }



      /// <summary>
      /// Gets the numeric format of the number
      /// </summary>
      [System.ComponentModel.Description("Number"),
       System.ComponentModel.Category("Format"),
       System.ComponentModel.DisplayName("Number")]
      public string Number
      {
        get
        {
          if (!RhinoMath.IsValidDouble(Owner.Value))
            return "Invalid";

          var number = Owner.Value;
          // Rounding to 12 places hides binary noise before "R" formatting, so 0.1+0.2 shows as
          // 0.3 and not 0.30000000000000004.
          number = Math.Round(number, 12);
          return string.Format("{0:R}", number);
        }
      }
    }
    #endregion
  }
}
