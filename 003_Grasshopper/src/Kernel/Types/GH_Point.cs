using System;
using System.Dynamic;
using System.Linq;
using System.Text;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Utility;
using Grasshopper.Getters;
using Rhino.Geometry;
using System.Windows.Forms;
using GH_IO.Serialization;
using GH_IO.Types;
using System.ComponentModel;
using System.Drawing;
using Grasshopper.Kernel.Graphs;

namespace Grasshopper.Kernel.Types
{
  /// <summary>
  /// Implementation of the IGH_Goo interface for point data.
  /// </summary>
  public class GH_Point : IGH_GeometricGoo, IGH_BakeAwareData, IGH_PreviewData, IGH_QuickCast
  {
    #region members
    /// <summary>
    /// Holds the plain coordinate, or the last evaluated location of a reference. When m_refdata is
    /// set, Point3d.Unset here means the reference has not been evaluated yet.
    /// </summary>
    Point3d m_value;
    /// <summary>
    /// Null means a plain coordinate. Every ReferenceX accessor treats null as
    /// GH_PointRefType.coordinate.
    /// </summary>
    GH_PointRefData m_refdata;
    #endregion

    #region constructors
    /// <summary>
    /// Initializes a new instance of the GH_Point class and sets its value to invalid.
    /// </summary>
    public GH_Point()
    {
    }
    /// <summary>
    /// Initializes a new instance of the GH_Point class and sets its value to the given point.
    /// </summary>
    /// <param name="pt">Rhino Point3d.</param>
    public GH_Point(Point3d pt)
    {
      this.m_value = pt;
    }
    /// <summary>
    /// Duplication constructor.
    /// </summary>
    /// <param name="iOther">Source GH_Point.</param>
    public GH_Point(GH_Point iOther)
    {
      this.m_value = iOther.m_value;
      // The reference block is duplicated rather than shared, so later edits to the copy's
      // parameters leave the source untouched.
      if (iOther.m_refdata != null)
        this.m_refdata = new GH_PointRefData(iOther.m_refdata);
    }
    /// <summary>
    /// Initializes a new instance of the GH_Point class with its value given by an object in Rhino.
    /// </summary>
    /// <param name="rh_obj_id">Guid of point object.</param>
    public GH_Point(Guid rh_obj_id)
    {
      CreateFromPointObject(rh_obj_id);
    }
    #endregion

    #region Casting methods
    /// <summary>
    /// Creates a proxy object for this instance.
    /// </summary>
    /// <returns>A proxy wrapping this point.</returns>
    public IGH_GooProxy EmitProxy()
    {
      return new GH_PointProxy(this);
    }
    public IGH_Goo Duplicate()
    {
      return DuplicatePoint();
    }
    /// <summary>
    /// Explicit cast method. Makes a deep copy of this instance.
    /// </summary>
    /// <returns>A deep copy of this point.</returns>
    public IGH_GeometricGoo DuplicateGeometry()
    {
      return DuplicatePoint();
    }
    /// <summary>
    /// Explicit cast method. Makes a deep copy of this instance.
    /// </summary>
    /// <returns>A deep copy of this point, explicitly cast to a Point.</returns>
    public GH_Point DuplicatePoint()
    {
      return new GH_Point(this);
    }
    #endregion

