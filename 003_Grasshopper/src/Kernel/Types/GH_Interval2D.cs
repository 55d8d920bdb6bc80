using System;
using System.Linq;
using System.ComponentModel;
using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Defines a goo wrapper type for the UVInterval structure.
  /// </summary>
  public class GH_Interval2D : GH_Goo<UVInterval>
  {
    /// <summary>
    /// Initializes a new instance of the GH_Interval2D class with default values.
    /// </summary>
    public GH_Interval2D()
    {
    }

    /// <summary>
    /// Initializes a new instance of the GH_Interval2D class with specific values.
    /// </summary>
    /// <param name="uv">U and V domains.</param>
    public GH_Interval2D(UVInterval uv)
    {
      m_value = uv;
    }

    /// <summary>
    /// Initializes a new instance of the GH_Interval2D class based on an existing instance.
    /// </summary>
    /// <param name="other">Other instance to duplicate.</param>
    public GH_Interval2D(GH_Interval2D other)
    {
      m_value = other.m_value;
    }

    /// <summary>
    /// Duplicates this instance.
    /// </summary>
    /// <returns>A new instance that is a duplicate of the original.</returns>
    public override IGH_Goo Duplicate()
    {
      return DuplicateInterval();
    }
    /// <summary>
    /// Duplicates this instance.
    /// </summary>
    /// <returns>A new instance that is a duplicate of the original.</returns>
    public GH_Interval2D DuplicateInterval()
    {
      return new GH_Interval2D(this);
    }

    /// <summary>
    /// Gets a value indicating whether or not this instance is valid.
    /// </summary>
    public override bool IsValid
    {
      get { return m_value.IsValid; }
    }

    /// <summary>
    /// Gets an explanation of why this instance is not valid.
    /// </summary>
    public override string IsValidWhyNot
    {
      get
      {
        string rc = null;

        // U is checked before V and the first failure is returned, so a domain where both
        // directions are bad only reports the U problem.
        rc = GH_Format.FormatIntervalValidity(m_value.U, "Domain.U", false, false);
        if (!String.IsNullOrEmpty(rc)) { return rc; }

        rc = GH_Format.FormatIntervalValidity(m_value.V, "Domain.V", false, false);
        if (!String.IsNullOrEmpty(rc)) { return rc; }

        // An empty string rather than null means neither direction reported a problem.
        return string.Empty;
      }
    }

    /// <summary>
    /// Formats the underlying value type as a string.
    /// </summary>
    /// <returns>A string description of this instance.</returns>
    public override string ToString()
    {
      return GH_Format.FormatInterval(this);
    }

    public override string TypeDescription
    {
      get { return "2D numeric domain"; }
    }

    public override string TypeName
    {
      get { return "Domain²"; }
    }

    /// <summary>
    /// Tries to cast data from a certain type to the Value type.
    /// </summary>
    /// <param name="source">Source instance.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool CastFrom(object source)
    {
      // The copy is a scratch target so a failed conversion leaves m_value untouched; only a
      // successful cast is copied back.
      GH_Interval2D interval = new GH_Interval2D(this);
      if (GH_Convert.ToGHInterval2D(source, GH_Conversion.Both, ref interval))
      {
        m_value = interval.m_value;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Tries to cast data from the underlying Value type to another type.
    /// </summary>
    /// <typeparam name="T">Target type to cast to.</typeparam>
    /// <param name="target">Target value to cast to.</param>
    /// <returns>True on success, false on failure.</returns>
    public override bool CastTo<T>(out T target)
    {
      // The check runs from T toward UVInterval, so object and any interface UVInterval implements
      // also succeed, with the value boxed as is.
      if (typeof(T).IsAssignableFrom(typeof(UVInterval)))
      {
        object value = m_value;
        target = (T)value;
        return true;
      }
      target = default(T);
      return false;
    }

    /// <summary>
    /// This function is called when the object needs to be written to a binary stream.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      // The four bounds are stored as raw start and end values, so a decreasing interval stays
      // decreasing when saved.
      writer.SetInterval2D("Interval", new GH_IO.Types.GH_Interval2D(Value.U.T0, Value.U.T1, Value.V.T0, Value.V.T1));
      return true;
    }

    /// <summary>
    /// This function is called when the object needs to be read from a binary stream.
    /// </summary>
    public override bool Read(GH_IReader reader)
    {
      var interval = reader.GetInterval2D("Interval");
      // This rebuilds each interval from start and end in the stored order, so a saved (5, 2)
      // domain loads as (5, 2) with no reordering.
      Value = new UVInterval(new Rhino.Geometry.Interval(interval.u.a, interval.u.b), new Rhino.Geometry.Interval(interval.v.a, interval.v.b));

      return true;
    }

    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Interval2DProxy(this);
    }

    public class GH_Interval2DProxy : GH_GooProxy<GH_Interval2D>
    {
      public GH_Interval2DProxy(GH_Interval2D nValue)
        : base(nValue)
      {
      }

      #region properties
      [Description("Start of domain in U direction")]
      [Category("U Domain")]
      [RefreshProperties(RefreshProperties.All)]
      public double U0
      {
        get
        {
          return Owner.Value.U.T0;
        }
        set
        {
          // UVInterval is a struct, so the edit happens on a copy and has to be assigned back to
          // Owner.Value to take effect.
          UVInterval interval = Owner.Value;
          interval.U0 = value;
          Owner.Value = interval;
        }
      }
      [Description("End of domain in U direction")]
      [Category("U Domain")]
      [RefreshProperties(RefreshProperties.All)]
      public double U1
      {
        get
        {
          return Owner.Value.U.T1;
        }
        set
        {
          UVInterval interval = Owner.Value;
          interval.U1 = value;
          Owner.Value = interval;
        }
      }
      [Description("Start of domain in V direction")]
      [Category("V Domain")]
      [RefreshProperties(RefreshProperties.All)]
      public double V0
      {
        get
        {
          return Owner.Value.V.T0;
        }
        set
        {
          UVInterval interval = Owner.Value;
          interval.V0 = value;
          Owner.Value = interval;
        }
      }
      [Description("End of domain in V direction")]
      [Category("V Domain")]
      [RefreshProperties(RefreshProperties.All)]
      public double V1
      {
        get
        {
          return Owner.Value.V.T1;
        }
        set
        {
          UVInterval interval = Owner.Value;
          interval.V1 = value;
          Owner.Value = interval;
        }
      }
      /// <summary>
      /// The area is signed because each length keeps its sign; a U of (0, 2) with a V of (3, 1)
      /// gives 2 × -2 = -4.
      /// </summary>
      [Description("Signed area of 2D domain")]
      [Category("Properties")]
      public double Area
      {
        get
        {
          return ULength * VLength;
        }
      }
      [Description("Middle of numeric domain")]
      [Category("U Properties")]
      [DisplayName("Middle")]
      public double UMiddle
      {
        get
        {
          return Owner.Value.U.Mid;
        }
      }

      [Description("Length of numeric domain")]
      [Category("U Properties")]
      [DisplayName("Length")]
      public double ULength
      {
        get
        {
          return Owner.Value.U.Length;
        }
      }

      [Description("Increasing interval bounds")]
      [Category("U Properties")]
      [DisplayName("IsIncreasing")]
      public bool UIsIncreasing
      {
        get
        {
          return Owner.Value.U.IsIncreasing;
        }
        set
        {
          UVInterval interval = Owner.Value;
          // Making the interval increasing first gives a known order, so a false value leaves it
          // decreasing whatever the starting order was, e.g. (4, 1) set true gives (1, 4) and set
          // false gives (4, 1).
          interval.m_u.MakeIncreasing();
          if (!value)
            interval.m_u.Swap();

          Owner.Value = interval;
        }
      }

      [Description("Increasing interval bounds")]
      [Category("U Properties")]
      [DisplayName("IsNormalized")]
      public bool UIsNormalized
      {
        get
        {
          // This needs an exact length of 1.0, so a length of 0.9999999 from rounding reads as not
          // normalized.
          return ULength == 1.0;
        }
        set
        {
          // Setting false does nothing, since there is no single domain to go back to.
          if (value)
          {
            UVInterval interval = Owner.Value;
            // The start is kept and the end moved, so (2, 7) becomes (2, 3); a decreasing (7, 2)
            // becomes the increasing (7, 8).
            interval.m_u = new Rhino.Geometry.Interval(U0, U0 + 1.0);
            Owner.Value = interval;
          }
        }
      }


      [Description("Middle of numeric domain")]
      [Category("V Properties")]
      [DisplayName("Middle")]
      public double VMiddle
      {
        get
        {
          return Owner.Value.V.Mid;
        }
      }

      [Description("Length of numeric domain")]
      [Category("V Properties")]
      [DisplayName("Length")]
      public double VLength
      {
        get
        {
          return Owner.Value.V.Length;
        }
      }

      [Description("Increasing interval bounds")]
      [Category("V Properties")]
      [DisplayName("IsIncreasing")]
      public bool VIsIncreasing
      {
        get
        {
          return Owner.Value.V.IsIncreasing;
        }
        set
        {
          UVInterval interval = Owner.Value;
          // Same order of steps as UIsIncreasing: first increasing, then swapped when false.
          interval.m_v.MakeIncreasing();
          if (!value)
            interval.m_v.Swap();

          Owner.Value = interval;
        }
      }
      [Description("Increasing interval bounds")]
      [Category("V Properties")]
      [DisplayName("IsNormalized")]
      public bool VIsNormalized
      {
        get
        {
          return VLength == 1.0;
        }
        set
        {
          if (value)
          {
            UVInterval interval = Owner.Value;
            // Same rule as UIsNormalized: V0 is kept and V1 becomes V0 + 1.
            interval.m_v = new Rhino.Geometry.Interval(V0, V0 + 1.0);
            Owner.Value = interval;
          }
        }
      }
      #endregion
    }
  }

}
