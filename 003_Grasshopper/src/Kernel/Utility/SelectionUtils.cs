/*
 * Exposes Rhino points, vectors, domains and surface UV references as expandable rows in a
 * property grid, and provides helpers that re-aim one axis of a plane. Each wrapper edits its own
 * copy of the value and passes every change to the delegate it was given, so the owner has to
 * apply the new value itself. Getters round to twelve decimals to hide floating-point noise. Each
 * wrapper's type converter supplies a fixed label for the collapsed row and refuses string
 * conversion, so values are edited only through the child properties. GH_PlaneModifier rebuilds a
 * plane's frame around a new X, Y or Z axis while keeping it as close as it can to the old
 * orientation.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Attributes;
using System.Globalization;

namespace Grasshopper.Kernel.Utility
{
  /// <summary>
  /// The converter gives the grid a fixed row label and child rows for X, Y and Z.
  /// </summary>
  [TypeConverter(typeof(GH_Point3d_Wrapper_TypeConverter)), Description("3D Point")]
  public class GH_Point3d_Wrapper
  {
    /// <summary>
    /// Twelve decimals hide noise such as 0.1 + 0.2 = 0.30000000000000004, which is shown as 0.3.
    /// The stored value is not rounded.
    /// </summary>
    private const int round_decimals = 12;
    private GH_Point3dWrapperDelegate m_delegate;
    private Rhino.Geometry.Point3d m_point;
    
    /// <summary>
    /// Point3d is a struct, so the field holds a copy despite the ref parameter. Edits never reach
    /// the caller's variable directly, only through the delegate.
    /// </summary>
    public GH_Point3d_Wrapper(ref Rhino.Geometry.Point3d pt, GH_Point3dWrapperDelegate wrapperdelegate)
    {
      this.m_delegate = wrapperdelegate;
      this.m_point = pt;
    }
    
    /// <summary>
    /// With no delegate an edit stays inside the wrapper and can only be read back through
    /// InternalPoint.
    /// </summary>
    private void OnChanged()
    {
      if (this.m_delegate == null)
        return;
      this.m_delegate(this, this.m_point);
    }

    /// <summary>
    /// RefreshProperties.All makes the grid re-read every row after a set, so the rounded values
    /// shown stay current.
    /// </summary>
    [Description("X-coordinate of point")]
    [Category("Coordinates")]
    [RefreshProperties(RefreshProperties.All)]
    public double X
    {
        get { return Math.Round(this.m_point.X, round_decimals); }
        set { this.m_point.X = value; OnChanged(); }
    }
    [Description("Y-coordinate of point")]
    [Category("Coordinates")]
    [RefreshProperties(RefreshProperties.All)]
    public double Y
    {
        get { return Math.Round(this.m_point.Y, round_decimals); }
        set { this.m_point.Y = value; OnChanged(); }
    }
    [Description("Z-coordinate of point")]
    [Category("Coordinates")]
    [RefreshProperties(RefreshProperties.All)]
    public double Z
    {
        get { return Math.Round(this.m_point.Z, round_decimals); }
        set { this.m_point.Z = value; OnChanged(); }
    }

    public Point3d InternalPoint()
    {
        return this.m_point;
    }
  }
  
  public class GH_Point3d_Wrapper_TypeConverter : ExpandableObjectConverter
  {
    public GH_Point3d_Wrapper_TypeConverter()
      : base() 
    {
    }
    /// <summary>
    /// Refusing all string conversions means the collapsed row cannot be typed into and only the
    /// child rows are editable.
    /// </summary>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      return false;
    }
    /// <summary>
    /// The label is the same whatever the value or culture.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      return "3D Point";
    }
  }
  
  [TypeConverter(typeof(GH_Vector3d_Wrapper_TypeConverter)), Description("3D Vector")]
  public class GH_Vector3d_Wrapper
  {
    private const int round_decimals = 12;
    private GH_Vector3dWrapperDelegate m_delegate;
    private Rhino.Geometry.Vector3d m_vector;
    
    /// <summary>
    /// Vector3d is a struct, so edits reach the owner only through the delegate passed here.
    /// </summary>
    public GH_Vector3d_Wrapper(ref Vector3d vec, GH_Vector3dWrapperDelegate wrapperdelegate)
    {
      this.m_delegate = wrapperdelegate;
      this.m_vector = vec;
    }

    private void OnChanged()
    {
      if (this.m_delegate == null)
        return;
      this.m_delegate(this, this.m_vector);
    }

    [Description("X-component of vector")]
    [Category("Components")]
    [RefreshProperties(RefreshProperties.All)]
    public double X
    {
        get { return Math.Round(this.m_vector.X, round_decimals); }
        set { this.m_vector.X = value; OnChanged(); }
    }
    [Description("Y-component of vector")]
    [Category("Components")]
    [RefreshProperties(RefreshProperties.All)]
    public double Y
    {
        get { return Math.Round(this.m_vector.Y, round_decimals); }
        set { this.m_vector.Y = value; OnChanged(); }
    }
    [Description("Z-component of vector")]
    [Category("Components")]
    [RefreshProperties(RefreshProperties.All)]
    public double Z
    {
        get { return Math.Round(this.m_vector.Z, round_decimals); }
        set { this.m_vector.Z = value; OnChanged(); }
    }

    /// <summary>
    /// Read-only display rows. Because edits to X, Y and Z refresh all properties, these recompute
    /// after each change.
    /// </summary>
    [Description("Magnitude (length) of vector")]
    [Category("Properties")]
    public string Length
    {
        // The length is rounded and followed by the current Rhino unit symbol. An invalid vector
        // shows a message instead of a number.
        get { return (this.m_vector.IsValid ? String.Format("{0}{1}", Math.Round(this.m_vector.Length, round_decimals),GH_Format.RhinoUnitSymbol()) : "Invalid vector"); }
    }
    [Description("True if a vector is dangerously short")]
    [Category("Properties")]
    public string Tiny
    {
        // A valid vector whose length is below Rhino's zero tolerance is reported as "Yes".
        get { return (!this.m_vector.IsValid ? "Invalid vector" : (this.m_vector.Length < Rhino.RhinoMath.ZeroTolerance ? "Yes" : "No")); }
    }

    public Vector3d InternalVector()
    {
        return this.m_vector;
    }
  }
  
  public class GH_Vector3d_Wrapper_TypeConverter : ExpandableObjectConverter
  {
    public GH_Vector3d_Wrapper_TypeConverter()
      : base() 
    {
    }
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      return false;
    }
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      return "3D Vector";
    }
  }

  [TypeConverter(typeof(GH_Interval_Wrapper_TypeConverter)), Description("Domain")]
  public class GH_Interval_Wrapper
  {
    private const int round_decimals = 12;
    private GH_IntervalWrapperDelegate m_delegate;
    private Rhino.Geometry.Interval m_interval;
    
    /// <summary>
    /// Interval is a struct, so T0 and T1 edits reach the owner only through the delegate.
    /// </summary>
    public GH_Interval_Wrapper(ref Rhino.Geometry.Interval interval, GH_IntervalWrapperDelegate wrapperdelegate)
    {
      this.m_delegate = wrapperdelegate;
      this.m_interval = interval;
    }

    private void OnChanged()
    {
      if (this.m_delegate == null)
        return;
      this.m_delegate(this, this.m_interval);
    }

    [Description("Start of domain")]
    [Category("Domain")]
    [RefreshProperties(RefreshProperties.All)]
    public double A
    {
      get { return Math.Round(this.m_interval.T0, round_decimals); }
      set { this.m_interval.T0 = value; OnChanged(); }
    }
    [Description("End of domain")]
    [Category("Domain")]
    [RefreshProperties(RefreshProperties.All)]
    public double B
    {
      get  { return Math.Round(this.m_interval.T1, round_decimals); }
      set { this.m_interval.T1 = value; OnChanged(); }
    }

    [Description("Length (size) of domain")]
    [Category("Properties")]
    public string Length
    {
      // Shown as text so an invalid domain can read "Invalid" instead of a number.
      get { return (this.m_interval.IsValid ? String.Format("{0}",Math.Round(this.m_interval.Length, round_decimals)) : "Invalid"); }
    }
    [Description("True if domain is increasing")]
    [Category("Properties")]
    public string Increasing
    {
      // Reports "Yes" only when Rhino considers the domain increasing, for example A = 0 and B =
      // 1.
      get { return (this.m_interval.IsIncreasing ? "Yes" : "No"); }
    }

    public Interval InternalInterval()
    {
        return this.m_interval;
    }
  }
  
  public class GH_Interval_Wrapper_TypeConverter : ExpandableObjectConverter
  {
    public GH_Interval_Wrapper_TypeConverter()
      : base() 
    {
    }
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      return false;
    }
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      return "Domain";
    }
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }
  }

  [TypeConverter(typeof(GH_PointRefUV_Wrapper_TypeConverter)), Description("UV Reference")]
  public class GH_PointRefUV_Wrapper
  {
    private const int round_decimals = 12;
    private GH_PointRefUVWrapperDelegate m_delegate;
    private Grasshopper.Kernel.Types.GH_PointRefData m_ref;
    
    /// <summary>
    /// The reference may be null. The getters then report NaN, and the first set creates a new
    /// reference.
    /// </summary>
    public GH_PointRefUV_Wrapper(ref Grasshopper.Kernel.Types.GH_PointRefData @ref, GH_PointRefUVWrapperDelegate wrapperdelegate)
    {
      this.m_delegate = wrapperdelegate;
      this.m_ref = @ref;
    }
    
    private void OnChanged()
    {
      if (this.m_delegate == null)
        return;
      this.m_delegate(this, this.m_ref);
    }

    /// <summary>
    /// The U parameter is stored in slot 0 of the reference parameters and V in slot 1.
    /// </summary>
    [Description("Surface U domain ratio")]
    [Category("Coordinates")]
    [RefreshProperties(RefreshProperties.All)]
    public double U
    {
      get
      {
        if (this.m_ref == null)
          return double.NaN;
        else
          return Math.Round(this.m_ref.m_RefParam[0], round_decimals);
      }
      set
      {
        // Setting U on a missing reference first creates a surface-parameter reference with both
        // parameters at 0 and index -1, so setting U to 0.5 gives (0.5, 0).
        if (this.m_ref == null)
        {
          this.m_ref = new Grasshopper.Kernel.Types.GH_PointRefData();
          this.m_ref.m_RefType = Grasshopper.Kernel.Types.GH_PointRefType.srf_param;
          this.m_ref.m_RefParam[0] = 0.0;
          this.m_ref.m_RefParam[1] = 0.0;
          this.m_ref.m_RefIndex = -1;
        }
        this.m_ref.m_RefParam[0] = value;
        OnChanged();
      }
    }
    [Description("Surface V domain ratio")]
    [Category("Coordinates")]
    [RefreshProperties(RefreshProperties.All)]
    public double V
    {
      get
      {
        if (this.m_ref == null)
          return double.NaN;
        else
          return Math.Round(this.m_ref.m_RefParam[1], round_decimals);
      }
      set
      {
        if (this.m_ref == null)
        {
          this.m_ref = new Grasshopper.Kernel.Types.GH_PointRefData();
          this.m_ref.m_RefType = Grasshopper.Kernel.Types.GH_PointRefType.srf_param;
          this.m_ref.m_RefParam[0] = 0.0;
          this.m_ref.m_RefParam[1] = 0.0;
          this.m_ref.m_RefIndex = -1;
        }
        this.m_ref.m_RefParam[1] = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Returns the current reference, which is null until a setter has created one when the wrapper
    /// started without one.
    /// </summary>
    public Grasshopper.Kernel.Types.GH_PointRefData InternalRefence()
    {
        return this.m_ref;
    }
  }

  public class GH_PointRefUV_Wrapper_TypeConverter : ExpandableObjectConverter
  {
    public GH_PointRefUV_Wrapper_TypeConverter()
      : base() 
    {
    }
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
      return false;
    }
    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
      return false;
    }
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      return "Surface Reference";
    }
  }

  /// <summary>
  /// Abstract with a private constructor, so it is never instantiated and acts only as a holder for
  /// static helpers.
  /// </summary>
  public abstract class GH_PlaneModifier
  {
	private GH_PlaneModifier() { }
    
    /// <summary>
    /// Keeps the Z axis as a guide. The new Y is Z × x and the new Z is x × Y, which gives a
    /// right-handed frame. For world XY and x = (1,1,0), Y becomes (-1,1,0) and Z stays (0,0,1),
    /// both unitized, which turns the plane 45° about Z. The origin is unchanged.
    /// </summary>
    public static Rhino.Geometry.Plane Set_X(Rhino.Geometry.Plane P, Rhino.Geometry.Vector3d x_axis)
    {
      Rhino.Geometry.Vector3d v2 = Rhino.Geometry.Vector3d.CrossProduct(P.ZAxis, x_axis);
      Rhino.Geometry.Vector3d v3 = Rhino.Geometry.Vector3d.CrossProduct(x_axis, v2);
      // Unitizing after the cross products does not change their directions, only their lengths.
      x_axis.Unitize(); v2.Unitize(); v3.Unitize();

      // If the new Y points more than a right angle away from the old Y, both Y and Z are flipped.
      // Flipping two axes keeps the frame right-handed and closer to the old orientation.
      if (P.YAxis.IsParallelTo(v2, Rhino.RhinoMath.HalfPI) < 0)
      {
        P.XAxis = x_axis; P.YAxis = -v2; P.ZAxis = -v3;
      }
      else
      {
        P.XAxis = x_axis; P.YAxis = v2; P.ZAxis = v3;
      }
      return P;
    }
    /// <summary>
    /// Same construction with the old Z as guide: X = y × Z and Z = X × y. X and Z are flipped
    /// together when the new X turns away from the old X.
    /// </summary>
    public static Rhino.Geometry.Plane Set_Y(Rhino.Geometry.Plane P, Rhino.Geometry.Vector3d y_axis)
    {
      Rhino.Geometry.Vector3d v1 = Rhino.Geometry.Vector3d.CrossProduct(y_axis, P.ZAxis);
      Rhino.Geometry.Vector3d v3 = Rhino.Geometry.Vector3d.CrossProduct(v1, y_axis);
      v1.Unitize(); y_axis.Unitize(); v3.Unitize();

      if (P.XAxis.IsParallelTo(v1, Rhino.RhinoMath.HalfPI) < 0)
      {
        P.XAxis = -v1; P.YAxis = y_axis; P.ZAxis = -v3;
      }
      else
      {
        P.XAxis = v1; P.YAxis = y_axis; P.ZAxis = v3;
      }
      return P;
    }
    /// <summary>
    /// Uses the old Y as guide: X = Y × z and Y = z × X. X and Y are flipped together when the new
    /// X opposes the old X, which keeps the frame right-handed.
    /// </summary>
    public static Rhino.Geometry.Plane Set_Z(Rhino.Geometry.Plane P, Rhino.Geometry.Vector3d z_axis)
    {
      Rhino.Geometry.Vector3d v1 = Rhino.Geometry.Vector3d.CrossProduct(P.YAxis, z_axis);
      Rhino.Geometry.Vector3d v2 = Rhino.Geometry.Vector3d.CrossProduct(z_axis, v1);
      v1.Unitize(); v2.Unitize(); z_axis.Unitize();

      if (P.XAxis.IsParallelTo(v1, Rhino.RhinoMath.HalfPI) < 0)
      {
        P.XAxis = -v1; P.YAxis = -v2; P.ZAxis = z_axis;
      }
      else
      {
        P.XAxis = v1; P.YAxis = v2; P.ZAxis = z_axis;
      }
      return P;
    }
  }
}