    #region instance creation
    /// <summary>
    /// Makes a copy of a Rhino point and forgets any other information.
    /// </summary>
    /// <param name="pt">Rhino Point3d structure.</param>
    #region Instance creation
    public void CreateFromCoordinate(Point3d pt)
    {
      this.m_value=pt;
      this.m_refdata=null;
    }
    /// <summary>
    /// Makes this instance a reference to a point object in Rhino.
    /// </summary>
    /// <param name="id">Id of point object.</param>
    public void CreateFromPointObject(Guid id)
    {
      this.m_refdata=new GH_PointRefData();
      this.m_refdata.m_RefType=GH_PointRefType.point_object;
      this.m_refdata.m_RefIndex=-1;
      this.m_refdata.m_RefID=id;
      this.m_refdata.m_RefParam[0]=0.0;
      this.m_refdata.m_RefParam[1]=0.0;
      // Unset makes IsGeometryLoaded return false until LoadGeometry resolves the object in the
      // document.
      this.m_value=Point3d.Unset;
    }
    /// <summary>
    /// Makes this instance a reference to a curve object in Rhino.
    /// </summary>
    /// <param name="crv_id">Curve guid.</param>
    /// <param name="crv">The curve.</param>
    /// <param name="t">Curve parameter.</param>
    public void CreateFromCurveRatio(Guid crv_id, Curve crv, double t)
    {
      // An index of -1 is what marks a standalone curve. ReferencesCurve and LoadGeometry treat
      // any negative index as a curve and any non-negative index as a brep edge.
      CreateFromEdgeRatio(crv_id, crv, -1, t);
    }
    /// <summary>
    /// Makes this instance a reference to a curve object in Rhino.
    /// </summary>
    /// <param name="crv_id">Curve guid.</param>
    /// <param name="crv">The curve.</param>
    /// <param name="t">Distance along curve.</param>
    /// <param name="bFromStart">Distance is measured from start vertex.</param>
    public void CreateFromCurveDistance(Guid crv_id, Curve crv, double t, bool bFromStart)
    {
      CreateFromEdgeDistance(crv_id, crv, -1, t, bFromStart);
    }
    /// <summary>
    /// Makes this instance a reference to an edge object in Rhino.
    /// </summary>
    /// <param name="brp_id">Curve guid.</param>
    /// <param name="edge">The extracted edge.</param>
    /// <param name="e_index">Index of the edge along its brep.</param>
    /// <param name="t">Edge parameter.</param>
    public void CreateFromEdgeRatio(Guid brp_id, Curve edge, int e_index, double t)
    {
      this.m_refdata=new GH_PointRefData();
      this.m_refdata.m_RefType=GH_PointRefType.curve_ratio;
      this.m_refdata.m_RefIndex=e_index;
      this.m_refdata.m_RefID=brp_id;
      this.m_refdata.SetCurveParam(edge, t);
      // The second parameter slot is not used by curve references. It is zeroed so a reused slot
      // never carries a stale value into Write.
      this.m_refdata.m_RefParam[1]=0.0;
      this.m_value=Point3d.Unset;
    }
    /// <summary>
    /// Makes this instance a reference to an edge object in Rhino.
    /// </summary>
    /// <param name="brp_id">Brep guid.</param>
    /// <param name="edge">The extracted edge.</param>
    /// <param name="e_index">Index of the edge along its brep.</param>
    /// <param name="t">Distance along edge.</param>
    /// <param name="bFromStart">Distance is measured from start vertex.</param>
    public void CreateFromEdgeDistance(Guid brp_id, Curve edge, int e_index, double t, bool bFromStart)
    {
      this.m_refdata=new GH_PointRefData();
      // Distance from the end is the default. It is overwritten on the next line when the distance
      // runs from the start.
      this.m_refdata.m_RefType=GH_PointRefType.curve_dist_end;
      if(bFromStart)
        this.m_refdata.m_RefType=GH_PointRefType.curve_dist_start;
      this.m_refdata.m_RefID=brp_id;
      this.m_refdata.m_RefIndex=e_index;
      this.m_refdata.SetCurveParam(edge, t);
      this.m_refdata.m_RefParam[1]=0.0;
      this.m_value=Point3d.Unset;
    }
    /// <summary>
    /// Makes this instance a reference to a surface parameter point in Rhino.
    /// </summary>
    /// <param name="brp_id">Brep guid.</param>
    /// <param name="f_index">Index of face.</param>
    /// <param name="srf">Surface duplicate.</param>
    /// <param name="u">U-Parameter.</param>
    /// <param name="v">V-Parameter.</param>
    public void CreateFromSurfaceParam(Guid brp_id, int f_index, Surface srf, double u, double v)
    {
      this.m_refdata=new GH_PointRefData();
      this.m_refdata.m_RefType=GH_PointRefType.srf_param;
      this.m_refdata.m_RefIndex=f_index;
      this.m_refdata.m_RefID=brp_id;
      // Both the u and v slots are filled by SetSurfaceParam, so neither is zeroed here.
      this.m_refdata.SetSurfaceParam(srf, u, v);
      this.m_value=Point3d.Unset;
    }
    #endregion
    #endregion

    #region properties
    /// <summary>
    /// Access to the coordinate of this point.
    /// </summary>
    public Point3d Value
    {
      get { return this.m_value; }
      set { this.m_value=value; }
    }
    #endregion

    #region user interface
    /// <summary>
    /// Converts the value of this instance to a string.
    /// </summary>
    public override string ToString()
    {
      return GH_Format.FormatPoint(this);
    }

    /// <summary>
    /// Gets a brief description of the type of this value. e.g:
    /// System.String returns "Text": System.Drawing.Bitmap returns "Image"
    /// </summary>
    public string TypeDescription
    {
      get { return "3D Point coordinate"; }
    }
    /// <summary>
    /// Gets a brief name of the type of this value. e.g:
    /// System.String returns "Text": System.Drawing.Bitmap returns "Image"
    /// </summary>
    public string TypeName
    {
      get { return "Point"; }
    }

    /// <summary>
    /// Display reference data to user.
    /// </summary>
    /// <returns>Dialog box result.</returns>
    public System.Windows.Forms.DialogResult ShowReferenceDialog()
    {
      return ShowReferenceDialog(null);
    }
    public System.Windows.Forms.DialogResult ShowReferenceDialog(IWin32Window owner)
    {
      // A plain coordinate has no reference parameters to edit, so no dialog is shown.
      if (this.ReferenceType()==GH_PointRefType.coordinate)
        return System.Windows.Forms.DialogResult.None;

      Grasshopper.GUI.GH_PointCurveParamEditor editor=new GUI.GH_PointCurveParamEditor();
      editor.LoadPoint(this);

      if (owner==null)
        return editor.ShowDialog();
      return editor.ShowDialog(owner);
    }

