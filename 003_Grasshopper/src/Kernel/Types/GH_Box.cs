using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Getters;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Utility;
using Rhino.Geometry;
using Rhino;
using Rhino.DocObjects;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Access to Rhino's Box class.
  /// Box extends the IGH_GeometricGoo.
  /// </summary>
  public class GH_Box : 
    GH_GeometricGoo<Rhino.Geometry.Box>, 
    IGH_BakeAwareData, 
    IGH_PreviewData, 
    IGH_RenderAwareData
  {
    /// <summary>
    /// This is a lazily built preview mesh. ClearCaches disposes it, so every change to the box
    /// must call ClearCaches or the preview will be out of date.
    /// </summary>
    private Mesh m_mesh = null;
    private Guid m_ref_id = Guid.Empty;
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the GH_Box class.
    /// </summary>
    public GH_Box()
    {
    }
    /// <summary>
    /// Initializes a new instance of the GH_Box class based on box data.
    /// </summary>
    /// <param name="box">Box data.</param>
    public GH_Box(Rhino.Geometry.Box box)
      : base(box)
    {
      // An invalid box is repaired with MakeValid if possible; if it can't be repaired it is kept
      // as is, so IsValid can still be false.
      if (!m_value.IsValid)
        m_value.MakeValid();
    }
    /// <summary>
    /// Initializes a new instance of the GH_Box class based on boundingbox data.
    /// </summary>
    /// <param name="box">Box data.</param>
    public GH_Box(Rhino.Geometry.BoundingBox box)
      : base(new Rhino.Geometry.Box(box))
    {
    }
    /// <summary>
    /// Initializes a new instance of the GH_Box class based on a reference.
    /// This object will not hold any actual data, but will
    /// retrieve its data from a referenced object in the primary
    /// Rhino document, if any.
    /// </summary>
    /// <param name="id">Document ID refering to a Rhino geometry object.</param>
    public GH_Box(Guid id)
    {
      m_ref_id = id;
      // A referenced box carries no geometry until LoadGeometry fills in the value from the
      // document.
      m_value = Rhino.Geometry.Box.Unset;
    }
    /// <summary>
    /// Initializes a new instance of the GH_Box class by copying an existing instance.
    /// </summary>
    /// <param name="other">Item to copy.</param>
    public GH_Box(GH_Box other)
    {
      if (other == null) { throw new ArgumentNullException("other"); }
      // Setting the value before ReferenceID matters: a non-empty ID resets the value to Unset, so
      // a copy of a referenced box is left unloaded.
      Value = other.Value;
      ReferenceID = other.ReferenceID;
    }
    /// <summary>
    /// Duplicate this instance as an IGH_Goo.
    /// Must be overridden by all derived classes of IGH_Goo.
    /// </summary>
    /// <returns></returns>
    public override IGH_Goo Duplicate()
    {
      return DuplicateBox();
    }
    /// <summary>
    /// Duplicate this instance as an IGH_GeometricGoo
    /// Must be overriden by all derived classes of IGH_GeometricGoo
    /// </summary>
    /// <returns></returns>
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return DuplicateBox();
    }
    /// <summary>
    /// Duplicate this instance as a GH_Box.
    /// </summary>
    /// <returns></returns>
    public GH_Box DuplicateBox()
    {
      return new GH_Box(this);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets and Sets the Value (box) of this instance.
    /// Invalid boxes are made valid if possible.
    /// </summary>
    public override Box Value
    {
      get 
      {
        return base.Value;
      }
      set
      {
        // The box is a struct passed by value, so MakeValid changes only this local copy, which is
        // then stored.
        if (!value.IsValid)
          value.MakeValid();
        base.Value = value;
      }
    }
    /// <summary>
    /// Gets a value indicating whether the box is valid.
    /// </summary>
    public override bool IsValid
    {
      get { return m_value.IsValid; }
    }
    /// <summary>
    /// Gets a message describing why IsValid to return false, or empty string if IsValid is true.
    /// </summary>
    public override string IsValidWhyNot
    {
      get { return GH_Format.FormatBoxValidity(m_value, "Box"); }
    }
    /// <summary>
    /// Retrieves the boundingbox of this box.
    /// In cases where the boundingbox could not be computed
    /// or provided, BoundingBox.Empty is returned.
    /// </summary>
    public override BoundingBox Boundingbox
    {
      get
      {
        if (!m_value.IsValid)
          return BoundingBox.Empty;
        else
          return m_value.BoundingBox;
      }
    }
    /// <summary>
    /// Computes a world-axis aligned boundingbox for this geometry under
    /// the given transformation. If the geometry could not be calculated,
    /// an empty boundingbox is returned.
    /// </summary>
    /// <param name="xform">Transformation to apply to boundingbox.</param>
    /// <returns></returns>
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      if (!m_value.IsValid)
        return BoundingBox.Empty;

      // Transforming all 8 corners and merging them gives a world-aligned box that holds the
      // transformed box even under rotation or shear.
      Point3d[] corners = m_value.GetCorners();
      BoundingBox bb = BoundingBox.Empty;

      for (int i = 0; i <= corners.Length - 1; i++)
      {
        corners[i].Transform(xform);
        bb.Union(corners[i]);
      }

      return bb;
    }
    /// <summary>
    /// Gets a pretty TypeDescription for this type.
    /// </summary>
    public override string TypeDescription
    {
      get { return "3D oriented box"; }
    }
    /// <summary>
    /// Gets the type name for this type.
    /// </summary>
    public override string TypeName
    {
      get { return "Box"; }
    }
    /// <summary>
    /// Formats data.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return GH_Format.FormatBox(this);
    }
    /// <summary>
    /// Object ID of reference geometry.
    /// Default value is <b>Guid.Empty</b>
    /// </summary>
    public override Guid ReferenceID
    {
      get
      {
        return m_ref_id;
      }
      set
      {
        m_ref_id = value;
        // A new non-empty ID drops the stored geometry, because it may not match the new object.
        // An empty ID keeps the current value.
        if (!m_ref_id.Equals(Guid.Empty))
          m_value = Rhino.Geometry.Box.Unset;
        ClearCaches();
      }
    }
    /// <summary>
    /// Since this class derives from GH_GeometricGoo, 
    /// it can contain either live Rhino geometry, or
    /// a reference ID pointing to some Rhino document.
    /// </summary>
    public override bool IsGeometryLoaded
    {
      get { return m_value.IsValid; }
    }
    /// <summary>
    /// Load referenced geometry into the value slot.
    /// </summary>
    /// <param name="doc">Document to source geometry from.</param>
    /// <returns>True if loading succeeded, false otherwise.</returns>
    public override bool LoadGeometry(RhinoDoc doc)
    {
      // purge existing caches
      ClearCaches();
      // find rhino object
      RhinoObject rh_obj = doc.Objects.Find(m_ref_id);
      // If the object is missing or has no geometry, false is returned. The value stays Unset
      // after ClearCaches, so the box remains unloaded.
      if (rh_obj == null)
        return false;
      // validate rhino object
      if (rh_obj.Geometry == null)
        return false;
      // validate geometry
      m_value = new Rhino.Geometry.Box(rh_obj.Geometry.GetBoundingBox(true));
      return true;
    }
    /// <summary>
    /// Clear out the cached values. In the case of referenced geometry,
    /// this also clears the box value.
    /// </summary>
    public override void ClearCaches()
    {
      // Referenced boxes are reset here so they load again from the document. Local boxes keep
      // their value and lose only the mesh.
      if (IsReferencedGeometry)
        m_value = Rhino.Geometry.Box.Unset;
      if (m_mesh != null)
      {
        m_mesh.Dispose();
        m_mesh = null;
      }
    }
    /// <summary>
    /// Transform Box by doing an in-place modification or returning an entirely
    /// different type of IGH_GeometricGoo.
    /// </summary>
    /// <param name="xform">Transform to apply.</param>
    /// <returns></returns>
    public override IGH_GeometricGoo Transform(Transform xform)
    {
      if (!IsValid)
        return null;
      // A box can't stay a box under shear or non-uniform scaling, so it is turned into its Brep,
      // curve or point, and that is transformed and returned instead.
      if (xform.SimilarityType == TransformSimilarityType.NotSimilarity)
      {
        Brep b = null;
        Curve c = null;
        Rhino.Geometry.Point p = null;
        Geometry(ref b, ref c, ref p);
        if (b != null)
        {
          b.Transform(xform);
          return new GH_Brep(b);
        }
        if (c != null)
        {
          c.Transform(xform);
          return new GH_Curve(c);
        }
        if (p != null)
        {
          p.Transform(xform);
          return new GH_Point(p.Location);
        }
      }
      // Here the transform is a similarity, or the geometry could not be made. The box is changed
      // in place and becomes local geometry.
      m_value.Transform(xform);
      m_value.MakeValid();
      m_ref_id = Guid.Empty;
      ClearCaches();
      return this;
    }
    /// <summary>
    /// Morph Box by doing an in-place modification or returning an entirely
    /// different type of IGH_GeometricGoo.
    /// </summary>
    /// <param name="xmorph">Morph to apply.</param>
    /// <returns></returns>
    public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      // Unlike Transform, an invalid box comes back unchanged, not null.
      if (!IsValid)
        return this;
      Brep b = null;
      Curve c = null;
      Rhino.Geometry.Point p = null;
      Geometry(ref b, ref c, ref p);
      if (b != null)
      {
        xmorph.Morph(b);
        return new GH_Brep(b);
      }
      if (c != null)
      {
        // The line is turned into a NURBS curve before morphing, because a morphed line usually no
        // longer fits a straight-line curve.
        c = c.ToNurbsCurve();
        xmorph.Morph(c);
        return new GH_Curve(c);
      }
      if (p != null)
      {
        xmorph.Morph(p);
        return new GH_Point(p.Location);
      }
      return null;
    }

    /// <summary>
    /// Returns a new Brep that represents the same geometry as this Box does, or
    /// null if this is impossible. The caller of this function owns
    /// the returned brep.
    /// </summary>
    /// <returns>New brep-version of the box.</returns>
    public Brep Brep()
    {
      bool x_singleton = m_value.X.IsSingleton;
      bool y_singleton = m_value.Y.IsSingleton;
      bool z_singleton = m_value.Z.IsSingleton;
      // A box that is flat in two or three directions is a line or a point and has no surface, so
      // null is returned.
      if ((x_singleton && y_singleton && z_singleton))
        return null; // Nope.
      if ((x_singleton && y_singleton))
        return null;
      if ((x_singleton && z_singleton))
        return null;
      if ((y_singleton && z_singleton))
        return null;

      Point3d[] corners = null;
      // These checks are mutually exclusive, since any two of them being true would have returned
      // above. A flat box becomes one four-corner planar face at 0.001 tolerance.
      if (x_singleton)
        corners = new Point3d[] {
       m_value.PointAt(0.0, 0.0, 0.0),
       m_value.PointAt(0.0, 1.0, 0.0),
       m_value.PointAt(0.0, 1.0, 1.0),
       m_value.PointAt(0.0, 0.0, 1.0)
      };
      if (y_singleton)
        corners = new Point3d[]{
      m_value.PointAt(0.0, 0.0, 0.0),
      m_value.PointAt(1.0, 0.0, 0.0),
      m_value.PointAt(1.0, 0.0, 1.0),
      m_value.PointAt(0.0, 0.0, 1.0)
      };
      if (z_singleton)
        corners = new Point3d[] {
       m_value.PointAt(0.0, 0.0, 0.0),
       m_value.PointAt(1.0, 0.0, 0.0),
       m_value.PointAt(1.0, 1.0, 0.0),
       m_value.PointAt(0.0, 1.0, 0.0)
      };

      if (corners != null)
      {
        return Rhino.Geometry.Brep.CreateFromCornerPoints(corners[0], corners[1], corners[2], corners[3], 0.001);
      }
      else
        return Rhino.Geometry.Brep.CreateFromBox(m_value);
    }
    /// <summary>
    /// Returns a new Mesh that represents an approximate guess of where
    /// this box is.
    /// </summary>
    /// <returns></returns>
    public Mesh Mesh()
    {
      // Each of the 6 faces gets its own 4 vertices instead of sharing 8 corners, so normals are
      // not averaged across edges and the shading stays flat. A face's indices are the 4 vertices
      // added just before it.
      Mesh msh = new Mesh();
      Point3d p0 = m_value.PointAt(0, 0, 0);
      Point3d p1 = m_value.PointAt(1, 0, 0);
      Point3d p2 = m_value.PointAt(1, 1, 0);
      Point3d p3 = m_value.PointAt(0, 1, 0);
      Point3d p4 = m_value.PointAt(0, 0, 1);
      Point3d p5 = m_value.PointAt(1, 0, 1);
      Point3d p6 = m_value.PointAt(1, 1, 1);
      Point3d p7 = m_value.PointAt(0, 1, 1);
      msh.Vertices.Add(p0);
      msh.Vertices.Add(p3);
      msh.Vertices.Add(p2);
      msh.Vertices.Add(p1);
      msh.Faces.AddFace(0, 1, 2, 3);
      msh.Vertices.Add(p3);
      msh.Vertices.Add(p0);
      msh.Vertices.Add(p4);
      msh.Vertices.Add(p7);
      msh.Faces.AddFace(4, 5, 6, 7);
      msh.Vertices.Add(p0);
      msh.Vertices.Add(p1);
      msh.Vertices.Add(p5);
      msh.Vertices.Add(p4);
      msh.Faces.AddFace(8, 9, 10, 11);
      msh.Vertices.Add(p1);
      msh.Vertices.Add(p2);
      msh.Vertices.Add(p6);
      msh.Vertices.Add(p5);
      msh.Faces.AddFace(12, 13, 14, 15);
      msh.Vertices.Add(p2);
      msh.Vertices.Add(p3);
      msh.Vertices.Add(p7);
      msh.Vertices.Add(p6);
      msh.Faces.AddFace(16, 17, 18, 19);
      msh.Vertices.Add(p4);
      msh.Vertices.Add(p5);
      msh.Vertices.Add(p6);
      msh.Vertices.Add(p7);
      msh.Faces.AddFace(20, 21, 22, 23);
      msh.Normals.ComputeNormals();

      return msh;
    }
    /// <summary>
    /// Returns a primary geometric object representing the box.
    /// </summary>
    /// <param name="brp">Brep output, will be null if no brp output is possible.</param>
    /// <param name="crv">Curve output, will be null if no crv output is possible.</param>
    /// <param name="pt">Point output, will be null if no point ouput is possible.</param>
    /// <returns></returns>
    public bool Geometry(ref Brep brp, ref Curve crv, ref Rhino.Geometry.Point pt)
    {
      brp = null;
      crv = null;
      pt = null;

      bool x_singleton = m_value.X.IsSingleton;
      bool y_singleton = m_value.Y.IsSingleton;
      bool z_singleton = m_value.Z.IsSingleton;
      // The checks go from the most degenerate case to the least, so a box flat in all three
      // directions becomes a point, not a line.
      if (x_singleton && y_singleton && z_singleton)
      { 
        pt = new Rhino.Geometry.Point(Value.Center);
        return true;
      }
      if (x_singleton && y_singleton)
      {
        // Only the Z interval has length here, so the line runs from parameter 0 to 1 along Z.
        crv = new Rhino.Geometry.LineCurve(Value.PointAt(0, 0, 0), Value.PointAt(0, 0, 1));
        return true;
      }
      if (x_singleton && z_singleton)
      {
        crv = new Rhino.Geometry.LineCurve(Value.PointAt(0, 0, 0), Value.PointAt(0, 1, 0));
        return true;
      }
      if (y_singleton && z_singleton)
      {
        crv = new Rhino.Geometry.LineCurve(Value.PointAt(0, 0, 0), Value.PointAt(1, 0, 0));
        return true;
      }
      brp = this.Brep();
      // False is returned only when no Brep could be made for a box with two or three real
      // dimensions.
      return brp != null;
    }
    #endregion

    #region Casting methods
    /// <summary>
    /// Attempt to cast an object to something that can be accepted by GH_Box.
    /// </summary>
    /// <param name="source">External object to use as input for GH_Box.</param>
    /// <returns>True if the object could be cast successfully,
    /// false if the cast failed, or the object is null.</returns>
    public override bool CastFrom(object source)
    {
      ClearCaches();
      // The conversion runs on a working copy, and the result is copied back. Value is set before
      // ReferenceID, so a referenced result keeps only its ID and is left unloaded.
      GH_Box new_cc = new GH_Box();
      new_cc.Value = this.Value;
      new_cc.ReferenceID = this.ReferenceID;
      bool r = GH_Convert.ToGHBox(source, GH_Conversion.Both, ref new_cc);
      this.Value = new_cc.Value;
      this.ReferenceID = new_cc.ReferenceID;
      return r;
    }
    /// <summary>
    /// Convert this instance to another type. Typically, you will only
    /// be casting to the same type as Value, or a GH_Primitive-derived type.
    /// </summary>
    /// <typeparam name="T">Type to cast Box to.</typeparam>
    /// <param name="target">Variable to assign result to.</param>
    /// <returns></returns>
    public override bool CastTo<T>(out T target)
    {
      // Only Rhino Box targets, or their base types such as object, are supported. Every other
      // type returns false with a default target.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_box))
      {
        object o = m_value;
        target = (T)o; return true;
      }
      target = default(T); return false;
    }
    #endregion

    #region IO chunks
    /// <summary>
    /// Writes the GH_Box to an IO chunk.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    public override bool Write(GH_IWriter writer)
    {
      writer.SetGuid("RefID", m_ref_id);

      writer.SetPlane("Plane", new GH_IO.Types.GH_Plane(
        m_value.Plane.Origin.X, m_value.Plane.Origin.Y, m_value.Plane.Origin.Z,
        m_value.Plane.XAxis.X, m_value.Plane.XAxis.Y, m_value.Plane.XAxis.Z,
        m_value.Plane.YAxis.X, m_value.Plane.YAxis.Y, m_value.Plane.YAxis.Z
        ));
      writer.SetInterval1D("X", new GH_IO.Types.GH_Interval1D(m_value.X[0], m_value.X[1]));
      writer.SetInterval1D("Y", new GH_IO.Types.GH_Interval1D(m_value.Y[0], m_value.Y[1]));
      writer.SetInterval1D("Z", new GH_IO.Types.GH_Interval1D(m_value.Z[0], m_value.Z[1]));
      return true;
    }

    /// <summary>
    /// Reads a GH_Box from an IO chunk.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public override bool Read(GH_IReader reader)
    {
      ClearCaches();
      m_ref_id = Guid.Empty;
      // The box is reset before reading, so a chunk without "RefID" gives a local box. A missing
      // plane or interval entry is left to the reader methods.
      m_value = Rhino.Geometry.Box.Unset;

      reader.TryGetGuid("RefID", ref m_ref_id);

      GH_IO.Types.GH_Plane plane = reader.GetPlane("Plane");
      GH_IO.Types.GH_Interval1D x = reader.GetInterval1D("X");
      GH_IO.Types.GH_Interval1D y = reader.GetInterval1D("Y");
      GH_IO.Types.GH_Interval1D z = reader.GetInterval1D("Z");

      Point3d plane_origin = new Point3d(plane.Origin.x, plane.Origin.y, plane.Origin.z);
      Vector3d plane_xaxis = new Vector3d(plane.XAxis.x, plane.XAxis.y, plane.XAxis.z);
      Vector3d plane_yaxis = new Vector3d(plane.YAxis.x, plane.YAxis.y, plane.YAxis.z);

      this.m_value = new Rhino.Geometry.Box(new Plane(plane_origin, plane_xaxis, plane_yaxis),
        new Interval(x.a, x.b), new Interval(y.a, y.b), new Interval(z.a, z.b));

      return true;
    }
    #endregion

    #region Baking methods
    /// <summary>
    /// Bake this instance to a RhinoDoc.
    /// If writing fails or this instance does not contain any writable
    /// data then this method will fail.
    /// </summary>
    /// <param name="doc">Document to bake to.</param>
    /// <param name="att">Attributes to apply when baking.</param>
    /// <param name="obj_guid">Id of baked object.</param>
    /// <returns></returns>
    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      Rhino.Geometry.Box box = this.Value;
      if (!box.IsValid)
        box.MakeValid();
      if (!box.IsValid)
      {
        obj_guid = Guid.Empty;
        return false;
      }

      // Length 0 is tested here, while Brep and Geometry use IsSingleton, so zero-size checks
      // differ between baking and the other conversions.
      bool x_singleton = box.X.Length == 0;
      bool y_singleton = box.Y.Length == 0;
      bool z_singleton = box.Z.Length == 0;
      if ((x_singleton && y_singleton && z_singleton))
      {
        obj_guid = doc.Objects.AddPoint(box.PointAt(0.5, 0.5, 0.5), att);
        return true;
      }
      if (((x_singleton && y_singleton) || (x_singleton && z_singleton) || (y_singleton && z_singleton)))
      {
        // A line box is baked as the diagonal from corner (0,0,0) to (1,1,1), which lies along the
        // one direction that has length.
        obj_guid = doc.Objects.AddLine(box.PointAt(0,0,0), box.PointAt(1,1,1), att);
        return true;
      }

      Brep b = Rhino.Geometry.Brep.CreateFromBox(box);
      if (b == null)
      {
        obj_guid = Guid.Empty;
        return false;
      }
      obj_guid = doc.Objects.AddBrep(b, att);
      return true;
    }
    #endregion

    #region Display methods
    /// <summary>
    /// Computes the clipping box of this instance.
    /// </summary>
    public BoundingBox ClippingBox
    {
      get { return this.Boundingbox; }
    }
    /// <summary>
    /// Shade pipeline.
    /// </summary>
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
      if (m_mesh == null)
        m_mesh = Mesh();
      if (m_mesh == null)
        return;
      args.Pipeline.DrawMeshShaded(m_mesh, args.Material);
    }
    /// <summary>
    /// Wire pipeline.
    /// </summary>
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      args.Pipeline.DrawBox(m_value, args.Color, args.Thickness);
    }
    #endregion

    #region UI methods
    /// <summary>
    /// Swaps out the internal IGH_Goo proxy for a bespoke UI wrapper if available.
    /// If a class doesn't implement this override, the proxy data will be
    /// displayed instead (a lot like a dynamic class).
    /// </summary>
    /// <returns></returns>
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_BoxProxy(this);
    }

    /// <summary>
    /// Provides Proxy access to IGH_GeometricGoo instances.
    /// </summary>
    public class GH_BoxProxy : GH_GooProxy<GH_Box>
    {
      public GH_BoxProxy(GH_Box Value)
        : base(Value)
      {
        
      }

      public override void Construct()
      {
        try
        {
          Instances.DocumentEditorFadeOut();
          GH_Box box = GH_BoxGetter.GetBox();
          if (box != null)
          {
            // The fields are written directly, which skips the MakeValid and reset steps in Value
            // and ReferenceID. LoadGeometry then reloads the box when the picked box is a
            // reference.
            Owner.m_value = box.m_value;
            Owner.m_ref_id = box.m_ref_id;
            Owner.LoadGeometry();
          }
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }

      /// <summary>
      /// Gets or sets the ReferenceID of the owner as a string.
      /// Only referenced geometry accepts a new ID.
      /// </summary>
      [Description("Object ID of referenced geometry")]
      [Category("Reference")]
      [DisplayName("Object ID")]
      [RefreshProperties(RefreshProperties.All)]
      public string ObjectID
      {
        get
        {
          return (Owner.IsReferencedGeometry) ? string.Format("{0}", Owner.ReferenceID) : "none";
        }
        set
        {
          // A local box has no ID to replace, so edits are ignored. Text that is not a GUID
          // throws, and the catch leaves the reference unchanged.
          if (!Owner.IsReferencedGeometry)
            return;
          try
          {
            Guid id = new Guid(value);
            Owner.ReferenceID = id;
            Owner.ClearCaches();
            Owner.LoadGeometry();
          }
          catch (Exception) { }
        }
      }

      [Description("Area of box")]
      [Category("Properties")]
      public string Area
      {
        get
        {
          if (!Owner.IsValid)
            return "unset";
          return string.Format("{0:0.000} {1}²", Owner.Value.Area, GH_Format.RhinoUnitSymbol());
        }
      }

      [Description("Volume of box")]
      [Category("Properties")]
      public string Volume
      {
        get
        {
          if (!Owner.IsValid)
            return "unset";
          return string.Format("{0:0.000} {1}³", Owner.Value.Volume, GH_Format.RhinoUnitSymbol());
        }
      }

      [Description("Box base-plane origin")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Point3d_Wrapper Origin
      {
        get
        {
          Point3d val = Owner.m_value.Plane.Origin;
          return new GH_Point3d_Wrapper(ref val, O_Changed);
        }
      }

      private void O_Changed(GH_Point3d_Wrapper sender, Point3d point)
      {
        // Plane is a struct, so the edit is made on a copy, and the whole plane is written back so
        // that it takes effect.
        Rhino.Geometry.Plane p = Owner.m_value.Plane;
        p.Origin = point;
        Owner.m_value.Plane = p;
      }

      [Description("Box base-plane X-axis")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper XAxis
      {
        get
        {
          Vector3d val = Owner.m_value.Plane.XAxis;
          return new GH_Vector3d_Wrapper(ref val, X_Changed);
        }
      }

      private void X_Changed(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        Rhino.Geometry.Plane p = Owner.m_value.Plane;
        p = GH_PlaneModifier.Set_X(p, vector);
        Owner.m_value.Plane = p;
      }

      [Description("Box base-plane Y-axis")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper YAxis
      {
        get
        {
          Vector3d val = Owner.m_value.Plane.YAxis;
          return new GH_Vector3d_Wrapper(ref val, Y_Changed);
        }
      }

      private void Y_Changed(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        Rhino.Geometry.Plane p = Owner.m_value.Plane;
        p = GH_PlaneModifier.Set_Y(p, vector);
        Owner.m_value.Plane = p;
      }

      [Description("Box base-plane Z-axis")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Vector3d_Wrapper ZAxis
      {
        get
        {
          Vector3d val = Owner.m_value.Plane.ZAxis;
          return new GH_Vector3d_Wrapper(ref val, Z_Changed);
        }
      }

      private void Z_Changed(GH_Vector3d_Wrapper sender, Vector3d vector)
      {
        Rhino.Geometry.Plane p = Owner.m_value.Plane;
        p = GH_PlaneModifier.Set_Z(p, vector);
        Owner.m_value.Plane = p;
      }

      [Description("Width of the box (dimension in base plane x-direction)")]
      [Category("Dimensions")]
      [DisplayName("X Size")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Interval_Wrapper XSize
      {
        get
        {
          Interval val = Owner.m_value.X;
          return new GH_Interval_Wrapper(ref val, W_Changed);
        }
      }

      private void W_Changed(GH_Interval_Wrapper sender, Interval i)
      {
        // Edits go straight into the field without MakeValid or ClearCaches, so an existing
        // preview mesh keeps its old shape.
        Owner.m_value.X = i;
      }

      [Description("Depth of the box (dimension in base plane y-direction)")]
      [Category("Dimensions")]
      [DisplayName("Y Size")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Interval_Wrapper YSize
      {
        get
        {
          Interval val = Owner.m_value.Y;
          return new GH_Interval_Wrapper(ref val, D_Changed);
        }
      }

      private void D_Changed(GH_Interval_Wrapper sender, Interval i)
      {
        Owner.m_value.Y = i;
      }

      [Description("Height of the box (dimension in base plane z-direction)")]
      [Category("Dimensions")]
      [DisplayName("Z Size")]
      [RefreshProperties(RefreshProperties.All)]
      public GH_Interval_Wrapper ZSize
      {
        get
        {
          Interval val = Owner.m_value.Z;
          return new GH_Interval_Wrapper(ref val, H_Changed);
        }
      }

      private void H_Changed(GH_Interval_Wrapper sender, Interval i)
      {
        Owner.m_value.Z = i;
      }
    }
    #endregion
  }
}
