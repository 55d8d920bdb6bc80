using System;
using System.Linq;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Provides a default implementation of the IGH_Goo interface for custom data types.
  /// </summary>
  /// <typeparam name="T">Underlying data type for this Goo object.</typeparam>
  public abstract class GH_Goo<T> : IGH_Goo, GH_IO.GH_ISerializable
  {
    /// <summary>
    /// Underlying value of this Goo object.
    /// </summary>
    protected T m_value;

    /// <summary>
    /// Boilerplate constructor which just sets the internal value of this
    /// <see cref="Grasshopper.Kernel.Types.GH_Goo{T}"/> class to Null.
    /// </summary>
    protected GH_Goo()
    {
      // For reference types this leaves the value null, so IsValid and ToString overrides must
      // cope with an empty instance.
      m_value = default(T);
    }

    /// <summary>
    /// Boilerplate constructor which accepts the internal value of this
    /// <see cref="Grasshopper.Kernel.Types.GH_Goo{T}"/> class to be set explicitly.
    /// </summary>
    /// <param name="internal_data"></param>
    protected GH_Goo(T internal_data)
    {
      m_value = internal_data;
    }

    /// <summary>
    /// Copy constructor for this <see cref="Grasshopper.Kernel.Types.GH_Goo{T}"/> class. This constructor will just
    /// duplicate the internal value with no second-order duplication in order to achieve a True Copy.
    /// </summary>
    /// <param name="other">Source of duplication.</param>
    protected GH_Goo(GH_Goo<T> other)
    {
      if (other == null) throw new ArgumentNullException("other");

      // Only the field is copied; for reference types both instances then share the same
      // underlying object, so mutating it affects both.
      m_value = other.m_value;
    }

    /// <summary>
    /// Default implementation of the IGH_Goo interface.
    /// Use this class as a boilerplate for cloning complex data types.
    /// </summary>
    public abstract IGH_Goo Duplicate();
    /// <summary>
    /// Returns true or false, indicating the validity of this data.
    /// </summary>
    public abstract bool IsValid { get; }
    /// <summary>
    /// Gets the string representation of this type.
    /// </summary>
    public abstract override string ToString();
    /// <summary>
    /// Override this method to return a formal type name.
    /// </summary>
    public abstract string TypeName { get; }
    /// <summary>
    /// Override this method should return the internal captured data type.
    /// ie: System.Int32 for GH_Integer.
    /// </summary>
    public abstract string TypeDescription { get; }

    /// <summary>
    /// For elementary types, proxies can be implemented that facilitate communication between entities like
    /// grasshopper.exe / gh_vmath.dll / gh_classes.dll and grasshopper.dll.
    /// </summary>
    /// <returns></returns>
    public virtual IGH_GooProxy EmitProxy()
    {
      // Null means this type offers no proxy; callers must check before using the result.
      return null;
    }

    /// <summary>
    /// Gets or sets the internal core of this <see cref="Grasshopper.Kernel.Types.GH_Goo{T}"/> class.
    /// </summary>
    public virtual T Value
    {
      get
      {
        return m_value;
      }
      set
      {
        m_value = value;
      }
    }

    /// <summary>
    /// Override this method to return a more detailed explanation as to why a certain piece of data might not be valid.
    /// </summary>
    public virtual string IsValidWhyNot
    {
      get
      {
        // An empty string, not null, signals a valid instance.
        if (IsValid) return string.Empty;
        // Fallback text for types that override IsValid but not this property.
        return string.Format("This {0} is not valid, but I don't know why.", TypeName);
      }
    }

    /// <summary>
    /// Override this method to implement simple casts from elementary types.
    /// </summary>
    /// <param name="source">Source object to cast from. Source may be null.</param>
    public virtual bool CastFrom(object source)
    {
      // The default accepts nothing, including null, so unconverted sources are always reported as
      // failures.
      return false;
    }

    /// <summary>
    /// Override this method to implement casting to other types.
    /// </summary>
    /// <typeparam name="Q">Type to cast to.</typeparam>
    /// <param name="target">Target instance. This value should be assigned a sensible default in the beginning of this function.</param>
    /// <returns>True on success, False on failure.</returns>
    public virtual bool CastTo<Q>(out Q target)
    {
      // The out parameter must be assigned before returning, so failure still yields default(Q).
      target = default(Q);
      return false;
    }

    /// <summary>
    /// Implement to return the object that represents accessing this object from a script.
    /// </summary>
    /// <returns></returns>
    public virtual object ScriptVariable()
    {
      // Scripts receive the raw value, or null for an empty reference-type instance.
      return m_value;
    }

    /// <summary>
    /// Implement to facilitate serialization and deserialization.
    /// </summary>
    /// <param name="reader">Serialization reader.</param>
    public virtual bool Read(GH_IReader reader)
    {
      // Returning true with nothing read means types that store state must override both Read and
      // Write together.
      return true;
    }

    /// <summary>
    /// Implement to facilitate serialization and deserialization.
    /// </summary>
    /// <param name="writer">Serialization writer.</param>
    public virtual bool Write(GH_IWriter writer)
    {
      return true;
    }
  }

  public abstract class GH_GooProxy<T> : IGH_GooProxy where T : IGH_Goo
  {
    private string m_userstring;
    private T m_owner = default(T);

    protected GH_GooProxy(T owner)
    {
      // A null owner only raises a trace assertion; construction continues, and later member
      // access through Owner will then throw.
      if (owner == null)
        Tracing.Assert(
          new Guid("{F69AB664-14C5-4f61-A85E-B2E30792269B}"),
          "Proxy cannot be instantiated with a null reference.");

      m_owner = owner;
    }

    public virtual void Construct()
    {
      // useful for post constructor, preferred to class constructor when the parent is not yet assigned.
    }

    [System.ComponentModel.Browsable(false)]
    public IGH_Goo ProxyOwner
    {
      // T is constrained to IGH_Goo, so the owner is returned as it is.
      get { return m_owner; }
    }

    [System.ComponentModel.Browsable(false)]
    protected T Owner
    {
      get { return m_owner; }
    }

    [System.ComponentModel.Browsable(false)]
    public virtual bool IsParsable
    {
      get { return false; }
    }

    public virtual string FormatInstance()
    {
      // Throws if the proxy was built with a null owner.
      return Owner.ToString();
    }

    /// <summary>
    /// Inherit to implement conversion to script reference string.
    /// Generally it's not overly important to override this, since the ghio format will let define common shorthands.
    /// </summary>
    /// <param name="in">Current string container.</param>
    /// <returns></returns>
    public virtual string MutateString(string @in)
    {
      return @in;
    }

    public virtual bool FromString(string @in)
    {
      // Paired with IsParsable returning false: by default no text can be turned back into data.
      return false;
    }

    public override string ToString()
    {
      return FormatInstance();
    }

    [System.ComponentModel.Browsable(false)]
    public string UserString
    {
      // A user string that was never set, or was set to null, falls back to the owner's current
      // formatting, so it tracks later value changes.
      get { if (m_userstring == null) { return FormatInstance(); } return m_userstring; }
      set { m_userstring = value; }
    }

    [System.ComponentModel.Description("Validity of target data"),
    System.ComponentModel.Category("Misc")]
    public virtual bool Valid
    {
      get { return Owner.IsValid; }
    }

    [System.ComponentModel.Description("Name of target data type"),
    System.ComponentModel.Category("Misc")]
    public string TypeName
    {
      get { return Owner.TypeName; }
    }

    [System.ComponentModel.Description("Description of target data type"),
    System.ComponentModel.Category("Misc")]
    public string TypeDescription
    {
      get { return Owner.TypeDescription; }
    }

    protected string NumberToString(double number)
    {
      // Rounding to 12 decimals hides binary noise, e.g. 0.1 + 0.2 prints as 0.3 instead of
      // 0.30000000000000004.
      return string.Format("{0}", System.Math.Round(number, 12));
    }
    protected double StringToNumber(string text)
    {
      double value = 0.0;
      if (GH_Convert.ToDouble(text, ref value, GH_Conversion.Both))
        return value;
      // NaN marks unparsable text, so callers must test with double.IsNaN rather than comparing
      // against a sentinel value.
      return double.NaN;
    }
  }

}
