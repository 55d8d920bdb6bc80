/*
 * Wraps a Rhino Interval as Grasshopper domain data and adds a small struct pairing two intervals
 * as U and V domains. Validity comes from the interval itself, and GH_Format supplies both the
 * display text and the reason an interval is invalid. Casting in goes through
 * GH_Convert.ToGHInterval on a scratch copy, so a failed cast leaves the value unchanged; casting
 * out only yields the interval. Among the quick-cast conversions only text and the interval
 * succeed, and distance is defined only between two intervals. The nested proxy lets a property
 * grid edit the bounds, length, direction and unit length, writing straight into the owner's
 * value.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing;

using Rhino.Geometry;

using GH_IO;
using GH_IO.Serialization;
using GH_IO.Types;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Defines a Grasshopper data structure containing a <see cref="Rhino.Geometry.Interval"/> domain.
  /// </summary>
  public class GH_Interval : GH_Goo<Interval>, IGH_QuickCast
  {
    #region constructors
    /// <summary>
    /// Initializes a new instance of the GH_Interval class.
    /// </summary>
    public GH_Interval()
    {
    }

    public GH_Interval(Interval interval)
    {
      m_value = interval;
    }

    public GH_Interval(GH_Interval other)
      : base(other.Value)
    {
    }
    /// <summary>
    /// Returns a new GH_Interval built by the copy constructor from this instance's Value.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      return DuplicateInterval();
    }
    public GH_Interval DuplicateInterval()
    {
      return new GH_Interval(this);
    }
    #endregion

    /// <summary>
    /// Gets a value indicating whether or not an instance
    /// of this class holds a valid value.
    /// </summary>
    public override bool IsValid
    {
      // Defers to Interval.IsValid, so an interval with invalid bounds makes the goo invalid.
      get { return m_value.IsValid; }
    }
    public override string IsValidWhyNot
    {
      // Gives the text explaining why the interval fails, built by GH_Format with the label
      // "Domain".
      get { return GH_Format.FormatIntervalValidity(m_value, "Domain", false, false); }
    }

    public override string TypeDescription
    {
      get { return "Numeric domain"; }
    }

    public override string TypeName
    {
      get { return "Domain"; }
    }

    /// <summary>
    /// Gets a string representing the current value.
    /// </summary>
    public override string ToString()
    {
      return GH_Format.FormatInterval(m_value);
    }

    /// <summary>
    /// Cast an arbitrary object to this data type.
    /// </summary>
    /// <param name="source">Object to cast to this type.</param>
    public override bool CastFrom(object source)
    {
      // Conversion runs on a copy, so m_value changes only when ToGHInterval reports success; a
      // failed cast keeps the previous domain.
      GH_Interval tmp = new GH_Interval(this);
      if (GH_Convert.ToGHInterval(source, GH_Conversion.Both, ref tmp))
      {
        m_value = tmp.m_value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Retrieves member object from this instance.
    /// </summary>
    /// <typeparam name="T">Type of member object.</typeparam>
    /// <param name="target">Pointer to output variable.</param>
    public override bool CastTo<T>(out T target)
    {
      // Only types that can hold GH_TypeLib.t_rc_interval, such as object, receive the value.
      // Boxing through object lets the cast to the open type T compile.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_interval))
      {
        object objTarget = m_value;
        target = (T)objTarget;
        return true;
      }

      target = default(T);
      return false;
    }

    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public GH_QuickCastType QC_Type
    {
      get { return GH_QuickCastType.interval; }
    }

    public int QC_Hash()
    {
      return m_value.GetHashCode();
    }

    /// <summary>
    /// Distance is the sum of the absolute differences of both ends, so [0,10] against [2,7] gives
    /// 2 + 3 = 5. Arguments of any other kind throw.
    /// </summary>
    public double QC_Distance(IGH_QuickCast other)
    {
      GH_QuickCastType cast = other.QC_Type;
      if (cast == GH_QuickCastType.interval)
      {
        double d0 = Math.Abs(other.QC_Interval().T0 - m_value.T0);
        double d1 = Math.Abs(other.QC_Interval().T1 - m_value.T1);
        return d0 + d1;
      }

      throw new InvalidOperationException("GH_Interval.QC_Distance cannot be called with a parameter of type " + other.GetType().FullName);
    }

    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public int QC_CompareTo(IGH_QuickCast other)
    {
      // Different quick-cast kinds are ordered by QC_Type; two intervals use Interval.CompareTo.
      if (QC_Type != other.QC_Type)
        return QC_Type.CompareTo(other.QC_Type);

      return m_value.CompareTo(other.QC_Interval());
    }

    /// <summary>
    /// The boolean, colour, complex, matrix, integer, number, point and vector conversions all
    /// throw; only text and the interval itself are returned.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public bool QC_Bool() { throw new InvalidCastException("Rhino.Geometry.Interval cannot be cast to Boolean"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Color QC_Col() { throw new InvalidCastException("Rhino.Geometry.Interval cannot be cast to System.Drawing.Color"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Complex QC_Complex() { throw new InvalidCastException("Rhino.Geometry.Interval cannot be cast to Complex"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Matrix QC_Matrix() { throw new InvalidCastException("GH_Interval cannot be cast to Rhino.Geometry.Matrix"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public int QC_Int() { throw new InvalidCastException("Rhino.Geometry.Interval cannot be cast to Integer"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public double QC_Num() { throw new InvalidCastException("Rhino.Geometry.Interval cannot be cast to Double"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Point3d QC_Pt() { throw new InvalidCastException("Rhino.Geometry.Interval cannot be cast to Rhino.Geometry.Point3d"); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Vector3d QC_Vec() { throw new InvalidCastException("Rhino.Geometry.Interval cannot be cast to Rhino.Geometry.Vector3d"); }
    /// <summary>
    /// Produces the same text as ToString.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public string QC_Text() { return GH_Format.FormatInterval(m_value); }
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public Interval QC_Interval() { return m_value; }

    #region Overrides
    public override bool Write(GH_IWriter writer)
    {
      // Saves both ends as a GH_Interval1D under "Interval", with index 0 first, so the order of
      // the bounds is kept.
      writer.SetInterval1D("Interval", new GH_Interval1D(m_value[0], m_value[1]));

      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      // Rebuilds the interval from a and b in the order Write stored them, so a decreasing domain
      // stays decreasing after a round trip.
      GH_Interval1D tmp = reader.GetInterval1D("Interval");
      m_value = new Interval(tmp.a, tmp.b);
      return true;
    }
    #endregion

    #region Grasshopper Proxy...
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }

    private class GH_Proxy : GH_GooProxy<GH_Interval>
    {
      public GH_Proxy(GH_Interval nValue)
        : base(nValue)
      {
      }

      public override bool IsParsable
      {
        get
        {
          return true;
        }
      }
      /// <summary>
      /// Reports whether GH_Convert.ToGHInterval could read the text as a domain, passing the owner
      /// as the target.
      /// </summary>
      public override bool FromString(string @in)
      {
        GH_Interval tmp = Owner;
        return GH_Convert.ToGHInterval(@in, GH_Conversion.Both, ref tmp);
      }

      /// <summary>
      /// RefreshProperties.All makes the grid reread every property after an edit, because Middle
      /// and Length depend on both ends.
      /// </summary>
      [Description("Start of numeric domain"), Category("Domain")]
      [RefreshProperties(RefreshProperties.All)]
      public string T0
      {
        get
        {
          return NumberToString(Owner.m_value.T0);
        }
        set
        {
          double proposal = StringToNumber(value);

          // Text that does not give a valid double leaves T0 unchanged, with no error.
          if (Rhino.RhinoMath.IsValidDouble(proposal))
            Owner.m_value.T0 = proposal;
        }
      }

      [Description("End of numeric domain"), Category("Domain")]
      [RefreshProperties(RefreshProperties.All)]
      public string T1
      {
        get
        {
          return NumberToString(Owner.m_value.T1);
        }
        set
        {
          double proposal = StringToNumber(value);
          // Same guard as T0: input that is not a valid double is ignored.
          if (Rhino.RhinoMath.IsValidDouble(proposal))
            Owner.m_value.T1 = proposal;
        }
      }

      [Description("Middle of numeric domain"), Category("Properties")]
      public string Middle
      {
        get { return NumberToString(Owner.m_value.Mid); }
      }

      [Description("Length of numeric domain"), Category("Properties")]
      public string Length
      {
        get { return NumberToString(Owner.m_value.Length); }
        // Keeps T0 fixed and moves T1, so [2,5] given length 10 becomes [2,12]; a negative length
        // puts T1 below T0.
        set
        {
          double proposal = StringToNumber(value);

          if (Rhino.RhinoMath.IsValidDouble(proposal))
            Owner.m_value.T1 = Owner.m_value.T0 + proposal;
        }
      }

      [Description("Increasing interval bounds"), Category("Properties")]
      public bool IsIncreasing
      {
        get { return Owner.m_value.IsIncreasing; }
        // Direction is made increasing first, then swapped when decreasing is asked for: [5,2] set
        // to true gives [2,5], and set to false gives [5,2].
        set
        {
          Owner.m_value.MakeIncreasing();

          if (!value) { Owner.m_value.Swap(); }
        }
      }

      [Description("Increasing interval bounds"), Category("Properties")]
      public bool IsNormalized
      {
        // True only for a length of exactly 1.0. Setting it to true rebuilds the domain as [T0, T0
        // + 1], so [3,8] becomes [3,4]; setting it to false changes nothing.
        get { return (Owner.m_value.Length == 1.0); }
        set
        {
          if (value)
          {
            double min = Owner.m_value.T0;
            Owner.m_value = new Rhino.Geometry.Interval(min, min + 1.0);
          }
        }
      }
    }
    #endregion

  }

  /// <summary>
  /// Pairs two intervals as U and V domains. The U0, U1, V0 and V1 setters write into the fields,
  /// so setting U0 changes m_u in place.
  /// </summary>
  public struct UVInterval
  {
    internal Interval m_u;
    internal Interval m_v;

    public UVInterval(Interval newU, Interval newV)
    {
      this.m_u = newU;
      this.m_v = newV;
    }
    public Interval U
    {
      get { return m_u; }
      set { m_u = value; }
    }

    public Interval V
    {
      get { return m_v; }
      set { m_v = value; }
    }

    public double U0
    {
      get { return m_u.T0; }
      set { m_u.T0 = value; }
    }

    public double U1
    {
      get { return m_u.T1; }
      set { m_u.T1 = value; }
    }

    public double V0
    {
      get { return m_v.T0; }
      set { m_v.T0 = value; }
    }

    public double V1
    {
      get { return m_v.T1; }
      set { m_v.T1 = value; }
    }

    /// <summary>
    /// Valid only when both intervals are valid.
    /// </summary>
    public bool IsValid
    {
      get { return m_u.IsValid && m_v.IsValid; }
    }
  }
}
