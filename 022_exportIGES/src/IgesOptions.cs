using System;
using System.Linq;
using System.Text;
using Rhino;
using Rhino.Runtime;
using Rhino.Runtime.InteropWrappers;
using Rhino.UI;

namespace export_IGES
{
  /// <summary>
  /// Wraps PersistentSettings so that every key is read or written as "prefix.key", letting each
  /// named preset keep its own set of values in one settings object.
  /// </summary>
  internal class SettingsWithPrefix
  {
    PersistentSettings m_settings;
    string m_prefix;
    public SettingsWithPrefix(PersistentSettings settings, string prefix)
    {
      m_prefix = prefix;
      m_settings = settings;
    }

    /// <summary>
    /// Builds the scoped key; the prefix and the key are joined by a single dot with no escaping,
    /// so a prefix that itself contains a dot still yields one flat key.
    /// </summary>
    string subKeyName(string key)
    {
      return string.Format("{0}.{1}", m_prefix, key);
    }

    public string GetString(string key)
    {
      return m_settings.GetString(subKeyName(key));
    }
    public string GetString(string key, string defaultValue)
    {
      return m_settings.GetString(subKeyName(key), defaultValue);
    }
    public bool GetBool(string key)
    {
      return m_settings.GetBool(subKeyName(key));
    }
    public bool GetBool(string key, bool defaultValue)
    {
      return m_settings.GetBool(subKeyName(key), defaultValue);
    }
    public int GetInteger(string key)
    {
      return m_settings.GetInteger(subKeyName(key));
    }
    public int GetInteger(string key, int defaultValue)
    {
      return m_settings.GetInteger(subKeyName(key), defaultValue);
    }
    public double GetDouble(string key)
    {
      return m_settings.GetDouble(subKeyName(key));
    }
    public double GetDouble(string key, double defaultValue)
    {
      return m_settings.GetDouble(subKeyName(key), defaultValue);
    }
    /// <summary>
    /// GetEnumValue and SetEnumValue are limited to value types that implement IConvertible so they
    /// can be passed straight through to the settings calls with the same constraint.
    /// </summary>
    public T GetEnumValue<T>(string key, T defaultValue) where T : struct, IConvertible
    {
      return m_settings.GetEnumValue<T>(subKeyName(key), defaultValue);
    }
    public void SetString(string key, string value)
    {
      m_settings.SetString(subKeyName(key), value);
    }
    public void SetBool(string key, bool value)
    {
      m_settings.SetBool(subKeyName(key), value);
    }
    public void SetDouble(string key, double value)
    {
      m_settings.SetDouble(subKeyName(key), value);
    }
    public void SetInteger(string key, int value)
    {
      m_settings.SetInteger(subKeyName(key), value);
    }
    public void SetEnumValue<T>(string key, T value) where T : struct, IConvertible
    {
      m_settings.SetEnumValue<T>(subKeyName(key), value);
    }
  }

  /// <summary>
  /// Class holding all the options for importing/exporting IGES files.
  /// </summary>
  public class IgesOptions : IDisposable
  {
    #region enums
    /// <summary>
    /// Enumerated list of IGES output versions
    /// </summary>
    public enum IgeswVersion
    {
      /// <summary>IGES version 5.2</summary>
      Igv52 = 1,
      /// <summary>IGES version 5.3</summary>
      Igv53 = 2
    };
    /// <summary>
    /// Enumerated list of end-of-line characters available for output
    /// </summary>
    public enum Eol
    {
      /// <summary>CR/LF combination</summary>
      Crlf = 1,
      /// <summary>Carriage Return</summary>
      Cr = 2,
      /// <summary>Line Feed</summary>
      Lf = 3
    };
    /// <summary>
    /// Enumerated list of file write point types
    /// </summary>
    public enum PointObjects
    {
      /// <summary>Each point is a separate object</summary>
      PoSeparate = 116,
      /// <summary>All points are together</summary>
      PoSets = 106
    };
    /// <summary>
    /// Enumerated list of maximum polynomial curve degrees
    /// </summary>
    public enum MaxDegree
    {
      /// <summary>Limitation of degree off</summary>
      MdNoLimit = 0,
      /// <summary>Degree size must not exceed</summary>
      Md3 = 3,
      /// <summary>Degree size must not exceed</summary>
      Md5 = 5
    };

