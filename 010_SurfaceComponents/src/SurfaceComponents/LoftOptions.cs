/*
 * Holds the settings for a Rhino surface loft as a Grasshopper data item: closed flag, seam
 * adjustment, loft type, end style, and a simplify mode with its rebuild count or refit tolerance.
 * It implements IGH_Goo so it can travel through parameters, and GH_ISerializable so Write and
 * Read store each field under a fixed key. The nested GH_LoftOptionsProxy exposes the same values
 * as attributed properties for editing and writes straight into the owner's fields. Public setters
 * clamp the numbers, but Read and the copy constructor assign fields as given, so IsValid checks
 * the values of the active simplify mode.
 */
using System;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using GH_IO;
using GH_IO.Serialization;
using System.ComponentModel;
using Grasshopper.Kernel;

namespace SurfaceComponents.SurfaceComponents
{
  public class LoftOptions : IGH_Goo, GH_ISerializable
  {
    protected bool m_closed;
    protected bool m_adjust;
    protected int m_rebuild;
    protected double m_refit;
    protected LoftType m_type;
    /// <summary>
    /// The end style is copied and serialized but has no public property here.
    /// </summary>
    protected LoftEnds m_ends;
    protected LoftSimplify m_simp;

    /// <summary>
    /// The defaults are an open, unadjusted Normal loft with no simplification; the rebuild count
    /// of 10 and refit of 0.01 matter only once a simplify mode selects them.
    /// </summary>
    public LoftOptions()
    {
      m_closed = false;
      m_adjust = false;
      m_rebuild = 10;
      m_refit = 0.01;
      m_type = LoftType.Normal;
      m_ends = LoftEnds.a;
      m_simp = LoftSimplify.None;
    }
    public LoftOptions(LoftOptions iargs)
    {
      Set(iargs);
    }
    /// <summary>
    /// Copies every field from another instance; a null argument leaves this instance unchanged.
    /// </summary>
    public void Set(LoftOptions @in)
    {
      if (@in == null) return;
      m_closed = @in.m_closed;
      m_adjust = @in.m_adjust;
      m_rebuild = @in.m_rebuild;
      m_refit = @in.m_refit;
      m_type = @in.m_type;
      m_ends = @in.m_ends;
      m_simp = @in.m_simp;
    }

    /// <summary>
    /// Scripts receive the summary text from ToString, not the object itself.
    /// </summary>
    public object ScriptVariable()
    {
      return this.ToString();
    }

    /// <summary>
    /// No conversions are supported in either direction, and CastTo leaves the target at its
    /// default.
    /// </summary>
    public bool CastFrom(object source)
    {
      return false;
    }

    public bool CastTo<T>(out T target)
    {
      target = default(T);
      return false;
    }

    /// <summary>
    /// The copy is made through the copy constructor, and since all fields are value types it is
    /// independent of this instance.
    /// </summary>
    public IGH_Goo Duplicate()
    {
      return DuplicateLoftOptions();
    }

    public LoftOptions DuplicateLoftOptions()
    {
      return new LoftOptions(this);
    }

    /// <summary>
    /// Builds a one-line summary; a Normal type, an open loft and no simplification add nothing.
    /// For example, Tight, closed and Rebuild 10 give " Tight Closed Loft {Rebuild: 10}", while the
    /// defaults give " Loft".
    /// </summary>
    public override string ToString()
    {
      string parm = string.Empty;
      switch (m_simp)
      {
        case LoftSimplify.Refit:
          // Doubled braces produce literal braces in string.Format, and the refit value is
          // followed by the document's unit symbol.
          parm = string.Format(" {{Refit: {0}{1}}}", m_refit, GH_Format.RhinoUnitSymbol());
          break;
        case LoftSimplify.Rebuild:
          parm = string.Format(" {{Rebuild: {0}}}", m_rebuild);
          break;
      }

      string type = string.Empty;
      switch (m_type)
      {
        case LoftType.Loose: type = " Loose"; break;
        case LoftType.Tight: type = " Tight"; break;
        case LoftType.Uniform: type = " Uniform"; break;
        case LoftType.Developable: type = " Developable"; break;
        case LoftType.Straight: type = " Straight"; break;
      }

      string close = string.Empty;
      if (m_closed) { close = " Closed"; }

      return string.Format("{0}{1} Loft{2}", type, close, parm);

    }