    /// <summary>
    /// Makes sure a point has an attached reference data block.
    /// </summary>
    public void EnsureReferenceData()
    {
      if (this.m_refdata!=null)
        return;
      this.m_refdata=new GH_PointRefData();
    }
    /// <summary>
    /// Gets or sets the reference data block associated with this point.
    /// </summary>
    public GH_PointRefData ReferenceData
    {
      get { return this.m_refdata; }
      set { this.m_refdata=value; }
    }
    public int ReferenceIndex()
    {
      if (this.m_refdata==null)
        return -1;
      return this.m_refdata.m_RefIndex;
    }
    public void ReferenceIndex(int new_index)
    {
      EnsureReferenceData();
      this.m_refdata.m_RefIndex=new_index;
    }
    public double ReferenceParam(int index)
    {
      if (this.m_refdata==null)
        return 0.0;
      return this.m_refdata.m_RefParam[index];
    }
    public void ReferenceParam(int index, double new_param)
    {
      EnsureReferenceData();
      this.m_refdata.m_RefParam[index]=new_param;
    }
    public void SetReferenceParams(double u, double v)
    {
      EnsureReferenceData();
      this.m_refdata.m_RefParam[0]=u;
      this.m_refdata.m_RefParam[1]=v;
    }
    public bool ReferencesEdge()
    {
      switch (ReferenceType())
      {
        case GH_PointRefType.curve_ratio:
        case GH_PointRefType.curve_dist_start:
        case GH_PointRefType.curve_dist_end:
          // Curve-type references split into edges or curves by the sign of the index alone.
          // Exactly one of ReferencesEdge and ReferencesCurve is true for these types.
          return (ReferenceIndex()>=0);
        default:
          return false;
      }
    }
    public bool ReferencesCurve()
    {
      switch (ReferenceType())
      {
        case GH_PointRefType.curve_ratio:
        case GH_PointRefType.curve_dist_start:
        case GH_PointRefType.curve_dist_end:
          return (ReferenceIndex()<0);
        default:
          return false;
      }
    }
    public GH_PointRefType ReferenceType()
    {
      if (this.m_refdata==null)
        return GH_PointRefType.coordinate;
      return this.m_refdata.m_RefType;
    }
    public void ReferenceType(GH_PointRefType new_type)
    {
      // Choosing coordinate discards the whole block, including its ID and parameters, so
      // ReferenceType reads back coordinate through the null check.
      if (new_type==GH_PointRefType.coordinate)
        this.m_refdata=null;
      else
      {
        EnsureReferenceData();
        this.m_refdata.m_RefType=new_type;
      }
    }
    public bool IsReferencedGeometry
    {
      get
      {
        if (this.m_refdata==null)
          return false;
        if (this.m_refdata.m_RefType==GH_PointRefType.coordinate)
          return false;
        // A reference type without an object ID does not count as referenced geometry.
        if (!(this.m_refdata.m_RefID.Equals(Guid.Empty)))
          return true;
        return false;
      }
    }
    public Guid ReferenceID
    {
      get
      {
        if (this.m_refdata==null)
          return Guid.Empty;
        return this.m_refdata.m_RefID;
      }
      set
      {
        // Assigning Guid.Empty removes the entire reference block, not just the ID. The type and
        // parameters are lost too.
        if (value.Equals(Guid.Empty))
          this.m_refdata=null;
        else
        {
          EnsureReferenceData();
          this.m_refdata.m_RefID=value;
        }
      }
    }
    public bool IsGeometryLoaded
    {
      get
      {
        // A valid coordinate counts as loaded whether or not it came from a reference. An invalid
        // value counts as unloaded only when there is a reference it could be evaluated from.
        if (this.m_value.IsValid)
          return true;
        if (this.m_refdata!=null)
          return false;
        return true;
      }
    }
    public bool LoadGeometry()
    {
      return LoadGeometry(Instances.ActiveRhinoDoc);
    }
    public bool LoadGeometry(Rhino.RhinoDoc doc)
    {
      if (this.m_refdata==null)
        return false;

      // Each reference type resolves a different kind of document object. A missing object or
      // wrong type makes the GH_Convert call fail, and this returns false.
      switch (ReferenceType())
      {
        case GH_PointRefType.point_object:
          return GH_Convert.GetPointFromDocument(doc, ReferenceID, out this.m_value);

        case GH_PointRefType.curve_ratio:
        case GH_PointRefType.curve_dist_start:
        case GH_PointRefType.curve_dist_end:
          Curve crv=null;
          // A negative index means the ID names a curve object. Otherwise the ID names a brep, and
          // the index selects one of its edges.
          if (this.m_refdata.m_RefIndex<0)
          {
            if (!GH_Convert.GetCurveFromDocument(doc, ReferenceID, out crv))
              return false;
          }
          else
          {
            Brep brp=null;
            if (!GH_Convert.GetBrepFromDocument(doc, ReferenceID, out brp))
              return false;
            Curve[] crvs=brp.DuplicateEdgeCurves();
            // An edge index beyond the brep's edge count leaves crv null before it reaches
            // EvCurve. The result's validity then decides the return value.
            if ((crvs!=null) && (this.m_refdata.m_RefIndex<crvs.Length))
              crv=crvs[this.m_refdata.m_RefIndex];
          }
          this.m_value=this.m_refdata.EvCurve(crv);
          return this.m_value.IsValid;

        case GH_PointRefType.srf_param:
          Surface srf=null;
          if (!GH_Convert.GetSurfaceFromDocument(doc, ReferenceID, out srf))
            return false;
          this.m_value=this.m_refdata.EvSurface(srf);
          return this.m_value.IsValid;

        default:
          return false;
      }

    }
    public Curve ReferenceCurve()
    {
      // Both overloads look the object up in the active document only, not in a document passed by
      // the caller.
      if (this.ReferenceID==Guid.Empty)
        return null;

      //If we're dealing with a curve, the ReferenceCounterpart will be
      //found, and all will be well.
      Rhino.DocObjects.RhinoObject rh_obj=Instances.ActiveRhinoDoc.Objects.Find(this.ReferenceID);
      if (rh_obj==null)
        return null;
      if (rh_obj.ObjectType==Rhino.DocObjects.ObjectType.Curve)
        return (Rhino.Geometry.Curve)rh_obj.Geometry;

      //Otherwise, we're probably dealing with a surface or a polysurface,
      //Which means we have to get our curve from the edge reference.
      return ReferenceCurve(rh_obj);

    }
    public Curve ReferenceCurve(Rhino.DocObjects.RhinoObject @ref)
    {


      // Only the three curve-type references produce a curve. Point-object and surface references
      // always return null.
      switch (ReferenceType())
      {
        case GH_PointRefType.curve_dist_start:
        case GH_PointRefType.curve_dist_end:
        case GH_PointRefType.curve_ratio:
          // The object type must agree with the index sign. A curve index on a brep object, or the
          // reverse, returns null.
          if (this.ReferenceIndex()<0)
          {
            //This is a referenced curve.
            if (@ref.ObjectType != Rhino.DocObjects.ObjectType.Curve)
              return null;

            return (Curve)@ref.Geometry;
          }
          else
          {
            //This is an edge, let's traverse through our brep.

            if (@ref.ObjectType != Rhino.DocObjects.ObjectType.Brep)
              return null;

            //Get the edge and return it.
            Brep brep = (Brep)@ref.Geometry;
            Curve[] edges = brep.DuplicateEdgeCurves();
            if ((edges!=null) && (this.ReferenceIndex()<edges.Length))
              return edges[this.ReferenceIndex()];

          }
          break;
      }
      return null;
    }
    public BrepFace ReferenceSurface()
    {
      if (this.ReferenceID==Guid.Empty)
        return null;
      // A negative index cannot address a face, so there is nothing to look up.
      if (this.ReferenceIndex()<0)
        return null;

      //Get the surface and return it.
      Brep brp=null;
      if (!(GH_Convert.GetBrepFromDocument(Instances.ActiveRhinoDoc, this.ReferenceID, out brp)))
        return null;
      if (this.ReferenceIndex()>=brp.Faces.Count)
        return null;
      return brp.Faces[this.ReferenceIndex()];
    }
    public void ClearCaches()
    {
      if (this.m_refdata==null)
        return;
      // Plain coordinates keep their value, since there is nothing to re-evaluate them from.
      // Clearing them would lose the point for good.
      if (this.m_refdata.m_RefType==GH_PointRefType.coordinate)
        return;
      // Referenced points drop the cached location so the next LoadGeometry reads it fresh from
      // the document.
      this.m_value=Point3d.Unset;
    }
    #region properties
    public BoundingBox Boundingbox
    {
      get
      {
        if (!(this.m_value.IsValid))
          return BoundingBox.Empty;
        return new BoundingBox(this.m_value, this.m_value);
      }
    }
    /// <summary>
    /// Does not transform any referenced geometry.
    /// </summary>
    public BoundingBox GetBoundingBox(Transform xform)
    {
      // This uses whatever is cached, even Point3d.Unset, without loading the reference first.
      Point3d pt=this.m_value;
      pt.Transform(xform);

      return new BoundingBox(pt, pt);
    }
    #endregion