    /// <summary>
    /// Enumerated list of surface types to use when exporting
    /// </summary>
    public enum Surfaces
    {
      /// <summary>143, bounded surface</summary>
      Srf143 = 143,
      /// <summary>144, trimmed surface</summary>
      Srf144 = 144,
      /// <summary>128 rational b-spline surface</summary>
      Srf128 = 128
    };
    /// <summary>
    /// Enumerated list of polysurface types to use when exporting
    /// </summary>
    public enum PolySurfaces
    {
      /// <summary>144, treat as separate surfaces</summary>
      PsrfSeparate = 0,
      /// <summary>402, group of surfaces</summary>
      PsrfUnorderedGroup = 402
    };
    /// <summary>
    /// Enumerated list of solid types to use when exporting
    /// </summary>
    public enum Solids
    {
      /// <summary>144, write as separate surfaces</summary>
      SldSeparate = 0,
      /// <summary>184, trimmed surfaces forming a shell</summary>
      Sld184 = 184,
      /// <summary>186, manifold solid b-rep object</summary>
      SldManifoldBRep = 186,
      /// <summary>402, unordered group of surfaces forming a solid</summary>
      SldUnorderedGroup = 402
    };
    /// <summary>
    /// Enumerated list of mesh types to use when exporting
    /// </summary>
    public enum Meshes
    {
      /// <summary>Separate surfaces on one parent</summary>
      MeshNone = 0,
      /// <summary>106, 1N vertex list</summary>
      Mesh10612 = 12,
      /// <summary>106, 1N triangle list</summary>
      Mesh10613 = 13
    };
    #endregion

    #region members
    /// <summary>
    /// Handle to the native options object; every property reads and writes through it, so the
    /// managed object holds no copy of these values apart from Index, SortIndex and Deleted.
    /// </summary>
    IntPtr m_ptr;
    #endregion

    #region Construction / Destruction
    /// <summary>
    /// Default constructor
    /// </summary>
    public IgesOptions()
    {
      // The native object is created at construction and stays owned by this instance until
      // Dispose.
      m_ptr = UnsafeNativeMethods.CreateIgesOptions();
    }

    /// <summary>
    /// Create a copy of an existing IgesOptions
    /// </summary>
    public IgesOptions(IgesOptions src)
    {
      // Copies the native state of src; Index, SortIndex and Deleted live only on the managed side
      // and start at their defaults in the copy.
      m_ptr = UnsafeNativeMethods.CreateIgesOptionsFromIgesOptions(src.m_ptr);
    }

    /// <summary>
    /// Used by Rhino.Plugin settings dialog
    /// </summary>
    public static string LocalizedDefaultName()
    {
      // The number passed with the string identifies the localization entry; the word "Default" is
      // the text shown when no translation applies.
      return Localization.LocalizeString("Default", 156);
    }

    /// <summary>
    /// Release unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      // After Dispose the handle is set to zero, so any later property access passes a zero handle
      // to the native side.
      UnsafeNativeMethods.DeleteIgesOptions(m_ptr);
      m_ptr = IntPtr.Zero;
    }
    #endregion

    #region public methods

    /// <summary>
    /// Create sub key name like <code>prefix.key</code>
    /// </summary>
    static string subKeyName(string prefix, string key)
    {
      return string.Format("{0}.{1}", prefix, key);
    }

