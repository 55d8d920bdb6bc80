/*
 * Holds any IGH_GeometricGoo in a single field. Nearly every member forwards to it, falling back
 * to a fixed value when it is null: an empty box, false, Guid.Empty or a fixed string. Write
 * stores the inner object's assembly-qualified type name plus a child chunk named from a fresh
 * GUID. Read resolves that name back to a type, creates an instance and lets it read the chunk.
 * CastFrom accepts another wrapper, anything GH_Convert can turn into geometric goo, any geometric
 * goo, or the GUID of a Rhino document object. The nested proxy fills the wrapper from an
 * interactive geometry pick.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using Rhino.Geometry;
using Rhino;

using GH_IO.Serialization;
using GH_IO.Types;

using Grasshopper.Getters;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Wrapper class. Wraps an IGH_GeometricGoo instance inside a dumb handler.
  /// The method implementations use dynamic dispatch, ensuring that all GET/SET operations
  /// are sent directly into the inner object unless the inner object is null.
  /// </summary>
  public sealed class GH_GeometricGooWrapper : IGH_GeometricGoo
  {
    #region properties
    /// <summary>
    /// The wrapped object; null means an empty wrapper.
    /// </summary>
    private IGH_GeometricGoo m_goo;
    #endregion properties

    #region constructors
    public GH_GeometricGooWrapper()
    {
      m_goo = null;
    }
    public GH_GeometricGooWrapper(IGH_GeometricGoo goo)
    {
      m_goo = goo;
    }
    #endregion constructors

    #region conversions
    public IGH_Goo Duplicate()
    {

      // Null yields a new empty wrapper. Otherwise the inner object's own duplicate is returned,
      // not wrapped, so the result has the inner type.
      return DuplicateGeometry();
    }
    public IGH_GeometricGoo DuplicateGeometry()
    {
      if (m_goo == null) return new GH_GeometricGooWrapper();
      return m_goo.DuplicateGeometry();
    }
    public IGH_GeometricGoo InternalGoo { get { return m_goo; } }

    public override string ToString()
    {
      if (m_goo == null) return "Null geometry";
      return m_goo.ToString();
    }
    public IGH_GooProxy EmitProxy()
    {
      return new GH_GeometricGooProxy(this);
    }
    #endregion conversions

    #region IO

    /// <summary>
    /// An empty wrapper writes no items and reports success; Read treats a missing TypeName as
    /// null.
    /// </summary>
    public bool Write(GH_IWriter writer)
    {
      if (m_goo == null) return true;

      writer.SetString("TypeName", m_goo.GetType().AssemblyQualifiedName);

      //Create a new chunk for storing the wrapped object.
      string guid_str = string.Format("{0}", Guid.NewGuid());
      // ChunkID lets Read rebuild the child chunk name "Goo_" + id, so the two items must be
      // written together.
      writer.SetString("ChunkID", guid_str);
      GH_IWriter goo_chunk = writer.CreateChunk("Goo_" + guid_str);

      return m_goo.Write(goo_chunk);
    }
    public bool Read(GH_IReader reader)
    {
      // Cleared first, so a missing TypeName, a missing chunk or a rejected type leaves the
      // wrapper empty.
      m_goo = null;
      if (!reader.ItemExists("TypeName")) return true;

      string type_name = reader.GetString("TypeName");
      string guid_str = reader.GetString("ChunkID");

      GH_IReader goo_chunk = reader.FindChunk("Goo_" + guid_str);
      if (goo_chunk == null) return false;

      try
      {
        // After the prefix conversion, the type must resolve and implement IGH_GeometricGoo;
        // otherwise an error message is added and false is returned.
        type_name = GH_Convert.To_GH_ClassPrefixTypeName(type_name);
        Type t = FindType(type_name, typeof(IGH_Goo));
        if (t == null || !typeof(IGH_GeometricGoo).IsAssignableFrom(t))
        {
          reader.AddMessage("An error occured while instantiating geometric data: " + type_name + " is not a geometric data type.", GH_Message_Type.error);
          return false;
        }
        // The type needs a public parameterless constructor. Any exception here or in the inner
        // Read is reported as an error and returns false.
        object o = Activator.CreateInstance(t);
        m_goo = (IGH_GeometricGoo)o;
        return m_goo.Read(goo_chunk);
      }
      catch (System.Exception e)
      {
        reader.AddMessage("An error occured while instantiating geometric data: " + e.Message, GH_Message_Type.error);

        return false;
      }
    }

    /// <summary>
    /// Tries Type.GetType first, case-insensitive and without throwing, and accepts a result that
    /// fits base_type. Failing that, it scans the calling assembly's exported types that fit
    /// base_type. A type whose FullName appears in d, such as "Grasshopper.Kernel.Types.GH_Curve"
    /// inside an assembly-qualified string, is returned at once. Otherwise the first type whose
    /// short Name appears in d, in export order, is returned, or null if there is none.
    /// </summary>
    private Type FindType(string d, Type base_type)
    {
      try
      {
        Type namedType = Type.GetType(d, false, true);
        if (namedType != null && (base_type == null || base_type.IsAssignableFrom(namedType))) return namedType;
      }
      catch (Exception)
      {
      }

      Type[] exportedTypes = Assembly.GetCallingAssembly().GetExportedTypes();
      if (exportedTypes == null) return null;
      if (exportedTypes.Length == 0) return null;

      List<Type> names = new List<Type>();

      foreach (Type type in exportedTypes)
      {
        if ((base_type != null) && !base_type.IsAssignableFrom(type)) continue;

        if (d.Contains(type.FullName)) return type; 
        if (d.Contains(type.Name)) names.Add(type);
      }

      if (names.Count > 0) return names[0]; 

      return null; 
    }

    #endregion IO

    #region IGH_GeometricGoo

    #region properties
    /// <summary>
    /// An empty wrapper reports BoundingBox.Empty.
    /// </summary>
    public BoundingBox Boundingbox
    {
      get
      {
        if (m_goo == null) return BoundingBox.Empty;

        return m_goo.Boundingbox;
      }
    }

    public BoundingBox GetBoundingBox(Transform xform)
    {
      if (m_goo == null) return BoundingBox.Empty;

      return m_goo.GetBoundingBox(xform);
    }

    public void ClearCaches()
    {
      if (m_goo == null) return;

      m_goo.ClearCaches();
    }

    public bool LoadGeometry()
    {
      if (m_goo == null) return false;

      return m_goo.LoadGeometry();
    }

    public bool LoadGeometry(RhinoDoc doc)
    {
      if (m_goo == null) return false;

      return m_goo.LoadGeometry(doc);
    }

    public bool IsGeometryLoaded
    {
      get
      {
        if (m_goo == null) return false;

        return m_goo.IsGeometryLoaded;
      }
    }

    public bool IsReferencedGeometry
    {
      get
      {
        if (m_goo == null) return false;

        return m_goo.IsReferencedGeometry;
      }
    }

    public Guid ReferenceID
    {
      get
      {
        if (m_goo == null) return Guid.Empty;

        return m_goo.ReferenceID;
      }
      set
      {
        if (m_goo == null) return;

        m_goo.ReferenceID = value;
      }
    }
    #endregion properties

    #region transformations
    public IGH_GeometricGoo Transform(Transform xform)
    {
      // Null or invalid inner geometry returns null. Otherwise the transformed result comes back
      // from the inner object, not wrapped.
      if (!IsValid) return null;
      return m_goo.Transform(xform);
    }
    public IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      if (!IsValid) return null;
      return m_goo.Morph(xmorph);
    }
    #endregion transformations

    #region description
    public bool IsValid
    {
      get
      {
        if (m_goo == null) return false;
        return m_goo.IsValid;
      }
    }
    public string IsValidWhyNot
    {
      get
      {
        if (m_goo == null) return "Geometry data is a null reference.";
        return m_goo.IsValidWhyNot;
      }
    }
    public string TypeDescription
    {
      get
      {
        if (m_goo == null) return "A generic geometry wrapper object";
        // The inner description is put in braces, so "Curve" becomes "{Curve}". TypeName does the
        // same.
        return string.Format("{{{0}}}", m_goo.TypeDescription);
      }
    }
    public string TypeName
    {
      get
      {
        if (m_goo == null) return "Generic geometry";
        return string.Format("{{{0}}}", m_goo.TypeName);
      }
    }
    #endregion description

    #region casting
    /// <summary>
    /// Sources are tried in order: null, another wrapper, GH_Convert conversion, any geometric goo
    /// as is, then a GUID of a Rhino document object.
    /// </summary>
    public bool CastFrom(object source)
    {
      if (source == null) return false;

      //Test for wrapper objects
      if (source is GH_GeometricGooWrapper)
      {
        GH_GeometricGooWrapper ggw = (GH_GeometricGooWrapper)source;
        if (ggw.m_goo == null)
        {
          //We can always assign a null reference.
          m_goo = null;
          return true;
        }

        // The inner instance is shared with the source wrapper, not duplicated.
        m_goo = ggw.m_goo;
        return true;
      }

      //Test geometric goo for unwrapping.
      m_goo = GH_Convert.ToGeometricGoo(source);
      // If the conversion gives null, m_goo stays null from here. Any later false return therefore
      // leaves the wrapper empty.
      if (m_goo != null) return true;
      if (typeof(IGH_GeometricGoo).IsAssignableFrom(source.GetType()))
      {
        //The source is a part of the IGH_GeometricGoo family, don't
        //bother unwrapping or testing.
        IGH_GeometricGoo g_cast = (IGH_GeometricGoo)source;
        m_goo = g_cast;
        return true;
      }

      //Test referenced geometry.
      Guid id = Guid.Empty;
      // Looks the GUID up in the active Rhino document and builds referenced goo by object type,
      // loading its geometry straight away. A Brep with exactly one face becomes GH_Surface. A
      // missing object or any other object type returns false.
      if (GH_Convert.ToGUID(source, ref id, GH_Conversion.Both))
      {
        Rhino.DocObjects.RhinoObject rh_obj = Instances.ActiveRhinoDoc.Objects.Find(id);
        if (rh_obj != null)
        {
          if (rh_obj.ObjectType == Rhino.DocObjects.ObjectType.Point)
          {
            m_goo = new GH_Point(id);
            m_goo.LoadGeometry();
            return true;
          }
          if (rh_obj.ObjectType == Rhino.DocObjects.ObjectType.Curve)
          {
            m_goo = new GH_Curve(id);
            m_goo.LoadGeometry();
            return true;
          }
          if (rh_obj.ObjectType == Rhino.DocObjects.ObjectType.Surface)
          {
            m_goo = new GH_Surface(id);
            m_goo.LoadGeometry();
            return true;
          }
          if (rh_obj.ObjectType == Rhino.DocObjects.ObjectType.Brep)
          {
            if ((rh_obj.Geometry as Brep).Faces.Count == 1)
              m_goo = new GH_Surface(id);
            else
              m_goo = new GH_Brep(id);

            m_goo.LoadGeometry();
            return true;
          }
          if (rh_obj.ObjectType == Rhino.DocObjects.ObjectType.Mesh)
          {
            m_goo = new GH_Mesh(id);
            m_goo.LoadGeometry();
            return true;
          }
        }
      }

      return false;
    }
    /// <summary>
    /// An empty wrapper gives default(T) and false. If T can hold an IGH_GeometricGoo, such as
    /// object or IGH_Goo, the inner object itself is returned. Every other T goes to the inner
    /// object's CastTo.
    /// </summary>
    public bool CastTo<T>(out T target)
    {
      if (m_goo == null)
      {
        target = default(T);
        return false;
      }
      //Test for geometric goo.
      if (typeof(T).IsAssignableFrom(typeof(IGH_GeometricGoo)))
      {
        target = (T)(object)m_goo;
        return true;
      }

      //Use inner object's interface.
      return m_goo.CastTo<T>(out target);
    }
    #endregion casting

    public object ScriptVariable()
    {
      if (m_goo != null) return m_goo.ScriptVariable();
      return null;
    }

    #endregion IGH_GeometricGoo

    #region subclasses
    /// <summary>
    /// Editor proxy. Its value cannot be parsed from text and is set only by Construct.
    /// </summary>
    internal class GH_GeometricGooProxy : GH_GooProxy<GH_GeometricGooWrapper>
    {

      public GH_GeometricGooProxy(GH_GeometricGooWrapper owner) : base(owner) { }

      public override void Construct()
      {
        try
        {
          // The document editor fades out during the pick. The finally block brings it back even
          // if the getter throws.
          Instances.DocumentEditorFadeOut();

          IGH_GeometricGoo igeo = GH_GeometryGetter.GetGeometry();
          Owner.m_goo = igeo;
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }
      public override bool IsParsable
      {
        get
        {
          return false;
        }
      }

      public override string ToString()
      {
        if (Owner.m_goo == null) return "Null Geometry";
        return Owner.m_goo.ToString();
      }
      /// <summary>
      /// An invalid but referenced object gets one load attempt before validity is checked again.
      /// </summary>
      public override bool Valid
      {
        get
        {
          if (Owner == null) return false;
          if (Owner.IsValid) return true;

          //Force a loading procedure. This ensures that all objects that need it have been loaded.
          if (Owner.IsReferencedGeometry) Owner.LoadGeometry();
          return Owner.IsValid;
        }
      }

      /// <summary>
      /// Returns "none" when there is no owner, no inner object or no reference; otherwise it
      /// returns the GUID text.
      /// </summary>
      public string ReferenceID
      {
        get
        {
          if (Owner == null) return "none";
          if (Owner.m_goo == null) return "none";
          if (!Owner.m_goo.IsReferencedGeometry) return "none";
          return Owner.m_goo.ReferenceID.ToString();
        }
      }
    }

    #endregion subclasses
  }
}