    /// <summary>
    /// Transforms this point and removes any reference data.
    /// </summary>
    /// <param name="xform">The transform matrix to apply.</param>
    /// <returns>This point, or null if it is invalid.</returns>
    public IGH_GeometricGoo Transform(Transform xform)
    {
      if (!this.IsValid)
        return null;
      this.m_value.Transform(xform);
      // After a transform the coordinate no longer lies on the referenced object. The reference is
      // dropped so a later ClearCaches or LoadGeometry cannot undo the transform.
      this.m_refdata=null;
      return this;
    }
    /// <summary>
    /// Morphs this point and removes any reference data.
    /// </summary>
    /// <param name="xmorph">Morph to apply</param>
    /// <returns>This point, or null if it is invalid.</returns>
    public IGH_GeometricGoo Morph(SpaceMorph xmorph)
    {
      if (!this.IsValid)
        return null;
      this.m_value = xmorph.MorphPoint(this.m_value);
      // The reference is dropped here for the same reason as in Transform.
      this.m_refdata=null;
      return this;
    }

    /// <summary>
    /// Tests if this point has a valid internal point and literally nothing else.
    /// </summary>
    public bool IsValid { get { return this.m_value.IsValid; } }
    public string IsValidWhyNot { get { return GH_Format.FormatPointValidity(this.m_value, "Point"); } }
    #endregion