    /// <summary>
    /// Read options from a settings file
    /// </summary>
    /// <param name="settings">PersistentSettings to read from</param>
    /// <param name="flavorPrefix">Used to scope the settings. Example ("IGES_Ascii","IGES_Binary" )</param>
    /// <returns>True if successful</returns>
    public bool ReadFromSettings(PersistentSettings settings, string flavorPrefix)
    {
      // The prefix scopes every key, so two flavours can keep separate copies of the same option;
      // for example the prefix "IGES_Ascii" and the key "Scale" give the stored key
      // "IGES_Ascii.Scale".
      SettingsWithPrefix ps = new SettingsWithPrefix(settings, flavorPrefix);
      // A constructor call never yields null, so this check never returns false, and
      // ReadFromSettings always returns true.
      if (ps == null)
        return false;

      // no index, sort index is stored separately
      Name = ps.GetString("Name", string.Empty);
      // Deleted is an auto-property held on the managed side only, so it reaches the settings file
      // here but never reaches the native options.
      Deleted = ps.GetBool("Deleted", false);
      double ver = ps.GetDouble("IgesVersion", 5.2);
      // An exact comparison against 5.2 is used here; since the default and the stored value both
      // come from the literal 5.2 written below, they match exactly, and any other stored value,
      // including 5.3 or a hand-edited number, selects version 5.3.
      if (ver == 5.2)
        IgesVersion = IgeswVersion.Igv52;
      else
        IgesVersion = IgeswVersion.Igv53;
      // The EOL value is stored as text rather than as the enum number; the comparison ignores
      // case, and any string other than "LF" or "CR", including an empty one, falls back to CRLF.
      string eolString = ps.GetString("EOL", "CRLF");
      if (eolString.Equals("LF", StringComparison.OrdinalIgnoreCase))
        EolType = Eol.Lf;
      else if (eolString.Equals("CR", StringComparison.OrdinalIgnoreCase))
        EolType = Eol.Cr;
      else
        EolType = Eol.Crlf;
      Scale = ps.GetDouble("Scale", 1.0);
      HideDependentObjects = ps.GetBool("HideDependentObjects", false);
      DoublesUseE = ps.GetBool("DoublesUseE", false);
      NoZerosInTSection = ps.GetBool("NoZerosInTSection", false);
      // Enum options are read with typed defaults, so a missing key gives the default member
      // instead of zero; zero is a valid value only for MaxDegree, PolySurfaces, Solids and
      // Meshes.
      PointType = ps.GetEnumValue("Points", PointObjects.PoSeparate);
      CurveMaxDegree = ps.GetEnumValue("MaxCurveDegree", MaxDegree.MdNoLimit);
      CompositeCurvesAsSingleBsplines = ps.GetBool("CurvesAsSingleBspline", false);
      SimplifyCurves = ps.GetBool("SimplifyCurves", false);
      FitRationalCurves = ps.GetBool("FitRationalCurves", false);
      ClampCurveEndKnots = ps.GetBool("ClampCurveEndKnots", false);
      // The parent-label options are the only flags that default to true; every other flag
      // defaults to false.
      UseParentLabelOnCurves = ps.GetBool("UseParentLabelOnCurves", true);
      ForceBezierKnotsOnCurves = ps.GetBool("ForceBezierKnotsOnCurves", false);
      FlagDependentCurvesAs03 = ps.GetBool("FlagDependentCurvesAs03", false);
      SurfaceType = ps.GetEnumValue("Surfaces", Surfaces.Srf143);
      PolySurfaceType = ps.GetEnumValue("PolySurfaces", PolySurfaces.PsrfSeparate);
      MaxSurfaceDegree = ps.GetEnumValue("MaxSurfaceDegree", MaxDegree.MdNoLimit);
      SolidType = ps.GetEnumValue("Solids", Solids.SldSeparate);
      MeshType = ps.GetEnumValue("Meshes", Meshes.MeshNone);
      SimplifySurfaces = ps.GetBool("SimplifySurfaces", false);
      FitRationalSurfaces = ps.GetBool("FitRationalSurfaces", false);
      ClampSurfaceEndKnots = ps.GetBool("ClampSurfaceEndKnots", false);
      UseParentLabelOnSurfaces = ps.GetBool("UseParentLabelOnSurfaces", true);
      ForceBezierKnotsOnSurfaces = ps.GetBool("ForceBezierKnotsOnSurfaces", false);
      FlagDependentSurfacesAs03 = ps.GetBool("FlagDependentSurfacesAs03", false);
      SplitClosedSurfaces = ps.GetBool("SplitClosedSurfaces", false);
      SplitBiPolarSurfaces = ps.GetBool("SplitBiPolarSurfaces", false);
      ForceTrimmedSurfaces = ps.GetBool("ForceTrimmedSurfaces", false);
      // A CATIA version of 0 means no CATIA target; the tolerance default of 100000.0 goes with it
      // when nothing has been stored.
      CatiaVersion = ps.GetInteger("CATIAVersion", 0);
      CatiaTolsize = ps.GetDouble("CATIA_TOLSIZE", 100000.0);
      return true;
    }

