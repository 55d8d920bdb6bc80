using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.DocObjects;
using GH_IO.Serialization;
using System.Linq;
using System.ComponentModel;


namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// IGH_PreviewMeshData Defines the behaviour of a surface.
  /// </summary>
  public class GH_Surface : GH_GeometricGoo<Brep>, IGH_BakeAwareData, IGH_PreviewData, IGH_PreviewMeshData, IGH_RenderAwareData
  {
    #region IO Code + Constructors
    /// <summary>
    /// Guid.Empty means the surface is not a reference to a document object; Write relies on this
    /// to decide whether to embed geometry.
    /// </summary>
    private Guid m_ref_guid;
    /// <summary>
    /// Cached preview mesh and edge curves, rebuilt lazily and dropped whenever the geometry
    /// changes.
    /// </summary>
    private Mesh m_mesh;
    private Curve[] m_wires;

    /// <summary>
    /// Key for memoising face containment tests: ordered by u, then by v, with exact double
    /// comparison.
    /// </summary>
    private struct uv : IComparable<uv>
    {
    public double u;
    public double v;
    public uv(double nu, double nv) { u = nu; v = nv; }
    public int CompareTo(uv other)
    {
      int cmp = u.CompareTo(other.u);
      if (cmp == 0) cmp = v.CompareTo(other.v);
      return cmp;
    }
  }
    /// <summary>
    /// Cache of IsPointOnFace results; it must be cleared whenever the face geometry changes.
    /// </summary>
    private SortedDictionary<uv, bool> m_UV_LUT = new SortedDictionary<uv, bool>();

    /// <summary>
    /// Initializes an invalid Surface instance.
    /// </summary>
    public GH_Surface()
    {

    }

    /// <summary>
    /// Initializes a new instance based on a NURBS surface.
    /// If the supplied surface is undefined, this instance will be undefined aswell.
    /// </summary>
    /// <param name="srf">NURBS surface to use as content.</param>
    public GH_Surface(Surface srf) : base(srf == null ? null : srf.ToBrep()) { }

    /// <summary>
    /// Initializes a new instance based on a BRep.
    /// If the supplied BRep is undefined, or if it contains no faces,
    /// or if it contains more than one face,
    /// this instance will be undefined.
    /// </summary>
    /// <param name="brep">Brep to use as content.</param>
    public GH_Surface(Brep brep)
    {
      if (brep == null) return;
      // Breps with zero or several faces are rejected, leaving this instance without a value.
      if (brep.Faces.Count () != 1) return;

      m_value = brep;
    }

    /// <summary>
    /// Initializes a new instance and sets ReferenceID to a specified id.
    /// </summary>
    /// <param name="id">ID of object in Rhino document.</param>
    public GH_Surface(Guid id)
    {
      m_ref_guid = id;
    }

    /// <summary>
    /// Create a copy of a given Surface.
    /// If the source is invalid, this instance will also be invalid.
    /// </summary>
    /// <param name="other">Other instance to copy.</param>
    /// <exception cref="ArgumentNullException">If other is null.</exception>
    public GH_Surface(GH_Surface other)
    {
      if (other == null) throw new ArgumentNullException("other");

      ReferenceID = other.ReferenceID;
      // Deep copies, so transforming the duplicate never alters the original. Edge wires and the
      // UV cache are not copied and are rebuilt on demand.
      if (other.m_value != null) m_value = other.m_value.DuplicateBrep();
      if (other.m_mesh != null) m_mesh = other.m_mesh.DuplicateMesh();
    }

    /// <summary>
    /// Creates a duplicate of this surface.
    /// This method calls <see cref="DuplicateSurface"/>.
    /// </summary>
    public override IGH_Goo Duplicate()
    {
      return DuplicateSurface();
    }

    /// <summary>
    /// Creates a duplicate of this surface.
    /// This method calls <see cref="DuplicateSurface"/>.
    /// </summary>
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return DuplicateSurface();
    }

    /// <summary>
    /// Creates a duplicate of this surface.
    /// </summary>
    public GH_Surface DuplicateSurface()
    {
      return new GH_Surface(this); //Duplicate Constructor
    }

    #endregion

    #region properties

    /// <summary>
    /// Gets the boundingbox of this surface.
    /// </summary>
    public override BoundingBox Boundingbox
    {
      get
      {
        if (m_value == null) return BoundingBox.Empty;
        // The tight box is preferred; the loose box is used when the tight one is invalid.
        BoundingBox box = GH_Brep.BrepTightBoundingBox (m_value);
        if (box.IsValid) return box;
        return m_value.GetBoundingBox (true);
      }
    }

    /// <summary>
    /// Calculates a transformed boundingbox of this surface.
    /// </summary>
    /// <param name="xform">Transformation to apply on the surface.</param>
    /// <returns></returns>
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      if (m_value == null) return BoundingBox.Empty;
      return m_value.GetBoundingBox(xform);
    }

    /// <summary>
    /// Surface validity.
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
    /// Surface validity explanation.
    /// </summary>
    public override string IsValidWhyNot
    {
      get
      {
        return GH_Format.FormatBrepValidity(m_value, "Surface");
      }
    }

    /// <summary>
    /// Geometry is loaded if the internal value is set.
    /// </summary>
    public override bool IsGeometryLoaded
    {
      get
      {
        return (m_value != null);
      }
    }

    /// <summary>
    /// Gets the face of the surface.
    /// </summary>
    /// <since>5.0</since>
    public BrepFace Face
    {
      get
      {
        if (m_value == null)
          return null;

        // pull out the face.
        return m_value.Faces[0];
      }
    }
    /// <summary>
    /// Gets or sets the internal surface value.
    /// If <paramref name="value"/> contains more than 1 face, this method will throw.
    /// </summary>
    /// <exception cref="InvalidOperationException">If you try to assign a Brep with more than 1 face.</exception>
    /// <since>5.0</since>
    public override Brep Value
    {
      get { return m_value; }
      set
      {
        // The assignment happens before the face count check, so after the exception the
        // multi-face Brep is still stored.
        m_value = value;
        m_mesh = null;
        m_wires = null;
        m_UV_LUT.Clear();

        if (m_value != null && m_value.Faces.Count() > 1)
          throw new InvalidOperationException("GH_Surface cannot handle Breps with more than 1 face");
      }
    }

    #endregion
    #region casting methods
    public override string ToString()
    {
      return GH_Format.FormatSurface(this);
    }
    public override string TypeDescription
    {
      get { return "3D Surface with trims"; }
   }

    public override string TypeName
    {
      get { return "Surface"; }
    }
    public override Guid ReferenceID
    {
      get
      {
        return m_ref_guid;
      }
      set
      {
        m_ref_guid = value;
      }   
    }

    #endregion
    #region previewing
    /// <summary>
    /// Load referenced geometry.
    /// </summary>
    /// <param name="doc">Document to use for finding object</param>
    /// <returns>True on success, false on error</returns>
    /// <since>5.0</since>
    public override bool LoadGeometry(RhinoDoc doc)
    {
      // Drops any cached previews first, so a failed load does not leave stale ones behind.
      ClearCaches();
      if (!IsReferencedGeometry)
        return false;

      //Find object
      RhinoObject rhObj = doc.Objects.Find(m_ref_guid);

      if (rhObj == null) return false;

      if (rhObj.Geometry.ObjectType == ObjectType.Brep)
      {
        m_value = (Brep)rhObj.Geometry.Duplicate();
        // The referenced Brep is accepted only if it has a single face; otherwise the value is
        // cleared and loading fails.
        if (m_value.Faces.Count() > 1)
        {
          m_value = null;
          return false;
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// Frees cache memory.
    /// </summary>
    /// <since>5.0</since>
    public override void ClearCaches()
    {
      base.ClearCaches();
      m_UV_LUT.Clear();

      if (m_mesh != null)
      {
        m_mesh.Dispose();
        m_mesh = null;
      }

      if (m_wires != null)
      {
        foreach (Curve c in m_wires) c.Dispose();
        m_wires = null;
      }
    }

    #endregion
    #region transformation methods
    /// <summary>
    /// Morph surface using a transformation.
    /// </summary>
    /// <since>5.0</since>
    public override IGH_GeometricGoo Transform(Transform xform)
    {
      if (!IsValid) return null;

      // Non-similarity transforms such as projections need a deformable NURBS form to map
      // correctly.
      if ((xform.SimilarityType == TransformSimilarityType.NotSimilarity) && !(m_value.IsDeformable))
        m_value.MakeDeformable(); //Ensures proper NURBS perspective morhping

      m_value.Transform(xform);

      // A mirroring transform would invert the face normal, so the normal is flipped back.
      if (xform.SimilarityType == TransformSimilarityType.OrientationReversing) m_value.Flip();
      // Transformed geometry no longer matches the document object, so the reference is dropped.
      ReferenceID = Guid.Empty;

      // The transform is done in place, and the caches describe the old shape.
      ClearCaches();
      return this;
    }

    /// <summary>
    /// Morph surface using a morph.
    /// </summary>
    /// <since>5.0</since>
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      if (!IsValid) return null;
      if (m_value.IsDeformable != true) m_value.MakeDeformable();

      xmorph.Morph(m_value);
      ReferenceID = Guid.Empty;

      ClearCaches();
      return this;
    }

    public bool Untrim()
    {
      if (m_value == null)
        return false;

      // Replaces the trimmed face with its full underlying surface, which invalidates the UV cache
      // and the reference.
      m_value = m_value.Faces[0].DuplicateSurface().ToBrep();
      m_ref_guid = Guid.Empty;
      m_UV_LUT.Clear();

      return true;
    }

    public bool IsPointOnFace(double u, double v)
    {
      if (m_value == null)
        return false;

      uv uv_key = new uv(u, v);
      bool rc = false;
      if (m_UV_LUT.TryGetValue(uv_key, out rc))
        return rc;

      // Points on the trim boundary count as on the face; only the exterior is rejected.
      rc = m_value.Faces[0].IsPointOnFace(u, v) != PointFaceRelation.Exterior;
      m_UV_LUT.Add(uv_key, rc);
      return rc;
    }

    public bool IsPointOnDomain(double u, double v)
    {
      if (m_value == null) return false;

      Interval UD = m_value.Faces[0].Domain(0);
      Interval VD = m_value.Faces[0].Domain(1);

      // The domain test uses a tolerance, so a point slightly outside the interval ends still
      // passes.
      double rc = 1e-10; // EPSILON!

      if ((UD.Min - rc) > u) return false;
      if ((UD.Max + rc) < u) return false;
      if ((VD.Min - rc) > v) return false;
      if ((VD.Max + rc) < v) return false;
      return true;
    }
    #endregion
    #region serialization methods

    /// <summary>
    /// Serializes this instance to a Grasshopper writer object.
    /// </summary>
    /// <param name="writer">Writer to serialize to.</param>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetGuid("RefID", ReferenceID);

      // A referenced surface stores only its ID and is reloaded from the document on read.
      if (ReferenceID == Guid.Empty)
      {
        if (m_value != null)
        {
          byte[] data = GH_Convert.CommonObjectToByteArray(m_value);
          if (data != null) writer.SetByteArray("ON_Data", data);
        }
      }

      return true;
    }

    /// <summary>
    /// Deserializes this instance from a Grasshopper reader object.
    /// </summary>
    /// <param name="reader">Reader to deserialize from.</param>
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // The existing state is reset before reading, so entries missing from the file leave this
      // instance empty.
      ClearCaches();
      ReferenceID = Guid.Empty;
      m_value = null;
      ClearCaches();

      ReferenceID = reader.GetGuid("RefID");

      if (reader.ItemExists("ON_Data"))
      {
        byte[] data = reader.GetByteArray("ON_Data");
        m_value = GH_Convert.ByteArrayToCommonObject<Brep>(data);
      }

      return true;
    }

    #endregion
    #region methods

    /// <summary>
    /// See <see cref="M:Grasshopper.Kernel.Types.IGH_BakeAwareData.BakeGeometry"/> for more information.
    /// </summary>
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      if (m_value == null || !m_value.IsValid)
      {
        obj_guid = Guid.Empty;
        return false;
      }

      obj_guid = doc.Objects.AddBrep(m_value, att);
      return true;
    }

    /// <summary>
    /// See <see cref="M:Grasshopper.Kernel.Types.IGH_PreviewData.get_ClippingBox"/> for more information.
    /// </summary>
    public BoundingBox ClippingBox
    {
      get
      {
        if (m_value != null) return m_value.GetBoundingBox(false);
        if (m_mesh != null) return m_mesh.GetBoundingBox(false);
        return BoundingBox.Empty;
      }
    }

    /// <summary>
    /// See <see cref="M:Grasshopper.Kernel.Types.IGH_PreviewData.DrawViewportMeshes"/> for more information.
    /// </summary>
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      if (args.Pipeline.SupportsShading)
      {
        if (m_mesh == null)
        {
          if (m_value == null) return;
          var mp = args.MeshingParameters;
          if (mp == null)
            return;

          Mesh[] meshes = null;
          {
            meshes = Mesh.CreateFromBrep(m_value, mp);
          }

          // If meshing fails, an empty mesh is cached so meshing is not retried on every redraw.
          if (meshes == null)
            m_mesh = new Mesh();
          else if (meshes.Length == 1)
            m_mesh = meshes[0];
          else
          {
            m_mesh = new Mesh();
            foreach (Mesh M in meshes) m_mesh.Append(M);
          }
        }

        if (m_mesh == null) return;
        args.Pipeline.DrawMeshShaded(m_mesh, args.Material);
      }
    }

    /// <summary>
    /// See <see cref="M:Grasshopper.Kernel.Types.IGH_PreviewData.DrawViewportWires"/> for more information.
    /// </summary>
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      if (m_value == null) return;
      if (m_wires == null) m_wires = m_value.DuplicateEdgeCurves();
      if (m_wires == null) return;

      foreach (Curve c in m_wires)
      {
        args.Pipeline.DrawCurve(c, args.Color, 1);
      }
    }

    public Mesh[] GetPreviewMeshes()
    {
      if (m_mesh == null) return null;
      return new Mesh[] { m_mesh };
    }
    public void DestroyPreviewMeshes()
    {
      if (m_mesh == null) return;
      m_mesh.Dispose();
      m_mesh = null;
    }

    #endregion
    #region casting methods
    public override object ScriptVariable()
    {
      if (m_value == null) return null;
      // The shallow duplicate may share geometry data with the stored value.
      return m_value.DuplicateShallow();
    }

    public override bool CastFrom(object source)
    {
      ClearCaches();
      // The conversion works on a copy holding the current state, whose result is then copied
      // back.
      GH_Surface tmp = new GH_Surface();
      tmp.ReferenceID = this.ReferenceID;
      tmp.m_value = this.m_value;
      tmp.m_mesh = this.m_mesh;

      bool rc = GH_Convert.ToGHSurface(source, GH_Conversion.Both, ref tmp);

      this.ReferenceID = tmp.ReferenceID;
      this.m_value = tmp.m_value;
      this.m_mesh = tmp.m_mesh;

      return rc;
    }

    public override bool CastTo<T>(out T target)
    {
      if (m_value == null)
      {
        target = default(T);
        return false;
      }

      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_surface))
      {
        //Return duplicate of the underlying surface.
        Object tempOut = m_value.Faces[0].DuplicateSurface();
        target = (T)tempOut;
        return true;
      }

      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_brep))
      {
        Object temp = Value.DuplicateShallow();
        target = (T)temp;
        return true;
      }

      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_brepface))
      {
        // The face is returned without copying, so changes through it alter this surface.
        Object temp = m_value.Faces[0];
        target = (T)temp;
        return true;
      }

      target = default(T);
      return false;
    }

    public override IGH_GooProxy EmitProxy()
    {
      return new GH_SurfaceProxy(this);
    }

    public class GH_SurfaceProxy : GH_GooProxy<GH_Surface>
    {
      public GH_SurfaceProxy(GH_Surface Value)
        : base(Value)
      {
      }

      public override void Construct()
      {
        try
        {
          Instances.DocumentEditorFadeOut();
          // The document editor fades out while the user picks a surface; the finally block fades
          // it back in even if picking throws.
          var tmp = Grasshopper.Getters.GH_SurfaceGetter.GetSurface();
          if (tmp != null)
          {
            Owner.m_value = tmp.m_value;
            Owner.m_ref_guid = tmp.m_ref_guid;
            Owner.LoadGeometry();
          }
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }
      public override bool FromString(string In)
      {
        return false;
      }

      [Description("Object ID of referenced surface"), Category("Reference"), DisplayName("Object ID"), RefreshProperties(RefreshProperties.All)]
      public string ObjectID
      {
        get
        {
          // The ID can only be edited on referenced surfaces; an input that is not a valid Guid is
          // ignored silently.
          if (!Owner.IsReferencedGeometry)
            return "none";

          return "" + Owner.ReferenceID;
        }
        set
        {
          if (!Owner.IsReferencedGeometry)
            return;

          try
          {
            Guid id = new Guid(value);
            Owner.ReferenceID = id;
            Owner.ClearCaches();
            Owner.LoadGeometry();
          }
          catch (Exception)
          {}
        }
      }
      [Description("Number of edges"), Category("Topology")]
      public int EdgeCount
      {
        get
        {
          if (Owner.Value == null)
            return 0;

          return Owner.Value.Edges.Count();
        }
      }
      [Description("Number of vertices"), Category("Topology")]
      public int VertexCount
      {
        get
        {
          if (Owner.Value == null)
            return 0;

          return 0;
        }
      }
      [Description("Number of loops"), Category("Topology")]
      public int LoopCount
      {
        get
        {
          if (Owner.Value == null)
            return 0;

          return 1;
        }
      }

      [Description("Solid (closed) Surface"), Category("Properties")]
      public bool Solid
      {
        get
        {
          if (Owner.Value == null)
            return false;

          return Owner.Value.IsSolid;
        }
      }
      [Description("True if surface is trimmed"), Category("Properties")]
      public bool Trimmed
      {
        get
        {
          if (Owner.Value == null)
            return false;

          return !Owner.Value.IsSurface;
        }
      }
      [Description("Valid surface geometry"), Category("Properties")]
      public bool Planar
      {
        get
        {
          if (Owner.Value == null)
            return false;

          return Owner.Face.IsPlanar();
        }
      }

      [Description("True if surface is singular along u or v"), Category("Properties")]
      public bool Singular
      {
        get
        {
          if (Owner.Value == null)
            return false;

          if (Owner.Face.IsSingular(0))
            return true;
          if (Owner.Face.IsSingular(1))
            return true;
          return false;
        }
      }
      [Description("True if surface is closed along u or v"), Category("Properties")]
      public bool Closed
      {
        get
        {
          if (Owner.Value == null)
            return false;

          if (Owner.Face.IsClosed(0))
            return true;
          if (Owner.Face.IsClosed(1))
            return true;
          return false;
        }
      }
      [Description("True if surface is periodic along u or v"), Category("Properties")]
      public bool Periodic
      {
        get
        {
          if (Owner.Value == null)
            return false;

          if (Owner.Face.IsPeriodic(0))
            return true;
          if (Owner.Face.IsPeriodic(1))
            return true;
          return false;
        }
      }

      [Description("True if surface is deformable"), Category("Properties")]
      public bool Deformable
      {
        get
        {
          if (Owner.Value == null)
            return false;

          return Owner.Value.IsDeformable;
        }
      }

      [Description("Surface area"), Category("Geometry")]
      public string Area
      {
        get
        {
          if (Owner.Value == null)
            return "" + Double.NaN;

          var am = AreaMassProperties.Compute(Owner.Value);
          return string.Format("{0:0.000} {1}²", am.Area, GH_Format.RhinoUnitSymbol());
        }
      }
      [Description("Surface volume"), Category("Geometry")]
      public string Volume
      {
        get
        {
          if (Owner.Value == null)
            return "" + Double.NaN;

          if (!Owner.Value.IsSolid)
            return "Non-solid surface";
          if (!Owner.Value.IsManifold)
            return "Non-manifold surface";

          var vm = VolumeMassProperties.Compute(Owner.Value);
          return string.Format("{0:0.000} {1}³", vm.Volume, GH_Format.RhinoUnitSymbol());
        }
      }
    }

    #endregion
  }
}
