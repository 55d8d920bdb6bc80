using System;
using System.ComponentModel;
using System.Drawing;

using Grasshopper;

using Rhino;
using Rhino.DocObjects;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Geometry;

using GH_IO;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Complex Number wrapper class
  /// </summary>
  public class GH_ComplexNumber : GH_Goo<Complex>, IGH_QuickCast
  {
    /// <summary>
    /// Grasshopper Complex Constructor
    /// </summary>
    public GH_ComplexNumber() { }

    public GH_ComplexNumber(Complex number) { m_value = number; }

    /// <summary>
    /// Only the wrapped value is copied from other; other must not be null.
    /// </summary>
    public GH_ComplexNumber(GH_ComplexNumber other) { m_value = other.m_value; }

    public override IGH_Goo Duplicate() { return DuplicateComplex(); }

    /// <summary>
    /// fulfills IGH_Goo interface for typed duplication
    /// </summary>
    /// <returns></returns>
    public GH_ComplexNumber DuplicateComplex() { return new GH_ComplexNumber(m_value); }

    /// <summary>
    /// fulfills IGH_Goo interface; Value is valid if the internal complex value is valid
    /// </summary>
    public override bool IsValid => m_value.IsValid;

    /// <summary>
    /// returns a description of the validity of the internal value
    /// </summary>
    public override string IsValidWhyNot => GH_Format.FormatComplexValidity(m_value, "Complex");

    public override string ToString() { return GH_Format.FormatComplexNumber(m_value); }

    /// <summary>
    /// Gets type description
    /// </summary>
    public override string TypeDescription => "A complex number consisting of a real and an imaginary part.";

    /// <summary>
    /// Gets type name
    /// </summary>
    public override string TypeName => "Complex";

    #region Casting
    /// <summary>
    /// Cast data from an external object into this Goo instance.
    /// </summary>
    /// <param name="source">Source object to cast from.</param>
    /// <returns>True if the cast was successful, False if it failed.</returns>
    public override bool CastFrom(object source)
    {
      Complex c = new Complex();
      // When the conversion fails, Value keeps its previous contents.
      if(GH_Convert.ToComplex(source, ref c, GH_Conversion.Both))
      {
        Value = c;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Cast data from this instance of <see cref="GH_ComplexNumber"/> to the target native data type passed in.
    /// </summary>
    /// <param name="target">Target pointer of a specific type. This pointer should be cast to a non-null instance
    /// of the native type embedded in this <see cref="IGH_Goo"/>.</param>
    /// <typeparam name="T">Native type that must be assigned to target.</typeparam>
    /// <returns>True if the cast was successful, False if it failed.</returns>
    public override bool CastTo<T>(out T target)
    {
      //Target ponter is parameter type
      if(typeof(T).IsAssignableFrom(typeof(Complex)))
      {
        // Boxing into object is needed because a Complex cannot be cast straight to a generic T.
        // This branch also succeeds when T is object.
        object model = m_value;
        target = (T)model;
        return true;
      }
      //Target pointer is null
      target = default(T);
      return false;
    }
    #endregion
    #region IGH_QuickCast Functions
    /// <summary>
    /// Pretend to be a number datatype.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)] //Hide for users
    public GH_QuickCastType QC_Type { get { return GH_QuickCastType.complex; } }

    /// <summary>
    /// Pretend to be a number.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public double QC_Num() { return Value.Real; }

    /// <summary>
    /// Pretend to be a int using the less precise GetHashCode().
    /// </summary>
    /// <returns></returns>
    public int QC_Hash() { return Value.GetHashCode(); }

    /// <summary>
    /// Compute the distance between this value and another quick-cast value.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public double QC_Distance(IGH_QuickCast other)
    {
      // Plain numbers and integers are turned into complex values through QC_Num and then measured
      // by the complex branch below.
      switch (other.QC_Type)
      {
        case GH_QuickCastType.num:
          return QC_Distance(new GH_ComplexNumber(new Complex(other.QC_Num())));

        case GH_QuickCastType.@int:
          // Integers are promoted exactly like numbers, through QC_Num.
          return QC_Distance(new GH_ComplexNumber(new Complex(other.QC_Num())));

        // Euclidean distance in the complex plane, e.g. 3+4i against 0+0i gives sqrt(9+16) = 5.
        case GH_QuickCastType.complex:
          double dreal = other.QC_Complex().Real - Value.Real;
          double dimag = other.QC_Complex().Imaginary - Value.Imaginary;
          return Math.Sqrt(dreal * dreal + dimag * dimag);

        default:
          // Any quick-cast kind other than num, int or complex has no defined distance to a
          // complex value.
          throw new InvalidOperationException("GH_Complex.QC_Distance cannot be called with a parameter of type " + other.GetType().FullName);
      }
    }

    /// <summary>
    /// Pretend to be a boolean value.
    /// </summary>
    /// <returns>True if non-zero, false if Zero, NaN or undefined.</returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public bool QC_Bool() { return (!(Value.IsZero)); }

    /// <summary>
    /// Pretend to be an integer value.
    /// </summary>
    /// <returns>The real part converted to an integer.</returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public int QC_Int() { return Convert.ToInt32(Value.Real); }

    /// <summary>
    /// Pretend to be a complex value.
    /// </summary>
    /// <returns></returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Complex QC_Complex() { return Value; }

    /// <summary>
    /// Pretend to be a matrix.
    /// </summary>
    /// <returns></returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Matrix QC_Matrix() { throw new InvalidCastException("GH_ComplexNumber cannot be cast to Rhino.Geometry.Matrix"); }

    /// <summary>
    /// Pretend to be text
    /// </summary>
    /// <returns></returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public String QC_Text() { return GH_Format.FormatComplexNumber(m_value); }

    /// <summary>
    /// Pretend to be a point.
    /// </summary>
    /// <returns></returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Point3d QC_Pt() { throw new InvalidCastException("GH_Complex cannot be cast to Rhino.Geometry.Point3d"); }

    /// <summary>
    /// Pretend to be a vector.
    /// </summary>
    /// <returns></returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Vector3d QC_Vec() { throw new InvalidCastException("GH_Complex cannot be cast to Rhino.Geometry.Vector3d"); }

    /// <summary>
    /// Pretend to be a colour.
    /// </summary>
    /// <returns></returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Color QC_Col() { throw new InvalidCastException("GH_Complex cannot be cast to System.Drawing.Color"); }

    /// <summary>
    /// Pretend to be an interval
    /// </summary>
    /// <returns></returns>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public Interval QC_Interval() { throw new InvalidCastException("GH_ComplexNumber cannot be cast to Rhino.Geometry.Interval"); }

    /// <summary>
    /// Perform comparison between this and other object.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public int QC_CompareTo(IGH_QuickCast other)
    {
      // Values of different quick-cast kinds are ordered by their kind alone, so a complex value
      // never compares equal to a plain number.
      if (QC_Type != other.QC_Type) return QC_Type.CompareTo(other.QC_Type);

      // Within the same kind, ordering is by the real part first and then by the imaginary part,
      // e.g. 1+5i sorts before 2+0i.
      Complex other_comp = other.QC_Complex();
      // A NaN real part never passes this equality, so the real parts are compared below and the
      // imaginary parts are not consulted.
      if (Value.Real == other_comp.Real) return Value.Imaginary.CompareTo(other_comp.Imaginary);
      return Value.Real.CompareTo(other_comp.Real);
    }
      #endregion //IGH_QuickCast Functions

      #region Binary Serialization Functions
      /// <summary>
      /// fulfills IGH_Goo interface. - Serialization for GH
      /// </summary>
      /// <param name="writer"></param>
      /// <returns></returns>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Only the two parts are stored, under the keys "real" and "imaginary", which Read expects.
      writer.SetDouble("real", m_value.Real);
      writer.SetDouble("imaginary", m_value.Imaginary);
      return true;
    }

    /// <summary>
    /// fulfills IGH_Goo interface. - De-Serialization for GH
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Reads the keys that Write stores, so the two key names must stay identical in both
      // methods.
      m_value.Real = reader.GetDouble("real");
      m_value.Imaginary = reader.GetDouble("imaginary");
      return true;
    }
    #endregion

    #region Proxy
    /// <summary>
    /// The proxy exposes the real and imaginary parts as separately editable text properties.
    /// </summary>
    public override IGH_GooProxy EmitProxy() { return new GH_Proxy(this); }

    private class GH_Proxy : GH_GooProxy<GH_ComplexNumber>
    {
      public GH_Proxy(GH_ComplexNumber Value) : base(Value) { }

      public override bool IsParsable => true;

      public override bool FromString(string In)
      {
        // The text is converted into the owning instance.
        GH_ComplexNumber C = Owner;
        return GH_Convert.ToGHComplexNumber_Secondary(In, ref C);
      }

      public override string ToString() { return GH_Format.FormatComplexNumber(Owner); }

      [Description("The real component of the complex number")]
      [Category("Components")]
      [DisplayName("Real")]
      public string Real
      {
        get
        {
          if(Double.IsNaN(Owner.Value.Real)) return "NaN";
          double dbl = Owner.Value.Real;
          // The value of Math.Round is not assigned, so dbl is still the unrounded real part here.
          Math.Round(dbl, 12);
          // The "R" format gives text that parses back to the same double, so reading the property
          // and writing it back does not change the stored real part.
          return String.Format("{0:R}", dbl);
        }
        set
        {
          Complex c = Owner.Value;
          double x = 0.0;
          if(GH_Convert.ToDouble(value, ref x, GH_Conversion.Both))
            c.Real = x;
          else
            c.Real = Double.NaN;
          // The edited value is assigned back through Value so that the owner receives the change.
          Owner.Value = c;
        }
      }

      [Description("The imaginary component of the complex number")]
      [Category("Components")]
      [DisplayName("Imaginary")]
      public string Imaginary
      {
        get
        {
          if (Double.IsNaN(Owner.Value.Imaginary)) return "NaN";
          double dbl = Owner.Value.Imaginary;
          // The value of Math.Round is not assigned, so dbl is still the unrounded imaginary part
          // here.
          Math.Round(dbl, 12);
          return String.Format("{0:R}", dbl);
        }
        set
        {
          Complex c = Owner.Value;
          double x = 0.0;
          if (GH_Convert.ToDouble(value, ref x, GH_Conversion.Both))
            c.Imaginary = x;
          else
            c.Imaginary = Double.NaN;
          Owner.Value = c;
        }
      }
    }
    #endregion //Proxy
  }
}
