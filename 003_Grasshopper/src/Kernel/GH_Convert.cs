using System;
using System.Security;
using System.Drawing;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;
using System.IO;

using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.FileIO;
using Rhino.Collections;
using Rhino.Commands;
using Rhino.UI;

using Font = System.Drawing.Font;

using Microsoft.VisualBasic;
using StringType = Microsoft.VisualBasic.CompilerServices.StringType;
using Grasshopper.Kernel.Parameters;
using Rhino.Runtime;


namespace Grasshopper.Kernel
{
  /// <summary>
  /// GH_Convert is an IO component that can help with data format conversions.
  /// This class should be consider as a "bag of wires".
  /// </summary>
  public sealed partial class GH_Convert
  {
    #region members
    /// <summary>
    /// Built lazily by CultureTable on first read. It is sorted by LCID and then by name through
    /// CultureComparer.
    /// </summary>
    private static SortedDictionary<CultureInfo, List<string>> m_cultureTable;
    /// <summary>
    /// Created on the first call to StringToGuid and then reused for later calls.
    /// </summary>
    private static HashAlgorithm _hasher;

    /// <summary>
    /// Number of ticks that mark a DateTime as a pure date.
    /// </summary>
    public const long PureDateTicks = 1L;
    /// <summary>
    /// Number of ticks that mark a DateTime as a pure time.
    /// </summary>
    public const long PureTimeTicks = 2L;

    /// <summary>
    /// Declared internal, so code elsewhere in the assembly can read it or change it.
    /// </summary>
    internal static double comp_tolerance = 1e-6;

    /// <summary>
    /// Day and month names are formatted in the current culture when the type initialises, so
    /// NameToDay and NameToMonth also accept localised names in addition to the English literals. 5
    /// January 2009 is a Monday, which fixes the weekday for each date used here.
    /// </summary>
    private static string m_mon_full = new DateTime(2009, 1, 5).ToString("dddd").ToUpperInvariant();
    private static string m_mon_ab = new DateTime(2009, 1, 5).ToString("ddd").ToUpperInvariant();
    private static string m_tue_full = new DateTime(2009, 1, 6).ToString("dddd").ToUpperInvariant();
    private static string m_tue_ab = new DateTime(2009, 1, 6).ToString("ddd").ToUpperInvariant();
    private static string m_wed_full = new DateTime(2009, 1, 7).ToString("dddd").ToUpperInvariant();
    private static string m_wed_ab = new DateTime(2009, 1, 7).ToString("ddd").ToUpperInvariant();
    private static string m_thu_full = new DateTime(2009, 1, 8).ToString("dddd").ToUpperInvariant();
    private static string m_thu_ab = new DateTime(2009, 1, 8).ToString("ddd").ToUpperInvariant();
    private static string m_fri_full = new DateTime(2009, 1, 9).ToString("dddd").ToUpperInvariant();
    private static string m_fri_ab = new DateTime(2009, 1, 9).ToString("ddd").ToUpperInvariant();
    private static string m_sat_full = new DateTime(2009, 1, 3).ToString("dddd").ToUpperInvariant();
    private static string m_sat_ab = new DateTime(2009, 1, 3).ToString("ddd").ToUpperInvariant();
    private static string m_sun_full = new DateTime(2009, 1, 4).ToString("dddd").ToUpperInvariant();
    private static string m_sun_ab = new DateTime(2009, 1, 4).ToString("ddd").ToUpperInvariant();