    #region serialization
    public bool Write(GH_IWriter writer)
    {
      // Both the coordinate and the reference chunk are optional. Readers must check with
      // ItemExists and ChunkExists.
      writer.AddComment("GH_Point only stores data which exists, test the existence of data fields prior to reading.");

      // An unevaluated referenced point is saved without a coordinate. Read clears any saved
      // coordinate for referenced points anyway.
      if (this.m_value.IsValid)
        writer.SetPoint3D("Coordinate", new GH_Point3D(this.m_value.X, this.m_value.Y, this.m_value.Z));

      if (this.m_refdata != null)
      {
        GH_IWriter chunk=writer.CreateChunk("ReferenceData");
        chunk.SetGuid("RefID", this.m_refdata.m_RefID);
        chunk.SetInt32("RefIndex", this.m_refdata.m_RefIndex);
        chunk.SetDouble("RefParam", 0, this.m_refdata.m_RefParam[0]);
        chunk.SetDouble("RefParam", 1, this.m_refdata.m_RefParam[1]);

        // These tags are what Read matches against, and curve_dist_start and curve_dist_end are
        // saved as "curve_start" and "curve_end". Renaming a tag here breaks loading of saved
        // files unless Read is changed to match.
        switch (this.m_refdata.m_RefType)
        {
          case GH_PointRefType.coordinate: chunk.SetString("RefType", "coordinate"); break;
          case GH_PointRefType.point_object: chunk.SetString("RefType", "point_object"); break;
          case GH_PointRefType.curve_ratio: chunk.SetString("RefType", "curve_ratio"); break;
          case GH_PointRefType.curve_dist_start: chunk.SetString("RefType", "curve_start"); break;
          case GH_PointRefType.curve_dist_end: chunk.SetString("RefType", "curve_end"); break;
          case GH_PointRefType.srf_param: chunk.SetString("RefType", "surface_parameter"); break;
          default:
            chunk.SetString("RefType", "unset");
            writer.AddMessage("Point reference data type is unknown. This point will not deserialize correctly.", GH_Message_Type.error);
            break;
        }
      }

      // The error is raised only when neither a coordinate nor a reference was written, because
      // then Read would produce an empty point.
      if (!this.m_value.IsValid)
        if (this.m_refdata == null)
          writer.AddMessage("GH_PointGeometry has neither a coordinate nor reference data. It is effectively invalid and should not have been part of the document.", GH_Message_Type.error);

      return true;
    }

    public bool Read(GH_IReader reader)
    {
      // The instance is reset first so a reused object carries nothing over from its previous
      // state. ClearCaches is a no-op at this point because m_refdata is null.
      this.m_refdata=null;
      this.m_value=Point3d.Unset;
      ClearCaches();

      if (reader.ItemExists("Coordinate"))
      {
        GH_Point3D pt=reader.GetPoint3D("Coordinate");
        this.m_value=new Point3d(pt.x, pt.y, pt.z);
      }

      if (reader.ChunkExists("ReferenceData"))
      {
        GH_IReader chunk=reader.FindChunk("ReferenceData");
        EnsureReferenceData();
        this.m_refdata.m_RefID=chunk.GetGuid("RefID");
        this.m_refdata.m_RefIndex=chunk.GetInt32("RefIndex");
        this.m_refdata.m_RefParam[0]=chunk.GetDouble("RefParam", 0);
        this.m_refdata.m_RefParam[1]=chunk.GetDouble("RefParam", 1);

        string type=chunk.GetString("RefType");
        // Matching is case-insensitive. "unset", which Write emits for unknown types, loads as a
        // plain coordinate.
        switch (type.ToLowerInvariant())
        {
          case "unset": this.m_refdata.m_RefType=GH_PointRefType.coordinate; break;
          case "coordinate": this.m_refdata.m_RefType=GH_PointRefType.coordinate; break;
          case "point_object": this.m_refdata.m_RefType=GH_PointRefType.point_object; break;
          case "curve_ratio": this.m_refdata.m_RefType=GH_PointRefType.curve_ratio; break;
          case "curve_start": this.m_refdata.m_RefType=GH_PointRefType.curve_dist_start; break;
          case "curve_end": this.m_refdata.m_RefType=GH_PointRefType.curve_dist_end; break;
          case "surface_parameter": this.m_refdata.m_RefType=GH_PointRefType.srf_param; break;
          default:
            this.m_refdata.m_RefType=GH_PointRefType.coordinate;
            reader.AddMessage("Curve reference type is unrecognized. Point will not deserialize correctly.", GH_Message_Type.error);
            break;
        }
      }

      // For any non-coordinate reference, this throws away the coordinate just read. Referenced
      // points are always re-evaluated from the document and never taken from the file.
      ClearCaches();
      return true;
    }
    #endregion

