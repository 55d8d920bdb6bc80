/*
 * Wraps a CultureInfo as Grasshopper data. Cultures are cloned when stored through the constructor
 * and when handed to scripts, so callers don't share an instance with this wrapper. Serialization
 * keeps only the LCID, and Read falls back to the invariant culture when the LCID is absent or
 * rejected. A null value counts as invalid and has placeholders in ToString, the int cast and the
 * proxy getters. A nested proxy exposes the LCID and read-only names for editing in a property
 * grid, and it parses text through GH_Convert.ToCulture.
 */
using System;
using System.Globalization;
using System.ComponentModel;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Encapsulates a culture in Grasshopper.
  /// </summary>
  public class GH_Culture : GH_Goo<CultureInfo>
  {
    #region Constructors
    /// <summary>
    /// Initializes a culture object with the invariant culture.
    /// </summary>
    public GH_Culture()
      : base(CultureInfo.InvariantCulture)
    {
    }
    /// <summary>
    /// Initializes a culture object with a given value.
    /// </summary>
    /// <param name="culture">CultureInfo value to wrap.</param>
    public GH_Culture(CultureInfo culture)
    {
      // Only a non-null culture is cloned and assigned; a null argument stores nothing.
      if (culture != null)
      {
        // CultureInfo.Clone returns a writable copy, so changes made to the caller's instance
        // don't reach this one.
        culture = (CultureInfo)culture.Clone();
        Value = culture;
      }
    }
    /// <summary>
    /// Initializes a culture object by duplicating another.
    /// </summary>
    /// <param name="other"></param>
    public GH_Culture(GH_Culture other)
      : this(other.Value)
    {
    }

    #endregion
    /// <summary>
    /// Goes through the copy constructor, which clones the culture again.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      return DuplicateCulture();
    }

    /// <summary>
    /// Returns a deep duplicate of this instance.
    /// </summary>
    public GH_Culture DuplicateCulture()
    {
      return new GH_Culture(this);
    }

    /// <summary>
    /// Overrides the base implementation of IsValid so that null culture
    /// are considered invalid. All other structures are considered valid.
    /// </summary>
    public override bool IsValid
    {
      get { return (Value != null); }
    }
    public override string ToString()
    {
      if (Value == null) return "Null Culture";
      // The comparison is by LCID, so any culture carrying the invariant LCID prints as
      // "Invariant".
      if (Value.LCID == CultureInfo.InvariantCulture.LCID) return "Invariant";

      return Value.EnglishName;
    }
    public override string TypeDescription
    {
      get { return "A set of data describing a specific culture or locale."; }
    }
    public override string TypeName
    {
      get { return "Culture"; }
    }

    public override object ScriptVariable()
    {
      if (Value == null) return null;
      // Scripts receive a clone, so edits made in a script don't change the stored culture.
      return (CultureInfo)Value.Clone();
    }

    public override bool CastFrom(object source)
    {
      // The conversion writes straight into the backing field through the ref argument.
      return GH_Convert.ToCulture(source, ref this.m_value, GH_Conversion.Both);
    }

    public override bool CastTo<T>(out T target)
    {
      Type target_type = typeof(T);
      // CultureInfo is checked before string, so a request for object is met with the stored
      // culture itself rather than its name; that instance is not cloned.
      if (target_type.IsAssignableFrom(typeof(CultureInfo)))
      {
        object target_value = m_value;
        target = (T)target_value;
        return true;
      }

      if (target_type.IsAssignableFrom(GH_TypeLib.t_string))
      {
        object target_value = ToString();
        target = (T)target_value;
        return true;
      }

      // An int request yields the LCID, or -1 for a null culture, which matches the proxy's LCID
      // getter.
      if (target_type.IsAssignableFrom(GH_TypeLib.t_int32))
      {
        object target_value = null;
        if (Value == null)
          target_value = -1;
        else
          target_value = Value.LCID;
        target = (T)target_value;
        return true;
      }

      target = default(T);
      return false;
    }

    public override bool Write(GH_IWriter writer)
    {
      // A null culture writes no LCID, so Read turns it into the invariant culture: a null value
      // does not survive a round trip.
      if (Value != null) writer.SetInt32("LCID", Value.LCID);
      return true;
    }
    public override bool Read(GH_IReader reader)
    {
      // The default is set first, so a missing key or an LCID the CultureInfo constructor rejects
      // leaves the invariant culture.
      Value = CultureInfo.InvariantCulture;

      if (reader.ItemExists("LCID"))
      {
        int lcid = reader.GetInt32("LCID");
        try
        {
          Value = new CultureInfo(lcid);
        }
        catch (Exception)
        {
          
        }
      }
      
      return true;
    }

    public override IGH_GooProxy EmitProxy()
    {
      return new GH_Proxy(this);
    }

    private class GH_Proxy : GH_GooProxy<GH_Culture>
    {
      /// <summary>
      /// Records the outcome of the last FromString call; it starts out true.
      /// </summary>
      private bool m_valid = true;
      public GH_Proxy(GH_Culture Value)
        : base(Value) { }
      public override bool IsParsable
      {
        get { return true; }
      }
      [Description("Decimal notation"), Category("Format"), DisplayName("LCID")]
      public int LCID
      {
        get
        {
          if (Owner.Value == null)
            return -1;

          return Owner.Value.LCID;
        }
        set
        {
          // An LCID that the CultureInfo constructor rejects leaves the owner's value unchanged
          // and does not touch m_valid.
          try
          {
            CultureInfo ci = new CultureInfo(value);
            Owner.Value = ci;
          }
          catch(Exception)
          {
            
          }
        }
      }
      [Description("The calendar used by this culture"), Category("Details"), DisplayName("Calendar")]
      public string Calendar
      {
        get
        {
          if (Owner.Value == null)
            return string.Empty;

          return Owner.Value.Calendar.ToString();
        }
      }
      [Description("The name of this culture in English"), Category("Details"), DisplayName("English name")]
      public string EnglishName
      {
        get
        {
          if (Owner.Value == null)
            return string.Empty;

          return Owner.Value.EnglishName;
        }
      }
      [Description("The name of this culture in the local language"), Category("Details"), DisplayName("Native name)")]
      public string NativeName
      {
        get
        {
          if (Owner.Value == null)
            return string.Empty;

          return Owner.Value.NativeName;
        }
      }
      public override bool FromString(string @in)
      {
        CultureInfo parsed_value = default(CultureInfo);
        // When the text can't be converted, the owner's value is set to null, so a bad string
        // clears the culture and makes the owner invalid.
        if (GH_Convert.ToCulture(@in, ref parsed_value, GH_Conversion.Secondary))
        {
          m_valid = true;
          Owner.Value = parsed_value;
        }
        else
        {
          m_valid = false;
          Owner.Value = null;
        }
        return m_valid;
      }
      public override bool Valid
      {
        get { return m_valid; }
      }
    }
  }
}