    /// <summary>
    /// Write options to settings file
    /// </summary>
    /// <param name="settings">PersistentSettings to write into</param>
    /// <param name="keyPrefix">Used to scope the settings. Example ("IGES_Ascii","IGES_Binary" )</param>
    /// <returns>True of successful</returns>
    public bool WriteToSettings(PersistentSettings settings, string keyPrefix)
    {
      // A preset without a name is never written, so a stored preset always has a non-empty Name;
      // the caller gets false and nothing in the settings changes.
      if (settings == null || Name.Length == 0)
        return false;

      // do not write index, sort index is written separately
      SettingsWithPrefix ps = new SettingsWithPrefix(settings, keyPrefix);
      ps.SetString("Name", Name);
      ps.SetBool("Deleted", Deleted);
      // Only 5.2 or 5.3 is ever written, so the value read back always maps onto one of the two
      // enum members in ReadFromSettings.
      double ver = 5.2;
      if (IgesVersion == IgeswVersion.Igv53)
        ver = 5.3;
      ps.SetDouble("IgesVersion", ver);
      string eolString;
      // Cr and Lf are written as their names and every other value as "CRLF", matching the strings
      // ReadFromSettings recognises so that a save followed by a load returns the same line
      // ending.
      switch (EolType)
      {
        case Eol.Cr:
          eolString = "CR";
          break;
        case Eol.Lf:
          eolString = "LF";
          break;
        default:
          eolString = "CRLF";
          break;
      }
      ps.SetString("EOL", eolString);
      ps.SetDouble("Scale", Scale);
      ps.SetBool("HideDependentObjects", HideDependentObjects);
      ps.SetBool("DoublesUseE", DoublesUseE);
      ps.SetBool("NoZerosInTSection", NoZerosInTSection);
      ps.SetEnumValue("Points", PointType);
      ps.SetEnumValue("MaxCurveDegree", CurveMaxDegree);
      ps.SetBool("CurvesAsSingleBspline", CompositeCurvesAsSingleBsplines);
      ps.SetBool("SimplifyCurves", SimplifyCurves);
      ps.SetBool("FitRationalCurves", FitRationalCurves);
      ps.SetBool("ClampCurveEndKnots", ClampCurveEndKnots);
      ps.SetBool("UseParentLabelOnCurves", UseParentLabelOnCurves);
      ps.SetBool("ForceBezierKnotsOnCurves", ForceBezierKnotsOnCurves);
      ps.SetBool("FlagDependentCurvesAs03", FlagDependentCurvesAs03);
      ps.SetEnumValue("Surfaces", SurfaceType);
      ps.SetEnumValue("PolySurfaces", PolySurfaceType);
      ps.SetEnumValue("MaxSurfaceDegree", MaxSurfaceDegree);
      ps.SetEnumValue("Solids", SolidType);
      ps.SetEnumValue("Meshes", MeshType);
      ps.SetBool("SimplifySurfaces", SimplifySurfaces);
      ps.SetBool("FitRationalSurfaces", FitRationalSurfaces);
      ps.SetBool("ClampSurfaceEndKnots", ClampSurfaceEndKnots);
      ps.SetBool("UseParentLabelOnSurfaces", UseParentLabelOnSurfaces);
      ps.SetBool("ForceBezierKnotsOnSurfaces", ForceBezierKnotsOnSurfaces);
      ps.SetBool("FlagDependentSurfacesAs03", FlagDependentSurfacesAs03);
      ps.SetBool("SplitClosedSurfaces", SplitClosedSurfaces);
      ps.SetBool("SplitBiPolarSurfaces", SplitBiPolarSurfaces);
      ps.SetBool("ForceTrimmedSurfaces", ForceTrimmedSurfaces);
      ps.SetInteger("CATIAVersion", CatiaVersion);
      ps.SetDouble("CATIA_TOLSIZE", CatiaTolsize);
      return true;
    }