    #region casting methods
    /// <summary>
    /// Tries to cast data from a source object to this instance.
    /// </summary>
    /// <param name="source">Source value to cast from.</param>
    /// <returns>True if the conversion was a success.</returns>
    public bool CastFrom(object source)
    {
      // Conversion works on a copy, so a failed cast leaves this instance unchanged.
      GH_Point pt=new GH_Point(this);
      if (GH_Convert.ToGHPoint(source, GH_Conversion.Both, ref pt))
      {
        this.m_value=pt.m_value;
        // If the converted point has no reference block, this instance keeps its current one. Only
        // the coordinate is replaced.
        if (pt.m_refdata != null)
          this.m_refdata=new GH_PointRefData(pt.m_refdata);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Tries to cast this instance to a target object.
    /// </summary>
    /// <param name="target">Target object to receive casted data.</param>
    /// <returns>True if successful, false otherwise.</returns>
    public bool CastTo<T>(out T target)
    {
      // IsAssignableFrom lets T be Point3d or any type a boxed Point3d can be assigned to, such as
      // object or ValueType.
      if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_point3d))
      {
        object ptr=this.m_value;
        target=(T)ptr;
        return true;
      }

      target=default(T);
      return false;
    }
    /// <summary>
    /// Returns the real value of this goo.
    /// </summary>
    /// <returns>The value of this instance.</returns>
    public object ScriptVariable()
    {
      return this.m_value;
    }
    #endregion

    #region IGH_QuickCast Members
    /// <summary>
    /// Access to the quick-cast type identifier.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public GH_QuickCastType QC_Type { get { return GH_QuickCastType.pt; } }
    /// <summary>
    /// Convert to a hash code. Do not overload unless you know exactly what you're doing.
    /// </summary>
    /// <returns>Hash code of value object.</returns>
    public int QC_Hash()
    {
      // Rounding to 9 decimals makes points that differ only past the ninth decimal hash alike, in
      // line with the 1e-9 tolerance in QC_CompareTo.
      int x=Math.Round(m_value.X, 9).GetHashCode();
      int y=Math.Round(m_value.Y, 9).GetHashCode();
      int z=Math.Round(m_value.Z, 9).GetHashCode();
      // XOR ignores coordinate order. For example, (1,2,3) and (3,2,1) get the same hash.
      return x ^ y ^ z;
    }
    public double QC_Distance(IGH_QuickCast other)
    {
      switch (other.QC_Type)
      {
        case GH_QuickCastType.pt: return this.m_value.DistanceTo(other.QC_Pt());
        // A vector is measured as the point at its tip, through QC_Pt.
        case GH_QuickCastType.vec: return this.m_value.DistanceTo(other.QC_Pt());
        // Against text, this point is formatted as a string and the comparison is handed to the
        // string's own QC_Distance.
        case GH_QuickCastType.text: return other.QC_Distance(new GH_String(GH_Format.FormatPoint(this.m_value)));
        default:
          throw new InvalidOperationException("GH_Point.QC_Distance cannot be called with a parameter of type "+other.GetType().FullName);
      }
    }
    /// <summary>
    /// Convert to System.Boolean.
    /// Returns true if the point is not the world origin.
    /// </summary>
    /// <returns>true if successful.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool QC_Bool()
    {
      // Any point other than the exact origin is true, including Point3d.Unset.
      return (m_value != Point3d.Origin);
    }
    /// <summary>
    /// Convert to System.Numerics.Complex.
    /// Uses the X coordinate as real part and the Y coordinate as imaginary part.
    /// </summary>
    /// <returns>Complex result.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Complex QC_Complex()
    {
      return new Complex(this.m_value.X, this.m_value.Y);
    }
    /// <summary>
    /// Convert to Rhino.Geometry.Matrix.
    /// Default implementation always throws InvalidCastException.
    /// </summary>
    /// <returns>Matrix with converted value.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Matrix QC_Matrix()
    {
      throw new System.InvalidCastException("GH_Point cannot be cast to Rhino.Geometry.Matrix");
    }
    /// <summary>
    /// Convert to System.Int32.
    /// </summary>
    /// <returns>int result.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int QC_Int()
    {
      throw new System.InvalidCastException("GH_Point cannot be cast to System.Int32");
    }
    /// <summary>
    /// Convert to System.Double.
    /// </summary>
    /// <returns>double result.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public double QC_Num()
    {
      throw new System.InvalidCastException("GH_Point cannot be cast to System.Double");
    }
    /// <summary>
    /// Convert to string.
    /// Formats the coordinate of this point.
    /// </summary>
    /// <returns>System.String result.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string QC_Text()
    {
      return GH_Format.FormatPoint(m_value);
    }
    /// <summary>
    /// Convert to Rhino.Geometry.Point3d.
    /// </summary>
    /// <returns>Rhino.Geometry.Point3d that should act as a point somewhere in Value.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Point3d QC_Pt()
    {
      return m_value;
    }
    /// <summary>
    /// Convert to Rhino.Geometry.Vector3d.
    /// </summary>
    /// <returns>Rhino.Geometry.Vector3d that represents Value.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Vector3d QC_Vec()
    {
      // The vector runs from the world origin to this point.
      return new Vector3d(m_value);
    }
    /// <summary>
    /// Convert to System.Drawing.Color.
    /// </summary>
    /// <returns>System.Drawing.Color that represents Value, or white if no conversion exists.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.Drawing.Color QC_Col()
    {
      Color rc=System.Drawing.Color.White;
      GH_Convert.ToColor(this.m_value, ref rc, GH_Conversion.Secondary);
      return rc;
    }
    /// <summary>
    /// Convert to Rhino.Geometry.Interval.
    /// </summary>
    /// <returns>Rhino.Geometry.Interval that represents Value.</returns>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Interval QC_Interval()
    {
      throw new System.InvalidCastException("GH_Point cannot be cast to Rhino.Geometry.Interval");
    }
    public int QC_CompareTo(IGH_QuickCast other)
    {
      // Values of different quick-cast types are ordered by their type identifier alone.
      if (this.QC_Type != other.QC_Type)
        return this.QC_Type.CompareTo(other.QC_Type);

      Point3d other_pt = other.QC_Pt();
      double num_epsilon = 1e-9;

      // Points compare lexicographically on X, then Y, then Z. Differences within 1e-9 count as
      // equal. For example, (1,5,0) against (1+5e-10,2,0) treats X as equal and returns 1 from Y.
      if (Math.Abs(this.m_value.X - other_pt.X) > num_epsilon)
        return this.m_value.X.CompareTo(other_pt.X);

      if (Math.Abs(this.m_value.Y - other_pt.Y) > num_epsilon)
        return this.m_value.Y.CompareTo(other_pt.Y);

      if (Math.Abs(this.m_value.Z - other_pt.Z) > num_epsilon)
        return this.m_value.Z.CompareTo(other_pt.Z);

      return 0;
    }
    #endregion

