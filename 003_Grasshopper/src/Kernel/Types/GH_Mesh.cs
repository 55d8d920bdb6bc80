using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using Rhino.Display;
using Rhino;
using Rhino.DocObjects;
using System.ComponentModel;
using Rhino.Runtime;
using Grasshopper.Getters;
using GH_IO.Serialization;
using Rhino.Geometry.Intersect;

using Grasshopper;
using System.Linq;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Defines a Grasshopper Mesh wrapper type.
  /// </summary>
  public class GH_Mesh : GH_GeometricGoo<Mesh>, IGH_BakeAwareData, IGH_PreviewData, IGH_RenderAwareData
  {
    private Guid m_ref_guid = Guid.Empty;

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the Mesh goo class.
    /// </summary>
    public GH_Mesh()
    { }
    /// <summary>
    /// Initializes a new instance of the Mesh goo class.
    /// </summary>
    public GH_Mesh(Mesh mesh)
      : base(mesh)
    { }
    /// <summary>
    /// Initializes a new instance of the Mesh goo class.
    /// </summary>
    public GH_Mesh(Guid id)
    {
      m_ref_guid = id;
    }
    /// <summary>
    /// Creates a duplicate of the input Mesh goo class.
    /// </summary>
    /// <param name="other">Mesh goo to duplicate.</param>
    public GH_Mesh(GH_Mesh other)
    {
      // The mesh is deep-copied so the duplicate can be transformed without altering the source; a
      // null mesh stays null.
      if(other.m_value != null)
        m_value = other.m_value.DuplicateMesh();
      m_ref_guid = other.m_ref_guid;
    }
    #endregion

    #region Duplicates
    /// <summary>
    /// Creates a duplicate of this Mesh.
    /// </summary>
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return DuplicateMesh();
    }
    /// <summary>
    /// Creates a new Geometry goo instance which duplicates all geometries.
    /// </summary>
    public GH_Mesh DuplicateMesh()
    {
      return new GH_Mesh(this);
    }
    #endregion

    #region Validity
    /// <summary>
    /// Gets a value indicating whether the mesh is present and valid.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        if (m_value == null) return false;
        return m_value.IsValid;
      }
    }

    /// <summary>
    /// Gets a description of why the mesh is invalid.
    /// </summary>
    public override string IsValidWhyNot
    {
      get { return GH_Format.FormatMeshValidity(m_value, "Mesh"); }
    }
    #endregion

    #region Boundingbox
    /// <summary>
    /// Boundingbox in world coordinates.
    /// </summary>
    public override Rhino.Geometry.BoundingBox Boundingbox
    {
      get
      {
        if (m_value == null) return BoundingBox.Empty;
        return m_value.GetBoundingBox(true);
      }
    }

    public override BoundingBox GetBoundingBox(Transform xform)
    {
      if (m_value == null) return BoundingBox.Empty;
      return m_value.GetBoundingBox(xform);
    }
    #endregion

    #region Similarity
    /// <summary>
    /// Gets a value indicating whether the mesh geometry is loaded.
    /// </summary>
    public override bool IsGeometryLoaded
    {
      get { return !(m_value == null); }
    }

    /// <summary>
    /// Formats the value.
    /// </summary>
    public override string ToString()
    {
      return GH_Format.FormatMesh(this);
    }

    /// <summary>
    /// Mesh goo type descriptor.
    /// </summary>
    public override string TypeDescription
    {
      get { return "3D Polygonal mesh"; }
    }

    /// <summary>
    /// Mesh goo type name.
    /// </summary>
    public override string TypeName
    {
      get { return "Mesh"; }
    }
    #endregion

    #region Reference Geometry
    /// <summary>
    /// Gets or sets the geometry reference ID.
    /// </summary>
    public override Guid ReferenceID
    {
      get { return m_ref_guid; }
      set { m_ref_guid = value; }
    }
    /// <summary>
    /// Triggers a loader that will determine geometry at runtime.
    /// </summary>
    public override void ClearCaches()
    {
      // Only referenced meshes are dropped, because they can be reloaded from the document; a
      // local mesh has no other source.
      if (IsReferencedGeometry)
        m_value = null;
    }
    /// <summary>
    /// Applies the current reference IDs to simple Value parameter.
    /// </summary>
    /// <returns>True on success, or False on failure.</returns>
    public override bool LoadGeometry(RhinoDoc doc)
    {
      RhinoObject obj = doc.Objects.Find(ReferenceID);
      if (obj == null) return false;
      // Only a mesh object is accepted; any other geometry type under the ID fails the load.
      if (obj.Geometry.ObjectType == ObjectType.Mesh)
      {
        m_value = obj.Geometry as Mesh;
        if (m_value != null)
          m_value = m_value.DuplicateMesh();
        return true;
      }

      return false;
    }
    #endregion

    #region Transformations
    /// <summary>
    /// Transforms Mesh.
    /// </summary>
    public override IGH_GeometricGoo Transform(Transform xform)
    {
      if (!IsValid) return null;
      m_value.Transform(xform);
      // An orientation-reversing transform such as a mirror would turn faces inside out, so they
      // are flipped back.
      if (xform.SimilarityType == TransformSimilarityType.OrientationReversing)
        m_value.Flip(true, true, true);
      // After a transform the geometry no longer equals the document object, so the reference is
      // dropped.
      ReferenceID = Guid.Empty;

      return this;
    }

    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      if (!IsValid) return null;
      xmorph.Morph(m_value);
      // A morph alters the geometry, so it is no longer the referenced document object.
      ReferenceID = Guid.Empty;

      return this;
    }
    #endregion

    #region I/O
    /// <summary>
    /// Writes this Mesh to a serialization archive.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // Serialize reference ID no matter what.
      writer.SetGuid("RefID", ReferenceID);

      // Serialize Mesh geometry only if it does not exist on the Rhino document.
      if (ReferenceID == Guid.Empty && m_value != null)
      {
        // Conversion can fail and return null; then no geometry entry is written and the mesh
        // reads back as null.
        byte[] bytes = GH_Convert.CommonObjectToByteArray(m_value);
        if (bytes != null)
          writer.SetByteArray("ON_Data", bytes);
      }

      return true;
    }
    /// <summary>
    /// Reads this Mesh from a serialization archive.
    /// </summary>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Clear the data
      ReferenceID = Guid.Empty;
      // Value is cleared before the new reference is read, so ClearCaches has nothing left to
      // reload from the old ID.
      Value = null;
      ClearCaches();

      // Deserialize RefGuid first. Geometry hasn't been loaded yet.
      ReferenceID = reader.GetGuid("RefID");

      // Try to see if serialized data is present.
      if (reader.ItemExists("ON_Data"))
      {
        // Try and load the MESH geometry
        byte[] bytes = reader.GetByteArray("ON_Data");
        // A referenced mesh normally has no ON_Data entry and stays null until LoadGeometry runs.
        m_value = GH_Convert.ByteArrayToCommonObject<Mesh>(bytes);
      }

      // A missing or unreadable mesh still returns true and leaves the value null.
      return true; // We never fail on I/O
    }
    #endregion

    #region IGH_BakeAwareData implementation
    /// <summary>
    /// Bake geometry to a Rhino document.
    /// </summary>
    /// <param name="doc">Document receiving baked objects.</param>
    /// <param name="att">
    /// Optional geometry attributes. If none is given, the current Rhino object attributes 
    /// should be used.
    /// </param>
    /// <param name="obj_guid">ID of object created on successful bake.</param>
    /// <returns>True on success, false on failure.</returns>
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      if (!IsValid)
      {
        obj_guid = Guid.Empty;
        return false;
      }
      obj_guid = doc.Objects.AddMesh(Value, att);
      return true;
    }
    #endregion

    #region IGH_PreviewData implementation

    public BoundingBox ClippingBox
    {
      get { return Boundingbox; }
    }

    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      if (m_value == null) return;

      // Mesh color wins over shader.
      if (args.Pipeline.SupportsShading)
      {
        // Vertex colours take precedence over the preview material whenever any are present.
        if (m_value.VertexColors.Count() > 0)
          args.Pipeline.DrawMeshFalseColors(m_value);
        else
          args.Pipeline.DrawMeshShaded(m_value, args.Material);
      }
    }

    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      // Wires are drawn only when the global mesh-edge preview setting is on.
      if(CentralSettings.PreviewMeshEdges)
      {
        if (m_value == null) return;
      
        args.Pipeline.DrawMeshWires(m_value,args.Color,1);
      }
      
    }
    #endregion
    #region casting methods
    public override bool CastFrom(object source)
    {
      GH_Mesh obj = this;
      return GH_Convert.ToGHMesh(source, GH_Conversion.Both, ref obj);        
    }

    public override bool CastTo<T>(out T target)
    {
      // Succeeds only for targets that can hold the RhinoCommon mesh type; the caller receives a
      // shallow duplicate rather than the stored instance.
      if (m_value != null && typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_mesh))
      {
        object ptr = m_value.DuplicateShallow();
        target = (T)ptr;
        return true;
      }
      target = default(T);
      return false;
    }

    public override object ScriptVariable()
    {
      return m_value == null ? null : m_value.DuplicateShallow();
    }
    #endregion
    /// <summary>
    /// Creates a graphical proxy for this data type.
    /// </summary>
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_MeshProxy(this);
    }
    /// <summary>
    /// Provides a graphical editable proxy for Grasshopper Mesh types.
    /// </summary>
    public class GH_MeshProxy : GH_GooProxy<GH_Mesh>
    {
      public GH_MeshProxy(GH_Mesh Value)
        : base(Value)
      { }

      public override void Construct()
      {
        try
        {
          // The editor is faded out while picking, and the finally block restores it even when
          // picking throws.
          Instances.DocumentEditorFadeOut();
          GH_Mesh val = GH_MeshGetter.GetMesh();
          if (val != null)
          {
            // The picked mesh and its reference replace the owner's state together so they stay
            // consistent.
            Owner.m_value = val.m_value;
            Owner.m_ref_guid = val.m_ref_guid;
            Owner.LoadGeometry();
          }
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }

      #region properties
      [Description("Object ID of referenced mesh")]
      [Category("Reference")]
      [DisplayName("Object ID")]
      [RefreshProperties(RefreshProperties.All)]
      public string ObjectID
      {
        get
        {
          if (Owner.IsReferencedGeometry)
            return string.Format("{0}", Owner.ReferenceID);
          else
            return "none";
        }
        set
        {
          // The ID can only be edited on an already-referenced mesh, never to convert a local one.
          if (Owner.IsReferencedGeometry == false)
            return;

          try
          {
            // Malformed GUID text throws and is swallowed, leaving the previous reference
            // unchanged.
            Guid guid = new Guid(value);
            Owner.ReferenceID = guid;
            Owner.ClearCaches();
            Owner.LoadGeometry();
          }
          catch (Exception)
          {
          }
        }
      }

      [Description("Number of faces")]
      [Category("Topology")]
      public int FaceCount
      {
        get
        {
          // A null mesh reports zero counts instead of throwing.
          return (Owner.Value == null ? 0 : Owner.Value.Faces.Count());
        }
      }

      [Description("Number of edges")]
      [Category("Topology")]
      public int EdgeCount
      {
        get
        {
          return (Owner.Value == null ? 0 : Owner.Value.TopologyEdges.Count);
        }
      }

      [Description("Number of vertices")]
      [Category("Topology")]
      public int VertexCount
      {
        get
        {
          return (Owner.Value == null ? 0 : Owner.Value.Vertices.Count());
        }
      }

      [Description("Solid (closed) Brep")]
      [Category("Topology")]
      public bool Solid
      {
        get
        {
          return (Owner.Value == null ? false : Owner.Value.IsClosed);
        }
      }

      [Description("Manifold Brep geometry")]
      [Category("Topology")]
      public bool Manifold
      {
        get
        {
          if (Owner.Value == null) return false;
          bool oriented, hact;
          // The oriented and boundary outputs are discarded; only the manifold result is shown.
          return Owner.Value.IsManifold(true, out oriented, out hact);
        }
      }

      [Description("Added surface area of all faces")]
      [Category("Geometry")]
      public string Area
      {
        get
        {
          if (Owner.Value == null) { return string.Format("{0}", double.NaN); }
          AreaMassProperties amp = AreaMassProperties.Compute(Owner.Value);
          return string.Format("{0:0.000} {1}²", amp.Area, GH_Format.RhinoUnitSymbol());
        }
      }

      [Description("Volume of closed Brep")]
      [Category("Geometry")]
      public string Volume
      {
        get
        {
          if (Owner.Value == null) { return string.Format("{0}", double.NaN); }
          // Volume is computed only for closed manifold meshes; other cases return a label text
          // instead of a number.
          if (Solid == false) { return "Non-solid Mesh"; }
          if (Manifold == false) { return "Non-manifold Mesh"; }
          VolumeMassProperties vmp = VolumeMassProperties.Compute(Owner.Value);
          return string.Format("{0:0.000} {1}³", vmp.Volume, GH_Format.RhinoUnitSymbol());
        }
      }
      #endregion

    }
  }
}
