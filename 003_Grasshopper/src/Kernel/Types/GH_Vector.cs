/*
 * Wraps a RhinoCommon Vector3d as Grasshopper data that can be validated, cast, stored in archives
 * and quick-cast to booleans, numbers, text, points, colours and complex numbers. Quick-cast
 * hashing rounds to nine decimals and comparison uses a 1e-9 tolerance, so near-identical vectors
 * hash and sort alike; distances are measured by treating the vector as a point. The nested proxy
 * lets a user pick a vector, parse it from text, or edit each component and the length as strings,
 * writing into the owner's value.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using Rhino;
using Rhino.Geometry;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  public class GH_Vector : GH_Goo<Vector3d>, IGH_QuickCast
  {
    #region constructors

    public GH_Vector()
    {
    }
    public GH_Vector(Vector3d vector)
      : base(vector)
    {
    }
    public GH_Vector(GH_Vector other)
      : base(other.Value)
    {
    }

    public override IGH_GooProxy EmitProxy()
    {
      return new GH_VectorProxy(this);
    }
    public override IGH_Goo Duplicate()
    {
      return DuplicateVector();
    }
    public GH_Vector DuplicateVector()
    {
      return new GH_Vector(this);
    }

    #endregion

    #region properties

    public override bool IsValid
    {
      get { return m_value.IsValid; }
    }
    public override string ToString()
    {
      return GH_Format.FormatVector(m_value);
    }
    public override string TypeDescription
    {
      get { return "3D vector construct"; }
    }
    public override string TypeName
    {
      get { return "Vector"; }
    }

    #endregion

    #region casting

    public override bool CastFrom(object source)
    {
      GH_Vector target = new GH_Vector();
      // The temporary is seeded with the current vector, and whatever it holds afterwards is
      // copied back, even if the conversion fails.
      target.m_value = m_value;
      bool success = GH_Convert.ToGHVector(source, GH_Conversion.Both, ref target);
      m_value = target.m_value;
      return success;
    }
    public override bool CastTo<T>(out T target)
    {
      // Boxing through object lets the Vector3d struct be cast to the generic T when T can hold
      // it.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_vector3d))
      {
        object vector = m_value;
        target = (T)vector;
        return true;
      }
      target = default(T);
      return false;
    }

    #endregion

    #region quick cast

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public GH_QuickCastType QC_Type
    {
      get { return GH_QuickCastType.vec; }
    }
    public int QC_Hash()
    {
      // Rounding to nine decimals lets components that round to the same value hash alike, in line
      // with the 1e-9 tolerance of QC_CompareTo. XOR ignores order, so (1, 2, 3) and (3, 2, 1)
      // hash the same.
      int hashX = Math.Round(m_value.X, 9).GetHashCode();
      int hashY = Math.Round(m_value.Y, 9).GetHashCode();
      int hashZ = Math.Round(m_value.Z, 9).GetHashCode();
      return hashX ^ hashY ^ hashZ;
    }
    public double QC_Distance(IGH_QuickCast other)
    {
      // A point hands the work to its own distance with this vector as the argument; a vector
      // turns this one into a GH_Point and measures against the other; text is compared through
      // the formatted vector string. Any other type throws.
      switch (other.QC_Type)
      {
        case GH_QuickCastType.pt:
          return other.QC_Distance(this);
        case GH_QuickCastType.vec:
          return new GH_Point(new Point3d(m_value)).QC_Distance(other);
        case GH_QuickCastType.text:
          return other.QC_Distance(new GH_String(GH_Format.FormatVector(m_value)));
        default:
          throw new InvalidOperationException("GH_Vector.QC_Distance cannot be called with a parameter of type " + other.GetType().FullName);
      }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool QC_Bool()
    {
      // Only the zero vector gives false.
      return !m_value.IsZero;
    }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Complex QC_Complex()
    {
      // Z is dropped: (3, 4, 7) becomes 3 + 4i.
      return new Complex(m_value.X, m_value.Y);
    }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Matrix QC_Matrix()
    {
      throw new InvalidCastException("GH_Vector cannot be cast to Rhino.Geometry.Matrix");
    }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int QC_Int()
    {
      // Convert.ToInt32 rounds halves to even, so a length of 2.5 gives 2 and 3.5 gives 4.
      return Convert.ToInt32(m_value.Length);
    }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double QC_Num()
    {
      return m_value.Length;
    }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string QC_Text()
    {
      return GH_Format.FormatVector(m_value);
    }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Point3d QC_Pt()
    {
      return new Point3d(m_value);
    }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Vector3d QC_Vec()
    {
      return m_value;
    }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Color QC_Col()
    {
      Color colour = Color.White;
      // The colour stays white if the conversion does not set it.
      GH_Convert.ToColor(m_value, ref colour, GH_Conversion.Secondary);
      return colour;
    }
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Interval QC_Interval()
    {
      throw new InvalidCastException("GH_Vector cannot be cast to Rhino.Geometry.Interval");
    }
    public int QC_CompareTo(IGH_QuickCast other)
    {
      // Different quick-cast types are ordered by their enum values. Vectors compare X, then Y,
      // then Z, skipping components within 1e-9: (1, 2, 3) against (1 + 5e-10, 5, 0) skips X and
      // returns -1 on Y.
      if (QC_Type != other.QC_Type) { return QC_Type.CompareTo(other.QC_Type); }

      Vector3d vector = other.QC_Vec();
      double tolerance = 1e-09;
      if (Math.Abs(m_value.X - vector.X) > tolerance) { return m_value.X.CompareTo(vector.X); }
      if (Math.Abs(m_value.Y - vector.Y) > tolerance) { return m_value.Y.CompareTo(vector.Y); }
      if (Math.Abs(m_value.Z - vector.Z) > tolerance) { return m_value.Z.CompareTo(vector.Z); }
      return 0;
    }

    #endregion

    #region serialization

    public override bool Write(GH_IWriter writer)
    {
      // The vector is stored as a point under the key "vector", and Read takes the same three
      // numbers back.
      writer.SetPoint3D("vector", new GH_IO.Types.GH_Point3D(m_value.X, m_value.Y, m_value.Z));
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      GH_IO.Types.GH_Point3D point = reader.GetPoint3D("vector");
      Value = new Vector3d(point.x, point.y, point.z);
      return true;
    }

    #endregion

    public class GH_VectorProxy : GH_GooProxy<GH_Vector>
    {
      public GH_VectorProxy(GH_Vector nOwner)
        : base(nOwner)
      {
      }

      public override void Construct()
      {
        try
        {
          // The editor fades out during the pick and fades back in even on an exception; a null
          // result keeps the owner's value.
          Instances.DocumentEditorFadeOut();
          GH_Vector vector = Grasshopper.Getters.GH_VectorGetter.GetVector();
          if (vector != null) { Owner.Value = vector.Value; }
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }

      public override bool IsParsable
      {
        get { return true; }
      }
      public override bool FromString(string @in)
      {
        // The owner itself is handed to the converter as its target.
        GH_Vector target = Owner;
        return GH_Convert.ToGHVector(@in, GH_Conversion.Both, ref target);
      }
      public override string ToString()
      {
        // Doubled braces are literal, giving text such as {1, 2, 3}.
        return string.Format("{{{0}, {1}, {2}}}", Owner.Value.X, Owner.Value.Y, Owner.Value.Z);
      }

      [Description("X-component")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public string X
      {
        get { return NumberToString(Owner.m_value.X); }
        set
        {
          // Text that does not yield a valid double leaves the component unchanged; a successful
          // edit clears UserString.
          double number = StringToNumber(value);
          if (RhinoMath.IsValidDouble(number))
          {
            Owner.m_value.X = number;
            UserString = null;
          }
        }
      }
      [Description("Y-component")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public string Y
      {
        get { return NumberToString(Owner.m_value.Y); }
        set
        {
          double number = StringToNumber(value);
          if (RhinoMath.IsValidDouble(number))
          {
            Owner.m_value.Y = number;
            UserString = null;
          }
        }
      }
      [Description("Z-component")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public string Z
      {
        get { return NumberToString(Owner.m_value.Z); }
        set
        {
          double number = StringToNumber(value);
          if (RhinoMath.IsValidDouble(number))
          {
            Owner.m_value.Z = number;
            UserString = null;
          }
        }
      }
      [Description("Length of vector")]
      [Category("Properties")]
      [RefreshProperties(RefreshProperties.All)]
      public string Length
      {
        get { return NumberToString(Owner.m_value.Length); }
        set
        {
          double number = StringToNumber(value);
          if (RhinoMath.IsValidDouble(number))
          {
            // Setting the length unitizes the vector and then scales it: (3, 4, 0) set to 10
            // becomes (6, 8, 0), and a negative length flips the direction, -5 giving (-3, -4, 0).
            Owner.m_value.Unitize();
            Owner.m_value *= number;
            UserString = null;
          }
        }
      }
    }
  }
}