    #region IGH_BakeAwareObject Members
    public bool BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, out Guid obj_guid)
    {
      if (!(this.IsValid))
      {
        obj_guid=Guid.Empty;
        return false;
      }
      // Only the coordinate is baked. The new document point has no link back to the referenced
      // object.
      obj_guid=doc.Objects.AddPoint(this.m_value, att);
      return true;
    }
    #endregion

    #region preview functions
    /// <summary>
    /// Gets the bounding box that is guaranteed to contain all preview meshes.
    /// ClippingBox = BoundingBox for points.
    /// </summary>
    public BoundingBox ClippingBox
    {
      get
      {
        return Boundingbox; ;
      }
    }

    /// <summary>
    /// Points have no shaded preview, so nothing is drawn.
    /// </summary>
    /// <param name="args">Arguments for this method.</param>
    public void DrawViewportMeshes(GH_PreviewMeshArgs args)
    {

    }
    /// <summary>
    /// Draws wires to a viewport.
    /// </summary>
    /// <param name="args">Arguments for this method.</param>
    public void DrawViewportWires(GH_PreviewWireArgs args)
    {
      if (!this.IsValid) return;

      // The point is drawn in the user's preview point style at a fixed size of 5, using the
      // colour chosen by the caller.
      args.Pipeline.DrawPoint(this.m_value, CentralSettings.PreviewPointStyle, 5, args.Color);
    }
    #endregion

    public class GH_PointProxy : GH_GooProxy<GH_Point>
    {
      /// <summary>
      /// This field is static, so it is shared by all proxies. Each pick session starts from the
      /// setup of the last successful pick anywhere.
      /// </summary>
      private static GH_Point m_getterPoint;

      public GH_PointProxy(GH_Point Value) : base(Value) { }
      public override void Construct()
      {
        try
        {
          // The editor is faded so the user can pick in the viewport. The finally block restores
          // it even if the getter throws.
          Instances.DocumentEditorFadeOut();
          Grasshopper.Getters.GH_PointGetter getter = new GH_PointGetter();
          if (m_getterPoint != null) getter.RecreateSetup(m_getterPoint);
          GH_Point pt = getter.GetPoint();
          // A null result means the pick was cancelled, so the owner stays as it was.
          if (pt != null)
          {
            m_getterPoint = pt;
            // The picked point's reference block is shared, not copied, with the owner.
            Owner.m_refdata = pt.m_refdata;
            Owner.m_value = pt.m_value;
            // The new reference is evaluated at once, so the owner shows a coordinate straight
            // away.
            Owner.LoadGeometry();
          }
        }
        finally { Instances.DocumentEditorFadeIn(); }
      }