    /// <summary>
    /// Sets these options within the IGES library for writing.
    /// </summary>
    public bool SetOptionInLib()
    {
      // Pushes the whole native options object to the writer in one call; changes made to
      // properties afterwards take effect only after this is called again.
      return UnsafeNativeMethods.SetIgesOptions(m_ptr);
    }
    #endregion

    #region properties
    /// <summary>
    /// Gets or sets the name of the index
    /// </summary>
    public string Name
    {
      get
      {
        // The native name is copied into a StringWrapper, which is disposed once the managed string
        // has been produced.
        using (var sh = new StringWrapper())
        {
          IntPtr pSh = sh.NonConstPointer;
          UnsafeNativeMethods.IgesOptionsGetName(m_ptr, pSh);
          return sh.ToString();
        }
      }
      set { UnsafeNativeMethods.IgesOptionsSetName(m_ptr, value); }
    }

    /// <summary>
    /// Returns 1 for IGES version 5.2, 2 for IGES version 5.3
    /// </summary>
    public IgeswVersion IgesVersion
    {
      // The native integer is cast straight to the enum, so a value outside the declared members
      // comes back as an undeclared enum value rather than raising an error.
      get { return (IgeswVersion)UnsafeNativeMethods.IgesOptionsGetVersion(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetVersion(m_ptr, (int)value); }
    }

    /// <summary>
    /// 1 for CRLF, 2 for CR, 3 for LF
    /// </summary>
    public Eol EolType
    {
      get { return (Eol)UnsafeNativeMethods.IgesOptionsGetEol(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetEol(m_ptr, (int)value); }
    }
    /// <summary>
    /// Scaling factor for numbers exported
    /// </summary>
    public double Scale
    {
      get { return UnsafeNativeMethods.IgesOptionsGetScale(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetScale(m_ptr, value); }
    }
    /// <summary>
    /// Hide children objects if parent was exported
    /// </summary>
    public bool HideDependentObjects
    {
      get { return UnsafeNativeMethods.IgesOptionsGetHideDependentObjects(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetHideDependentObjects(m_ptr, value); }
    }
    /// <summary>
    /// Use 9 e 23 instead of 9 d 23 for doubles
    /// </summary>
    public bool DoublesUseE
    {
      get { return UnsafeNativeMethods.IgesOptionsGetDoublesUseE(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetDoublesUseE(m_ptr, value); }
    }
    /// <summary>
    /// Nulls = no zeroes in T section
    /// </summary>
    public bool NoZerosInTSection
    {
      get { return UnsafeNativeMethods.IgesOptionsGetNoZerosInTSection(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetNoZerosInTSection(m_ptr, value); }
    }
    /// <summary>
    /// http://en.wikipedia.org/wiki/IGES#Format 
    /// </summary>
    public PointObjects PointType
    {
      // The enum values are the entity numbers themselves, 116 or 106, and are passed to the
      // native side unchanged.
      get { return (PointObjects)UnsafeNativeMethods.IgesOptionsGetPointObjects(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetPointObjects(m_ptr, (int)value); }
    }
    /// <summary>
    /// This maximum degree does not apply to fitted curves produced by SimplifyCurves = false
    /// </summary>
    public MaxDegree CurveMaxDegree
    {
      get { return (MaxDegree)UnsafeNativeMethods.IgesOptionsGetCurveMaxDegree(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetCurveMaxDegree(m_ptr, (int)value); }
    }
    /// <summary>
    /// All exploded curves are written as members of a composite curve entity
    /// </summary>
    public bool CompositeCurvesAsSingleBsplines
    {
      get { return UnsafeNativeMethods.IgesOptionsGetCompositeCurvesAsSingleBsplines(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetCompositeCurvesAsSingleBsplines(m_ptr, value); }
    }
    /// <summary>
    /// Line segments are written as type 110 entities, all other curves are fit with b-splines
    /// </summary>
    public bool SimplifyCurves
    {
      get { return UnsafeNativeMethods.IgesOptionsGetSimplifyCurves(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetSimplifyCurves(m_ptr, value); }
    }
    /// <summary>
    /// NURBS curves are written as rational b-splines, independent of their rationality. Only affects curves that are being fit.
    /// </summary>
    public bool FitRationalCurves
    {
      get { return UnsafeNativeMethods.IgesOptionsGetFitRationalCurves(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetFitRationalCurves(m_ptr, value); }
    }
    /// <summary>
    /// Exported b-spline curves use End Knot Conditional Values (1,1,m). Only used when SimplifyCurves = false
    /// </summary>
    public bool ClampCurveEndKnots
    {
      get { return UnsafeNativeMethods.IgesOptionsGetClampCurveEndKnots(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetClampCurveEndKnots(m_ptr, value); }
    }
    /// <summary>
    /// Child objects immediately below this parent object use its layer
    /// </summary>
    public bool UseParentLabelOnCurves
    {
      get { return UnsafeNativeMethods.IgesOptionsGetUseParentLabelOnCurves(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetUseParentLabelOnCurves(m_ptr, value); }
    }
    /// <summary>
    /// if a Rhino curve is b-spline, resulting curve uses its existing set of control points. However, all internal knots below degree 6 are converted to Bezier form.
    /// </summary>
    public bool ForceBezierKnotsOnCurves
    {
      get { return UnsafeNativeMethods.IgesOptionsGetForceBezierKnotsOnCurves(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetForceBezierKnotsOnCurves(m_ptr, value); }
    }
    /// <summary>
    /// Use IGESreadWrite.h/#define IGESFI03 instead of IGESFI02 for dependent curves
    /// </summary>
    public bool FlagDependentCurvesAs03
    {
      get { return UnsafeNativeMethods.IgesOptionsGetFlagDependentCurvesAs03(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetFlagDependentCurvesAs03(m_ptr, value); }
    }
    /// <summary>
    /// Export Rhino surfaces as
    /// </summary>
    public Surfaces SurfaceType
    {
      get { return (Surfaces)UnsafeNativeMethods.IgesOptionsGetSurfaces(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetSurfaces(m_ptr, (int)value); }
    }
    /// <summary>
    /// Export Rhino polysurfaces as
    /// </summary>
    public PolySurfaces PolySurfaceType
    {
      get { return (PolySurfaces)UnsafeNativeMethods.IgesOptionsGetPolySurfaces(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetPolySurfaces(m_ptr, (int)value); }
    }
    /// <summary>
    /// Export meshes as
    /// </summary>
    public Meshes MeshType
    {
      // Mesh values 12 and 13 are passed through as they stand; MeshNone is 0.
      get { return (Meshes)UnsafeNativeMethods.IgesOptionsGetMeshes(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetMeshes(m_ptr, (int)value); }
    }
    /// <summary>
    /// Export Rhino solids as
    /// </summary>
    public Solids SolidType
    {
      get { return (Solids)UnsafeNativeMethods.IgesOptionsGetSolids(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetSolids(m_ptr, (int)value); }
    }
    /// <summary>
    /// This max degree doesn't apply to fitted surfaces produced by SimplifySurfaces = false
    /// </summary>
    public MaxDegree MaxSurfaceDegree
    {
      get { return (MaxDegree)UnsafeNativeMethods.IgesOptionsGetMaxSurfaceDegree(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetMaxSurfaceDegree(m_ptr, (int)value); }
    }
    /// <summary>
    /// All planes are written as type 108 plane entities. All other surfaces are fit with nurbs surfaces.
    /// </summary>
    public bool SimplifySurfaces
    {
      get { return UnsafeNativeMethods.IgesOptionsGetSimplifySurfaces(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetSimplifySurfaces(m_ptr, value); }
    }
    /// <summary>
    /// Rational surfaces are written as rational b-splines, independent of their rationality. Only affects surfaces being fit.
    /// </summary>
    public bool FitRationalSurfaces
    {
      get { return UnsafeNativeMethods.IgesOptionsGetFitRationalSurfaces(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetFitRationalSurfaces(m_ptr, value); }
    }
    /// <summary>
    /// Exported surfaces use end knot conditional values (1,1,m) and (1,1,n). Only used when SimplifySurfaces = false.
    /// </summary>
    public bool ClampSurfaceEndKnots
    {
      get { return UnsafeNativeMethods.IgesOptionsGetClampSurfaceEndKnots(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetClampSurfaceEndKnots(m_ptr, value); }
    }
    /// <summary>
    /// Child objects immediately below this parent object use its layer
    /// </summary>
    public bool UseParentLabelOnSurfaces
    {
      get { return UnsafeNativeMethods.IgesOptionsGetUseParentLabelOnSurfaces(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetUseParentLabelOnSurfaces(m_ptr, value); }
    }
    /// <summary>
    /// If a rhino surface is nurbs, resulting surface uses its existing set of cp's. all internal knots below degree 6 are converted to bezier form.
    /// </summary>
    public bool ForceBezierKnotsOnSurfaces
    {
      get { return UnsafeNativeMethods.IgesOptionsGetForceBezierKnotsOnSurfaces(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetForceBezierKnotsOnSurfaces(m_ptr, value); }
    }
    /// <summary>
    /// Like the other flags, this is stored under its own key in the settings and read back with
    /// false as the default.
    /// </summary>
    public bool FlagDependentSurfacesAs03
    {
      get { return UnsafeNativeMethods.IgesOptionsGetFlagDependentSurfacesAs03(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetFlagDependentSurfacesAs03(m_ptr, value); }
    }
    public bool SplitClosedSurfaces
    {
      get { return UnsafeNativeMethods.IgesOptionsGetSplitClosedSurfaces(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetSplitClosedSurfaces(m_ptr, value); }
    }
    public bool SplitBiPolarSurfaces
    {
      get { return UnsafeNativeMethods.IgesOptionsGetSplitBiPolarSurfaces(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetSplitBiPolarSurfaces(m_ptr, value); }
    }
    public bool ForceTrimmedSurfaces
    {
      get { return UnsafeNativeMethods.IgesOptionsGetForceTrimmedSurfaces(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetForceTrimmedSurfaces(m_ptr, value); }
    }
    /// <summary>
    /// 0 for no CATIA version, 53 for CATIA v5
    /// </summary>
    public int CatiaVersion
    {
      // The integer is passed to the native side without range checks; 0 and 53 are the values
      // named in its summary.
      get { return UnsafeNativeMethods.IgesOptionsGetCATIAVersion(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetCATIAVersion(m_ptr, value); }
    }
    /// <summary>
    /// Tolerance used when writing to CATIA version 5
    /// </summary>
    public double CatiaTolsize
    {
      get { return UnsafeNativeMethods.IgesOptionsGetCATIA_TOLSIZE(m_ptr); }
      set { UnsafeNativeMethods.IgesOptionsSetCATIA_TOLSIZE(m_ptr, value); }
    }
    /// <summary>
    /// Index of the .ini file held by the user
    /// </summary>
    public int Index { get; set; }
    /// <summary>
    /// Current ordinal in Index list
    /// </summary>
    public int SortIndex { get; set; }
    /// <summary>
    /// <para>Indicates whether this Parameter is deleted.</para>
    /// </summary>
    public bool Deleted { get; set; }

    #endregion
  }
}
