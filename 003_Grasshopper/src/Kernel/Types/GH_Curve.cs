using System;
using System.ComponentModel;

using Rhino;
using Rhino.Geometry;
using Rhino.Collections;
using Rhino.Display;
using Rhino.DocObjects;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.GUI;
using Grasshopper.Getters;

using GH_IO.Serialization;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Defines the Grasshopper Curve wrapper.
  /// </summary>
  public class GH_Curve :
    GH_GeometricGoo<Curve>,
    IGH_BakeAwareData,
    IGH_PreviewData
  {
    /// <summary>
    /// -1 means no edge; ReferenceEdge clamps every negative value to -1.
    /// </summary>
    private int m_ref_edge = -1;
    private Guid m_ref_guid = Guid.Empty;

    #region Constructors
    /// <summary>
    /// Default constructor (no value)
    /// </summary>
    public GH_Curve()
    {
    }
    /// <summary>
    /// Initializes a structure by explicitly setting a curve.
    /// Curve is duplicated.
    /// </summary>
    /// <param name="curve">Value to set.</param>
    public GH_Curve(Curve curve)
      : base(curve.DuplicateCurve())
    {
    }
    /// <summary>
    /// Constructs a structure based on a referenced object
    /// </summary>
    /// <param name="ref_guid">ID of referenced object</param>
    public GH_Curve(Guid ref_guid)
    {
      this.m_ref_guid = ref_guid;
    }
    /// <summary>
    /// Constructs a structure based on a brep edge
    /// </summary>
    /// <param name="ref_guid">ID of referenced object (can only be a Brep or Surfaces).</param>
    /// <param name="ref_edge">Index of brep edge.</param>
    public GH_Curve(Guid ref_guid, int ref_edge)
    {
      this.m_ref_guid = ref_guid;
      this.m_ref_edge = ref_edge;
    }
    /// <summary>
    /// Initializes the structure by duplicating another.
    /// </summary>
    /// <param name="other">Other instance of this type.</param>
    public GH_Curve(GH_Curve other)
    {
      // The curve is deep-copied so the two wrappers never share geometry that a transform could
      // change.
      this.m_value = other.m_value;
      if (m_value != null) this.m_value = m_value.DuplicateCurve();

      this.m_ref_guid = other.m_ref_guid;
      this.m_ref_edge = other.m_ref_edge;
    }
    #endregion

    #region Casting methods

    public override IGH_Goo Duplicate()
    {
      return DuplicateCurve();
    }
    public override IGH_GeometricGoo DuplicateGeometry()
    {
      return DuplicateCurve();
    }

    /// <summary>
    /// Return a deep duplicate of this Grasshopper Curve structure.
    /// </summary>
    public GH_Curve DuplicateCurve()
    {
      return new GH_Curve(this);
    }

    /// <summary>
    /// Determine the status of this data structure.
    /// A curve must not be null and it must be valid to be considered valid.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        if (m_value == null) return (false);
        return (m_value.IsValid);
      }
    }
    /// <summary>
    /// Gets an explanation why this object is not valid.
    /// </summary>
    public override string IsValidWhyNot
    {
      get { return GH_Format.FormatCurveValidity(m_value , "Curve"); }
    }

    /// <summary>
    /// Gets the bounding box of this curve.
    /// </summary>
    public override BoundingBox Boundingbox
    {
      get
      {
        if (m_value == null) return (BoundingBox.Empty);
        return (m_value.GetBoundingBox(true));
      }
    }
    /// <summary>
    /// Compute the world Axis aligned bounding box for this curve.
    /// </summary>
    /// <param name="xform">Transformation to apply to this curve before evaluating its bounding box.</param>
    public override BoundingBox GetBoundingBox(Transform xform)
    {
      if (m_value == null) return (BoundingBox.Empty);
      return (m_value.GetBoundingBox(xform));
    }
    /// <summary>Access the underlying <see cref="Rhino.Geometry.Curve"/> value.</summary>
    public override Curve Value
    {
      // Setting a value drops any document reference, because the geometry no longer comes from
      // that object.
      get { return m_value; }
      set 
      {
        m_value = value;
        m_ref_guid = Guid.Empty;
        m_ref_edge = -1;
      }
    }
    /// <summary>
    /// Provides a full description of the data type.
    /// </summary>
    public override string TypeDescription
    {
      get { return "Common denominator of all 3D curve types"; }
    }
    /// <summary>
    /// Provides a short description of the data type.
    /// </summary>
    public override string TypeName
    {
      get { return "Curve"; }
    }
    /// <summary>
    /// Using the active Rhino unit settings, format this curve as L:ngth, D:omain
    /// </summary>
    public override string ToString()
    {
      return GH_Format.FormatCurve(this);
    }

    /// <summary>
    /// Gets or sets a geometry identifier (if any) associated
    /// with this structure. It is entirely conceivable that
    /// not all geometry types will be in a position to have
    /// an identifier. This is however necesary to support
    /// Rhino Documents.
    /// </summary>
    public override System.Guid ReferenceID
    {
      get { return m_ref_guid; }
      // This setter does not clear the edge index or the cached curve, so callers set or reload
      // those themselves.
      set { this.m_ref_guid = value; }
    }
    /// <summary>
    /// Gets or sets the edge index. If this index is a number larger
    /// or equal to zero, it has a value. If it's a negative number
    /// it indicates that this structure refers to a full object
    /// rather than an edge of another object.
    /// </summary>
    public int ReferenceEdge
    {
      get { return m_ref_edge; }
      set { m_ref_edge = Math.Max(value, -1); }
    }

    /// <summary>
    /// Clear all non essential data associated with this structure.
    /// </summary>
    public override void ClearCaches()
    {
      // Only referenced geometry is dropped, since it can be reloaded from the document; local
      // curves are kept.
      if (IsReferencedGeometry)
        this.m_value = null;
    }
    /// <summary>
    /// Discover if the required geometry is loaded.
    /// </summary>
    public override bool IsGeometryLoaded
    {
      get { return (m_value != null); }
    }

    /// <summary>
    /// Attempt to load the required geometry from the document.
    /// </summary>
    /// <param name="doc"></param>
    public override bool LoadGeometry(RhinoDoc doc)
    {
      // Throws if doc is null; returns false when the referenced object is no longer in the
      // document.
      RhinoObject obj = doc.Objects.Find(ReferenceID);
      if (obj == null) return (false);
      ObjectType obj_type = obj.Geometry.ObjectType;

      switch (obj_type)
      {
        case ObjectType.Curve:
          if (obj.Geometry is Curve)
          {
            this.m_value = ((Curve)(obj.Geometry)).DuplicateCurve();
            return true;
          }
          break;

        case ObjectType.Brep:
          // A brep can only give a curve through an edge, so a reference with no edge index fails.
          if (m_ref_edge < 0) return false;
          if (obj.Geometry is Brep)
          {
            Rhino.Geometry.Brep brep = (Brep)obj.Geometry;
            if (m_ref_edge >= brep.Edges.Count) return (false);

            // Assigns the field directly so m_ref_guid and m_ref_edge stay intact and the curve
            // remains referenced.
            this.m_value = brep.Edges[m_ref_edge].DuplicateCurve();
            return (this.m_value != null);
          }
          break;
      }

      return false;
    }

    /// <summary>
    /// Makes sure this curve is deformable.
    /// </summary>
    public bool MakeDeformable()
    {
      if (this.m_value == null) return false;
      if (m_value.IsDeformable) return true;
      // ToNurbsCurve returns a new curve, so anything else holding the old curve is not affected.
      this.m_value = this.m_value.ToNurbsCurve();
      return true;
    }
    /// <summary>
    /// Transform this geometric structure using a Rhino.Geometry.Transform.
    /// </summary>
    /// <param name="xform">geometry transformation</param>
    public override IGH_GeometricGoo Transform(Rhino.Geometry.Transform xform)
    {
      if (!IsValid) return null;

      // Similarity transforms preserve shape, so any curve type can take them; other transforms
      // need a NURBS curve to be applied exactly.
      if (xform.SimilarityType == Rhino.Geometry.TransformSimilarityType.NotSimilarity)
      {
        MakeDeformable();
      }

      this.m_value.Transform(xform);
      // Transformed geometry no longer matches its document object, so the reference is removed.
      this.ReferenceID = Guid.Empty;
      this.m_ref_edge = -1;

      return this;
    }
    /// <summary>
    /// Transform the geometry using a Rhino.Geometry.SpaceMorph derived class.
    /// </summary>
    /// <param name="xmorph">spatial morphing to apply</param>
    public override IGH_GeometricGoo Morph(Rhino.Geometry.SpaceMorph xmorph)
    {
      if (!IsValid) return null;

      MakeDeformable();
      xmorph.Morph(this.m_value);
      this.ReferenceID = Guid.Empty;
      this.m_ref_edge = -1;
      return this;
    }
    #endregion

    #region casting methods

    public override bool CastFrom(object source)
    {
      // Conversion works on a copy that starts with this state, and the result is copied back
      // whether or not the conversion succeeds.
      GH_Curve s = new GH_Curve();
      s.m_value = this.m_value;
      s.m_ref_guid = m_ref_guid;
      s.m_ref_edge = m_ref_edge;
      bool rc = GH_Convert.ToGHCurve(source, GH_Conversion.Both, ref s);
      this.m_value = s.m_value;
      this.m_ref_guid = s.m_ref_guid;
      this.m_ref_edge = s.m_ref_edge;
      return rc;
    }
    public override bool CastTo<T>(out T target)
    {
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_curve))
      {
        if (m_value == null)
        {
          target = default(T);
          return false;
        }

        // A shallow copy may share data with the stored curve.
        object value = m_value.DuplicateShallow();
        target = (T)value;
        return true;
      }

      target = default(T);
      return false;
    }
    #endregion

    #region IO methods

    public override object ScriptVariable()
    {
      if (m_value == null) return null;
      return this.m_value.DuplicateShallow();
    }

    /// <summary>
    /// Write the data to a writer.
    /// </summary>
    /// <param name="writer"></param>
    public override bool Write(GH_IWriter writer)
    {
      // The reference is always written; the curve itself is stored only for unreferenced data,
      // and referenced curves are reloaded from the document.
      writer.SetGuid("RefID", this.m_ref_guid);
      writer.SetInt32("EdgeIndex", this.m_ref_edge);

      if (ReferenceID == Guid.Empty && this.m_value != null)
      {
        byte[] bytes = GH_Convert.CommonObjectToByteArray(this.m_value);
        if (bytes != null)
          writer.SetByteArray("ON_Data", bytes);
      }

      return true;
    }
    /// <summary>
    /// Read the data from a reader
    /// </summary>
    /// <param name="reader"></param>
    public override bool Read(GH_IReader reader)
    {
      // Fields are cleared first so that items missing from the reader cannot leave old state
      // behind.
      m_ref_guid = Guid.Empty;
      m_ref_edge = -1;
      m_value = null;

      m_ref_guid = reader.GetGuid("RefID");
      m_ref_edge = reader.GetInt32("EdgeIndex");

      if (reader.ItemExists("ON_Data"))
      {
        byte[] bytes = reader.GetByteArray("ON_Data");
        m_value = GH_Convert.ByteArrayToCommonObject<Curve>(bytes);
      }

      return true;
    }

    #endregion
    
    #region IGH_BakeAwareData Members

    public bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
    {
      obj_guid = Guid.Empty;
      if (!IsValid) return (false);

      // Baking does not link this wrapper to the new document object; the ID only goes out through
      // obj_guid.
      obj_guid = doc.Objects.AddCurve(m_value, att);
      return true;
    }

    #endregion

    #region IGH_PreviewData Members

    public BoundingBox ClippingBox
    {
      get { return this.Boundingbox; }
    }
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {
    }
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      if (m_value == null) return;
      args.Pipeline.DrawCurve(m_value, args.Color, args.Thickness);
    }

    #endregion

    /// <summary>
    /// Gets an alternative (but functionally identical) interface with
    /// which to edit and manipulate this structure.
    /// </summary>
    public override IGH_GooProxy EmitProxy()
    {
      return new GH_CurveProxy(this);
    }

    /// <summary>
    /// Provides a UI proxy for the Grasshopper.Kernel.Types.GH_Curve class.
    /// </summary>
    public class GH_CurveProxy : GH_GooProxy<GH_Curve>
    {
      public GH_CurveProxy(GH_Curve owner)
        : base(owner) { }

      /// <summary>
      /// Triggers the Rhino Getter interface.
      /// </summary>
      public override void Construct()
      {
        try
        {
          // The editor is faded for the interactive pick, and the finally block fades it back in
          // even if picking throws.
          Instances.DocumentEditorFadeOut();

          GH_Curve g = GH_CurveGetter.GetCurve();
          if (g != null)
          {
            Owner.m_value = g.m_value;
            Owner.m_ref_edge = g.m_ref_edge;
            Owner.m_ref_guid = g.m_ref_guid;
            Owner.LoadGeometry();
          }
        }
        finally
        {
          Instances.DocumentEditorFadeIn();
        }
      }
      public override bool FromString(string @in)
      {
        // Disabling state 'cause this beast uses the Construct method.
        return false;
      }

      [Category("Reference"), DisplayName("Object ID"), Description("Object ID of referenced curve")]
      [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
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
          // Only a referenced curve can be re-pointed; for a local curve the edit is ignored.
          if (!Owner.IsReferencedGeometry) return;
          try
          {
            // A malformed GUID throws here and is ignored, so the old reference stays.
            Guid id = new Guid(value);
            Owner.ReferenceID = id;
            // Clears the cached curve before loading so a failed load leaves no curve instead of
            // the old object's geometry.
            Owner.ClearCaches();
            Owner.LoadGeometry();
          }
          catch(Exception)
          {
            
          }
        }
      }
      [Category("Properties"), Description("Length of the curve")]
      public string Length
      {
        get
        {
          if (Owner.Value == null) return "none";

          double l = Owner.Value.GetLength();
          // GetLength can return an invalid number for degenerate curves, so that case shows
          // "none".
          if (!RhinoMath.IsValidDouble(l)) return "none";

          return string.Format("{0:0.000} {1}", l, GH_Format.RhinoUnitSymbol());
        }
      }
      [Category("Properties"), Description("Domain of the curve")]
      public string Domain
      {
        get
        {
          if (Owner.Value == null) return "none";

          return GH_Format.FormatInterval(Owner.Value.Domain);
        }
      }
      [Category("Geometry"), Description("True if curve is planar")]
      public bool Planar
      {
        get
        {
          if (Owner.Value == null) return false;
          return Owner.Value.IsPlanar();
        }
      }
      [Category("Properties"), Description("True of curve is linear")]
      public bool Linear
      {
        get
        {
          if (Owner.Value == null) return false;
          return Owner.Value.IsLinear();
        }
      }
      [Category("Properties"), Description("True for closed and periodic curves")]
      public bool Closed
      {
        get
        {
          if (Owner.Value == null) return false;
          return Owner.Value.IsClosed;
        }
      }
      [Category("Properties"), Description("True if curve is periodic")]
      public bool Periodic
      {
        get
        {
          if (Owner.Value == null) return false;
          return Owner.Value.IsPeriodic;
        }
      }
      [Category("Properties"), Description("True if curve can be accurately deformed with squishy transformations")]
      public bool Deformable
      {
        get
        {
          if (Owner.Value == null) return false;
          return Owner.Value.IsDeformable;
        }
      }
      [Category("Properties"), Description("Type of curve"), DisplayName("Curve type")]
      public string Type
      {
        get
        {
          if (Owner.Value == null) return "No curve";

          // Order matters only when a curve matches more than one test; the first match gives the
          // label.
          if (Owner.Value is ArcCurve)
            return "Arc";
          if (Owner.Value is LineCurve)
            return "Line";
          if (Owner.Value is NurbsCurve)
            return "Nurbs";
          if (Owner.Value is PolylineCurve)
            return "Polyline";
          if (Owner.Value is PolyCurve)
            return "PolyCurve";

          return "Other";
        }
      }
    }
  }
}