      #region [Properties] Reference
      [Description("Point references an object in Rhino.")]
      [Category("Reference")]
      public bool Referenced
      {
        get
        {
          return Owner.IsReferencedGeometry;
        }
      }
      [Description("Object Reference ID")]
      [Category("Reference")]
      [DisplayName("Reference object ID")]
      public string ReferenceID
      {
        get
        {
          if (!Owner.IsReferencedGeometry)
            return "none";
          return string.Format("{0}", Owner.ReferenceID);
        }
      }
      [Description("Reference Type")]
      [Category("Reference")]
      [DisplayName("Reference type")]
      public string ReferenceType
      {
        get
        {
          if (!Owner.IsReferencedGeometry)
            return "none";
          switch (Owner.ReferenceData.m_RefType)
          {
            case GH_PointRefType.point_object: return "Point object";
            case GH_PointRefType.curve_ratio:
              if (Owner.ReferencesCurve()) return "Curve parameter ratio";
              if (Owner.ReferencesEdge()) return "Edge parameter ratio";
              break;
            case GH_PointRefType.curve_dist_start:
              if (Owner.ReferencesCurve()) return "Distance from curve start";
              if (Owner.ReferencesEdge()) return "Distance from edge start";
              break;
            case GH_PointRefType.curve_dist_end:
              if (Owner.ReferencesCurve()) return "Distance from curve end";
              if (Owner.ReferencesEdge()) return "Distance from edge end";
              break;
            case GH_PointRefType.srf_param: return "Surface parameter ratio";
          }
          return "none";
        }
      }
      [Description("Reference distance along curve or edge. Only applies when point is a curve or edge reference.")]
      [Category("Reference")]
      [RefreshProperties(RefreshProperties.All)]
      public string Distance
      {
        get
        {
          if (!Owner.IsReferencedGeometry)
            return "None";
          switch (Owner.ReferenceData.m_RefType)
          {
            case GH_PointRefType.curve_dist_start:
            case GH_PointRefType.curve_dist_end:
              return GH_Format.FormatDouble(Owner.ReferenceData.m_RefParam[0]);
            default:
              return "None";
          }
        }
        set
        {
          if (!Owner.IsReferencedGeometry)
            return;
          switch (Owner.ReferenceData.m_RefType)
          {
            case GH_PointRefType.curve_dist_start:
            case GH_PointRefType.curve_dist_end:
              double t = 0.0;
              // Text that does not convert to a number is ignored, and the previous distance is
              // kept.
              if (GH_Convert.ToDouble_Secondary(value, ref t))
              {
                Owner.ReferenceData.m_RefParam[0] = t;
                // The cache is cleared before loading, so the new parameter is evaluated instead
                // of the old cached location.
                Owner.ClearCaches();
                Owner.LoadGeometry();
              }
              break;
          }
        }
      }
      [Description("Reference parameter ratio along curve or edge domain. Only applies when point is a curve or edge reference.")]
      [Category("Reference")]
      [DisplayName("Ratio (t)")]
      [RefreshProperties(RefreshProperties.All)]
      public string TParameterRatio
      {
        get
        {
          if (!Owner.IsReferencedGeometry)
            return "None";
          switch (Owner.ReferenceData.m_RefType)
          {
            case GH_PointRefType.curve_ratio:
              return GH_Format.FormatDouble(Owner.ReferenceData.m_RefParam[0]);
          }
          return "None";
        }
        set
        {
          if (!Owner.IsReferencedGeometry)
            return;
          switch (Owner.ReferenceData.m_RefType)
          {
            case GH_PointRefType.curve_ratio:
              double t = 0.0;
              if (GH_Convert.ToDouble_Secondary(value, ref t))
              {
                Owner.ReferenceData.m_RefParam[0] = t;
                Owner.ClearCaches();
                Owner.LoadGeometry();
              }
              break;
          }
        }
      }
      [Description("Reference parameter ratio along surface uv domain. Only applies when point is a surface reference.")]
      [Category("Reference")]
      [DisplayName("Ratio (uv)")]
      [RefreshProperties(RefreshProperties.All)]
      public Grasshopper.Kernel.Utility.GH_PointRefUV_Wrapper UVParameterRatio
      {
        get
        {
          if (!Owner.IsReferencedGeometry)
            return null;
          switch (Owner.ReferenceData.m_RefType)
          {
            case GH_PointRefType.srf_param:
              // The wrapper holds the owner's reference field. SrfRefChanged re-evaluates the
              // point after each uv edit.
              return new GH_PointRefUV_Wrapper(ref Owner.m_refdata, new GH_PointRefUVWrapperDelegate(SrfRefChanged));
          }
          return null;
        }
      }
      protected void SrfRefChanged(GH_PointRefUV_Wrapper sender, GH_PointRefData @ref)
      {
        Owner.ClearCaches();
        Owner.LoadGeometry();
      }
      #endregion

      #region [Properties] Geometry
      [Description("X-coordinate")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public string X
      {
        get
        {
          if (!Owner.IsValid)
            return "NaN";
          // The value is shown with at least one decimal and up to seven. For example, 2 shows as
          // "2.0" and 1.23456789 shows as "1.2345679".
          return string.Format("{0:0.0######}", Owner.Value.X);
        }
        set
        {
          double x = 0.0;
          if (GH_Convert.ToDouble_Secondary(value, ref x))
          {
            Point3d pt = Owner.Value;
            // Value does not touch the reference data. On a referenced point, a typed coordinate
            // is replaced by the next ClearCaches and LoadGeometry.
            Owner.Value = new Point3d(x, pt.Y, pt.Z);
            // Clearing UserString drops any text the proxy still holds for this point after the
            // edit.
            this.UserString = null;
          }
        }
      }

      [Description("Y-coordinate")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public string Y
      {
        get
        {
          if (!Owner.IsValid)
            return "NaN";
          return string.Format("{0:0.0######}", Owner.Value.Y);
        }
        set
        {
          double y = 0.0;
          if (GH_Convert.ToDouble_Secondary(value, ref y))
          {
            Point3d pt = Owner.Value;
            Owner.Value = new Point3d(pt.X, y, pt.Z);
            this.UserString = null;
          }
        }
      }
      [Description("Z-coordinate")]
      [Category("Geometry")]
      [RefreshProperties(RefreshProperties.All)]
      public string Z
      {
        get
        {
          if (!Owner.IsValid)
            return "NaN";
          return string.Format("{0:0.0######}", Owner.Value.Z);
        }
        set
        {
          double z = 0.0;
          if (GH_Convert.ToDouble_Secondary(value, ref z))
          {
            Point3d pt = Owner.Value;
            Owner.Value = new Point3d(pt.X, pt.Y, z);
            this.UserString = null;
          }
        }
      }
      #endregion
    }
  }
}