    private static string m_jan_full = new DateTime(2009, 1, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_jan_ab = new DateTime(2009, 1, 1).ToString("MMM").ToUpperInvariant();
    private static string m_feb_full = new DateTime(2009, 2, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_feb_ab = new DateTime(2009, 2, 1).ToString("MMM").ToUpperInvariant();
    private static string m_mar_full = new DateTime(2009, 3, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_mar_ab = new DateTime(2009, 3, 1).ToString("MMM").ToUpperInvariant();
    private static string m_apr_full = new DateTime(2009, 4, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_apr_ab = new DateTime(2009, 4, 1).ToString("MMM").ToUpperInvariant();
    private static string m_may_full = new DateTime(2009, 5, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_may_ab = new DateTime(2009, 5, 1).ToString("MMM").ToUpperInvariant();
    private static string m_jun_full = new DateTime(2009, 6, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_jun_ab = new DateTime(2009, 6, 1).ToString("MMM").ToUpperInvariant();
    private static string m_jul_full = new DateTime(2009, 7, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_jul_ab = new DateTime(2009, 7, 1).ToString("MMM").ToUpperInvariant();
    private static string m_aug_full = new DateTime(2009, 8, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_aug_ab = new DateTime(2009, 8, 1).ToString("MMM").ToUpperInvariant();
    private static string m_sep_full = new DateTime(2009, 9, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_sep_ab = new DateTime(2009, 9, 1).ToString("MMM").ToUpperInvariant();
    private static string m_oct_full = new DateTime(2009, 10, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_oct_ab = new DateTime(2009, 10, 1).ToString("MMM").ToUpperInvariant();
    private static string m_nov_full = new DateTime(2009, 11, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_nov_ab = new DateTime(2009, 11, 1).ToString("MMM").ToUpperInvariant();
    private static string m_dec_full = new DateTime(2009, 12, 1).ToString("MMMM").ToUpperInvariant();
    private static string m_dec_ab = new DateTime(2009, 12, 1).ToString("MMM").ToUpperInvariant();
    #endregion

    // Constructor is private to avoid instantiation. No methods are defined on instances.
    private GH_Convert() { }

    #region nested types
    /// <summary>
    /// Orders cultures first by LCID and then by Name, so two cultures that share an LCID still get
    /// separate keys in the table.
    /// </summary>
    private class CultureComparer : IComparer<CultureInfo>
    {
      public CultureComparer() { }

      public int Compare(CultureInfo x, CultureInfo y)
      {
        int rc = x.LCID.CompareTo(y.LCID);
        if (rc == 0)
          rc = x.Name.CompareTo(y.Name);
        return rc;
      }
    }

    private enum GH_Day : int
    {
      Invalid = 0,
      Monday = 1,
      Tuesday = 2,
      Wednesday = 3,
      Thursday = 4,
      Friday = 5,
      Saturday = 6,
      Sunday = 7,
    }

    private enum GH_Month : int
    {
      Invalid = 0,
      January = 1,
      February = 2,
      March = 3,
      April = 4,
      May = 5,
      June = 6,
      July = 7,
      August = 8,
      September = 9,
      October = 10,
      November = 11,
      December = 12,
    }
    #endregion

    #region rectangle conversions

    /// <summary>
    /// Converts a RectangleF to a Rectangle using floating point-to-integer conversion rules.
    /// </summary>
    /// <param name="in">RectangleF to convert.</param>
    /// <returns>Rectangle.</returns>
    public static Rectangle ToRectangle(RectangleF @in)
    {
      // Each edge is floored independently. For example, Left 1.7 and Right 3.2 become 1 and 3, so
      // the width is 2, not the original 1.5 rounded.
      return Rectangle.FromLTRB(Convert.ToInt32(Math.Floor(@in.Left)), Convert.ToInt32(Math.Floor(@in.Top)), Convert.ToInt32(Math.Floor(@in.Right)), Convert.ToInt32(Math.Floor(@in.Bottom)));
    }
    /// <summary>
    /// Converts a SizeF to a Size using floating point-to-integer conversion rules.
    /// </summary>
    /// <param name="in">SizeF to convert.</param>
    /// <returns>Size.</returns>
    public static Size ToSize(SizeF @in)
    {
      return new Size(Convert.ToInt32(Math.Floor(@in.Width)), Convert.ToInt32(Math.Floor(@in.Height)));
    }
    /// <summary>
    /// Converts a PointF to a Point using floating point-to-integer conversion rules.
    /// </summary>
    /// <param name="in">PointF to convert.</param>
    /// <returns>Point.</returns>
    public static System.Drawing.Point ToPoint(PointF @in)
    {
      return new System.Drawing.Point(Convert.ToInt32(Math.Floor(@in.X)), Convert.ToInt32(Math.Floor(@in.Y)));
    }
    /// <summary>
    /// Converts a Point3d to a PointF using floating point-to-integer conversion rules.
    /// </summary>
    /// <param name="in">Point3d to convert.</param>
    /// <returns>PointF.</returns>
    public static PointF ToPointF(Point3d @in)
    {
      return new PointF(Convert.ToSingle(@in.X), Convert.ToSingle(@in.Y));
    }

    #endregion

    #region numerical conversions

    /// <summary>
    /// Converts a simple singular noun (e.g. cat) to its plural version (e.g. cats)
    /// </summary>
    /// <param name="singular">Singular object</param>
    /// <returns>Plural form</returns>
    public static string ToPlural(string singular)
    {
      // Suffix tests run on an upper-invariant copy, so matching ignores case, but the returned
      // text keeps the caller's casing. Throws on null.
      string S0 = singular.Trim();
      string S = S0.ToUpperInvariant();

      if (S.EndsWith("S"))
        return S0 + "es";
      if (S.EndsWith("Z"))
        return S0 + "es";
      if (S.EndsWith("X"))
        return S0 + "es";
      if (S.EndsWith("SH"))
        return S0 + "es";
      if (S.EndsWith("CH"))
        return S0 + "es";

      // The vowel+Y endings must be tested before the bare Y rule; otherwise "day" would become
      // "daies".
      if (S.EndsWith("AY"))
        return S0 + "s";
      if (S.EndsWith("EY"))
        return S0 + "s";
      if (S.EndsWith("OY"))
        return S0 + "s";
      if (S.EndsWith("IY"))
        return S0 + "s";
      if (S.EndsWith("UY"))
        return S0 + "s";

      if (S.EndsWith("Y"))
      {
        // The substring is taken from the untrimmed input but with the trimmed length. Leading
        // whitespace therefore shifts the cut; the method never uses the trimmed copy here.
        S0 = singular.Substring(0, S0.Length - 1);
        return S0 + "ies";
      }

      // For a consonant+O ending the rule gives "es" ("potato" becomes "potatoes"). A vowel+O
      // ending falls through to plain "s".
      if (S.EndsWith("BO"))
        return S0 + "es";
      if (S.EndsWith("CO"))
        return S0 + "es";
      if (S.EndsWith("DO"))
        return S0 + "es";
      if (S.EndsWith("FO"))
        return S0 + "es";
      if (S.EndsWith("GO"))
        return S0 + "es";
      if (S.EndsWith("HO"))
        return S0 + "es";
      if (S.EndsWith("FO"))
        return S0 + "es";
      if (S.EndsWith("JO"))
        return S0 + "es";
      if (S.EndsWith("KO"))
        return S0 + "es";
      if (S.EndsWith("LO"))
        return S0 + "es";
      if (S.EndsWith("MO"))
        return S0 + "es";
      if (S.EndsWith("NO"))
        return S0 + "es";
      if (S.EndsWith("PO"))
        return S0 + "es";
      if (S.EndsWith("QO"))
        return S0 + "es";
      if (S.EndsWith("RO"))
        return S0 + "es";
      if (S.EndsWith("SO"))
        return S0 + "es";
      if (S.EndsWith("TO"))
        return S0 + "es";
      if (S.EndsWith("VO"))
        return S0 + "es";
      if (S.EndsWith("WO"))
        return S0 + "es";
      if (S.EndsWith("XO"))
        return S0 + "es";
      if (S.EndsWith("ZO"))
        return S0 + "es";

      return S0 + "s";
    }

    /// <summary>
    /// Gets the closest and greater power of 10 closest to the specified number.
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static double ToNextPowerOfTen(double num)
    {
      // Log10(0) is negative infinity, so zero is returned unchanged before the logarithm is
      // taken.
      if (num == 0.0) return num;
      double exp = Math.Log10(Math.Abs(num));

      // If number is negative, we'll get smaller values as we get more negative.
      // So floor negative numbers, and ceil positive numbers.

      if (num < 0)
      {
        // For negative input the exponent is floored so the result stays greater than or equal to
        // num. For example, -350 gives log 2.54, floored to 2, which returns -100.
        exp = Math.Floor(exp);
        return -Math.Pow(10.0, exp);
      }

      // For example, 350 gives log 2.54, ceiled to 3, which returns 1000. Exact powers are
      // returned unchanged (100 stays 100).
      exp = Math.Ceiling(exp);
      return Math.Pow(10.0, exp);
    }
    /// <summary>
    /// Gets the closer and lesser power of 10 closest to the specified number.
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static double ToPrevPowerOfTen(double num)
    {
      if (num == 0.0) return num;
      double exp = Math.Log10(Math.Abs(num));

      if (num < 0)
      {
        // This mirrors ToNextPowerOfTen. For example, -350 gives log 2.54, ceiled to 3, which
        // returns -1000, a value less than or equal to num.
        exp = Math.Ceiling(exp);
        return -Math.Pow(10.0, exp);
      }

      // For example, 350 gives log 2.54, floored to 2, which returns 100.
      exp = Math.Floor(exp);
      return Math.Pow(10.0, exp);
    }

    #endregion

    #region generic conversions


    /// <summary>
    /// Gets the GH_Variants of any primary type, that is double, int, bool, string, Point3d, Plane
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static GH_Variant ToVariant(object value)
    {
      if (value == null)
        return new GH_Variant();

      // The order of the tries sets the variant type. Every primary (exact-type) conversion is
      // tried before any secondary (coercing) one, so an int is never widened to a double, and the
      // text "5" stays a string rather than becoming 5.
      bool b = false;
      if (ToBoolean_Primary(value, ref b))
        return new GH_Variant(b);

      string s = null;
      if (ToString_Primary(value, ref s))
        return new GH_Variant(s);

      int i = 0;
      if (ToInt32_Primary(value, ref i))
        return new GH_Variant(i);

      double d = 0.0;
      if (ToDouble_Primary(value, ref d))
        return new GH_Variant(d);

      Complex c = new Complex();
      if (ToComplex_Primary(value, ref c))
        return new GH_Variant(c);

      Plane n = new Plane();
      if (GH_Convert.ToPlane_Primary(value, ref n))
        return new GH_Variant(n);

      Point3d p = new Point3d();
      if (GH_Convert.ToPoint3d(value, ref p, GH_Conversion.Both))
        return new GH_Variant(p);

      // The secondary attempts run only after every primary one has failed. ToString_Secondary
      // succeeds for any non-null object, so it must come last.
      if (ToBoolean_Secondary(value, ref b))
        return new GH_Variant(b);
      if (ToDouble_Secondary(value, ref d))
        return new GH_Variant(d);
      if (ToInt32_Secondary(value, ref i))
        return new GH_Variant(i);
      if (ToString_Secondary(value, ref s))
        return new GH_Variant(s);

      return new GH_Variant();
    }

    #endregion

    #region document and object conversions

    /// <summary>
    /// Obtain a 128bit hash of an arbitrary array of bytes.
    /// </summary>
    /// <param name="data">byte array</param>
    /// <returns>128bit hash</returns>
    public static Guid ToSHA_Hash(byte[] data)
    {
      // SHA-1 yields 20 bytes. Truncating to 16 fits the Guid constructor, which needs exactly 16
      // bytes.
      SHA1 sha = SHA1.Create();
      byte[] hash = sha.ComputeHash(data);

      if (hash.Length != 16)
        Array.Resize<byte>(ref hash, 16);

      return new Guid(hash);
    }

    /// <summary>
    /// Obtain a 128bit hash from a readable stream. The hash is calculated from beginning to end of the stream.
    /// The stream is left at the position it was in when the method is called.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static Guid ToSHA_Hash(Stream data)
    {
      SHA1 sha = SHA1.Create();
      // Hashes the whole stream from offset zero and then puts Position back. The stream must
      // therefore be seekable; otherwise setting Position throws.
      long backup = data.Position;
      data.Position = 0;

      byte[] hash = sha.ComputeHash(data);
      data.Position = backup;

      if (hash.Length != 16)
        Array.Resize<byte>(ref hash, 16);

      return new Guid(hash);
    }


    /// <summary>
    /// Gets the variable name from a compound name.
    /// If the name contains text enclosed in parentheses, that text is returned,
    /// otherwise if it contains text enclosed in brackets, that text is returned,
    /// otherwise the compound name itself is returned.
    /// </summary>
    /// <param name="compound">Compound name.</param>
    /// <returns>Variable name.</returns>
    public static string ToVariableName(string compound)
    {
      if (compound == null)
        return null;

      if (compound.Length == 0)
        return String.Empty;

      // "*(?*)*" needs at least one character between the parentheses, so "()" falls through to
      // the bracket test. Extraction uses the first opening character and the last closing one:
      // "a(b)c(d)" gives "b)c(d".
      if (StringType.StrLikeBinary(compound, "*(?*)*"))
      {
        int i0 = compound.IndexOf("(");
        int i1 = compound.LastIndexOf(")");
        return compound.Substring(i0 + 1, i1 - i0 - 1);
      }

      if (StringType.StrLikeBinary(compound, "*[?*]*"))
      {
        int i0 = compound.IndexOf("[");
        int i1 = compound.LastIndexOf("]");
        return compound.Substring(i0 + 1, i1 - i0 - 1);
      }

      return compound;
    }

    /// <summary>
    /// Gets a point location from a id in a given RhinoDoc
    /// </summary>
    /// <param name="doc">RhinoDoc to search in</param>
    /// <param name="id">Id to search for</param>
    /// <param name="pt">Output point</param>
    /// <returns>True on success, false on failure</returns>
    public static bool GetPointFromDocument(RhinoDoc doc, Guid id, out Point3d pt)
    {
      pt = Point3d.Unset;

      RhinoObject rhObj = doc.Objects.Find(id);
      if (rhObj == null)
        return false;

      if (rhObj.ObjectType != ObjectType.Point)
        return false;

      // ObjectType.Point guarantees the geometry is a Rhino.Geometry.Point, so the 'as' cast
      // yields a non-null value here.
      pt = (rhObj.Geometry as Rhino.Geometry.Point).Location;
      return true;
    }

    /// <summary>
    /// Gets a Curve from a id in a given RhinoDoc
    /// </summary>
    /// <param name="doc">RhinoDoc to search in</param>
    /// <param name="id">Id to search for</param>
    /// <param name="crv">Output curve</param>
    /// <returns>True on success, false on failure</returns>
    public static bool GetCurveFromDocument(RhinoDoc doc, Guid id, out Curve crv)
    {
      crv = null;

      RhinoObject rhObj = doc.Objects.Find(id);
      if (rhObj == null)
        return false;

      if (rhObj.ObjectType != ObjectType.Curve)
        return false;

      // A duplicate is returned so that callers can change the curve without touching the document
      // object.
      crv = ((Curve)rhObj.Geometry).DuplicateCurve();
      return true;
    }

    /// <summary>
    /// Gets a Brep from a id in a given RhinoDoc
    /// </summary>
    /// <param name="doc">RhinoDoc to search in</param>
    /// <param name="id">Id to search for</param>
    /// <param name="brp">Output Brep</param>
    /// <returns>True on success, false on fail</returns>
    public static bool GetBrepFromDocument(RhinoDoc doc, Guid id, out Brep brp)
    {
      brp = null;

      // Looks up the ObjRef by id alone, not through doc, so the doc parameter plays no part in
      // this lookup.
      ObjRef oref = new ObjRef(id);
      Brep b = oref.Brep();
      if (b == null)
        return false;

      brp = b.DuplicateBrep();
      return true;
    }

    /// <summary>
    /// Gets a Surface from a id in a given RhinoDoc
    /// </summary>
    /// <param name="doc">RhinoDoc to search in</param>
    /// <param name="id">Id to search for</param>
    /// <param name="srf">Output surface</param>
    /// <returns>True on success, false on fail</returns>
    public static bool GetSurfaceFromDocument(RhinoDoc doc, Guid id, out Surface srf)
    {
      srf = null;

      RhinoObject rhObj = doc.Objects.Find(id);
      if (rhObj == null)
        return false;

      if (rhObj.ObjectType == ObjectType.Surface)
      {
        // Unlike the other getters, this returns the document's own surface instance rather than a
        // duplicate.
        srf = (Surface)rhObj.Geometry;
        return true;
      }

      Brep brp = Brep.TryConvertBrep(rhObj.Geometry);
      if (brp == null)
        return false;

      // A multi-face Brep cannot be represented as a single surface, so it is rejected.
      if (brp.Faces.Count > 1)
        return false;

      srf = brp.Faces[0].DuplicateSurface();
      return true;
    }

    /// <summary>
    /// Gets a Mesh from a id in a given RhinoDoc
    /// </summary>
    /// <param name="doc">RhinoDoc to search in</param>
    /// <param name="id">Id to search for</param>
    /// <param name="msh">Output mesh</param>
    /// <returns>True on success, false on fail</returns>
    public static bool GetMeshFromDocument(RhinoDoc doc, Guid id, out Mesh msh)
    {
      msh = null;

      RhinoObject rhObj = doc.Objects.Find(id);
      if (rhObj == null)
        return false;

      if (rhObj.ObjectType != ObjectType.Mesh)
        return false;

      msh = ((Mesh)rhObj.Geometry).DuplicateMesh();
      return true;
    }

    /// <summary>
    /// Attempts to discover a RhinoObject in the currently active document by name and type.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static RhinoObject FindRhinoObjectByNameAndType(string name, ObjectType type)
    {
      var doc = Instances.ActiveRhinoDoc;
      var ofs = new ObjectEnumeratorSettings();
      // Hidden objects are included so that a name still resolves when its object is hidden.
      ofs.HiddenObjects = true;
      ofs.NameFilter = name;

      var objs = doc.Objects.GetObjectList(ofs);
      if (objs != null)
      {
        foreach (var obj in objs)
        {
          // The type check is a bitwise overlap test, so a mask such as Surface | Brep matches
          // objects of either type.
          if ((obj.ObjectType & type) != 0)
          {
            return obj;
          }
        }
      }

      // Second pass for "Layer.Name" syntax. It is tried only when the plain name found nothing,
      // and it needs exactly two non-empty parts, so "a.b.c" never matches.
      if (name.Contains("."))
      {
        string[] texts = name.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
        if (texts != null && texts.Length == 2)
        {
          int idx = doc.Layers.Find(texts[0], true);
          if (idx >= 0)
          {
            ofs.LayerIndexFilter = idx;
            ofs.NameFilter = texts[1];
            objs = doc.Objects.GetObjectList(ofs);
            if (objs != null)
            {
              foreach (var obj in objs)
              {
                if ((obj.ObjectType & type) != 0)
                {
                  return obj;
                }
              }
            }
          }
        }
      }

      return null;
    }


    /// <summary>
    /// Casts any object instance to its closest IGH_Goo equivalent.
    /// </summary>
    /// <param name="data">Any data type</param>
    /// <returns>
    /// + GH_Goo classes are passed through unchanged.<para/>
    /// + Any System.Boolean becomes a GH_Boolean<para/>
    /// + Any System.Byte becomes a GH_Integer<para />
    /// + Any System.Int32 becomes a GH_Integer<para />
    /// + Any System.Single becomes a GH_Number<para />
    /// + Any System.Double becomes a GH_Number<para />
    /// + Any System.Drawing.Color become a GH_Colour<para />
    /// + Any System.String becomes a GH_String<para />
    /// + Any System.Guid becomes a GH_Guid<para />
    /// + Any Rhino.Geometry.Point3d becomes a GH_Point<para />
    /// + Any Rhino.Geometry.Vector3d becomes a GH_Vector<para />
    /// + Any Rhino.Geometry.MeshFace becomes a GH_MeshFace<para />
    /// + Any other objects are cast to an IGH_GeometricGoo or GH_ObjectWrapper.<para />
    /// </returns>
    public static IGH_Goo ToGoo(object data)
    {
      if (data == null)
        return null;

      // Goo input is returned as the same instance and not copied, so callers share it.
      if (data is IGH_Goo)
        return (IGH_Goo)data;

      if (data is Boolean)
        return new GH_Boolean((Boolean)data);

      if (data is Byte)
        return new GH_Integer((Byte)data);

      if (data is Int32)
        return new GH_Integer((Int32)data);

      if (data is Single)
        return new GH_Number((Single)data);

      if (data is Double)
        return new GH_Number((Double)data);

      if (data is Complex)
        return new GH_ComplexNumber((Complex)data);

      if (data is String)
        return new GH_String((String)data);

      if (data is Color)
        return new GH_Colour((Color)data);

      if (data is Guid)
        return new GH_Guid((Guid)data);

      if (data is Interval)
        return new GH_Interval((Interval)data);

      if (data is UVInterval)
        return new GH_Interval2D((UVInterval)data);

      if (data is Vector3d)
        return new GH_Vector((Vector3d)data);

      if (data is Vector3f)
        return new GH_Vector(new Vector3d((Vector3f)data));

      if (data is MeshFace)
        return new GH_MeshFace((MeshFace)data);

      if (data is Matrix)
        return new GH_Matrix((Matrix)data);

      // Any type not listed above gets a geometric wrapping before falling back to a generic
      // object wrapper. As a result, ToGoo never returns null for non-null input.
      IGH_GeometricGoo g = ToGeometricGoo(data);
      if (g != null)
        return g;

      return new GH_ObjectWrapper(data);
    }

    /// <summary>
    /// Casts any object instance to its closest IGH_GeometricGoo equivalent.
    /// </summary>
    /// <param name="data">Any data type</param>
    /// <returns>
    /// + GH_Goo classes are passed through unchanged.<para />
    /// + Any System.Guid is passed to Instances.ActiveRhinoDocument.Objects and converted to a GH_Mesh, GH_Brep or GH_Curve, if possible.<para />
    /// + Any Rhino.Geometry.Point3f becomes a GH_Point<para />
    /// + Any Rhino.Geometry.Point3d becomes a GH_Point<para />
    /// + Any Rhino.Geometry.Plane becomes a GH_Plane<para />
    /// + Any Rhino.Geometry.Line becomes a GH_Line<para />
    /// + Any Rhino.Geometry.Circle becomes a GH_Circle<para />
    /// + Any Rhino.Geometry.Arc becomes a GH_Arc<para />
    /// + Any Rhino.Geometry.Ellipse becomes a GH_Curve<para />
    /// + Any Rhino.Geometry.Rectangle3d becomes a GH_Rectangle<para />
    /// + Any Rhino.Geometry.Polyline becomes a GH_Curve<para />
    /// + Any Rhino.Geometry.Polyline becomes a GH_Curve<para />
    /// + Any Rhino.Geometry.BoundingBox and Rhino.Geometry.Box becomes a GH_Box<para />
    /// + Any Rhino.Geometry.Surface becomes GH_Surface<para />
    /// + Any Rhino.Geometry.Brep becomes GH_Brep<para />
    /// + Any Rhino.Geometry.Extrusion becomes a GH_Brep<para />
    /// + Any Rhino.Geometry.Cone becomes a GH_Brep<para />
    /// + Any Rhino.Geometry.Cylinder becomes a GH_Brep<para />
    /// + Any Rhino.Geometry.Torus becomes a GH_Brep<para />
    /// + Any Rhino.Geometry.Mesh becomes a GH_Mesh<para />
    /// + Any System.Object is passed to the secondary GH_Convert methods. If that fails, null is returned.<para />
    /// </returns>
    public static IGH_GeometricGoo ToGeometricGoo(object data)
    {
      if (data == null)
        return null;

      if (data is IGH_GeometricGoo)
        return (IGH_GeometricGoo)data;

      // A Guid is read as the id of a document object, not as plain data. If the id does not
      // resolve, the result is null.
      if (data is Guid)
        return ObjRefToGeometry(new ObjRef((Guid)data));

      if (data is GH_Guid)
        return ObjRefToGeometry(new ObjRef(((GH_Guid)data).Value));

      if (data is Point3f)
        return new GH_Point(new Point3d((Point3f)data));

      if (data is Point3d)
        return new GH_Point((Point3d)data);

      if (data is Plane)
        return new GH_Plane((Plane)data);

      if (data is Line)
        return new GH_Line((Line)data);

      if (data is Circle)
        return new GH_Circle((Circle)data);

      if (data is Arc)
        return new GH_Arc((Arc)data);

      if (data is Ellipse)
        return new GH_Curve(((Ellipse)data).ToNurbsCurve());

      if (data is Rectangle3d)
        return new GH_Rectangle((Rectangle3d)data);

      // Curve is tested after the specific struct shapes, and Surface before Brep. Moving these
      // checks changes which wrapper a given value receives.
      if (data is Polyline)
        return new GH_Curve(((Polyline)data).ToNurbsCurve());

      if (data is Curve)
        return new GH_Curve((Curve)data);

      if (data is BoundingBox)
        return new GH_Box((BoundingBox)data);

      if (data is Box)
        return new GH_Box((Box)data);

      if (data is Surface)
        return new GH_Surface((Surface)data);

      if (data is Brep)
        return new GH_Brep((Brep)data);

      if (data is Extrusion)
        return new GH_Brep(((Extrusion)data).ToBrep());

      if (data is Cone)
        return new GH_Brep(((Cone)data).ToRevSurface().ToBrep());

      if (data is Cylinder)
        return new GH_Brep(((Cylinder)data).ToBrep(true, true));

      if (data is Torus)
        return new GH_Brep(((Torus)data).ToRevSurface().ToBrep());

      if (data is Mesh)
        return new GH_Mesh((Mesh)data);

      // The secondary attempts run in this order: curve, surface, brep, mesh, point, plane. The
      // first interpretation that succeeds wins.
      GH_Curve gcurve = null;
      if (ToGHCurve(data, GH_Conversion.Secondary, ref gcurve))
        return gcurve;

      GH_Surface gsurf = null;
      if (ToGHSurface(data, GH_Conversion.Secondary, ref gsurf))
        return gsurf;

      GH_Brep gbrep = null;
      if (ToGHBrep(data, GH_Conversion.Secondary, ref gbrep))
        return gbrep;

      GH_Mesh gmesh = null;
      if (ToGHMesh(data, GH_Conversion.Secondary, ref gmesh))
        return gmesh;

      GH_Point gp = null;
      if (ToGHPoint(data, GH_Conversion.Secondary, ref gp))
        return gp;

      GH_Plane pla = null;
      if (ToGHPlane(data, GH_Conversion.Secondary, ref pla))
        return pla;

      return null;
    }

    /// <summary>
    /// Converts an ObjRef to one of the various IGH_GeometricGoo forms.
    /// </summary>
    /// <param name="in">ObjRef to convert.</param>
    /// <returns>IGH_GeometricGoo. Or null on failure.</returns>
    public static IGH_GeometricGoo ObjRefToGeometry(ObjRef @in)
    {
      // A null Geometry means the reference did not resolve. Geometry types outside the switch
      // leave gmt null, and null is returned for them too.
      if (@in.Geometry() == null)
        return null;

      IGH_GeometricGoo gmt = null;
      switch (@in.Geometry().ObjectType)
      {
        case ObjectType.Point:
          // The wrapper is built from the object id, so it stays a reference to the document
          // object; the geometry is loaded only after this switch.
          gmt = new GH_Point(@in.ObjectId);
          break;
        case ObjectType.Curve:
          gmt = new GH_Curve(@in.ObjectId);
          break;
        case ObjectType.Surface:
          gmt = new GH_Surface(@in.ObjectId);
          break;
        case ObjectType.Brep:
          gmt = new GH_Brep(@in.ObjectId);
          break;
        case ObjectType.Extrusion:
          gmt = new GH_Brep(@in.ObjectId);
          break;
        case ObjectType.Mesh:
          gmt = new GH_Mesh(@in.ObjectId);
          break;
      }

      if (gmt != null && !gmt.IsGeometryLoaded)
        gmt.LoadGeometry();

      return gmt;
    }


    /// <summary>
    /// Converts geometry to a native Rhino.Geometry type.
    /// </summary>
    /// <param name="data">object that may or may not be a piece of geometry</param>
    /// <returns>
    /// + IGH_GeometricGoo will return it's internal geometry definition.<para />
    /// + GH_Curve and GH_Surface will return most appropriate Curve or Surface.<para />
    /// + GH_Point will return a Rhino.Geometry.Point version.<para />
    /// + Any object will be passed to the GH_Convert utility methods.
    /// </returns>
    public static GeometryBase ToGeometryBase(object data)
    {
      if (data == null)
        return null;

      // Native geometry is returned as is. It is not duplicated.
      if (data is GeometryBase)
        return (GeometryBase)data;

      // Singular types first.
      GH_Point gp = null;
      if (ToGHPoint(data, GH_Conversion.Primary, ref gp))
      {
        // Referenced wrappers may not have loaded their geometry yet, so they are loaded before
        // Value is read.
        if (gp.IsReferencedGeometry && !gp.IsValid)
          gp.LoadGeometry();

        return new Rhino.Geometry.Point(gp.Value);
      }

      GH_Line gl = null;
      if (ToGHLine(data, GH_Conversion.Primary, ref gl))
        return new LineCurve(gl.Value);

      GH_Circle gc = null;
      if (ToGHCircle(data, GH_Conversion.Primary, ref gc))
        return new ArcCurve(gc.Value);

      GH_Arc ga = null;
      if (ToGHArc(data, GH_Conversion.Primary, ref ga))
        return new ArcCurve(ga.Value);

      // Plural types next.

      GH_Curve gcrv = null;
      if (ToGHCurve(data, GH_Conversion.Primary, ref gcrv))
      {
        if (gcrv.IsReferencedGeometry && !gcrv.IsValid)
          gcrv.LoadGeometry();

        return gcrv.Value;
      }

      GH_Surface gsrf = null;
      if (ToGHSurface(data, GH_Conversion.Primary, ref gsrf))
      {
        if (gsrf.IsReferencedGeometry && !gsrf.IsValid)
          gsrf.LoadGeometry();

        return gsrf.Value;
      }

      GH_Brep gbrp = null;
      if (ToGHBrep(data, GH_Conversion.Primary, ref gbrp))
      {
        if (gbrp.IsReferencedGeometry && !gbrp.IsValid)
          gbrp.LoadGeometry();

        return gbrp.Value;
      }

      GH_Mesh gmsh = null;
      if (ToGHMesh(data, GH_Conversion.Primary, ref gmsh))
      {
        if (gmsh.IsReferencedGeometry && !gmsh.IsValid)
          gmsh.LoadGeometry();

        return gmsh.Value;
      }

      // No primary conversion method found, so let's try secondary methods.

      if (ToGHCurve(data, GH_Conversion.Secondary, ref gcrv))
        return gcrv.Value;

      if (ToGHSurface(data, GH_Conversion.Secondary, ref gsrf))
        return gsrf.Value;

      if (ToGHBrep(data, GH_Conversion.Secondary, ref gbrp))
        return gbrp.Value;

      if (ToGHMesh(data, GH_Conversion.Secondary, ref gmsh))
        return gmsh.Value;

      if (ToGHPoint(data, GH_Conversion.Secondary, ref gp))
        return new Rhino.Geometry.Point(gp.Value);

      return null;
    }

    #endregion

    #region path/filename conversions

    /// <summary>
    /// Given an anchor file path and a target file path, return the name of 
    /// target relative to the anchor.
    /// </summary>
    /// <param name="anchor_path">Full path of the anchor</param>
    /// <param name="target_path">Full path of the target</param>
    /// <returns>Relative path or null if invalid</returns>
    [Obsolete("Do not use this method, it is lame")]
    public static string ToRelativePath(string anchor_path, string target_path)
    {
      #region sanity checks
      if (anchor_path == null) throw new ArgumentNullException("anchor_path");
      if (target_path == null) throw new ArgumentNullException("target_path");

      // The anchor is taken to be a file path, and its last segment is always dropped.
      anchor_path = Path.GetDirectoryName(anchor_path); // Remove filename from path.

      if (!Path.IsPathRooted(anchor_path)) return null; // Relative anchor not supported
      if (!Path.IsPathRooted(target_path)) return null; // Relative target not supported
      // Paths on different roots (for example different drives) have no relative form, so null is
      // returned for them.
      if (!Path.GetPathRoot(anchor_path).Equals(Path.GetPathRoot(target_path), StringComparison.OrdinalIgnoreCase)) return null;
      #endregion
      #region actual algorithm
      string[] current_sections = anchor_path.Split(Path.DirectorySeparatorChar);
      string[] target_sections = target_path.Split(Path.DirectorySeparatorChar);

      int len = Math.Min(current_sections.Length, target_sections.Length);
      // Level ends as the index of the deepest shared directory segment.
      int level = -1; // Until shown otherwise, paths are unrelated
      for (int i = 0; i < len; i++)
      {
        // Sections of the path do not match, path tree has forked.
        if (!current_sections[i].Equals(target_sections[i], StringComparison.OrdinalIgnoreCase)) break;
        level = i; // Store level of split.
      }

      if (level < 0)
        return null; // Unrelated paths! Dang!
      var rel = new List<string>(); // List of path strings, [0] = '..', [1] = 'directory', [2] = 'another directory', [3] = ...

      for (int i = level + 1; i < current_sections.Length; i++) // Walks UP from the current level.
      {
        // Empty segments, as from a trailing separator, do not add a "..".
        if (current_sections[i].Length > 0)
        {
          rel.Add("..");
        }
      }
      if (rel.Count == 0)
      {
        // When the anchor directory contains the target, the result is written as ".\sub\file".
        rel.Add(".");
      }
      for (int i = level + 1; i < target_sections.Length; i++) // Walks DOWN from the current level.
      {
        rel.Add(target_sections[i]);
      }
      return string.Join(Path.DirectorySeparatorChar.ToString(), rel.ToArray());
      #endregion
    }


    /// <summary>
    /// Convert any EP type name to its GH_ counterpart.
    /// </summary>
    /// <param name="old_name">Old class name.</param>
    /// <returns>New class name.</returns>
    public static string To_GH_ClassPrefixTypeName(string old_name)
    {
      // Only a ".EH_" prefix that follows a namespace dot is rewritten. A bare "EH_Name" is left
      // unchanged.
      old_name = old_name.Replace(".EH_", ".GH_");
      return old_name;
    }

    #endregion

    #region CommonObject handling methods

    /// <summary>
    /// Attempts to transform any possible Rhino.Geometry.CommonObject into a byte array in .3dm format.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static byte[] CommonObjectToByteArray(CommonObject data)
    {
      if (data == null)
        throw new ArgumentNullException(nameof(data));

      // Tries version 5 first and then version 6. The first serialization that succeeds is
      // returned.
      int[] versions = new int[] { 5, 6 };
      foreach (int v in versions)
      {
        byte[] rc = CommonObjectToByteArray(v, data);
        if (rc != null)
          return rc;
      }

      return null;
    }
    internal static byte[] CommonObjectToByteArray(int rhinoVersion, CommonObject data)
    {
      if (data is null)
        throw new ArgumentNullException(nameof(data));

      // Every failure turns into a null return, so callers must check the result for null.
      try
      {
        var so = new SerializationOptions();
        so.RhinoVersion = rhinoVersion;
        so.WriteUserData = true;
        
        var sc = new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.All, so);
        var ms = new System.IO.MemoryStream();
        
        var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(null, sc);
        bf.Serialize(ms, data);
        ms.Close();
        // GetBuffer returns the whole internal buffer, so it can hold unused trailing bytes beyond
        // the written length; those bytes get compressed too. GetBuffer is still valid after
        // Close.
        return GH_IO.Serialization.GH_Compression.Compress(ms.GetBuffer());
      }
      catch (Exception)
      {
        // Some write error occured, but we don't care about that.
        // Let's just return null here. It's not important.
        return null;
      }
    }

    public static T ByteArrayToCommonObject<T>(byte[] data)
      where T : Rhino.Runtime.CommonObject
    {
      if (data == null)
        throw new ArgumentNullException(nameof(data));
      // An empty array is rejected with the same exception type as null.
      if (data.Length == 0)
        throw new ArgumentNullException(nameof(data));

      // Reads are tried from the newest version down to the oldest, 6, 5 and then 4.
      var versions = new int[] { 6, 5, 4 };
      foreach (int v in versions)
      {
        T rc = ByteArrayToCommonObject<T>(v, data);
        if (rc != null)
          return rc;
      }

      return null;
    }
    internal static T ByteArrayToCommonObject<T>(int rhinoVersion, byte[] data)
      where T : Rhino.Runtime.CommonObject
    {
      // The reverse of CommonObjectToByteArray(int, CommonObject): every failure gives null.
      try
      {
        var so = new SerializationOptions();
        so.RhinoVersion = rhinoVersion;
        so.WriteUserData = true;

        var sc = new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.All, so);
        var ms = new System.IO.MemoryStream(GH_IO.Serialization.GH_Compression.Decompress(data));

        var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(null, sc);
        return bf.Deserialize(ms) as T;
      }
      catch (Exception)
      {
        return null;
      }
    }




    #endregion

    #region primary object conversions
    /// <summary>
    /// Attempts to cast an object instance to a GH_Boolean value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Boolean.</param>
    /// <param name="target">GH_Boolean instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHBoolean_Primary(object data, ref GH_Boolean target)
    {
      if (data == null)
        return false;

      if (data is Boolean)
      {
        // When target is null, a new wrapper is made. Otherwise the existing instance is updated
        // in place, so every holder of that instance sees the change.
        if (target == null)
          target = new GH_Boolean((Boolean)data);
        else
          target.Value = (Boolean)data;
        return true;
      }

      if (data is GH_Boolean)
      {
        if (target == null)
          target = (GH_Boolean)data;
        else
          target.Value = ((GH_Boolean)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Integer value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Integer.</param>
    /// <param name="target">GH_Integer instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHInteger_Primary(object data, ref GH_Integer target)
    {
      if (data == null)
        return false;

      if (data is Int32)
      {
        if (target == null)
          target = new GH_Integer((Int32)data);
        else
          target.Value = (Int32)data;
        return true;
      }

      if (data is GH_Integer)
      {
        if (target == null)
          target = (GH_Integer)data;
        else
          target.Value = ((GH_Integer)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Number value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Number.</param>
    /// <param name="target">GH_Number instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHNumber_Primary(object data, ref GH_Number target)
    {
      if (data == null)
        return false;

      if (data is Double)
      {
        if (target == null)
          target = new GH_Number((Double)data);
        else
          target.Value = (Double)data;
        return true;
      }

      if (data is GH_Number)
      {
        if (target == null)
          target = (GH_Number)data;
        else
          target.Value = ((GH_Number)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_ComplexNumber value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_ComplexNumber.</param>
    /// <param name="target">GH_ComplexNumber instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHComplexNumber_Primary(object data, ref GH_ComplexNumber target)
    {
      if (data == null)
        return false;

      if (data is Complex)
      {
        if (target == null)
          target = new GH_ComplexNumber((Complex)data);
        else
          target.Value = (Complex)data;
        return true;
      }

      if (data is GH_ComplexNumber)
      {
        if (target == null)
          target = (GH_ComplexNumber)data;
        else
          target.Value = ((GH_ComplexNumber)data).Value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast any object instance to a GH_Time value.
    /// </summary>
    /// <param name="data">Data to interpret as a GH_Time value.</param>
    /// <param name="target">GH_Time instance to set by reference.</param>
    /// <returns>True if the conversion was successful, false if not.</returns>
    public static bool ToGHTime_Primary(object data, ref GH_Time target)
    {
      if (data == null)
        return false;

      if (data is DateTime)
      {
        if (target == null)
          target = new GH_Time(((DateTime)data));
        else
          target.Value = (DateTime)data;
        return true;
      }

      if (data is GH_Time)
      {
        if (target == null)
          target = (GH_Time)data;
        else
          target.Value = ((GH_Time)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_String value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_String.</param>
    /// <param name="target">GH_String instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHString_Primary(object data, ref GH_String target)
    {
      if (data == null)
        return false;

      if (data is String)
      {
        if (target == null)
          target = new GH_String((String)data);
        else
          target.Value = (String)data;
        return true;
      }

      if (data is GH_String)
      {
        if (target == null)
          target = (GH_String)data;
        else
          target.Value = ((GH_String)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Colour value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Colour.</param>
    /// <param name="target">GH_Colour instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHColour_Primary(object data, ref GH_Colour target)
    {
      if (data == null)
        return false;

      if (data is Color)
      {
        if (target == null)
          target = new GH_Colour((Color)data);
        else
          target.Value = (Color)data;

        return true;
      }

      if (data is GH_Colour)
      {
        if (target == null)
          target = (GH_Colour)data;
        else
          target.Value = ((GH_Colour)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Guid value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Guid.</param>
    /// <param name="target">GH_Guid instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHGuid_Primary(object data, ref GH_Guid target)
    {
      if (data == null)
        return false;

      if (data is Guid)
      {
        if (target == null)
          target = new GH_Guid((Guid)data);
        else
          target.Value = (Guid)data;

        return true;
      }

      if (data is GH_Guid)
      {
        if (target == null)
          target = (GH_Guid)data;
        else
          target.Value = ((GH_Guid)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Interval value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Interval.</param>
    /// <param name="target">GH_Interval instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHInterval_Primary(object data, ref GH_Interval target)
    {
      if (data == null)
        return false;

      if (data is Interval)
      {
        if (target == null)
          target = new GH_Interval((Interval)data);
        else
          target.Value = (Interval)data;

        return true;
      }

      if (data is GH_Interval)
      {
        if (target == null)
          target = (GH_Interval)data;
        else
          target.Value = ((GH_Interval)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Interval2D value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Interval2D.</param>
    /// <param name="target">GH_Interval2D instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHInterval2D_Primary(object data, ref GH_Interval2D target)
    {
      if (data == null)
        return false;

      if (data is UVInterval)
      {
        if (target == null)
          target = new GH_Interval2D((UVInterval)data);
        else
          target.Value = (UVInterval)data;

        return true;
      }

      if (data is GH_Interval2D)
      {
        if (target == null)
          target = (GH_Interval2D)data;
        else
          target.Value = ((GH_Interval2D)data).Value;

        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_Matrix value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Matrix.</param>
    /// <param name="target">GH_Matrix instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHMatrix_Primary(object data, ref GH_Matrix target)
    {
      if (data == null)
        return false;

      if (data is Matrix)
      {
        if (target == null)
          target = new GH_Matrix((Matrix)data);
        else
          target.Value = (Matrix)data;

        return true;
      }

      if (data is GH_Matrix)
      {
        if (target == null)
          target = (GH_Matrix)data;
        else
          target.Value = ((GH_Matrix)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Vector value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Vector.</param>
    /// <param name="target">GH_Vector instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHVector_Primary(object data, ref GH_Vector target)
    {
      if (data == null)
        return false;

      if (data is Vector3d)
      {
        if (target == null)
          target = new GH_Vector((Vector3d)data);
        else
          target.Value = (Vector3d)data;

        return true;
      }

      if (data is GH_Vector)
      {
        if (target == null)
          target = (GH_Vector)data;
        else
          target.Value = ((GH_Vector)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Point value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Point.</param>
    /// <param name="target">GH_Point instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHPoint_Primary(object data, ref GH_Point target)
    {
      if (data == null)
        return false;

      if (data is Point3d)
      {
        if (target == null)
          target = new GH_Point((Point3d)data);
        else
          target.Value = (Point3d)data;

        return true;
      }

      if (data is GH_Point)
      {
        // With no target, the source is assigned directly. With an existing target, the reference
        // data is copied, so the two do not share it.
        if (target == null)
          target = (GH_Point)data;
        else
        {
          GH_Point pt = (GH_Point)data;
          target.Value = pt.Value;
          // Clears any stale reference first, so a target that had reference data does not keep it
          // when the source has none.
          target.ReferenceData = null;

          if (pt.ReferenceData != null)
            target.ReferenceData = new GH_PointRefData(pt.ReferenceData);
        }

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Plane value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Plane.</param>
    /// <param name="target">GH_Plane instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHPlane_Primary(object data, ref GH_Plane target)
    {
      if (data == null)
        return false;

      if (data is Plane)
      {
        if (target == null)
          target = new GH_Plane((Plane)data);
        else
          target.Value = (Plane)data;

        return true;
      }

      if (data is GH_Plane)
      {
        if (target == null)
          target = (GH_Plane)data;
        else
          target.Value = ((GH_Plane)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Box value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Box.</param>
    /// <param name="target">GH_Box instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHBox_Primary(object data, ref GH_Box target)
    {
      if (data == null)
        return false;

      // A BoundingBox is accepted as a primary conversion because it can be turned into a Box
      // without loss.
      if (data is BoundingBox)
      {
        if (target == null)
          target = new GH_Box((BoundingBox)data);
        else
          target.Value = new Box((BoundingBox)data);

        return true;
      }

      if (data is Box)
      {
        if (target == null)
          target = new GH_Box((Box)data);
        else
          target.Value = (Box)data;

        return true;
      }

      if (data is GH_Box)
      {
        if (target == null)
          target = (GH_Box)data;
        else
        {
          target.Value = ((GH_Box)data).Value;
          target.ReferenceID = ((GH_Box)data).ReferenceID;
        }

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Rectangle value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Rectangle.</param>
    /// <param name="target">GH_Rectangle instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHRectangle_Primary(object data, ref GH_Rectangle target)
    {
      if (data == null)
        return false;

      if (data is Rectangle3d)
      {
        if (target == null)
          target = new GH_Rectangle((Rectangle3d)data);
        else
          target.Value = (Rectangle3d)data;

        return true;
      }

      if (data is GH_Rectangle)
      {
        if (target == null)
          target = (GH_Rectangle)data;
        else
          target.Value = ((GH_Rectangle)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Circle value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Circle.</param>
    /// <param name="target">GH_Circle instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHCircle_Primary(object data, ref GH_Circle target)
    {
      if (data == null)
        return false;

      if (data is Circle)
      {
        if (target == null)
          target = new GH_Circle((Circle)data);
        else
          target.Value = (Circle)data;

        return true;
      }

      if (data is GH_Circle)
      {
        if (target == null)
          target = (GH_Circle)data;
        else
          target.Value = ((GH_Circle)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Arc value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Arc.</param>
    /// <param name="target">GH_Arc instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHArc_Primary(object data, ref GH_Arc target)
    {
      if (data == null)
        return false;

      if (data is Arc)
      {
        if (target == null)
          target = new GH_Arc((Arc)data);
        else
          target.Value = (Arc)data;

        return true;
      }

      if (data is GH_Arc)
      {
        if (target == null)
          target = (GH_Arc)data;
        else
          target.Value = ((GH_Arc)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Line value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Line.</param>
    /// <param name="target">GH_Line instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHLine_Primary(object data, ref GH_Line target)
    {
      if (data == null)
        return false;

      if (data is Line)
      {
        if (target == null)
          target = new GH_Line((Line)data);
        else
          target.Value = (Line)data;

        return true;
      }

      if (data is GH_Line)
      {
        if (target == null)
          target = (GH_Line)data;
        else
          target.Value = ((GH_Line)data).Value;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Curve value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Curve.</param>
    /// <param name="target">GH_Curve instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHCurve_Primary(object data, ref GH_Curve target)
    {
      if (data == null)
        return false;

      if (data is Curve)
      {
        if (target == null)
          target = new GH_Curve((Curve)data);
        else
        {
          // Native curve input clears the document reference and the edge index, so the target no
          // longer points at a document object.
          target.ReferenceID = Guid.Empty;
          target.ReferenceEdge = -1;
          target.Value = (Curve)data;
        }

        return true;
      }

      if (data is GH_Curve)
      {
        if (target == null)
        {
          target = (GH_Curve)data;
          return true;
        }

        target.Value = ((GH_Curve)data).Value;
        target.ReferenceID = ((GH_Curve)data).ReferenceID;
        target.ReferenceEdge = ((GH_Curve)data).ReferenceEdge;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Surface value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Surface.</param>
    /// <param name="target">GH_Surface instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHSurface_Primary(object data, ref GH_Surface target)
    {
      if (data == null)
        return false;

      if (data is Surface)
      {
        if (target == null)
          target = new GH_Surface((Surface)data);
        else
        {
          target.ReferenceID = Guid.Empty;
          // The surface is converted to a Brep because the GH_Surface value is stored as a Brep.
          target.Value = ((Surface)data).ToBrep();
        }


        return true;
      }

      if (data is GH_Surface)
      {
        if (target == null)
          target = (GH_Surface)data;
        else
        {
          target.Value = ((GH_Surface)data).Value;
          target.ReferenceID = ((GH_Surface)data).ReferenceID;
        }

        return true;
      }

      if (data is Brep)
      {
        Brep brp = (Brep)data;

        // A Brep counts as a surface here only when it has exactly one face. Breps with more faces
        // fall through and return false.
        if (brp.Faces.Count == 1)
        {
          if (target == null)
            target = new GH_Surface(brp);
          else
          {
            target.ReferenceID = Guid.Empty;
            target.Value = brp;
          }

          return true;
        }
      }

      if (data is GH_Brep)
      {
        Brep brp = ((GH_Brep)data).Value;
        if (brp != null)
        {
          if (brp.Faces.Count == 1)
          {
            if (target == null)
              target = new GH_Surface(brp);
            else
            {
              target.ReferenceID = Guid.Empty;
              target.Value = brp;
            }

            return true;
          }
        }
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Brep value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Brep.</param>
    /// <param name="target">GH_Brep instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHBrep_Primary(object data, ref GH_Brep target)
    {
      if (data == null)
        return false;

      if (data is Brep)
      {
        if (target == null)
          target = new GH_Brep((Brep)data);
        else
        {
          target.ReferenceID = Guid.Empty;
          target.Value = (Brep)data;
        }

        return true;
      }

      if (data is GH_Brep)
      {
        if (target == null)
          target = (GH_Brep)data;
        else
        {
          target.Value = ((GH_Brep)data).Value;
          target.ReferenceID = ((GH_Brep)data).ReferenceID;
        }

        return true;
      }

      // Reusing a GH_Surface is lossless because its Value is already a Brep.
      if (data is GH_Surface)
      {
        if (target == null)
          target = new GH_Brep(((GH_Surface)data).Value);
        else
        {
          target.Value = ((GH_Surface)data).Value;
          target.ReferenceID = ((GH_Surface)data).ReferenceID;
        }

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Mesh value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Mesh.</param>
    /// <param name="target">GH_Mesh instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHMesh_Primary(object data, ref GH_Mesh target)
    {
      if (data == null)
        return false;

      if (data is Mesh)
      {
        if (target == null)
          target = new GH_Mesh((Mesh)data);
        else
          target.Value = (Mesh)data;

        return true;
      }

      if (data is GH_Mesh)
      {
        if (target == null)
          target = (GH_Mesh)data;
        else
        {
          target.Value = ((GH_Mesh)data).Value;
          target.ReferenceID = ((GH_Mesh)data).ReferenceID;
        }

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_MeshFace value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_MeshFace.</param>
    /// <param name="target">GH_MeshFace instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHMeshFace_Primary(object data, ref GH_MeshFace target)
    {
      if (data == null)
        return false;

      if (data is MeshFace)
      {
        if (target == null)
          target = new GH_MeshFace((MeshFace)data);
        else
          target.Value = (MeshFace)data;

        return true;
      }

      if (data is GH_MeshFace)
      {
        if (target == null)
          target = (GH_MeshFace)data;
        else
          target.Value = ((GH_MeshFace)data).Value;

        return true;
      }

      return false;
    }
    #endregion

    #region secondary object conversions

    /// <summary>
    /// Attempts to cast an object instance to a GH_Boolean value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Boolean.</param>
    /// <param name="target">GH_Boolean instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHBoolean_Secondary(object data, ref GH_Boolean target)
    {
      if (data == null)
        return false;

      Boolean rc = false;
      if (ToBoolean_Secondary(data, ref rc))
      {
        if (target == null)
        {
          target = new GH_Boolean(rc);
          return true;
        }

        target.Value = rc;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Integer value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Integer.</param>
    /// <param name="target">GH_Integer instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHInteger_Secondary(object data, ref GH_Integer target)
    {
      if (data == null)
        return false;

      Int32 rc = 0;
      if (ToInt32_Secondary(data, ref rc))
      {
        if (target == null)
        {
          target = new GH_Integer(rc);
          return true;
        }

        target.Value = rc;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Number value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Number.</param>
    /// <param name="target">GH_Number instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHNumber_Secondary(object data, ref GH_Number target)
    {
      if (data == null)
        return false;

      Double rc = 0.0;
      if (ToDouble_Secondary(data, ref rc))
      {
        if (target == null)
        {
          target = new GH_Number(rc);
          return true;
        }

        target.Value = rc;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_ComplexNumber value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_ComplexNumber.</param>
    /// <param name="target">GH_ComplexNumber instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHComplexNumber_Secondary(object data, ref GH_ComplexNumber target)
    {
      if (data == null)
        return false;

      Complex rc = new Complex();
      if (ToComplex_Secondary(data, ref rc))
      {
        if (target == null)
        {
          target = new GH_ComplexNumber(rc);
          return true;
        }

        target.Value = rc;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_Time value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Time.</param>
    /// <param name="target">GH_Time instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHTime_Secondary(object data, ref GH_Time target)
    {
      if (data == null)
        return false;

      DateTime rc = new DateTime();
      if (ToDate_Secondary(data, ref rc))
      {
        if (target == null)
        {
          target = new GH_Time(rc);
          return true;
        }

        target.Value = rc;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_String value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_String.</param>
    /// <param name="target">GH_String instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHString_Secondary(object data, ref GH_String target)
    {
      if (data == null)
        return false;

      String rc = null;
      if (ToString_Secondary(data, ref rc))
      {
        if (target == null)
        {
          target = new GH_String(rc);
          return true;
        }

        target.Value = rc;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Colour value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Colour.</param>
    /// <param name="target">GH_Colour instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHColour_Secondary(object data, ref GH_Colour target)
    {
      if (data == null)
        return false;

      Color rc = new Color();
      if (ToColor_Secondary(data, ref rc))
      {
        if (target == null)
        {
          target = new GH_Colour(rc);
          return true;
        }

        target.Value = rc;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Guid value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Guid.</param>
    /// <param name="target">GH_Guid instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHGuid_Secondary(object data, ref GH_Guid target)
    {
      if (data == null)
        return false;

      Guid rc = new Guid();
      if (ToGUID_Secondary(data, ref rc))
      {
        if (target == null)
        {
          target = new GH_Guid(rc);
          return true;
        }

        target.Value = rc;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Interval value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Interval.</param>
    /// <param name="target">GH_Interval instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHInterval_Secondary(object data, ref GH_Interval target)
    {
      if (data == null)
        return false;

      Interval rc = new Interval();
      if (ToInterval_Secondary(data, ref rc))
      {
        if (target == null)
          target = new GH_Interval(rc);
        else
          target.Value = rc;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Interval2D value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Interval2D.</param>
    /// <param name="target">GH_Interval2D instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHInterval2D_Secondary(object data, ref GH_Interval2D target)
    {
      if (data == null)
        return false;

      UVInterval rc = new UVInterval();
      if (ToUVInterval_Secondary(data, ref rc))
      {
        if (target == null)
        {
          target = new GH_Interval2D(rc);
          return true;
        }

        target.Value = rc;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_Matrix value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Matrix.</param>
    /// <param name="target">GH_Matrix instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHMatrix_Secondary(object data, ref GH_Matrix target)
    {
      if (data == null)
        return false;

      Matrix rc = null;
      if (ToMatrix_Secondary(data, ref rc))
      {
        if (target == null)
          target = new GH_Matrix(rc);
        else
          target.Value = rc;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Vector value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Vector.</param>
    /// <param name="target">GH_Vector instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHVector_Secondary(object data, ref GH_Vector target)
    {
      if (data == null)
        return false;

      Vector3d rc = new Vector3d();
      if (ToVector3d_Secondary(data, ref rc))
      {
        if (target == null)
          target = new GH_Vector(rc);
        else
          target.Value = rc;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Point value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Point.</param>
    /// <param name="target">GH_Point instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHPoint_Secondary(object data, ref GH_Point target)
    {
      if (data == null)
        return false;

      Guid guid = new Guid();
      // A Guid is taken as the id of a point object in the document. Success depends on the load
      // producing valid geometry.
      if (ToGUID_Primary(data, ref guid))
      {
        if (target == null)
          target = new GH_Point();

        target.CreateFromPointObject(guid);
        target.LoadGeometry();

        return target.IsValid;
      }

      string str = null;
      if (ToString_Primary(data, ref str))
      {
        // Binary pattern match. The text must start with a digit and include a comma followed by a
        // digit, so "-1,2" or "{1,2}" does not enter this branch.
        if (StringType.StrLike(str, "#*,#*", Microsoft.VisualBasic.CompareMethod.Binary))
        {
          // Possibly in "number, number" format.
          string str2 = str.Replace("{", string.Empty);
          str2 = str2.Replace("}", string.Empty);

          double x = 0.0, y = 0.0, z = 0.0, w = 0.0;
          if (ToCoordinates(str2, ref x, ref y, ref z, ref w))
          {
            if (target == null)
              target = new GH_Point();

            target.CreateFromCoordinate(new Point3d(x, y, z));
            return target.IsValid;
          }

        }

        // The expression parser is tried after the plain coordinate parsing, so texts like
        // "{1,2,3}" still work.
        GH_ExpressionParser ep = new GH_ExpressionParser(false);
        GH_Variant ghv = ep.Evaluate(str);

        if (ghv != null && ghv.Type == GH_VariantType.point)
        {
          if (target == null)
            target = new GH_Point();

          target.CreateFromCoordinate(ghv._Point);
          return target.IsValid;
        }

        // As a last textual step, the string is taken as a document object name.
        RhinoObject rhObj = FindRhinoObjectByNameAndType(str, ObjectType.Point);
        if (rhObj != null)
        {
          if (target == null)
            target = new GH_Point();

          target.CreateFromPointObject(rhObj.Id);
          target.LoadGeometry();

          return target.IsValid;
        }
      }

      Point3d pt = new Point3d();
      if (ToPoint3d_Secondary(data, ref pt))
      {
        if (target == null)
          target = new GH_Point(pt);
        else
          target.Value = pt;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Plane value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Plane.</param>
    /// <param name="target">GH_Plane instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHPlane_Secondary(object data, ref GH_Plane target)
    {
      if (data == null)
        return false;

      Plane pln = new Plane();
      if (ToPlane_Secondary(data, ref pln))
      {
        if (target == null)
          target = new GH_Plane(pln);
        else
          target.Value = pln;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Box value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Box.</param>
    /// <param name="target">GH_Box instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHBox_Secondary(object data, ref GH_Box target)
    {
      if (data == null)
        return false;

      // Conversion to GUID
      Guid guid = new Guid();
      if (ToGUID_Primary(data, ref guid))
      {
        if (target == null)
          target = new GH_Box(guid);
        else
          target.ReferenceID = guid;

        // Clears cached values before loading, so data left over from an earlier reference is not
        // reused.
        target.ClearCaches();
        target.LoadGeometry();

        return true;
      }

      // Parse string
      string str = null;
      if (ToString_Primary(data, ref str))
      {
        // Any object type is accepted here, because the box comes from the object's bounds.
        RhinoObject rhObj = FindRhinoObjectByNameAndType(str, ObjectType.AnyObject);
        if (rhObj != null)
        {
          if (target == null)
            target = new GH_Box();

          target.ReferenceID = rhObj.Id;
          target.ClearCaches();
          target.LoadGeometry();

          return target.IsValid;
        }
      }

      // Secondary object conversion.
      IGH_GeometricGoo goo = ToGeometricGoo(data);
      if (goo != null)
      {
        if (target == null)
          target = new GH_Box(goo.Boundingbox);
        else
          target.Value = new Box(goo.Boundingbox);

        // The box comes from geometry bounds and is not linked to the document.
        target.ReferenceID = Guid.Empty;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Rectangle value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Rectangle.</param>
    /// <param name="target">GH_Rectangle instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHRectangle_Secondary(object data, ref GH_Rectangle target)
    {
      if (data == null)
        return false;

      Rectangle3d rect = new Rectangle3d();
      if (ToRectangle3d_Secondary(data, ref rect))
      {
        if (target == null)
          target = new GH_Rectangle(rect);
        else
          target.Value = rect;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Circle value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Circle.</param>
    /// <param name="target">GH_Circle instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHCircle_Secondary(object data, ref GH_Circle target)
    {
      if (data == null)
        return false;

      Circle circ = new Circle();
      if (ToCircle_Secondary(data, ref circ))
      {
        if (target == null)
          target = new GH_Circle(circ);
        else
          target.Value = circ;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Arc value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Arc.</param>
    /// <param name="target">GH_Arc instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHArc_Secondary(object data, ref GH_Arc target)
    {
      if (data == null)
        return false;

      Arc arc = new Arc();
      if (ToArc_Secondary(data, ref arc))
      {
        if (target == null)
          target = new GH_Arc(arc);
        else
          target.Value = arc;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Line value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Line.</param>
    /// <param name="target">GH_Line instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHLine_Secondary(object data, ref GH_Line target)
    {
      if (data == null)
        return false;

      Line line = new Line();
      if (ToLine_Secondary(data, ref line))
      {
        if (target == null)
          target = new GH_Line(line);
        else
          target.Value = line;

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Curve value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Curve.</param>
    /// <param name="target">GH_Curve instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHCurve_Secondary(object data, ref GH_Curve target)
    {
      if (data == null)
        return false;

      Guid id = new Guid();
      if (ToGUID_Primary(data, ref id))
      {
        if (target == null)
          target = new GH_Curve(id);
        else
          target.ReferenceID = id;

        target.ClearCaches();
        target.LoadGeometry();
        return target.IsValid;
      }

      string str = null;
      if (ToString_Primary(data, ref str))
      {
        RhinoObject rhObj = FindRhinoObjectByNameAndType(str, ObjectType.Curve);
        if (rhObj != null)
        {
          if (target == null)
            target = new GH_Curve();

          target.ReferenceID = rhObj.Id;
          target.ClearCaches();
          target.LoadGeometry();
          return target.IsValid;
        }
      }

      Curve crv = null;
      if (ToCurve_Secondary(data, ref crv))
      {
        if (target == null)
          target = new GH_Curve(crv);
        else
        {
          target.Value = crv;
          target.ReferenceID = Guid.Empty;
          target.ReferenceEdge = -1;
        }

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Surface value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Surface.</param>
    /// <param name="target">GH_Surface instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHSurface_Secondary(object data, ref GH_Surface target)
    {
      if (data == null)
        return false;

      Guid guid = new Guid();
      if (ToGUID_Primary(data, ref guid))
      {
        if (target == null)
          target = new GH_Surface(guid);
        else target.ReferenceID = guid;

        target.ClearCaches();
        target.LoadGeometry();

        return target.IsValid;
      }

      string str = null;
      if (ToString_Primary(data, ref str))
      {
        // The mask takes objects of either type, Surface or Brep.
        RhinoObject rhObj = FindRhinoObjectByNameAndType(str, ObjectType.Surface | ObjectType.Brep);
        if (rhObj != null)
        {
          if (target == null)
            target = new GH_Surface();

          target.ReferenceID = rhObj.Id;
          target.ClearCaches();
          target.LoadGeometry();

          return target.IsValid;
        }
      }

      // Try interpreting as a single faced Brep.
      Brep file = null;
      // Only single-face breps qualify. Other breps fail here so that ToGHBrep can take them
      // instead.
      if (ToBrep_Secondary(data, ref file))
      {
        if (file.Faces.Count == 1)
        {
          if (target == null)
            target = new GH_Surface(file);
          else
          {
            target.Value = file;
            target.ReferenceID = Guid.Empty;
          }

          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Brep value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Brep.</param>
    /// <param name="target">GH_Brep instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHBrep_Secondary(object data, ref GH_Brep target)
    {
      if (data == null)
        return false;

      Guid id = new Guid();
      if (ToGUID_Primary(data, ref id))
      {
        if (target == null)
          target = new GH_Brep(id);
        else
          target.ReferenceID = id;

        target.ClearCaches();
        target.LoadGeometry();

        return target.IsValid;
      }

      string str = null;
      if (ToString_Primary(data, ref str))
      {
        RhinoObject rhObj = FindRhinoObjectByNameAndType(str, ObjectType.Brep);
        if (rhObj != null)
        {
          if (target == null)
            target = new GH_Brep();

          target.ReferenceID = rhObj.Id;
          target.ClearCaches();
          target.LoadGeometry();

          return target.IsValid;
        }
      }

      Brep brp = null;
      if (ToBrep_Secondary(data, ref brp))
      {
        if (target == null)
          target = new GH_Brep(brp);
        else
        {
          target.Value = brp;
          target.ReferenceID = Guid.Empty;
        }

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Mesh value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Mesh.</param>
    /// <param name="target">GH_Mesh instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHMesh_Secondary(object data, ref GH_Mesh target)
    {
      if (data == null)
        return false;

      Guid id = new Guid();
      if (ToGUID_Primary(data, ref id))
      {
        if (target == null)
          target = new GH_Mesh(id);
        else
          target.ReferenceID = id;

        target.ClearCaches();
        target.LoadGeometry();

        return target.IsValid;
      }

      string str = null;
      if (ToString_Primary(data, ref str))
      {
        RhinoObject rhObj = FindRhinoObjectByNameAndType(str, ObjectType.Mesh);
        if (rhObj != null)
        {
          if (target == null)
            target = new GH_Mesh();

          target.ReferenceID = rhObj.Id;
          target.ClearCaches();
          target.LoadGeometry();

          return target.IsValid;
        }
      }

      Mesh msh = null;
      if (ToMesh_Secondary(data, ref msh))
      {
        if (target == null)
          target = new GH_Mesh(msh);
        else
        {
          target.Value = msh;
          target.ReferenceID = Guid.Empty;
        }

        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_MeshFace value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_MeshFace.</param>
    /// <param name="target">GH_MeshFace instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHMeshFace_Secondary(object data, ref GH_MeshFace target)
    {
      if (data == null)
        return false;

      if ((data is String || data is GH_String))
      {
        string str = data.ToString();

        // Is this maybe a Rhino.Geometry.MeshFace.ToString()?
        // Format should be "{num;num;num;num}" where each number may be bracketed with Delimiters.

        int b0 = str.IndexOf('{');
        if (b0 < 0)
          b0 = str.IndexOf('(');
        if (b0 < 0)
          b0 = str.IndexOf('[');

        int b1 = str.LastIndexOf('}');
        // The closing bracket falls back to IndexOf, not LastIndexOf, so for ')' and ']' the first
        // occurrence is used.
        if (b1 < 0)
          b1 = str.IndexOf(')');
        if (b1 < 0)
          b1 = str.IndexOf(']');

        if (b0 < 0 || b1 < 0)
          return false; // No delimiters found.

        // Rejects a closing bracket that comes before the opening one, as well as empty contents
        // such as "{}".
        if (b0 > (b1 - 1))
          return false; // No content found between delimiters.

        str = str.Substring(b0 + 1, b1 - b0 - 1); // Strip off the delimiters.

        if (!str.Contains(";"))
        {
          if (!str.Contains(","))
            return false; // Don't know what to do with this string.

          // Found a comma.
          str = str.Replace(",", ";");
        }

        // Now break off subStrings.

        string[] splits = str.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        if (splits == null)
          return false;

        int a = 0, b = 0, c = 0, d = 0;
        if (splits.Length == 3)
        {
          // Triangle format
          if (!GH_Convert.ToInt32(splits[0], ref a, GH_Conversion.Both))
            return false;
          if (!GH_Convert.ToInt32(splits[1], ref b, GH_Conversion.Both))
            return false;
          if (!GH_Convert.ToInt32(splits[2], ref c, GH_Conversion.Both))
            return false;

          // A triangle repeats its third index as the fourth, so c == d marks the face as a
          // triangle.
          d = c;
        }
        else if (splits.Length == 4)
        {
          // Quad format
          if (!GH_Convert.ToInt32(splits[0], ref a, GH_Conversion.Both))
            return false;
          if (!GH_Convert.ToInt32(splits[1], ref b, GH_Conversion.Both))
            return false;
          if (!GH_Convert.ToInt32(splits[2], ref c, GH_Conversion.Both))
            return false;
          if (!GH_Convert.ToInt32(splits[3], ref d, GH_Conversion.Both))
            return false;
        }
        else
          return false; // Weird substring count per string.

        if (target == null)
          target = new GH_MeshFace(a, b, c, d);
        else
          target.Value = new MeshFace(a, b, c, d);

        return true;
      }

      return false;
    }

    #endregion

    #region tertiary object conversions

    /// <summary>
    /// Attempts to cast an object instance to a GH_Boolean value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Boolean.</param>
    /// <param name="target">GH_Boolean instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHBoolean(object data, GH_Conversion conversion_level, ref GH_Boolean target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHBoolean_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHBoolean_Secondary(data, ref target);
        case GH_Conversion.Both:
          // Both first tries the exact-type route and only then coerces. Primary can overwrite an
          // existing target only when it succeeds.
          if (ToGHBoolean_Primary(data, ref target))
            return true;
          return ToGHBoolean_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Integer value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Integer.</param>
    /// <param name="target">GH_Integer instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHInteger(object data, GH_Conversion conversion_level, ref GH_Integer target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHInteger_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHInteger_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHInteger_Primary(data, ref target))
            return true;
          return ToGHInteger_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Number value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Number.</param>
    /// <param name="target">GH_Number instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHNumber(object data, GH_Conversion conversion_level, ref GH_Number target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHNumber_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHNumber_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHNumber_Primary(data, ref target))
            return true;
          return ToGHNumber_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_ComplexNumber value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_ComplexNumber.</param>
    /// <param name="target">GH_ComplexNumber instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHComplexNumber(object data, GH_Conversion conversion_level, ref GH_ComplexNumber target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHComplexNumber_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHComplexNumber_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHComplexNumber_Primary(data, ref target))
            return true;
          return ToGHComplexNumber_Secondary(data, ref target);
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_Time value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Time.</param>
    /// <param name="target">GH_Time instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHTime(object data, GH_Conversion conversion_level, ref GH_Time target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHTime_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHTime_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHTime_Primary(data, ref target))
            return true;
          return ToGHTime_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_String value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_String.</param>
    /// <param name="target">GH_String instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHString(object data, GH_Conversion conversion_level, ref GH_String target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHString_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHString_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHString_Primary(data, ref target))
            return true;
          return ToGHString_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Guid value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Guid.</param>
    /// <param name="target">GH_Guid instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHGuid(object data, GH_Conversion conversion_level, ref GH_Guid target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHGuid_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHGuid_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHGuid_Primary(data, ref target))
            return true;
          return ToGHGuid_Secondary(data, ref target);
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_Colour value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Colour.</param>
    /// <param name="target">GH_Colour instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHColour(object data, GH_Conversion conversion_level, ref GH_Colour target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHColour_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHColour_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHColour_Primary(data, ref target))
            return true;
          return ToGHColour_Secondary(data, ref target);
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_Interval value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Interval.</param>
    /// <param name="target">GH_Interval instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHInterval(object data, GH_Conversion conversion_level, ref GH_Interval target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHInterval_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHInterval_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHInterval_Primary(data, ref target))
            return true;
          return ToGHInterval_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Interval2D value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Interval2D.</param>
    /// <param name="target">GH_Interval2D instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHInterval2D(object data, GH_Conversion conversion_level, ref GH_Interval2D target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHInterval2D_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHInterval2D_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHInterval2D_Primary(data, ref target))
            return true;
          return ToGHInterval2D_Secondary(data, ref target);
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_Matrix value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Matrix.</param>
    /// <param name="target">GH_Matrix instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHMatrix(object data, GH_Conversion conversion_level, ref GH_Matrix target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHMatrix_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHMatrix_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHMatrix_Primary(data, ref target))
            return true;
          return ToGHMatrix_Secondary(data, ref target);
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_Point value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Point.</param>
    /// <param name="target">GH_Point instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHPoint(object data, GH_Conversion conversion_level, ref GH_Point target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHPoint_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHPoint_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHPoint_Primary(data, ref target))
            return true;
          return ToGHPoint_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Vector value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Vector.</param>
    /// <param name="target">GH_Vector instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHVector(object data, GH_Conversion conversion_level, ref GH_Vector target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHVector_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHVector_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHVector_Primary(data, ref target))
            return true;
          return ToGHVector_Secondary(data, ref target);
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GH_Plane value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Plane.</param>
    /// <param name="target">GH_Plane instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHPlane(object data, GH_Conversion conversion_level, ref GH_Plane target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHPlane_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHPlane_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHPlane_Primary(data, ref target))
            return true;
          return ToGHPlane_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Box value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Box.</param>
    /// <param name="target">GH_Box instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHBox(object data, GH_Conversion conversion_level, ref GH_Box target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHBox_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHBox_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHBox_Primary(data, ref target))
            return true;
          return ToGHBox_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Line value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Line.</param>
    /// <param name="target">GH_Line instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHLine(object data, GH_Conversion conversion_level, ref GH_Line target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHLine_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHLine_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHLine_Primary(data, ref target))
            return true;
          return ToGHLine_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Rectangle value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Rectangle.</param>
    /// <param name="target">GH_Rectangle instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHRectangle(object data, GH_Conversion conversion_level, ref GH_Rectangle target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHRectangle_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHRectangle_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHRectangle_Primary(data, ref target))
            return true;
          return ToGHRectangle_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Circle value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Circle.</param>
    /// <param name="target">GH_Circle instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHCircle(object data, GH_Conversion conversion_level, ref GH_Circle target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHCircle_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHCircle_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHCircle_Primary(data, ref target))
            return true;
          return ToGHCircle_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Arc value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Arc.</param>
    /// <param name="target">GH_Arc instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHArc(object data, GH_Conversion conversion_level, ref GH_Arc target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHArc_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHArc_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHArc_Primary(data, ref target))
            return true;
          return ToGHArc_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Curve value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Curve.</param>
    /// <param name="target">GH_Curve instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHCurve(object data, GH_Conversion conversion_level, ref GH_Curve target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHCurve_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHCurve_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHCurve_Primary(data, ref target))
            return true;
          return ToGHCurve_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Surface value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Surface.</param>
    /// <param name="target">GH_Surface instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHSurface(object data, GH_Conversion conversion_level, ref GH_Surface target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHSurface_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHSurface_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHSurface_Primary(data, ref target))
            return true;
          return ToGHSurface_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Brep value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Brep.</param>
    /// <param name="target">GH_Brep instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHBrep(object data, GH_Conversion conversion_level, ref GH_Brep target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHBrep_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHBrep_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHBrep_Primary(data, ref target))
            return true;
          return ToGHBrep_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_Mesh value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_Mesh.</param>
    /// <param name="target">GH_Mesh instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHMesh(object data, GH_Conversion conversion_level, ref GH_Mesh target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHMesh_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHMesh_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHMesh_Primary(data, ref target))
            return true;
          return ToGHMesh_Secondary(data, ref target);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a GH_MeshFace value.
    /// </summary>
    /// <param name="data">Object to interpret as a GH_MeshFace.</param>
    /// <param name="target">GH_MeshFace instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGHMeshFace(object data, GH_Conversion conversion_level, ref GH_MeshFace target)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToGHMeshFace_Primary(data, ref target);
        case GH_Conversion.Secondary:
          return ToGHMeshFace_Secondary(data, ref target);
        case GH_Conversion.Both:
          if (ToGHMeshFace_Primary(data, ref target))
            return true;
          return ToGHMeshFace_Secondary(data, ref target);
      }

      return false;
    }
    #endregion

    #region direct primary conversions

    /// <summary>
    /// Attempts to convert an object instance to Boolean type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Boolean representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is Boolean, it is passed on unchanged.</item>
    /// <item>If data is GH_Boolean, its Value is returned.</item>
    /// </list>
    /// </remarks>
    public static bool ToBoolean_Primary(object data, ref Boolean destination)
    {
      if (data == null)
        return false;

      // Is this a native type?
      if (data is Boolean)
      {
        destination = (Boolean)data;
        return true;
      }

      if (data is GH_Boolean)
      {
        destination = ((GH_Boolean)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to convert an object instance to Int32 type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Int32 representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is Int32, it is passed on unchanged.</item>
    /// <item>If data is GH_Integer, its Value is returned.</item>
    /// </list>
    /// </remarks>
    public static bool ToInt32_Primary(object data, ref Int32 destination)
    {
      if (data == null)
        return false;

      // Is this a native type?
      if (data is Int32)
      {
        destination = (Int32)data;
        return true;
      }

      if (data is GH_Integer)
      {
        destination = ((GH_Integer)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to convert an object instance to Double type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Double representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is Double, it is passed on unchanged.</item>
    /// <item>If data is GH_Number, its Value is returned.</item>
    /// </list>
    /// </remarks>
    public static bool ToDouble_Primary(object data, ref Double destination)
    {
      if (data == null)
        return false;

      // Is this a native type?
      if (data is Double)
      {
        destination = (Double)data;
        return true;
      }

      if (data is GH_Number)
      {
        destination = ((GH_Number)data).Value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to convert an object instance to Complex type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Complex representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is Complex, it is passed on unchanged.</item>
    /// <item>If data is GH_ComplexNumber, its Value is returned.</item>
    /// </list>
    /// </remarks>
    public static bool ToComplex_Primary(object data, ref Complex destination)
    {
      if (data == null)
        return false;

      // Is this a native type?
      if (data is Complex)
      {
        destination = (Complex)data;
        return true;
      }

      if (data is GH_ComplexNumber)
      {
        destination = ((GH_ComplexNumber)data).Value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to convert an object instance into a DateTime value.
    /// </summary>
    /// <param name="data">Data to interpret.</param>
    /// <param name="destination">Receives Date representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    public static bool ToDate_Primary(object data, ref DateTime destination)
    {
      if (data == null)
        return false;

      // Is this a native type?
      if (data is DateTime)
      {
        destination = (DateTime)data;
        return true;
      }

      if (data is GH_Time)
      {
        destination = ((GH_Time)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to convert an object instance to Color type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Color representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is Color, it is passed on unchanged.</item>
    /// <item>If data is GH_Colour, its Value is returned.</item>
    /// </list>
    /// </remarks>
    public static bool ToColor_Primary(object data, ref Color destination)
    {
      if (data == null)
        return false;

      // Is this a native type?
      if (data is Color)
      {
        destination = (Color)data;
        return true;
      }

      if (data is GH_Colour)
      {
        destination = ((GH_Colour)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to convert an object instance to Culture type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Culture representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    public static bool ToCulture_Primary(object data, ref CultureInfo destination)
    {
      if (data == null)
        return false;

      // Is this a native type?
      if (data is CultureInfo)
      {
        destination = (CultureInfo)data;
        return true;
      }

      if (data is GH_Culture)
      {
        destination = ((GH_Culture)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to convert an object instance to String type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives String representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is String, it is passed on unchanged.</item>
    /// <item>If data is GH_String, its Value is returned.</item>
    /// </list>
    /// </remarks>
    public static bool ToString_Primary(object data, ref String destination)
    {
      if (data == null)
        return false;

      // Is this a native type?
      if (data is String)
      {
        destination = (String)data;
        return true;
      }

      if (data is GH_String)
      {
        destination = ((GH_String)data).Value;
        return true;
      }

      return false;
    }
    #endregion

    #region direct secondary conversions

    /// <summary>
    /// Attempts to convert an object instance to Boolean type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Boolean representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>IGH_Goo input classes get their primary data retrieved. Then the conversion continues as below.</item>
    /// <item>IGH_Owner/Document input classes produce a null value. Conversion fails.</item>
    /// <item>IGH_Structure/Path input classes produce a null value. Conversion fails.</item>
    /// <item>Any other type will have its ToString() implementation queried.<para />
    /// The result will then be parsed as if it was a text string. Formatting will be allowed.</item>
    /// </list>
    /// </remarks>
    public static bool ToBoolean_Secondary(object data, ref Boolean destination)
    {
      if (data == null)
        return false;

      Int32 i = 0;
      if (ToInt32_Primary(data, ref i))
      {
        // Integers follow C rules: any non-zero value means true.
        destination = (i != 0);
        return true;
      }

      Double d = 0.0;
      if (ToDouble_Primary(data, ref d))
      {
        // Doubles count as true only when their magnitude is above about 1.49e-8, so rounding
        // noise near zero still gives false.
        destination = (Math.Abs(d) > 1.490116119385E-08);
        return true;
      }

      string s = null;
      if (ToString_Primary(data, ref s))
      {
        // The text goes through the expression parser, so "1+1", "true" or "0.0" are all accepted.
        // A string result is parsed again recursively.
        GH_Variant v = ParseExpression(s, true);
        if (v.Type == GH_VariantType.@bool)
        { destination = v._Bool; return true; }
        if (v.Type == GH_VariantType.@int)
        { destination = (v._Int != 0); return true; }
        // This uses exact zero. The tolerance above applies only to double inputs, not to parsed
        // doubles.
        if (v.Type == GH_VariantType.@double)
        { destination = (v._Double != 0.0); return true; }
        if (v.Type == GH_VariantType.@string)
          return ToBoolean_Secondary(v._String, ref destination);
      }

      Complex c = new Complex();
      if (ToComplex_Primary(data, ref c))
      {
        destination = !c.IsZero;
        return true;
      }

      Int32 i2 = 0;
      if (ToInt32_Secondary(data, ref i2))
      {
        destination = (i2 != 0);
        return true;
      }

      try
      {
        // Final fallback through IConvertible. Any exception means the conversion failed.
        destination = Convert.ToBoolean(data);
        return true;
      }
      catch (Exception)
      {
      }

      return false;
    }
    /// <summary>
    /// Attempts to convert an object instance to Int32 type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Int32 representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>IGH_Goo input classes get their primary data retrieved. Then the conversion continues as below.</item>
    /// <item>IGH_Owner/Document input classes produce a null value. Conversion fails.</item>
    /// <item>IGH_Structure/Path input classes produce a null value. Conversion fails.</item>
    /// <item>Any other type will have its ToString() implementation queried.<para />
    /// The result will then be parsed as if it was a text string. Formatting will be allowed.</item>
    /// </list>
    /// </remarks>
    public static bool ToInt32_Secondary(object data, ref Int32 destination)
    {
      if (data == null)
        return false;

      Double d = 0.0;
      if (ToDouble_Primary(data, ref d))
      {
        if (Double.IsNaN(d) || Double.IsInfinity(d))
          return false;

        // The upper bound is excluded, so exactly 2147483647.0 is rejected even though it fits in
        // an Int32.
        if (d >= 2147483647.0)
          return false;

        if (d < -2147483648.0)
          return false;

        // Convert.ToInt32 rounds halves to the even neighbour, so 2.5 gives 2 and 3.5 gives 4.
        destination = Convert.ToInt32(d);
        return true;
      }

      Boolean b = false;
      if (ToBoolean_Primary(data, ref b))
      {
        destination = Grasshopper.Utility.TernaryIf(b, 1, 0);
        return true;
      }

      string s = null;
      if (ToString_Primary(data, ref s))
      {
        GH_Variant v = ParseExpression(s, true);
        if (v.Type == GH_VariantType.@int)
        { destination = v._Int; return true; }
        if (v.Type == GH_VariantType.@double)
          return ToInt32_Secondary(v._Double, ref destination);
        if (v.Type == GH_VariantType.@bool)
        {
          if (v._Bool) destination = 1; else destination = 0;
          return true;
        }

        if (v.Type == GH_VariantType.@string)
          return ToInt32_Secondary(v._String, ref destination);
      }

      Color col = new Color();
      if (ToColor_Primary(data, ref col))
      {
        // A colour becomes its packed ARGB value, so opaque colours give negative numbers.
        destination = col.ToArgb();
        return true;
      }

      Complex c = new Complex();
      if (ToComplex_Primary(data, ref c))
      {
        return ToInt32_Secondary(c.Real, ref destination);
      }

      DateTime t = new DateTime();
      if (ToDate_Primary(data, ref t))
      {

        // A date becomes ticks since 1 January 1900. That fits in an Int32 only within about 214
        // seconds of that moment (2^31 ticks of 100 ns each), so almost every real date returns
        // false.
        long ticks = t.Ticks;
        DateTime startTime = new DateTime(1900, 1, 1);
        long l = ticks - startTime.Ticks;
        if (l < Int32.MinValue)
          return false;

        if (l > Int32.MaxValue)
          return false;

        destination = Convert.ToInt32(l);
        return true;
      }

      // Uses the wider double conversions, such as curve length or vector length, and then runs
      // the result back through the range checks above.
      if (ToDouble_Secondary(data, ref d))
        return ToInt32_Secondary(d, ref destination);

      try
      {
        destination = Convert.ToInt32(data);
        return true;
      }
      catch (Exception)
      {
      }

      return false;
    }
    /// <summary>
    /// Attempts to convert an object instance to Double type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Double representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>IGH_Goo input classes get their primary data retrieved. Then the conversion continues as below.</item>
    /// <item>IGH_Owner/Document input classes produce a null value. Conversion fails.</item>
    /// <item>IGH_Structure/Path input classes produce a null value. Conversion fails.</item>
    /// <item>Any other type will have its ToString() implementation queried.<para />
    /// The result will then be parsed as if it was a text string. Formatting will be allowed.</item>
    /// </list>
    /// </remarks>
    public static bool ToDouble_Secondary(object data, ref Double destination)
    {
      if (data == null)
        return false;

      Int32 i = 0;
      if (ToInt32_Primary(data, ref i))
      {
        destination = i;
        return true;
      }

      Boolean b = false;
      if (ToBoolean_Primary(data, ref b))
      {
        destination = Grasshopper.Utility.TernaryIf(b, 1.0, 0.0);
        return true;
      }

      string s = null;
      if (ToString_Primary(data, ref s))
      {
        GH_Variant v = ParseExpression(s, true);
        if (v.Type == GH_VariantType.@double)
        { destination = v._Double; return true; }
        if (v.Type == GH_VariantType.@int)
        { destination = v._Int; return true; }
        if (v.Type == GH_VariantType.@bool)
        {
          if (v._Bool) destination = 1; else destination = 0;
          return true;
        }
        if (v.Type == GH_VariantType.complex)
        {
          destination = v._Complex.Real;
          return true;
        }
        if (v.Type == GH_VariantType.@string)
          return ToDouble_Secondary(v._String, ref destination);
      }

      Interval iv = new Interval();
      if (ToInterval_Primary(data, ref iv))
      {
        // An interval yields its signed length, T1 - T0, so a reversed interval gives a negative
        // number.
        destination = iv.Length;
        return true;
      }

      UVInterval uv = new UVInterval();
      if (ToUVInterval_Primary(data, ref uv))
      {
        // The absolute value of the area spanned by the U and V lengths.
        destination = Math.Abs(uv.U.Length * uv.V.Length);
        return true;
      }

      Complex c = new Complex();
      if (ToComplex_Primary(data, ref c))
      {
        destination = c.Real;
        return true;
      }

      DateTime t = new DateTime();
      if (ToDate_Primary(data, ref t))
      {

        // A date yields ticks since 1 January 1900, as a double.
        long ticks = t.Ticks;
        DateTime startTime = new DateTime(1900, 1, 1);
        long l = ticks - startTime.Ticks;
        if (l < double.MinValue)
          return false;

        if (l > double.MaxValue)
          return false;

        destination = Convert.ToDouble(l);
        return true;
      }

      Vector3d v3 = new Vector3d();
      if (ToVector3d_Primary(data, ref v3))
      {
        destination = v3.Length;
        return true;
      }

      Point3d p3 = new Point3d();
      if (ToPoint3d_Primary(data, ref p3))
      {
        destination = p3.DistanceTo(Point3d.Origin);
        return true;
      }

      Plane pln = new Plane();
      if (ToPlane_Primary(data, ref pln))
      {
        destination = pln.Origin.DistanceTo(Point3d.Origin);
        return true;
      }

      Curve crv = null;
      if (ToCurve_Primary(data, ref crv))
      {
        destination = crv.GetLength();
        return true;
      }

      Brep brp = null;
      if (ToBrep_Primary(data, ref brp))
      {
        // A brep gives its surface area, and a mesh gives its area through AreaMassProperties.
        destination = brp.GetArea();
        return true;
      }

      Mesh msh = null;
      if (ToMesh_Primary(data, ref msh))
      {
        var amp = AreaMassProperties.Compute(msh);
        destination = amp.Area;
        return true;
      }

      Box box = new Box();
      if (ToBox_Primary(data, ref box))
      {
        destination = box.Area;
        return true;
      }

      // Lastly, try more desperate conversions..

      if (ToCurve_Secondary(data, ref crv))
      {
        destination = crv.GetLength();
        return true;
      }

      if (ToVector3d(data, ref v3, GH_Conversion.Both))
      {
        destination = v3.Length;
        return true;
      }

      try
      {
        destination = Convert.ToDouble(data);
        return true;
      }
      catch (Exception)
      {
      }

      return false;
    }

    /// <summary>
    /// Attempts to convert an object instance to Complex type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Complex representation of data.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>IGH_Goo input classes get their primary data retrieved. Then the conversion continues as below.</item>
    /// <item>IGH_Owner/Document input classes produce a null value. Conversion fails.</item>
    /// <item>IGH_Structure/Path input classes produce a null value. Conversion fails.</item>
    /// <item>Any other type will have its ToString() implementation queried.<para />
    /// The result will then be parsed as if it was a text string. Formatting will be allowed.</item>
    /// </list>
    /// </remarks>
    public static bool ToComplex_Secondary(object data, ref Complex destination)
    {
      if (data == null)
        return false;

      Double d = 0.0;
      if (ToDouble_Primary(data, ref d))
      {
        destination = new Complex(d);
        return true;
      }

      Int32 i = 0;
      if (ToInt32_Primary(data, ref i))
      {
        destination = new Complex(i);
        return true;
      }

      Boolean b = false;
      if (ToBoolean_Primary(data, ref b))
      {
        destination = Grasshopper.Utility.TernaryIf(b, new Complex(1.0), Complex.Zero);
        return true;
      }

      string s = null;
      if (ToString_Primary(data, ref s))
      {
        GH_Variant v = ParseExpression(s, true);
        if (v.Type == GH_VariantType.@double)
        {
          destination = new Complex(v._Double);
          return true;
        }

        if (v.Type == GH_VariantType.@int)
        {
          destination = new Complex(v._Int);
          return true;
        }

        if (v.Type == GH_VariantType.@bool)
        {
          if (v._Bool)
            destination = new Complex(1.0);
          else
            destination = Complex.Zero;

          return true;
        }

        if (v.Type == GH_VariantType.complex)
        {
          destination = v._Complex;
          return true;
        }

        if (v.Type == GH_VariantType.@string)
          return ToComplex_Secondary(v._String, ref destination);
      }

      Vector3d vec = new Vector3d();
      if (ToVector3d(data, ref vec, GH_Conversion.Both))
      {
        // A vector maps to X + Yi, and Z is dropped.
        destination = new Complex(vec.X, vec.Y);
        return true;
      }

      if (ToDouble_Secondary(data, ref d))
      {
        destination = new Complex(d);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a Color value.
    /// </summary>
    /// <param name="data">Object to interpret as a Color.</param>
    /// <param name="destination">Color instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToColor_Secondary(object data, ref Color destination)
    {
      if (data == null)
        return false;

      Int32 i = 0;
      if (ToInt32_Primary(data, ref i))
      {
        // An integer is read as packed ARGB, so the value 255 gives a blue with zero alpha (fully
        // transparent).
        destination = Color.FromArgb(i);
        return true;
      }

      string s = null;
      if (ToString_Primary(data, ref s))
      {
        if (StringToColor(s, ref destination))
          return true;
      }

      Vector3d vec = new Vector3d();
      if (ToVector3d(data, ref vec, GH_Conversion.Both))
      {
        // Each component is clamped to [-1, 1] and mapped onto 0..255. For example, 0 becomes 128
        // (127.5 rounded to even) and -1 becomes 0. This is the inverse of the colour mapping in
        // ToCoordinates.
        double r = Math.Max(Math.Min(vec.X, 1.0), -1.0);
        double g = Math.Max(Math.Min(vec.Y, 1.0), -1.0);
        double b = Math.Max(Math.Min(vec.Z, 1.0), -1.0);

        int R = Convert.ToInt32((r + 1.0) * 0.5 * 255);
        int G = Convert.ToInt32((g + 1.0) * 0.5 * 255);
        int B = Convert.ToInt32((b + 1.0) * 0.5 * 255);

        destination = Color.FromArgb(R, G, B);
        return true;
      }


      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a Culture value.
    /// </summary>
    /// <param name="data">Object to interpret as a Culture.</param>
    /// <param name="destination">Culture instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToCulture_Secondary(object data, ref CultureInfo destination)
    {
      if (data == null)
        return false;

      int lcid = 0;
      if (ToInt32_Primary(data, ref lcid))
      {
        try
        {
          destination = new CultureInfo(lcid);
          return true;
        }
        catch (Exception)
        {
          return false;
        }
      }

      double dbl = 0.0;
      if (ToDouble_Primary(data, ref dbl))
      {
        // A double is rounded to the nearest LCID. Values beyond the Int32 range throw from
        // Convert.
        int val = Convert.ToInt32(Math.Round(dbl));
        try
        {
          destination = new CultureInfo(val);
          return true;
        }
        catch (Exception)
        {
          return false;
        }
      }

      string text = null;

      int maxHit = Int32.MaxValue;
      CultureInfo match = null;

      if (ToString_Primary(data, ref text))
      {
        // Upper-cased to match the table entries, which CultureTable stores in upper case.
        text = text.ToUpperInvariant();

        if (text.Equals("INVARIANT", StringComparison.OrdinalIgnoreCase))
        {
          destination = CultureInfo.InvariantCulture;
          return true;
        }

        int i = text.IndexOf('(');
        // Text from a "(...)" suffix onward is dropped, so "English (United States)" is matched as
        // "ENGLISH".
        if (i > 0)
          text = text.Substring(0, i);

        text = text.Trim();

        foreach (KeyValuePair<CultureInfo, List<string>> entry in CultureTable)
        {
          if (entry.Key.Name.Equals(text, StringComparison.OrdinalIgnoreCase))
          {
            // An exact culture-name match returns a clone. An exact alias match below returns the
            // shared table key instead.
            destination = (CultureInfo)(entry.Key).Clone();
            return true;
          }

          try
          {
            foreach (string term in entry.Value)
            {
              if (term.Equals(text))
              {
                destination = entry.Key;
                return true;
              }

              // When nothing matches exactly, the closest alias by edit distance is kept. It is
              // accepted only when the distance is below 10.
              int hit = GH_StringMatcher.LevenshteinDistance(text, term);
              if (hit < maxHit)
              {
                maxHit = hit;
                match = entry.Key;
              }
            }
          }
          catch (Exception exception)
          {
            RhinoApp.WriteLine(exception.Message);
          }
        }

        if (match != null && maxHit < 10)
        {
          destination = match;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Gets the table of known cultures and the names they can be recognised by.
    /// </summary>
    public static SortedDictionary<CultureInfo, List<string>> CultureTable
    {
      get
      {
        // Filled on first access with no locking, so concurrent first calls could both build the
        // table.
        if (m_cultureTable == null)
        {
          m_cultureTable = new SortedDictionary<CultureInfo, List<string>>(new CultureComparer());

          string[] t = null;
          try
          {
            var str = Resources.Res_TextData.CultureLocales;
            t = str.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            if (t == null)
              return m_cultureTable;
            if (t.Length == 0)
              return m_cultureTable;
          }
          catch (Exception)
          {
            return m_cultureTable;
          }

          foreach (string sLine in t)
          {
            if (sLine.Length == 0)
              continue; // Ignore empty lines
            if (sLine[0] == '#')
              continue; // Ignore comment lines

            string[] fields = sLine.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < 2)
              continue;

            CultureInfo ci = null;
            try
            {
              ci = new CultureInfo(fields[0]);
            }
            catch (Exception)
            {
              continue; // Couldn't read culture name.
            }

            List<string> names = new List<string>();

            for (int index = 1; index <= fields.Length - 1; index++)
              names.Add(fields[index].Trim().ToUpperInvariant());

            // Add throws on a key that is already present, so a culture listed twice in the
            // resource aborts the build and leaves the table partly filled.
            m_cultureTable.Add(ci, names);
          }
        }

        return m_cultureTable;
      }
    }

    private static bool StringToColor(string S, ref Color col)
    {
      if (string.IsNullOrEmpty(S))
        return false;

      string temp = S;
      // ";", ":" and "." are all treated as component separators, and "(" becomes one too, so
      // "rgb(1,2,3)" splits into "rgb", "1", "2", "3".
      temp = temp.Replace(";", ",");
      temp = temp.Replace(":", ",");
      temp = temp.Replace(".", ",");
      temp = temp.Replace(")", string.Empty);
      temp = temp.Replace("(", ",");

      if (temp.Contains(","))
      {
        // Found an ARGB or RGB specifier. Parse.
        string[] components = temp.Split(@",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        List<int> values = new List<int>(4);

        for (int i = 0; i <= components.Length - 1; i++)
        {
          int value = 0;
          // Any component that is not an integer fails the whole parse, which includes a leading
          // "rgb" word.
          if (int.TryParse(components[i], out value))
          {
            // Each component is clamped to 0..255 rather than rejected when out of range.
            value = Math.Max(value, 0);
            value = Math.Min(value, 255);
            values.Add(value);
          }
          else
          {
            // Failed.
            return false;
          }
        }

        if (values.Count == 3)
        {
          col = Color.FromArgb(values[0], values[1], values[2]);
          return true;
        }

        if (values.Count == 4)
        {
          // Four values are read as R,G,B,A, so the last value is the alpha.
          col = Color.FromArgb(values[3], values[0], values[1], values[2]);
          return true;
        }
      }
      else
      {
        // Look-up colour name.
        Color colLk = Color.FromName(S);

        if (colLk.IsNamedColor || colLk.IsKnownColor || colLk.IsSystemColor)
        {
          col = colLk;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Creates a guid from a string by hashing the text.
    /// Empty strings result in an empty guid.
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static Guid StringToGuid(string text)
    {
      if (text == null)
        throw new ArgumentNullException(nameof(text));
      if (text.Length == 0)
        return Guid.Empty;

      if (_hasher == null)
        _hasher = SHA256.Create();

      // SHA-256 gives 32 bytes. Only the first 16 are kept for the Guid. The same text always
      // gives the same Guid.
      byte[] bytes = _hasher.ComputeHash(Encoding.UTF8.GetBytes(text));
      if (bytes == null)
        throw new NullReferenceException("Hash was a null-reference");
      if (bytes.Length != 16)
        Array.Resize(ref bytes, 16);

      return new Guid(bytes);
    }

    /// <summary>
    /// Attempts to cast an object instance to a String value.
    /// </summary>
    /// <param name="data">Object to interpret as a String.</param>
    /// <param name="destination">String instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToString_Secondary(object data, ref String destination)
    {
      if (data == null)
        return false;

      // Any non-null object succeeds here, so this conversion never fails for non-null input.
      destination = data.ToString();
      return true;
    }
    #endregion

    #region super conversions

    /// <summary>
    /// Attempts to convert an object instance to Boolean type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Boolean representation of data.</param>
    /// <param name="conversion_level">The primary and secondary conversion rules are given below.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is Boolean, it is passed on unchanged.</item>
    /// <item>If data is GH_Boolean, its Value is returned.</item>
    /// </list>
    /// <list type="bullet">
    /// <item>IGH_Goo input classes get their primary data retrieved. Then the conversion continues as in <see cref="ToBoolean_Primary(object, ref bool)"/>.</item>
    /// <item>IGH_Owner/Document input classes produce a null value. Conversion fails.</item>
    /// <item>IGH_Structure/Path input classes produce a null value. Conversion fails.</item>
    /// <item>Any other type will have its ToString() implementation queried.<para />
    /// The result will then be parsed as if it was a text string. Formatting will be allowed.</item>
    /// </list>
    /// </remarks>
    public static bool ToBoolean(object data, ref Boolean destination, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          if (ToBoolean_Primary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Secondary:
          if (ToBoolean_Secondary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Both:
          if (ToBoolean_Primary(data, ref destination))
            return true;

          if (ToBoolean_Secondary(data, ref destination))
            return true;
          break;
      }

      return false;
    }
    /// <summary>
    /// Attempts to convert an object instance to Int32 type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Int32 representation of data.</param>
    /// <param name="conversion_level">The primary and secondary conversion rules are given below.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is Int32, it is passed on unchanged.</item>
    /// <item>If data is GH_Integer, its Value is returned.</item>
    /// </list>
    /// <list type="bullet">
    /// <item>IGH_Goo input classes get their primary data retrieved. Then the conversion continues as in <see cref="ToInt32_Primary(object, ref int)"/>.</item>
    /// <item>IGH_Owner/Document input classes produce a null value. Conversion fails.</item>
    /// <item>IGH_Structure/Path input classes produce a null value. Conversion fails.</item>
    /// <item>Any other type will have its ToString() implementation queried.<para />
    /// The result will then be parsed as if it was a text string. Formatting will be allowed.</item>
    /// </list>
    /// </remarks>
    public static bool ToInt32(object data, ref Int32 destination, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          if (ToInt32_Primary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Secondary:
          if (ToInt32_Secondary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Both:
          if (ToInt32_Primary(data, ref destination))
            return true;

          if (ToInt32_Secondary(data, ref destination))
            return true;
          break;
      }

      return false;
    }
    /// <summary>
    /// Attempts to convert an object instance to Double type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Double representation of data.</param>
    /// <param name="conversion_level">The primary and secondary conversion rules are given below.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is Double, it is passed on unchanged.</item>
    /// <item>If data is GH_Number, its Value is returned.</item>
    /// </list>
    /// <list type="bullet">
    /// <item>IGH_Goo input classes get their primary data retrieved. Then the conversion continues as in <see cref="ToDouble_Primary(object, ref double)"/>.</item>
    /// <item>IGH_Owner/Document input classes produce a null value. Conversion fails.</item>
    /// <item>IGH_Structure/Path input classes produce a null value. Conversion fails.</item>
    /// <item>Any other type will have its ToString() implementation queried.<para />
    /// The result will then be parsed as if it was a text string. Formatting will be allowed.</item>
    /// </list>
    /// </remarks>
    public static bool ToDouble(object data, ref Double destination, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          if (ToDouble_Primary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Secondary:
          if (ToDouble_Secondary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Both:
          if (ToDouble_Primary(data, ref destination))
            return true;

          if (ToDouble_Secondary(data, ref destination))
            return true;
          break;
      }

      return false;
    }

    /// <summary>
    /// Attempts to convert an object instance to Complex type.
    /// </summary>
    /// <param name="data">Object to interpret.</param>
    /// <param name="destination">Receives Complex representation of data.</param>
    /// <param name="conversion_level">The primary and secondary conversion rules are given below.</param>
    /// <returns>True on success or false if data could not be converted.</returns>
    /// <remarks>
    /// Conversion rules are as follows:
    /// <list type="bullet">
    /// <item>If data is Complex, it is passed on unchanged.</item>
    /// <item>If data is GH_ComplexNumber, its Value is returned.</item>
    /// </list>
    /// <list type="bullet">
    /// <item>IGH_Goo input classes get their primary data retrieved. Then the conversion continues as in <see cref="ToComplex_Primary(object, ref Complex)"/>.</item>
    /// <item>IGH_Owner/Document input classes produce a null value. Conversion fails.</item>
    /// <item>IGH_Structure/Path input classes produce a null value. Conversion fails.</item>
    /// <item>Any other type will have its ToString() implementation queried.<para />
    /// The result will then be parsed as if it was a text string. Formatting will be allowed.</item>
    /// </list>
    /// </remarks>
    public static bool ToComplex(object data, ref Complex destination, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          if (ToComplex_Primary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Secondary:
          if (ToComplex_Secondary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Both:
          if (ToComplex_Primary(data, ref destination))
            return true;

          if (ToComplex_Secondary(data, ref destination))
            return true;
          break;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a DateTime value.
    /// </summary>
    /// <param name="data">Object to interpret as a DateTime.</param>
    /// <param name="destination">DateTime instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToDate(object data, ref DateTime destination, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          if (ToDate_Primary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Secondary:
          if (ToDate_Secondary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Both:
          if (ToDate_Primary(data, ref destination))
            return true;

          if (ToDate_Secondary(data, ref destination))
            return true;
          break;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a GUID value.
    /// </summary>
    /// <param name="data">Object to interpret as a GUID.</param>
    /// <param name="destination">GUID instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToGUID(object data, ref Guid destination, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          if (ToGUID_Primary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Secondary:
          if (ToGUID_Secondary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Both:
          if (ToGUID_Primary(data, ref destination))
            return true;

          if (ToGUID_Secondary(data, ref destination))
            return true;
          break;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to a Color value.
    /// </summary>
    /// <param name="data">Object to interpret as a Color.</param>
    /// <param name="destination">Color instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToColor(object data, ref Color destination, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          if (ToColor_Primary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Secondary:
          if (ToColor_Secondary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Both:
          if (ToColor_Primary(data, ref destination))
            return true;

          if (ToColor_Secondary(data, ref destination))
            return true;
          break;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a Culture value.
    /// </summary>
    /// <param name="data">Object to interpret as a Culture.</param>
    /// <param name="destination">Culture instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToCulture(object data, ref CultureInfo destination, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          if (ToCulture_Primary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Secondary:
          if (ToCulture_Secondary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Both:
          if (ToCulture_Primary(data, ref destination))
            return true;

          if (ToCulture_Secondary(data, ref destination))
            return true;
          break;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a String value.
    /// </summary>
    /// <param name="data">Object to interpret as a String.</param>
    /// <param name="destination">String instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToString(object data, ref String destination, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          if (ToString_Primary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Secondary:
          if (ToString_Secondary(data, ref destination))
            return true;
          break;
        case GH_Conversion.Both:
          if (ToString_Primary(data, ref destination))
            return true;

          if (ToString_Secondary(data, ref destination))
            return true;
          break;
      }

      return false;
    }

    #endregion super conversions

    #region direct protogeometry conversions

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Interval value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Interval.</param>
    /// <param name="rc">Rhino.Geometry.Interval instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToInterval_Primary(object data, ref Interval rc)
    {
      if (data == null)
        return false;

      if (data is Interval)
      {
        rc = (Interval)data;
        return true;
      }

      if (data is GH_Interval)
      {
        rc = ((GH_Interval)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an UVInterval value.
    /// </summary>
    /// <param name="data">Object to interpret as an UVInterval.</param>
    /// <param name="rc">UVInterval instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToUVInterval_Primary(object data, ref UVInterval rc)
    {
      if (data == null)
        return false;

      if (data is UVInterval)
      {
        rc = (UVInterval)data;
        return true;
      }

      if (data is GH_Interval2D)
      {
        rc = ((GH_Interval2D)data).Value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Matrix value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Matrix.</param>
    /// <param name="rc">Rhino.Geometry.Matrix instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToMatrix_Primary(object data, ref Matrix rc)
    {
      if (data == null)
        return false;

      if (data is Matrix)
      {
        rc = (Matrix)data;
        return true;
      }

      if (data is GH_Matrix)
      {
        rc = ((GH_Matrix)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Point3d value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Point3d.</param>
    /// <param name="rc">Rhino.Geometry.Point3d instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToPoint3d_Primary(object data, ref Point3d rc)
    {
      if (data == null)
        return false;

      if (data is Point3d)
      {
        rc = (Point3d)data;
        return true;
      }

      if (data is GH_Point)
      {
        rc = ((GH_Point)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Vector3d value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Vector3d.</param>
    /// <param name="rc">Rhino.Geometry.Vector3d instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToVector3d_Primary(object data, ref Vector3d rc)
    {
      if (data == null)
        return false;

      if (data is Vector3d)
      {
        rc = (Vector3d)data;
        return true;
      }

      if (data is GH_Vector)
      {
        rc = ((GH_Vector)data).Value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Plane value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Plane.</param>
    /// <param name="rc">Rhino.Geometry.Plane instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToPlane_Primary(object data, ref Plane rc)
    {
      if (data == null)
        return false;

      if (data is Plane)
      {
        rc = (Plane)data;
        return true;
      }

      if (data is GH_Plane)
      {
        rc = ((GH_Plane)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.BoundingBox value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.BoundingBox.</param>
    /// <param name="rc">Rhino.Geometry.BoundingBox instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToBoundingBox_Primary(object data, ref BoundingBox rc)
    {
      if (data == null)
        return false;

      if (data is BoundingBox)
      {
        rc = (BoundingBox)data;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Box value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Box.</param>
    /// <param name="rc">Rhino.Geometry.Box instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToBox_Primary(object data, ref Box rc)
    {
      if (data == null)
        return false;

      if (data is Box)
      {
        rc = (Box)data;
        return true;
      }

      if (data is GH_Box)
      {
        rc = ((GH_Box)data).Value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Line value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Line.</param>
    /// <param name="rc">Rhino.Geometry.Line instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToLine_Primary(object data, ref Line rc)
    {
      if (data == null)
        return false;

      if (data is Line)
      {
        rc = (Line)data;
        return true;
      }

      if (data is GH_Line)
      {
        rc = ((GH_Line)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Rectangle3d value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Rectangle3d.</param>
    /// <param name="rc">Rhino.Geometry.Rectangle3d instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToRectangle3d_Primary(object data, ref Rectangle3d rc)
    {
      if (data == null)
        return false;

      if (data is Rectangle3d)
      {
        rc = (Rectangle3d)data;
        return true;
      }

      if (data is GH_Rectangle)
      {
        rc = ((GH_Rectangle)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Circle value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Circle.</param>
    /// <param name="rc">Rhino.Geometry.Circle instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToCircle_Primary(object data, ref Circle rc)
    {
      if (data == null)
        return false;

      if (data is Circle)
      {
        rc = (Circle)data;
        return true;
      }

      if (data is GH_Circle)
      {
        rc = ((GH_Circle)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Arc value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Arc.</param>
    /// <param name="rc">Rhino.Geometry.Arc instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToArc_Primary(object data, ref Arc rc)
    {
      if (data == null)
        return false;

      if (data is Arc)
      {
        rc = (Arc)data;
        return true;
      }

      // ArcCurve is accepted here even though it is native geometry and not a wrapper.
      if (data is ArcCurve)
      {
        rc = ((ArcCurve)data).Arc;
        return true;
      }

      if (data is GH_Arc)
      {
        rc = ((GH_Arc)data).Value;
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Curve value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Curve.</param>
    /// <param name="rc">Rhino.Geometry.Curve instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToCurve_Primary(object data, ref Curve rc)
    {
      if (data == null)
        return false;

      if (data is Curve)
      {
        rc = (Curve)data;
        return true;
      }

      if (data is GH_Curve)
      {
        rc = ((GH_Curve)data).Value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Surface value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Surface.</param>
    /// <param name="rc">Rhino.Geometry.Surface instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToSurface_Primary(object data, ref Surface rc)
    {
      if (data == null)
        return false;

      if (data is Surface)
      {
        rc = (Surface)data;
        return true;
      }

      if (data is GH_Surface)
      {
        // Returns the Face property, not the stored Brep value.
        rc = ((GH_Surface)data).Face;
        return true;
      }

      if (data is Brep)
      {
        Brep brp = (Brep)data;
        if (brp.Faces.Count == 1)
        {
          // The face is duplicated, so the caller's surface is independent of the source brep.
          rc = brp.Faces[0].DuplicateSurface();
          return true;
        }
      }

      if (data is GH_Brep)
      {
        GH_Brep brp = (GH_Brep)data;
        if (brp.Value != null && brp.Value.Faces.Count() == 1)
        {
          rc = brp.Value.Faces[0].DuplicateSurface();
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Brep value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Brep.</param>
    /// <param name="rc">Rhino.Geometry.Brep instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToBrep_Primary(object data, ref Brep rc)
    {
      if (data == null)
        return false;

      if (data is Brep)
      {
        rc = (Brep)data;
        return true;
      }

      if (data is GH_Brep)
      {
        rc = ((GH_Brep)data).Value;
        return true;
      }

      if (data is GH_Surface)
      {
        rc = ((GH_Surface)data).Value;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Mesh value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Mesh.</param>
    /// <param name="rc">Rhino.Geometry.Mesh instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToMesh_Primary(object data, ref Mesh rc)
    {
      if (data == null)
        return false;

      if (data is Mesh)
      {
        rc = (Mesh)data;
        return true;
      }

      if (data is GH_Mesh)
      {
        rc = ((GH_Mesh)data).Value;
        return true;
      }

      return false;
    }
    #endregion

    #region protogeometry  conversions

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Matrix value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Matrix.</param>
    /// <param name="rc">Rhino.Geometry.Matrix instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToMatrix_Secondary(object data, ref Matrix rc)
    {
      if (data == null)
        return false;

      if (data is bool)
      {
        rc = new Matrix(1, 1);
        rc[0, 0] = Grasshopper.Utility.TernaryIf((bool)data, 1.0, 0.0);
        return true;
      }

      if (data is GH_Boolean)
      {
        rc = new Matrix(1, 1);
        rc[0, 0] = Grasshopper.Utility.TernaryIf(((GH_Boolean)data).Value, 1.0, 0.0);
        return true;
      }

      if (data is byte)
      {
        rc = new Matrix(1, 1);
        rc[0, 0] = (byte)data;
        return true;
      }

      if (data is int)
      {
        rc = new Matrix(1, 1);
        rc[0, 0] = (int)data;
        return true;
      }

      if (data is GH_Integer)
      {
        rc = new Matrix(1, 1);
        rc[0, 0] = ((GH_Integer)data).Value;
        return true;
      }

      if (data is double)
      {
        rc = new Matrix(1, 1);
        rc[0, 0] = (double)data;
        return true;
      }

      if (data is GH_Number)
      {
        rc = new Matrix(1, 1);
        rc[0, 0] = ((GH_Number)data).Value;
        return true;
      }

      if (data is float)
      {
        rc = new Matrix(1, 1);
        rc[0, 0] = (float)data;
        return true;
      }

      if (data is GH_ComplexNumber)
      {
        rc = new Matrix(1, 2);
        rc[0, 0] = ((GH_ComplexNumber)data).Value.Real;
        rc[0, 1] = ((GH_ComplexNumber)data).Value.Imaginary;
        return true;
      }

      if (data is Complex)
      {
        rc = new Matrix(1, 2);
        rc[0, 0] = ((Complex)data).Real;
        rc[0, 1] = ((Complex)data).Imaginary;
        return true;
      }

      if (data is Transform)
      {
        rc = new Matrix((Transform)data);
        return true;
      }

      // Strings are explicitly excluded, so text is never parsed into a matrix.
      if (data is String || data is GH_String)
        return false;

      if (data is Point3d)
      {
        Point3d pt = (Point3d)data;
        rc = new Matrix(1, 3);
        rc[0, 0] = pt.X;
        rc[0, 1] = pt.Y;
        rc[0, 2] = pt.Z;
        return true;
      }

      if (data is Point3f)
      {
        Point3f pt = (Point3f)data;
        rc = new Matrix(1, 3);
        rc[0, 0] = pt.X;
        rc[0, 1] = pt.Y;
        rc[0, 2] = pt.Z;
        return true;
      }

      if (data is Vector3d)
      {
        Vector3d v = (Vector3d)data;
        rc = new Matrix(1, 3);
        rc[0, 0] = v.X;
        rc[0, 1] = v.Y;
        rc[0, 2] = v.Z;
        return true;
      }

      if (data is Vector3f)
      {
        Vector3f v = (Vector3f)data;
        rc = new Matrix(1, 3);
        rc[0, 0] = v.X;
        rc[0, 1] = v.Y;
        rc[0, 2] = v.Z;
        return true;
      }

      if (data is GH_Point)
      {
        GH_Point pt = (GH_Point)data;
        rc = new Matrix(1, 3);
        rc[0, 0] = pt.Value.X;
        rc[0, 1] = pt.Value.Y;
        rc[0, 2] = pt.Value.Z;
        return true;
      }

      if (data is GH_Vector)
      {
        GH_Vector v = (GH_Vector)data;
        rc = new Matrix(1, 3);
        rc[0, 0] = v.Value.X;
        rc[0, 1] = v.Value.Y;
        rc[0, 2] = v.Value.Z;
        return true;
      }

      if (data is Transform)
      {
        Transform xform = (Transform)data;
        rc = new Matrix(xform);
        return true;
      }

      if (data is GH_Transform)
      {
        GH_Transform xform = (GH_Transform)data;
        rc = new Matrix(xform.Value);
        return true;
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to a Rhino.Geometry.Curve value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Curve.</param>
    /// <param name="rc">Rhino.Geometry.Curve instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToCurve_Secondary(object data, ref Curve rc)
    {
      if (data == null)
        return false;

      if (data is Line)
      {
        Line ln = (Line)data;
        LineCurve crv = new LineCurve(ln);
        // The line curve's domain is set to 0..1, so parameters read as fractions along the line.
        crv.Domain = new Interval(0.0, 1.0);
        rc = crv;
        return true;
      }

      if (data is GH_Line)
      {
        Line ln = ((GH_Line)data).Value;
        LineCurve crv = new LineCurve(ln);
        crv.Domain = new Interval(0.0, 1.0);
        rc = crv;
        return true;
      }

      if (data is Ellipse)
      {
        Ellipse el = (Ellipse)data;
        rc = el.ToNurbsCurve();
        return true;
      }

      if (data is Circle)
      {
        Circle ci = (Circle)data;
        rc = new ArcCurve(ci);
        return true;
      }

      if (data is GH_Circle)
      {
        Circle ci = ((GH_Circle)data).Value;
        rc = new ArcCurve(ci);
        return true;
      }

      if (data is Arc)
      {
        Arc ci = (Arc)data;
        rc = new ArcCurve(ci);
        return true;
      }

      if (data is GH_Arc)
      {
        Arc ci = ((GH_Arc)data).Value;
        rc = new ArcCurve(ci);
        return true;
      }

      if (data is Rectangle3d)
      {
        Rectangle3d rec = (Rectangle3d)data;
        rc = new PolylineCurve(rec.ToPolyline());
        return true;
      }

      if (data is GH_Rectangle)
      {
        Rectangle3d rec = ((GH_Rectangle)data).Value;
        rc = new PolylineCurve(rec.ToPolyline());
        return true;
      }

      if (data is Polyline)
      {
        Polyline pl = (Polyline)data;
        rc = new PolylineCurve(pl);
        return true;
      }

      if (data is Guid)
      {
        Guid id = (Guid)data;
        RhinoObject rhObject = Instances.ActiveRhinoDoc.Objects.Find(id);
        if (rhObject == null)
          return false;

        if (rhObject.ObjectType == ObjectType.Curve)
        {
          rc = ((Curve)rhObject.Geometry).DuplicateCurve();
          return true;
        }

        // A document object that is not a curve is converted through its geometry, for example a
        // brep whose outline joins into one curve.
        return ToCurve_Secondary(rhObject.Geometry, ref rc);
      }

      if (data is GH_Guid)
      {
        Guid id = ((GH_Guid)data).Value;
        RhinoObject rhObject = Instances.ActiveRhinoDoc.Objects.Find(id);
        if (rhObject == null)
          return false;

        if (rhObject.ObjectType == ObjectType.Curve)
        {
          rc = ((Curve)rhObject.Geometry).DuplicateCurve();
          return true;
        }

        return ToCurve_Secondary(rhObject.Geometry, ref rc);
      }

      if (data is Brep)
      {
        Brep brep = (Brep)data;
        Curve crv = BrepToCurve(brep);
        if (crv != null)
        {
          rc = crv;
          return true;
        }
      }

      if (data is GH_Brep)
      {
        Brep brep = ((GH_Brep)data).Value;
        if (brep != null)
        {
          Curve crv = BrepToCurve(brep);
          if (crv != null)
          {
            rc = crv;
            return true;
          }
        }
      }

      if (data is Surface)
      {
        Surface srf = (Surface)data;
        Curve crv = SurfaceToCurve(srf);
        if (crv != null)
        {
          rc = crv;
          return true;
        }
      }

      if (data is GH_Surface)
      {
        Brep brep = ((GH_Surface)data).Value;
        if (brep != null)
        {
          Curve crv = BrepToCurve(brep);
          if (crv != null)
          {
            rc = crv;
            return true;
          }
        }
      }

      return false;
    }

    private static Curve BrepToCurve(Brep brep)
    {
      List<Curve> crvs = new List<Curve>();

      for (int i = 0; i <= brep.Edges.Count() - 1; i++)
      {
        // Edges with only one trim are naked boundary edges. The result is non-null only when they
        // join into exactly one curve.
        if (brep.Edges[i].TrimCount == 1)
          crvs.Add(brep.Edges[i]);
      }

      if (crvs.Count > 0)
      {
        Curve[] merge = Curve.JoinCurves(crvs);
        if (merge != null && merge.Length == 1)
          return merge[0];
      }

      return null;
    }
    private static Curve SurfaceToCurve(Surface srf)
    {
      List<Curve> crvs = new List<Curve>();

      Curve temp = null;
      // Takes the four boundary isocurves at the domain ends. For a degenerate side the isocurve
      // may be invalid or null, and it is then skipped.
      temp = srf.IsoCurve(0, srf.Domain(1).T0);
      if (temp != null && temp.IsValid)
        crvs.Add(temp);

      temp = srf.IsoCurve(0, srf.Domain(1).T1);
      if (temp != null && temp.IsValid)
        crvs.Add(temp);

      temp = srf.IsoCurve(1, srf.Domain(0).T0);
      if (temp != null && temp.IsValid)
        crvs.Add(temp);

      temp = srf.IsoCurve(1, srf.Domain(0).T1);
      if (temp != null && temp.IsValid)
        crvs.Add(temp);

      if (crvs.Count > 0)
      {
        Curve[] merge = Curve.JoinCurves(crvs);
        if (merge != null && merge.Length == 1)
          return merge[0];
      }

      return null;
    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Surface value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Surface.</param>
    /// <param name="rc">Rhino.Geometry.Surface instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToSurface_Secondary(object data, ref Surface rc)
    {
      if (data == null)
        return false;

      if (data is Brep)
      {
        Brep brp = (Brep)data;
        if (brp.Faces.Count == 1)
        {
          rc = brp.Faces[0].DuplicateSurface();
          return true;
        }
      }

      if (data is GH_Brep)
      {
        Brep brp = ((GH_Brep)data).Value;
        if (brp == null)
          return false;

        if (brp.Faces.Count == 1)
        {
          rc = brp.Faces[0].DuplicateSurface();
          return true;
        }
      }

      if (data is Plane)
      {
        Plane pl = (Plane)data;
        // A plane becomes a unit square patch on that plane, covering 0..1 in both directions.
        rc = new PlaneSurface(pl, new Interval(0, 1), new Interval(0, 1));
        return true;
      }

      if (data is GH_Plane)
      {
        Plane pl = ((GH_Plane)data).Value;
        rc = new PlaneSurface(pl, new Interval(0, 1), new Interval(0, 1));
        return true;
      }

      if (data is Sphere)
      {
        Sphere sph = (Sphere)data;
        rc = sph.ToRevSurface();
        return true;
      }

      if (data is Torus)
      {
        Torus trs = (Torus)data;
        rc = trs.ToRevSurface();
        return true;
      }

      if (data is Cone)
      {
        Cone cne = (Cone)data;
        rc = cne.ToRevSurface();
        return true;
      }

      if (data is Guid || data is GH_Guid)
      {
        Guid id = new Guid();
        if (data is Guid)
          id = (Guid)data;
        else
          id = ((GH_Guid)data).Value;

        ObjRef oref = new ObjRef(id);
        Brep brp = oref.Brep();
        if (brp == null)
          return false;

        if (brp.Faces.Count == 1)
        {
          rc = brp.Faces[0].DuplicateSurface();
          return true;
        }
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Brep value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Brep.</param>
    /// <param name="rc">Rhino.Geometry.Brep instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToBrep_Secondary(object data, ref Brep rc)
    {
      if (data == null)
        return false;

      // First try native converters.

      if (data is Surface)
      {
        Surface srf = (Surface)data;
        rc = srf.ToBrep();
        return true;
      }

      if (data is BoundingBox)
      {
        var b = new GH_Box((BoundingBox)data);
        rc = b.Brep();
        return true;
      }

      if (data is Box)
      {
        var ghb = new GH_Box(((Box)data));
        rc = ghb.Brep();
        return true;
      }

      if (data is GH_Box)
      {
        var ghb = (GH_Box)data;
        rc = ghb.Brep();
        return true;
      }

      if (data is GH_Brep)
      {
        var ghbrep = (GH_Brep)data;
        if (ghbrep.Value == null)
          return false;

        rc = ghbrep.Value;
        return true;
      }

      if (data is Plane)
      {
        Plane pl = (Plane)data;
        Surface srf = new PlaneSurface(pl, new Interval(0, 1), new Interval(0, 1));
        rc = srf.ToBrep();
        return true;
      }

      if (data is GH_Plane)
      {
        Plane pl = ((GH_Plane)data).Value;
        Surface srf = new PlaneSurface(pl, new Interval(0, 1), new Interval(0, 1));
        rc = srf.ToBrep();
        return true;
      }

      if (data is Sphere)
      {
        Sphere sph = (Sphere)data;
        Surface srf = sph.ToRevSurface();
        if (srf != null)
        {
          rc = srf.ToBrep();
          return true;
        }

        srf = sph.ToNurbsSurface();
        if (srf != null)
        {
          rc = srf.ToBrep();
          return true;
        }

        // Reports success even when both sphere conversions failed, in which case rc is left
        // unchanged.
        return true;
      }

      if (data is Torus)
      {
        Torus trs = (Torus)data;
        Surface srf = trs.ToRevSurface();
        if (srf == null)
          return false;

        rc = srf.ToBrep();
        return true;
      }

      if (data is Cone)
      {
        Cone cne = (Cone)data;
        rc = cne.ToRevSurface().ToBrep();
        // The cone surface has an open base, so the planar hole is capped to make a closed brep.
        rc.CapPlanarHoles(0.0);
        return true;
      }

      if (data is Extrusion)
      {
        Extrusion ext = (Extrusion)data;
        rc = ext.ToBrep();
        return true;
      }

      if (data is Guid || data is GH_Guid)
      {
        Guid id = new Guid();
        if (data is Guid)
          id = (Guid)data;
        else
          id = ((GH_Guid)data).Value;

        ObjRef oref = new ObjRef(id);
        Brep brp = oref.Brep();
        if (brp != null)
        {
          rc = brp.DuplicateBrep();
          return true;
        }
      }

      Curve crv = null;
      if (ToCurve(data, ref crv, GH_Conversion.Both))
      {
        // Only closed planar curves are filled, using a flatness tolerance of 0.001. The fill must
        // produce exactly one brep.
        if (crv.IsClosed && crv.IsPlanar(0.001))
        {
          CurveList loops = new CurveList(1);
          loops.Add(crv);
          Brep[] breps = Brep.CreatePlanarBreps(loops);
          if (breps.Length == 1)
          {
            rc = breps[0];
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Mesh value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Mesh.</param>
    /// <param name="rc">Rhino.Geometry.Mesh instance to set by reference.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToMesh_Secondary(object data, ref Mesh rc)
    {
      if (data == null)
        return false;

      if (data is BoundingBox)
      {
        BoundingBox bb = (BoundingBox)data;
        GH_Box b = new GH_Box(bb);
        rc = b.Mesh();
        return true;
      }

      if (data is Box)
      {
        Box b0 = (Box)data;
        GH_Box b = new GH_Box(b0);
        rc = b.Mesh();
        return true;
      }

      if (data is GH_Box)
      {
        GH_Box b = (GH_Box)data;
        rc = b.Mesh();
        return true;
      }

      if (data is Plane)
      {
        Plane pl = (Plane)data;
        rc = Mesh.CreateFromPlane(pl, new Interval(0, 1), new Interval(0, 1), 1, 1);
        return true;
      }

      if (data is GH_Plane)
      {
        Plane pl = ((GH_Plane)data).Value;
        rc = Mesh.CreateFromPlane(pl, new Interval(0, 1), new Interval(0, 1), 1, 1);
        return true;
      }

      if (data is Guid || data is GH_Guid)
      {
        Guid id = new Guid();
        if (data is Guid)
          id = (Guid)data;
        else
          id = ((GH_Guid)data).Value;

        ObjRef oref = new ObjRef(id);
        Mesh msh = oref.Mesh();
        if (msh != null)
        {
          rc = msh.DuplicateMesh();
          return true;
        }
      }

      if (data is Surface || data is Brep || data is GH_Surface || data is GH_Brep)
      {
        Brep brp = null;
        if (ToBrep(data, ref brp, GH_Conversion.Both))
        {
          Mesh[] msh = Mesh.CreateFromBrep(brp, MeshingParameters.Default);
          if (msh.Length == 0)
            return false;

          if (msh.Length == 1)
          {
            rc = msh[0];
            return true;
          }
          else
          {
            rc = new Mesh();
            // Several meshes from a multi-face brep are merged into one mesh.
            foreach (Mesh M in msh)
              rc.Append(M);

            return true;
          }
        }
      }

      Curve crv = null;
      if (ToCurve(data, ref crv, GH_Conversion.Both))
      {
        if (crv.IsClosed && crv.IsPlanar(0.001))
        {
          // CreateFromPlanarBoundary can return null, so rc may end up null while the method
          // returns false.
          rc = Mesh.CreateFromPlanarBoundary(crv, MeshingParameters.Default);
          if (rc != null)
            return true;
        }
      }

      return false;
    }

    #endregion protogeometry conversions

    #region super protogeometry conversions

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Interval value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Interval.</param>
    /// <param name="rc">Rhino.Geometry.Interval instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToInterval(object data, ref Interval rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToInterval_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToInterval_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToInterval_Primary(data, ref rc))
            return true;

          if (ToInterval_Secondary(data, ref rc))
            return true;
          break;
      } // switch

      return false;

    }
    /// <summary>
    /// Attempts to cast an object instance to an UVInterval value.
    /// </summary>
    /// <param name="data">Object to interpret as an UVInterval.</param>
    /// <param name="rc">UVInterval instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToUVInterval(object data, ref UVInterval rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToUVInterval_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToUVInterval_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToUVInterval_Primary(data, ref rc))
            return true;

          if (ToUVInterval_Secondary(data, ref rc))
            return true;
          break;
      } // switch

      return false;

    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Matrix value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Matrix.</param>
    /// <param name="rc">Rhino.Geometry.Matrix instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToMatrix(object data, ref Matrix rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToMatrix_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToMatrix_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToMatrix_Primary(data, ref rc))
            return true;

          if (ToMatrix_Secondary(data, ref rc))
            return true;
          break;
      }

      return false;

    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Point3d value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Point3d.</param>
    /// <param name="rc">Rhino.Geometry.Point3d instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToPoint3d(object data, ref Point3d rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToPoint3d_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToPoint3d_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToPoint3d_Primary(data, ref rc))
            return true;

          if (ToPoint3d_Secondary(data, ref rc))
            return true;
          break;
      } // switch

      return false;

    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Vector3d value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Vector3d.</param>
    /// <param name="rc">Rhino.Geometry.Vector3d instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToVector3d(object data, ref Vector3d rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToVector3d_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToVector3d_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToVector3d_Primary(data, ref rc))
            return true;

          if (ToVector3d_Secondary(data, ref rc))
            return true;
          break;
      } // switch

      return false;

    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Plane value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Plane.</param>
    /// <param name="rc">Rhino.Geometry.Plane instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToPlane(object data, ref Plane rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToPlane_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToPlane_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToPlane_Primary(data, ref rc))
            return true;

          if (ToPlane_Secondary(data, ref rc))
            return true;
          break;
      } // switch

      return false;

    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Line value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Line.</param>
    /// <param name="rc">Rhino.Geometry.Line instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToLine(object data, ref Line rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToLine_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToLine_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToLine_Primary(data, ref rc))
            return true;

          if (ToLine_Secondary(data, ref rc))
            return true;
          break;
      } // switch

      return false;

    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Rectangle3d value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Rectangle3d.</param>
    /// <param name="rc">Rhino.Geometry.Rectangle3d instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToRectangle3d(object data, ref Rectangle3d rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToRectangle3d_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToRectangle3d_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToRectangle3d_Primary(data, ref rc))
            return true;

          if (ToRectangle3d_Secondary(data, ref rc))
            return true;
          break;
      } // switch

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Circle value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Circle.</param>
    /// <param name="rc">Rhino.Geometry.Circle instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToCircle(object data, ref Circle rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToCircle_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToCircle_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToCircle_Primary(data, ref rc))
            return true;

          if (ToCircle_Secondary(data, ref rc))
            return true;
          break;
      } // switch

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Arc value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Arc.</param>
    /// <param name="rc">Rhino.Geometry.Arc instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToArc(object data, ref Arc rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToArc_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToArc_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToArc_Primary(data, ref rc))
            return true;

          if (ToArc_Secondary(data, ref rc))
            return true;
          break;
      } // switch

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Curve value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Curve.</param>
    /// <param name="rc">Rhino.Geometry.Curve instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToCurve(object data, ref Curve rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToCurve_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToCurve_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToCurve_Primary(data, ref rc))
            return true;

          return ToCurve_Secondary(data, ref rc);
      }

      return false;
    }

    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Surface value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Surface.</param>
    /// <param name="rc">Rhino.Geometry.Surface instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToSurface(object data, ref Surface rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToSurface_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToSurface_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToSurface_Primary(data, ref rc))
            return true;

          return ToSurface_Secondary(data, ref rc);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Brep value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Brep.</param>
    /// <param name="rc">Rhino.Geometry.Brep instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToBrep(object data, ref Brep rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToBrep_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToBrep_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToBrep_Primary(data, ref rc))
            return true;

          return ToBrep_Secondary(data, ref rc);
      }

      return false;
    }
    /// <summary>
    /// Attempts to cast an object instance to an Rhino.Geometry.Mesh value.
    /// </summary>
    /// <param name="data">Object to interpret as a Rhino.Geometry.Mesh.</param>
    /// <param name="rc">Rhino.Geometry.Mesh instance to set by reference.</param>
    /// <param name="conversion_level">Method of conversion.</param>
    /// <returns>True if conversion was successful, false otherwise.</returns>
    public static bool ToMesh(object data, ref Mesh rc, GH_Conversion conversion_level)
    {
      switch (conversion_level)
      {
        case GH_Conversion.Primary:
          return ToMesh_Primary(data, ref rc);
        case GH_Conversion.Secondary:
          return ToMesh_Secondary(data, ref rc);
        case GH_Conversion.Both:
          if (ToMesh_Primary(data, ref rc))
            return true;

          return ToMesh_Secondary(data, ref rc);
      }

      return false;
    }
    #endregion

    #region numeric expressions

    /// <summary>
    /// Parses an arbitrarily complex string and tries to cast it into a number.
    /// </summary>
    /// <param name="exp"></param>
    /// <param name="recursive">Perform recursive evaluation.</param>
    /// <returns></returns>
    public static GH_Variant ParseExpression(string exp, bool recursive)
    {
      if (string.IsNullOrEmpty(exp))
      {
        return new GH_Variant();
      }

      try
      {
        // The syntax is normalised before evaluation. Any exception from rewriting or evaluating
        // gives an invalid variant instead of being thrown.
        exp = GH_ExpressionSyntaxWriter.RewriteAll(exp);
        GH_ExpressionParser expression = new GH_ExpressionParser();

        GH_Variant rc = expression.Evaluate(exp);

        if (!recursive)
          return rc;

        // A string result is evaluated once more, so quoted expressions resolve to their value. If
        // that second evaluation fails, the string is kept.
        if (rc.Type == GH_VariantType.@string)
        {
          try
          {
            GH_Variant parsed = ParseExpression(rc._String, true);
            if (parsed.Type == GH_VariantType.@null)
              return rc;

            return parsed;
          }
          catch (Exception)
          {
            return rc;
          }
        }

        return rc;
      }
      catch (Exception)
      {
        return new GH_Variant();
      }
    }

    /// <summary>
    /// Creates a balanced search space to back solve an expression.
    /// </summary>
    /// <param name="exp">Expression to solve.</param>
    /// <param name="variable">Variable to set value to.</param>
    /// <param name="target">Target value for expression.</param>
    /// <param name="minimum">Start value for search domain.</param>
    /// <param name="maximum">End value for search domain.</param>
    /// <param name="steps">Number of samples to calculate for each refinement. The minimal number of steps is three.</param>
    /// <param name="t">Evaluation parameter for variable (reference).</param>
    /// <param name="v">Value for expression at evaluation parameter (reference).</param>
    /// <returns></returns>
    public static bool BackSolveExpression(string exp, string variable, double target, double minimum, double maximum, int steps, ref double t, ref double v)
    {
      if (minimum == maximum)
        throw new InvalidOperationException("minimum and maximum must be different values");

      if (minimum > maximum)
      {
        double temp = minimum;
        minimum = maximum;
        maximum = temp;
      }

      if (double.IsNaN(target))
        throw new InvalidOperationException("Target must be a valid number");

      GH_ExpressionParser ghp = new GH_ExpressionParser(false);

      try
      {
        string new_exp = GH_ExpressionSyntaxWriter.RewriteAll(exp);
        ghp.CacheSymbols(new_exp);
      }
      catch (Exception)
      {
        return false;
      }

      // steps1 counts intervals, giving steps1 + 1 samples. At least 3 intervals are used, so
      // there is always a middle sample.
      int steps1 = Math.Max(3, steps - 1);
      Interval I = new Interval(minimum, maximum);
      t = double.NaN;
      v = double.NaN;
      double dist = double.MaxValue;

      // At most 32 refinements are made. Each one narrows the interval to the span around the best
      // sample, 2 / steps1 of its width.
      for (int r = 1; r <= 32; r++)
      {
        double[] tc = new double[steps1 + 1];

        for (int q = 0; q <= steps1; q++)
          tc[q] = I.ParameterAt(q / ((double)steps1));

        int min_index = 0;
        double min_dist = double.MaxValue;
        for (int q = 0; q <= steps1; q++)
        {
          double vc = EvalExpression(ghp, variable, tc[q]);

          if (double.IsNaN(vc))
            continue;

          double dt = Math.Abs(vc - target);
          if (dt < dist)
          {
            dist = dt;
            v = vc;
            t = tc[q];

            // An exact hit ends the search early. Otherwise the best (t, v) found is returned
            // after all rounds, and the method returns true even if no sample was numeric.
            if (dist < 1e-32)
              return true;
          }

          if (dt < min_dist)
          {
            min_index = q;
            min_dist = dt;
          }
        }


        // When the best sample lies at an edge, only one end of the interval moves, which keeps
        // the search next to the boundary.
        if (min_index == 0)
        {
          // Bad choice
          I.T1 = tc[1];
        }
        else if (min_index == steps1)
        {
          // Again, bad choice
          I.T0 = tc[steps1 - 1];
        }
        else
        {
          // Good choice
          I.T0 = tc[min_index - 1];
          I.T1 = tc[min_index + 1];
        }
      }

      return true;
    }
    private static double EvalExpression(GH_ExpressionParser expression, string variableName, double variableValue)
    {
      // The variable is set on the parser before evaluation, and its symbols were cached once in
      // BackSolveExpression.
      expression.AddVariable(variableName, variableValue);

      var rc = expression.Evaluate();
      if (rc.IsNumeric)
        return rc._Double;

      return double.NaN;
    }

    #endregion

    #region time methods

    /// <summary>
    /// Determines whether a DateTime represents a Date.
    /// </summary>
    /// <remarks>
    /// A pure date lies exactly one tick past midnight.
    /// </remarks>
    /// <param name="potentialDate"></param>
    /// <returns></returns>
    public static bool IsPureDate(DateTime potentialDate)
    {
      TimeSpan delta = potentialDate - potentialDate.Date;
      // A pure date is midnight plus exactly 1 tick. That single tick serves as the marker.
      return delta.Ticks == 1;
    }
    /// <summary>
    /// Determines whether a DateTime represents a Time.
    /// </summary>
    /// <remarks>
    /// A pure time lies exactly two ticks past a whole second.
    /// </remarks>
    /// <param name="potentialTime"></param>
    /// <returns></returns>
    public static bool IsPureTime(DateTime potentialTime)
    {
      DateTime pureClock = new DateTime(potentialTime.Year, potentialTime.Month, potentialTime.Day, potentialTime.Hour, potentialTime.Minute, potentialTime.Second);
      TimeSpan delta = potentialTime - pureClock;

      // A pure time is a whole second plus exactly 2 ticks, so a value cannot be a pure time and a
      // pure date at once.
      return delta.Ticks == 2;
    }
    /// <summary>
    /// Attempt to determine the type of time recorded.
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static GH_TimeKind GetTimeKind(DateTime time)
    {
      if (IsPureDate(time)) return GH_TimeKind.PureDate;
      if (IsPureTime(time)) return GH_TimeKind.PureTime;

      return GH_TimeKind.DateAndTime;
    }
    /// <summary>
    /// Attempts to determine the type of time recorded by a pair of DateTime objects.
    /// </summary>
    /// <param name="A"></param>
    /// <param name="B"></param>
    /// <returns></returns>
    public static GH_TimeKind GetTimeKind(DateTime A, DateTime B)
    {
      // Check for times, Times cannot be modified or intersected with Date's
      if (IsPureTime(A))
      {
        // If either value is a pure time, the pair is PureTime or Mixed, whatever the other one
        // is.
        if (IsPureTime(B))
          return GH_TimeKind.PureTime;
        else
          return GH_TimeKind.Mixed;
      }

      if (IsPureTime(B))
        return GH_TimeKind.Mixed;

      if (IsPureDate(A))
      {
        if (IsPureDate(B))
          return GH_TimeKind.PureDate;
        else
          return GH_TimeKind.DateAndTime;
      }

      return GH_TimeKind.DateAndTime;
    }

    /// <summary>
    /// Creates a new DateTime structure that represents a pure date i.e. 17 June 2011.
    /// This structure contains no time information.
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    public static DateTime CreatePureDate(DateTime date)
    {
      return new DateTime(date.Date.Ticks + 1);
    }
    /// <summary>
    /// Creates a new DateTime structure that represents a pure time i.e. 10:22 AM.
    /// This structure carries no date information.
    /// </summary>
    /// <param name="date"></param>
    /// <returns></returns>
    public static DateTime CreatePureTime(DateTime date)
    {
      DateTime pc = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
      pc = pc + new TimeSpan(2L);

      return pc;
    }
    /// <summary>
    /// Creates a new DateTime structure that represents a pure time i.e. 10:22 AM.
    /// This structure carries no date information.
    /// </summary>
    /// <param name="hours"></param>
    /// <param name="minutes"></param>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public static DateTime CreatePureTime(int hours, int minutes, int seconds)
    {
      // The 2-tick pure-time marker is counted in from the start. A negative hour, minute or
      // second can push ticks below zero.
      long ticks = 2L;
      // The hours, minutes and seconds are counted from 1 January 0001, so the pure time carries
      // that date.
      ticks = ticks + hours * 36000000000L;
      ticks = ticks + minutes * 600000000L;
      ticks = ticks + seconds * 10000000L;

      // Check for bounds exceed.
      if (ticks < 0)
      {
        // Too small.
        return DateTime.MinValue + new TimeSpan(2L);
      }

      // Values past the DateTime range are clamped to the last whole second plus the 2-tick marker
      // rather than throwing.
      if (ticks > DateTime.MaxValue.Ticks)
      {
        // Too big.
        return (new DateTime(9999, 12, 31, 23, 59, 59)) + new TimeSpan(2L);
      }

      return new DateTime(ticks);
    }
    /// <summary>
    /// Combines a DateTime structure (with Date information but no Time) with a DateTime structure (with Time information but no Date).
    /// </summary>
    /// <param name="date"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    public static DateTime CombineDateAndTime(DateTime date, DateTime time)
    {
      if (!IsPureDate(date)) throw new InvalidOperationException("Date is not pure");
      if (!IsPureTime(time)) throw new InvalidOperationException("Time is not pure");

      long d = date.Ticks;
      long t = time.Ticks;

      // Remove the three extra ticks of the duplicated 
      //  Pure Time/Date flags that we clean up here.
      long rc = d + t - 3L;

      return new DateTime(rc);
    }
    /// <summary>
    /// Attempts to convert a string into a date.
    /// The date structure will be marked as a 'pure date'.
    /// </summary>
    /// <param name="text">Text to evaluate.</param>
    /// <param name="date">Date structure to set as reference. This value can be set to default structure on return!</param>
    /// <returns>True on success, false on failure.</returns>
    public static bool StringToDate(string text, ref DateTime date)
    {
      if (string.IsNullOrWhiteSpace(text))
        return false;

      // Try some constants first.
      if (ParseGrasshopperDateConstants(text, ref date))
        return true;

      // Next, try a Grasshopper date format.
      if (ParseGrasshopperDateFormat(text, ref date))
        return true;

      // Then try a dotNET date format.
      return ParseDotNETDateFormat(text, ref date);
    }
    private static bool ParseGrasshopperDateFormat(string text, ref DateTime destination)
    {
      try
      {
        // GH_Time.ToString emits: "Thursday, 19 August 2010"
        // or "Thursday, 19 August 2010 (11:04:23.97)"
        if (StringType.StrLike(text, "*?,?* #* ####*", Microsoft.VisualBasic.CompareMethod.Binary))
        {
          // Searching starts at offset 10, past the day name, so an earlier "(" is ignored. If
          // there is no ")", br1 stays -1 and Substring throws, which the catch below turns into
          // false.
          int br0 = text.IndexOf('(', 10);
          int br1 = text.IndexOf(')', Math.Max(0, br0));

          string remainder = text;
          string time = String.Empty;

          if (br0 > 0)
          {
            remainder = text.Substring(0, br0);
            time = text.Substring(br0 + 1, br1 - br0 - 1);
          }

          // Extract the date out of the text.
          int idx_comma = remainder.IndexOf(',');
          // Drops the leading day name, so only the day, month and year chunks are left.
          if (idx_comma > 0)
            remainder = remainder.Substring(idx_comma + 1);

          if (!TryParseDate(remainder, ref destination))
            return false;
          else
          {
            // succesfully extracted the date.
            // If time element was valid, retrieve it and combine the two 
            // structs.
            if (!string.IsNullOrWhiteSpace(time))
            {
              DateTime time_of_day = new DateTime();
              if (StringToTime(time, ref time_of_day))
                destination = GH_Convert.CombineDateAndTime(destination, time_of_day);
            }

            // Return true, regardless if time component was readable.
            // Not readable does not mean broken.
            return true;
          }
        }
      }
      catch (Exception)
      {
      }

      return false;
    }
    private static bool ParseFlexibleDateFormat(string str, ref DateTime destination)
    {
      if (TryParseDate(str, ref destination))
        return true;
      else
      {
        return false;
      }
    }
    private static bool ParseDotNETDateFormat(string str, ref DateTime destination)
    {
      if (DateTime.TryParse(str, out destination))
        return true;

      try
      {
        DateTimeStyles ds = DateTimeStyles.AllowLeadingWhite
          | DateTimeStyles.AllowTrailingWhite
          | DateTimeStyles.AllowInnerWhite 
          | DateTimeStyles.AssumeLocal;

        // Try active culture.
        if (DateTime.TryParse(str, CultureInfo.CurrentCulture.DateTimeFormat, ds, out destination))
          return true;

        if (DateTime.TryParse(str, CultureInfo.CreateSpecificCulture("en-US"), ds, out destination))
          return true;

        if (DateTime.TryParse(str, CultureInfo.CreateSpecificCulture("en-UK"), ds, out destination))
          return true;

      }
      catch (Exception)
      {
      }

      return false;
    }

    private static string[] ExtractDateStrings(string text)
    {
      List<StringBuilder> _temp = new List<StringBuilder>();
      StringBuilder temp = new StringBuilder();

      _temp.Add(temp);

      for (int i = 0; i <= text.Length - 1; i++)
      {
        char c = text[i];
        // Each delimiter starts a new chunk and is kept at its front. The Trim below removes the
        // spaces, but punctuation stays, so ".5" does not match the digit patterns.
        if (" :;(),.".Contains(c))
        {
          temp = new StringBuilder();
          _temp.Add(temp);
        }

        temp.Append(c);
      }

      List<string> rc = new List<string>(_temp.Count);
      foreach (StringBuilder sb in _temp)
      {
        string t = sb.ToString().Trim();

        if (string.IsNullOrWhiteSpace(t))
          continue;

        rc.Add(t);
      }

      return rc.ToArray();
    }

    private static bool TryParseDate(string text, ref DateTime date)
    {
      // Normal date sentence.
      // E.g. Monday, 16 June 2008.

      string[] chunks = ExtractDateStrings(text);
      int year = -1;
      int month = -1;
      int day = -1;

      foreach (string chunk in chunks)
      {
        // Handle #### and ##
        if (StringType.StrLike(chunk, "####", Microsoft.VisualBasic.CompareMethod.Binary))
        {
          int temp = 0;
          if (int.TryParse(chunk, out temp))
          {
            year = temp;
            continue;
          }
        }

        if (StringType.StrLike(chunk, "##", Microsoft.VisualBasic.CompareMethod.Binary))
        {
          int temp = 0;
          if (int.TryParse(chunk, out temp))
          {
            // Two-digit chunks are taken as years in the 2000s, even "19" (giving 2019). They are
            // tested before the day rule, so a bare "15" is a year, not a day.
            year = 2000 + temp;
            continue;
          }
        }

        // Handle ##th, ##nd.
        if (StringType.StrLike(chunk, "#*", Microsoft.VisualBasic.CompareMethod.Binary))
        {
          // Not truly valid but we accept anything really.
          string temp = string.Empty;
          foreach (char c in chunk)
          {
            if (char.IsDigit(c))
              temp += c;
            else
              break;
          }

          int tempi = 0;
          if (int.TryParse(temp, out tempi))
          {
            // Leading digits from 1 to 31 give the day, so "16th" is read as 16.
            if ((tempi >= 1) && (tempi <= 31))
            {
              // Day found.
              day = tempi;
              continue;
            }
          }
        }

        GH_Month m = NameToMonth(chunk);
        if (m != GH_Month.Invalid)
        {
          // Found the month.
          month = ((int)m);
        }
      }

      if (year > 9999)
        return false;
      if (month < 1)
        return false;
      if (month > 12)
        return false;
      if (day < 1)
        return false;
      if (day > 31)
        return false;


      // With no year found, the current year is used.
      if (year < 0)
        year = DateTime.Now.Year;

      // Only a range check on 1..31 is done, so "31 February" makes the constructor throw. The
      // caller is expected to catch it.
      date = new DateTime(year, month, day);
      date = GH_Convert.CreatePureDate(date);

      return true;
    }

    private static GH_Day NameToDay(string name)
    {
      if (String.IsNullOrEmpty(name))
        return GH_Day.Invalid;

      name = name.ToUpperInvariant();
      switch (name)
      {
        case "MONDAY": return GH_Day.Monday;
        case "MON": return GH_Day.Monday;

        case "TUESDAY": return GH_Day.Tuesday;
        case "TUE": return GH_Day.Tuesday;

        case "WEDNESDAY": return GH_Day.Wednesday;
        case "WED": return GH_Day.Wednesday;

        case "THURSDAY": return GH_Day.Thursday;
        case "THU": return GH_Day.Thursday;

        case "FRIDAY": return GH_Day.Friday;
        case "FRI": return GH_Day.Friday;

        case "SATURDAY": return GH_Day.Saturday;
        case "SAT": return GH_Day.Saturday;

        case "SUNDAY": return GH_Day.Sunday;
        case "SUN": return GH_Day.Sunday;

        default:
          {
            if (name == m_mon_full || name == m_mon_ab) return GH_Day.Monday;
            if (name == m_tue_full || name == m_tue_ab) return GH_Day.Tuesday;
            if (name == m_wed_full || name == m_wed_ab) return GH_Day.Wednesday;
            if (name == m_thu_full || name == m_thu_ab) return GH_Day.Thursday;
            if (name == m_fri_full || name == m_fri_ab) return GH_Day.Friday;
            if (name == m_sat_full || name == m_sat_ab) return GH_Day.Saturday;
            if (name == m_sun_full || name == m_sun_ab) return GH_Day.Sunday;

            return GH_Day.Invalid;
          }
      }
    }
    private static GH_Month NameToMonth(string name)
    {
      if (String.IsNullOrEmpty(name))
        return GH_Month.Invalid;

      name = name.ToUpperInvariant();

      switch (name)
      {
        case "JANUARY": return GH_Month.January;
        case "JAN": return GH_Month.January;

        case "FEBRUARY": return GH_Month.February;
        case "FEB": return GH_Month.February;

        case "MARCH": return GH_Month.March;
        case "MAR": return GH_Month.March;

        case "APRIL": return GH_Month.April;
        case "APR": return GH_Month.April;

        case "MAY": return GH_Month.May;

        case "JUNE": return GH_Month.June;
        case "JUN": return GH_Month.June;

        case "JULY": return GH_Month.July;
        case "JUL": return GH_Month.July;


        case "AUGUST": return GH_Month.August;
        case "AUG": return GH_Month.August;

        case "SEPTEMBER": return GH_Month.September;
        case "SEP": return GH_Month.September;
        case "SEPT": return GH_Month.September;

        case "OCTOBER": return GH_Month.October;
        case "OCT": return GH_Month.October;

        case "NOVEMBER": return GH_Month.November;
        case "NOV": return GH_Month.November;

        case "DECEMBER": return GH_Month.December;
        case "DEC": return GH_Month.December;

        default:
          {
            if (name == m_jan_full || name == m_jan_ab) return GH_Month.January;
            if (name == m_feb_full || name == m_feb_ab) return GH_Month.February;
            if (name == m_mar_full || name == m_mar_ab) return GH_Month.March;
            if (name == m_apr_full || name == m_apr_ab) return GH_Month.April;
            if (name == m_may_full || name == m_may_ab) return GH_Month.May;
            if (name == m_jun_full || name == m_jun_ab) return GH_Month.June;
            if (name == m_jul_full || name == m_jul_ab) return GH_Month.July;
            if (name == m_aug_full || name == m_aug_ab) return GH_Month.August;
            if (name == m_sep_full || name == m_sep_ab) return GH_Month.September;
            if (name == m_oct_full || name == m_oct_ab) return GH_Month.October;
            if (name == m_nov_full || name == m_nov_ab) return GH_Month.November;
            if (name == m_dec_full || name == m_dec_ab) return GH_Month.December;

            return GH_Month.Invalid;
          }
      }
    }

    /// <summary>
    /// Attempts to convert a string into a time.
    /// The resulting time struct will be marked as 'pure time'.
    /// 
    /// String containing a time value MUST contain the ":" character.
    /// </summary>
    /// <param name="text">Text to interpret.</param>
    /// <param name="time">Time structure to set as reference. This can be set to default structure on return!</param>
    /// <returns>True on success or false on failure.</returns>
    public static bool StringToTime(string text, ref DateTime time)
    {
      try
      {
        // Remove possible spaces on either side.
        text = text.Trim();

        // Rewrite cross-culture delimiters to native ones.
        text = text.Replace(";", ":");
        // "." and "," are treated as separators, so "11:04:23.97" splits into four pieces, the
        // last of which holds the fraction of a second.
        text = text.Replace(".", ":");
        text = text.Replace(",", ":");

        // Check if time is munged with PM/pm/AM/am.
        bool pm = ContainsPostMeridiemTag(text);
        bool am = ContainsAnteMeridiemTag(text);
        // Removing "AM" also deletes those letters inside words such as "DAY", but a tag is
        // counted only when it stands alone.
        text = text.ToUpperInvariant().Replace("PM", string.Empty);
        text = text.ToUpperInvariant().Replace("AM", string.Empty);

        // Check if time is munged with "day(s)" before hours/minutes/seconds.
        int days = 0;
        int dayIndex = text.IndexOf("DAY", StringComparison.OrdinalIgnoreCase);
        // Whole days can come before the clock part, as in "2 days 3:00". Once "DAY" is found, the
        // pieces below include the day text, and int.TryParse on them fails.
        if (dayIndex > 0)
        {
          string sDay = text.Substring(0, dayIndex);

          if (!ToInt32(sDay.Trim(), ref days, GH_Conversion.Secondary))
            days = 0;
        }

        // Split the string in up to four parts.
        // These parts should theoretically contain the hours, minutes, seconds and fraction.
        string[] pieces = text.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        if (pieces == null) return false;
        if (pieces.Length == 0) return false;
        if (pieces.Length > 4) return false;

        int hour = 0;
        int minute = 0;
        int second = 0;
        int fraction = 0;

        if (pieces.Length > 0)
        {
          if (!int.TryParse(pieces[0].Trim(), out hour)) return false;
        }

        if (pieces.Length > 1)
        {
          if (!int.TryParse(pieces[1].Trim(), out minute)) return false;
        }

        if (pieces.Length > 2)
        {
          if (!int.TryParse(pieces[2].Trim(), out second)) return false;
        }

        // A pure time holds whole seconds, so the fraction is read but not kept.
        if (pieces.Length > 3)
        {
          if (!int.TryParse(pieces[3].Trim(), out fraction)) return false;
        }

        // "12 PM" is noon, so only the hours before it get 12 added.
        if (pm && (hour < 12))
        {
          // Add 12 hours to the hour count.
          hour += 12;
        }
        // "12 AM" is midnight.
        if (am && (hour == 12))
          hour = 0;

        if (hour < 0) return false;
        // The upper bounds are inclusive: hour 24, minute 60 and second 60 are accepted, and the
        // ticks carry into the next unit.
        if (hour > 24) return false;
        if (minute < 0) return false;
        if (minute > 60) return false;
        if (second < 0) return false;
        if (second > 60) return false;


        time = GH_Convert.CreatePureTime(new DateTime(864000000000L * days + 36000000000L * hour + 600000000L * minute + 10000000L * second));
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }
    private static bool ContainsPostMeridiemTag(string text)
    {
      return ContainsIsolatedTag(text.ToUpperInvariant(), "PM");
    }
    private static bool ContainsAnteMeridiemTag(string text)
    {
      return ContainsIsolatedTag(text.ToUpperInvariant(), "AM");
    }
    private static bool ContainsIsolatedTag(string str, string tag)
    {
      try
      {
        int start = 0;
        // When the tag would touch the end of the string, the following-character check is
        // skipped.
        int max = str.Length - tag.Length;

        while (true)
        {
          int i = str.IndexOf(tag, start);
          if (i < 0)
            return false;

          if (i > 0)
          {
            char c = str[i - 1];
            if (char.IsLetter(c))
            {
              // False positive.
              start = i + tag.Length;
              continue;
            }
          }

          if (i < max)
          {
            char c = str[i + tag.Length];
            if (char.IsLetter(c))
            {
              start = i + tag.Length;
              continue;
            }
          }

          // Did not detect false positive.
          return true;
        }
      }
      catch (Exception)
      {
        return false;
      }
    }


    #endregion

    #region path hashing

    /// <summary>
    /// Converts a file path (absolute) to a 128 bit unique ID.
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static Guid FileToHash(string path)
    {
      try
      {
        // Read file as byte[].
        FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read);
        byte[] bytes = SHA256.Create().ComputeHash(file);

        file.Close();
        file.Dispose();

        if (bytes == null)
          return Guid.Empty;
        if (bytes.Length == 0)
          return Guid.Empty;

        // Fold all bytes into one 128bit array.
        byte[] sum = new byte[16];
        int p = 0;
        // XOR-folds the 32-byte digest into 16 bytes. Byte i goes to slot i mod 16.
        for (int i = 0; i <= bytes.Length - 1; i++)
        {
          sum[p] = ((byte)(sum[p] ^ bytes[i]));
          if (p >= 15)
            p = 0;
          else
            p += 1;
        }

        // Generate a Guid.
        return new Guid(sum);
      }
      catch (Exception ex)
      {
        Tracing.Assert(new Guid("{3008B096-EC28-4a1f-B75F-A69DD6A1C712}"), "File hash computation failed", ex);
      }

      return Guid.Empty;
    }

    #endregion

    #region coordinate parsing
    /// <summary>
    /// Attempts to convert an object into a coordinate quadruple.
    /// </summary>
    /// <param name="data">Object to evaluate</param>
    /// <param name="x">X component (reference)</param>
    /// <param name="y">Y component (reference)</param>
    /// <param name="z">Z component (reference)</param>
    /// <param name="w">W component (reference)</param>
    /// <returns>True on success, false on failure.</returns>
    public static bool ToCoordinates(object data, ref double x, ref double y, ref double z, ref double w)
    {
      // All four outputs are reset first, so they are zero whenever nothing sets them, including
      // on failure.
      x = 0.0;
      y = 0.0;
      z = 0.0;
      w = 0.0;

      if (data == null)
        return false;

      if (data is Point3f)
      {
        Point3f pt = (Point3f)data;
        x = pt.X;
        y = pt.Y;
        z = pt.Z;
        return true;
      }

      if (data is Point3d)
      {
        Point3d pt = (Point3d)data;
        x = pt.X;
        y = pt.Y;
        z = pt.Z;
        return true;
      }
      if (data is GH_Point)
      {
        Point3d pt = ((GH_Point)data).Value;
        if (!pt.IsValid)
          return false;

        x = pt.X;
        y = pt.Y;
        z = pt.Z;

        return true;
      }

      if (data is Vector3f)
      {
        Vector3f pt = (Vector3f)data;
        x = pt.X;
        y = pt.Y;
        z = pt.Z;
        return true;
      }

      if (data is Vector3d)
      {
        Vector3d vec = (Vector3d)data;
        x = vec.X;
        y = vec.Y;
        z = vec.Z;
        return true;
      }

      if (data is GH_Vector)
      {
        Vector3d v = ((GH_Vector)data).Value;
        if (!v.IsValid)
          return false;

        x = v.X;
        y = v.Y;
        z = v.Z;

        return true;
      }

      if (data is Matrix)
      {
        Matrix mtx = (Matrix)data;
        int rows = mtx.RowCount;
        int columns = mtx.ColumnCount;

        // A row or column matrix gives up to four components, and any missing ones stay zero.
        // Other shapes fall through.
        if (rows == 1)
        {
          if (columns > 0) x = mtx[0, 0];
          if (columns > 1) y = mtx[0, 1];
          if (columns > 2) z = mtx[0, 2];
          if (columns > 3) w = mtx[0, 3];

          return true;
        }

        if (columns == 1)
        {
          if (rows > 0) x = mtx[0, 0];
          if (rows > 1) y = mtx[1, 0];
          if (rows > 2) z = mtx[2, 0];
          if (rows > 3) w = mtx[3, 0];

          return true;
        }
      }

      if (data is GH_Matrix)
      {
        GH_Matrix mtx = (GH_Matrix)data;
        return ToCoordinates(mtx.Value, ref x, ref y, ref z, ref w);
      }

      if (data is Plane)
      {
        Plane pl = (Plane)data;
        x = pl.OriginX;
        y = pl.OriginY;
        z = pl.OriginZ;
        return true;
      }

      if (data is GH_Plane)
      {
        Plane pl = ((GH_Plane)data).Value;
        x = pl.OriginX;
        y = pl.OriginY;
        z = pl.OriginZ;
        return true;
      }

      if (data is String || data is GH_String)
      {
        string str = data.ToString();

        // With a comma, only 2 or 3 components are accepted; 4 values fall through to the
        // expression parser.
        if (str.Contains(","))
        {
          // Try to split components.
          string[] components = str.Split(new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          if (components.Length == 2 || components.Length == 3)
          {
            if (ToDouble(components[0], ref x, GH_Conversion.Secondary) && ToDouble(components[1], ref y, GH_Conversion.Secondary))
            {
              if (components.Length == 3)
              {
                if (ToDouble(components[2], ref z, GH_Conversion.Secondary))
                  return true;
              }
              else
                return true; // No Z-component detected, and that's fine.
            }
          }
        }


        GH_Variant ghv = ParseExpression(str, true);
        if (ghv == null || ghv.Type == GH_VariantType.@null)
        {
          // Optimism!
          ghv = ParseExpression("{" + str + "}", true);
        }

        if (ghv != null)
        {
          if (ghv.Type == GH_VariantType.point)
          {
            Point3d pt = ghv._Point;
            x = pt.X;
            y = pt.Y;
            z = pt.Z;

            return true;
          }

          if (ghv.Type == GH_VariantType.plane)
          {
            Plane pl = ghv._Plane;
            x = pl.Origin.X;
            y = pl.Origin.Y;
            z = pl.Origin.Z;

            return true;
          }
        }
      }

      if (data is Color)
      {
        Color col = (Color)data;
        // Maps each channel from 0..255 onto -1..1. For example, R = 255 gives 1 and R = 0 gives
        // -1. Alpha goes into W.
        double T = 2.0 / 255.0;

        x = col.R * T - 1.0;
        y = col.G * T - 1.0;
        z = col.B * T - 1.0;
        w = col.A * T - 1.0;

        return true;
      }

      if (data is GH_Colour)
      {
        Color col = ((GH_Colour)data).Value;
        double T = 2.0 / 255.0;

        x = col.R * T - 1.0;
        y = col.G * T - 1.0;
        z = col.B * T - 1.0;
        w = col.A * T - 1.0;

        return true;
      }

      if (data is Complex)
      {
        Complex imag = (Complex)data;

        x = imag.Real;
        y = imag.Imaginary;

        return true;
      }

      if (data is GH_ComplexNumber)
      {
        Complex imag = ((GH_ComplexNumber)data).Value;

        x = imag.Real;
        y = imag.Imaginary;

        return true;
      }

      if (data is Circle)
      {
        Circle circle = (Circle)data;

        x = circle.Center.X;
        y = circle.Center.Y;
        z = circle.Center.Z;

        return true;
      }

      if (data is GH_Circle)
      {
        Circle circle = ((GH_Circle)data).Value;

        x = circle.Center.X;
        y = circle.Center.Y;
        z = circle.Center.Z;

        return true;
      }

      if (data is Arc)
      {
        Arc arc = (Arc)data;

        x = arc.Center.X;
        y = arc.Center.Y;
        z = arc.Center.Z;

        return true;
      }

      if (data is Rectangle3d)
      {
        Rectangle3d rec = (Rectangle3d)data;

        x = rec.Center.X;
        y = rec.Center.Y;
        z = rec.Center.Z;

        return true;
      }

      if (data is GH_Arc)
      {
        Arc arc = ((GH_Arc)data).Value;

        x = arc.Center.X;
        y = arc.Center.Y;
        z = arc.Center.Z;

        return true;
      }

      if (data is Guid)
      {
        Guid id = (Guid)data;
        Point3d pt;
        // A Guid yields coordinates only when it names a point object in the active document.
        if (GetPointFromDocument(Instances.ActiveRhinoDoc, id, out pt))
        {
          x = pt.X;
          y = pt.Y;
          z = pt.Z;
          return true;
        }
      }

      if (data is GH_Guid)
      {
        Guid id = ((GH_Guid)data).Value;
        Point3d pt;
        if (GetPointFromDocument(Instances.ActiveRhinoDoc, id, out pt))
        {
          x = pt.X;
          y = pt.Y;
          z = pt.Z;
          return true;
        }
      }

      if (data is GH_Variant)
      {
        GH_Variant gv = (GH_Variant)data;
        if (gv.Type == GH_VariantType.point)
        {
          Point3d pt = gv._Point;
          x = pt.X;
          y = pt.Y;
          z = pt.Z;
          return true;
        }

        if (gv.Type == GH_VariantType.plane)
        {
          Plane pl = gv._Plane;
          x = pl.OriginX;
          y = pl.OriginY;
          z = pl.OriginZ;
          return true;
        }
      }

      if (data is Rhino.Geometry.Point)
      {
        Rhino.Geometry.Point pt = (Rhino.Geometry.Point)data;
        x = pt.Location.X;
        y = pt.Location.Y;
        z = pt.Location.Z;
        return true;
      }

      if (data is Point2d)
      {
        Point2d pt = (Point2d)data;
        x = pt.X;
        y = pt.Y;

        return true;
      }

      if (data is Point4d)
      {
        Point4d pt = (Point4d)data;
        x = pt.X;
        y = pt.Y;
        z = pt.Z;
        w = pt.W;

        return true;
      }

      if (data is Point2f)
      {
        Point2f pt = (Point2f)data;
        x = pt.X;
        y = pt.Y;

        return true;
      }

      if (data is Vector2d)
      {
        Vector2d pt = (Vector2d)data;
        x = pt.X;
        y = pt.Y;

        return true;
      }

      return false;
    }
    #endregion
  }
}