    /// <summary>
    /// Only the number used by the active simplify mode is checked; for example, a rebuild count of
    /// 1 passes while the mode is None or Refit.
    /// </summary>
    public bool IsValid
    {
      get
      {
        if (m_simp == LoftSimplify.Rebuild && m_rebuild <= 1) return false;
        if (m_simp == LoftSimplify.Refit && m_refit < 0.0) return false;
        return true;
      }
    }

    public string IsValidWhyNot
    {
      get
      {
        // The reasons are tested in the same order as IsValid, so the final fallback is reached
        // only if these checks and IsValid stop matching.
        if (IsValid) return string.Empty;

        if (m_simp == LoftSimplify.Rebuild && m_rebuild <= 1) return "The rebuild count is too low.";
        if (m_simp == LoftSimplify.Refit && m_refit < 0.0) return "The refit tolerance is too low.";
        return "These loft settings are not valid, but I don't know why.";
      }
    }

    public string TypeDescription
    {
      get { return "Rhino Surface Loft Options"; }
    }

    public string TypeName
    {
      get { return "Loft Options"; }
    }

    public bool AdjustSeams
    {
      get { return m_adjust; }
      set { m_adjust = value; }
    }
    public bool ClosedLoft
    {
      get { return m_closed; }
      set { m_closed = value; }
    }
    /// <summary>
    /// Clamps to 2 through 1000; for example, 1 becomes 2 and 5000 becomes 1000, which keeps any
    /// value set here acceptable to IsValid.
    /// </summary>
    public int RebuildCount
    {
      get { return m_rebuild; }
      set
      {
        value = Math.Max(value, 2);
        value = Math.Min(value, 1000);
        m_rebuild = value;
      }
    }
    /// <summary>
    /// Clamps from below at 1e-8 with no upper bound, so a negative input becomes 1e-8.
    /// </summary>
    public double RefitTolerance
    {
      get { return m_refit; }
      set
      {
        value = Math.Max(value, 1e-8);
        m_refit = value;
      }
    }
    public LoftType LoftType
    {
      get { return m_type; }
      set { m_type = value; }
    }
    public LoftSimplify LoftFit
    {
      get { return m_simp; }
      set { m_simp = value; }
    }

    /// <summary>
    /// The proxy is handed this instance, so edits made through it change this object directly.
    /// </summary>
    public IGH_GooProxy EmitProxy()
    {
      return new LoftOptions.GH_LoftOptionsProxy(this);
    }
    /// <summary>
    /// The keys and value kinds here must match Read exactly; enums are stored as their integer
    /// values and cast back by number.
    /// </summary>
    public bool Write(GH_IWriter writer)
    {
      writer.SetBoolean("Adjust", m_adjust);
      writer.SetBoolean("Closed", m_closed);
      writer.SetInt32("Rebuild", m_rebuild);
      writer.SetDouble("Refit", m_refit);
      writer.SetInt32("LoftType", (int)m_type);
      writer.SetInt32("LoftEnds", (int)m_ends);
      writer.SetInt32("LoftSimp", (int)m_simp);
      return true;
    }
    /// <summary>
    /// Values are assigned without the property clamps, so a stored rebuild count below 2 survives
    /// until IsValid reports it.
    /// </summary>
    public bool Read(GH_IReader reader)
    {
      m_adjust = reader.GetBoolean("Adjust");
      m_closed = reader.GetBoolean("Closed");
      m_rebuild = reader.GetInt32("Rebuild");
      m_refit = reader.GetDouble("Refit");
      m_type = (LoftType)reader.GetInt32("LoftType");
      m_ends = (LoftEnds)reader.GetInt32("LoftEnds");
      m_simp = (LoftSimplify)reader.GetInt32("LoftSimp");
      return true;
    }

    public class GH_LoftOptionsProxy : GH_GooProxy<LoftOptions>
    {
      public GH_LoftOptionsProxy(LoftOptions nOwner)
        : base(nOwner)
      { }

      /// <summary>
      /// Type converts between this enum and LoftType by matching names in switch statements, not
      /// by casting numbers, so these numbers need not equal LoftType's.
      /// </summary>
      public enum ProxyType : int
      {
        Normal = 0,
        Loose = 1,
        Tight = 2,
        Uniform = 3,
        Straight = 4,
        Developable = 5
      }
      public enum ProxyFitting : int
      {
        None = 0,
        Rebuild = 1,
        Refit = 2
      }

      [Description("If True, the loft will be closed"), Category("Properties")]
      public bool Closed
      {
        get { return Owner.m_closed; }
        set { Owner.m_closed = value; }
      }
      [Description("If True, closed input curves will be adjusted so their seams match up"), Category("Properties")]
      public bool Adjust
      {
        get { return Owner.m_adjust; }
        set { Owner.m_adjust = value; }
      }
      [Description("Specifies the type of loft"), Category("Properties")]
      public ProxyType Type
      {
        get 
        {
          // Any LoftType not listed here is shown as Normal.
          switch (Owner.m_type)
          {
            case LoftType.Normal: return ProxyType.Normal;
            case LoftType.Loose: return ProxyType.Loose;
            case LoftType.Tight: return ProxyType.Tight;
            case LoftType.Uniform: return ProxyType.Uniform;
            case LoftType.Straight: return ProxyType.Straight;
            case LoftType.Developable: return ProxyType.Developable;
          }

          return ProxyType.Normal;
        }
        set 
        {
          // A value outside the listed members leaves the owner's type unchanged.
          switch (value)
          {
            case ProxyType.Developable:
              Owner.m_type = LoftType.Developable;
              break;
            case ProxyType.Loose:
              Owner.m_type = LoftType.Loose;
              break;
            case ProxyType.Normal:
              Owner.m_type = LoftType.Normal;
              break;
            case ProxyType.Straight:
              Owner.m_type = LoftType.Straight;
              break;
            case ProxyType.Tight:
              Owner.m_type = LoftType.Tight;
              break;
            case ProxyType.Uniform:
              Owner.m_type = LoftType.Uniform;
              break;
          }
        }
      }

      [Description("Specifies the fitting algorithm to use on the lofted surfaces"), Category("Fitting")]
      public ProxyFitting Method
      {
        get
        {
          // Any simplify mode not listed here is shown as None.
          switch (Owner.m_simp)
          {
            case LoftSimplify.None: return ProxyFitting.None;
            case LoftSimplify.Rebuild: return ProxyFitting.Rebuild;
            case LoftSimplify.Refit: return ProxyFitting.Refit;
          }
          return ProxyFitting.None;
        }
        set 
        {
          switch (value)
          {
            case ProxyFitting.None:
              Owner.m_simp = LoftSimplify.None;
              break;
            case ProxyFitting.Rebuild:
              Owner.m_simp = LoftSimplify.Rebuild;
              break;
            case ProxyFitting.Refit:
              Owner.m_simp = LoftSimplify.Refit;
              break;
          }
        }
      }
      [Description("The number of control points used for rebuilding"), Category("Fitting")]
      public int Rebuild
      {
        get { return Owner.m_rebuild; }
        // Uses the same 2 through 1000 clamp as RebuildCount, because the proxy writes the field
        // directly rather than going through that property.
        set
        {
          value = Math.Max(value, 2);
          value = Math.Min(value, 1000);
          Owner.m_rebuild = value;
        }
      }
      [Description("Tolerance used during refitting"), Category("Fitting")]
      public double Refit
      {
        get { return Owner.m_refit; }
        // Uses the same 1e-8 floor as RefitTolerance.
        set
        {
          value = Math.Max(value, 1e-8);
          Owner.m_refit = value;
        }
      }
    }
  }
}
