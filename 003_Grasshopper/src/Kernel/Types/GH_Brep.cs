using System;
using Rhino.Geometry;
using GH_IO.Serialization;
using Rhino;
using Grasshopper.Kernel.Data;
using System.Linq;
using Grasshopper.Getters;
using System.ComponentModel;

namespace Grasshopper.Kernel.Types
{
    /// <summary>
    /// Brep reference structure.
    /// </summary>
    public class GH_Brep : GH_GeometricGoo<Brep>,
      IGH_BakeAwareData,
      IGH_PreviewData,
      IGH_PreviewMeshData,
      IGH_RenderAwareData
    {
        private Mesh m_mesh;
        private Rhino.Geometry.Curve[] m_wires;
        private Guid m_ref_id = Guid.Empty;

        #region constructors
        /// <summary>
        /// Constructs a new, empty Brep reference.
        /// </summary>
        public GH_Brep() : base() { }
        /// <summary>
        /// Constructs a new Brep reference from a non-reference Brep.
        /// </summary>
        /// <param name="brep">Brep Value.</param>
        public GH_Brep(Brep brep) : base(brep) { }
        /// <summary>
        /// Constructs a new Brep reference bound to a document object.
        /// </summary>
        /// <param name="id">Brep Reference.</param>
        public GH_Brep(Guid id) { this.m_ref_id = id; }
        /// <summary>
        /// Constructs a duplicate of another Brep reference.
        /// </summary>
        /// <param name="other">Brep reference to duplicate.</param>
        public GH_Brep(GH_Brep other)
        {
            if (other == null) { throw new ArgumentNullException("other"); }

            this.ReferenceID = other.ReferenceID;
            if (other.m_value != null)
                this.m_value = other.m_value.DuplicateBrep();
            if (other.m_mesh != null)
                this.m_mesh = other.m_mesh.DuplicateMesh();
        }
        #endregion

        #region duplication methods
        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>A new GH_Brep that can be modified without altering the original.</returns>
        public override IGH_Goo Duplicate()
        {
            return this.DuplicateBrep();
        }
        /// <summary>
        /// Geometric duplication method. Creates a copy of this instance 
        /// whose Value can be modified without altering the original.
        /// </summary>
        /// <returns>A new GH_Brep that can be modified without altering the original.</returns>
        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return this.DuplicateBrep();
        }
        /// <summary>
        /// Duplication method exposing return type.
        /// </summary>
        /// <returns>A new GH_Brep that can be modified without altering the original.</returns>
        public GH_Brep DuplicateBrep()
        {
            return new GH_Brep(this);
        }
        #endregion

        public override void ClearCaches()
        {
          base.ClearCaches();
          if (this.m_mesh != null)
          {
            this.m_mesh.Dispose();
            this.m_mesh = null;
          }
          if (this.m_wires != null)
          {
            foreach (Rhino.Geometry.Curve curve in this.m_wires)
            {
              curve.Dispose();
            }
            this.m_wires = null;
          }

        }

        #region properties
        /// <summary>
        /// Gets or sets the Brep Value.
        /// </summary>
        public override Brep Value
        {
            // Setting a new value drops the cached preview mesh and edge curves, which belong to
            // the old Brep.
            get { return base.Value; }
            set
            {
                base.Value = value;
                this.m_mesh = null;
                this.m_wires = null;
            }
        }
        /// <summary>
        /// Gets the Brep m_value validity state.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (m_value == null) { return false; }
                return m_value.IsValid;
            }
        }
        /// <summary>
        /// Gets the validity description of the Brep m_value.
        /// </summary>
        public override string IsValidWhyNot
        {
            get { return GH_Format.FormatBrepValidity(m_value, "Brep"); }
        }
        /// <summary>
        /// Gets the local bounding box of the Brep m_value.
        /// </summary>
        public override BoundingBox Boundingbox
        {
            get
            {
                if (m_value == null) { return BoundingBox.Empty; }
                return m_value.GetBoundingBox(true);
            }
        }
        /// <summary>
        /// Gets the world bounding box of by transforming the local m_value bounding box.
        /// </summary>
        /// <param name="xform">Transformation to compute the BoundingBox in.</param>
        /// <returns>The m_value bounding box.</returns>
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            if (m_value == null) { return BoundingBox.Empty; }
            return m_value.GetBoundingBox(xform);
        }
        /// <summary>
        /// Tests if the m_value is loaded into memory.
        /// </summary>
        public override bool IsGeometryLoaded
        {
            get { return !(m_value == null); }
        }
        /// <summary>
        /// Returns a default description of this m_value as typed.
        /// </summary>
        public override string ToString()
        {
            return GH_Format.FormatBrep(this);
        }
        /// <summary>
        /// Gets the Type description of this class.
        /// </summary>
        public override string TypeDescription
        {
            get { return "3D Boundary-Representation"; }
        }
        /// <summary>
        /// Gets the type name of this class.
        /// </summary>
        public override string TypeName
        {
            get { return "Brep"; }
        }
        /// <summary>
        /// Gets or sets the ID that this m_value refers to at the Rhino document level.
        /// </summary>
        public override Guid ReferenceID
        {
            get { return this.m_ref_id; }
            set { this.m_ref_id = value; }
        }
        /// <summary>
        /// Loads the referenced geometry from the document.
        /// </summary>
        /// <param name="doc">Document to look in for referenced geometry.</param>
        /// <returns>True if the referenced geometry was found.</returns>
        public override bool LoadGeometry(RhinoDoc doc)
        {
            // Old preview caches belong to the previous geometry and are cleared before the
            // document lookup fills m_value.
            ClearCaches();
            return GH_Convert.GetBrepFromDocument(doc, ReferenceID, out m_value);
        }

        #endregion

        /// <summary>
        /// Returns the box spanned by the Brep points closest to six far probes on the world axes.
        /// Six probes set each axis extreme once; an empty or invalid Brep yields BoundingBox.Empty
        /// and a null Brep throws.
        /// </summary>
        public static BoundingBox BrepTightBoundingBox(Brep @in)
        {
            if (@in == null) { throw new ArgumentNullException("in"); }

            // Get all bounding boxes needed
            var regular_box = @in.GetBoundingBox(false);
            if (!regular_box.IsValid) { return BoundingBox.Empty; }
            var center = regular_box.Center;
            // Probes sit 100000 box diagonals from the centre so each closest point lands on the
            // outermost part of the Brep along that axis. For a diagonal of 2 that is 200000 units
            // out.
            var reg_mag = 100000 * regular_box.Max.DistanceTo(regular_box.Min);

            var cpts = new Rhino.Collections.Point3dList(6);
            cpts.Add(@in.ClosestPoint(new Point3d(center.X + reg_mag, center.Y, center.Z)));
            cpts.Add(@in.ClosestPoint(new Point3d(center.X - reg_mag, center.Y, center.Z)));
            cpts.Add(@in.ClosestPoint(new Point3d(center.X, center.Y + reg_mag, center.Z)));
            cpts.Add(@in.ClosestPoint(new Point3d(center.X, center.Y - reg_mag, center.Z)));
            cpts.Add(@in.ClosestPoint(new Point3d(center.X, center.Y, center.Z + reg_mag)));
            cpts.Add(@in.ClosestPoint(new Point3d(center.X, center.Y, center.Z - reg_mag)));

            // Walks backwards so RemoveAt does not shift the indices still to be visited. Closest
            // points that failed come back invalid and would spoil the box.
            for (int i = cpts.Count - 1; i >= 0; i--)
            {
                if (!cpts[i].IsValid) { cpts.RemoveAt(i); }
            }

            if (cpts.Count == 0) { return BoundingBox.Empty; }
            return cpts.BoundingBox;
        }

        #region casting methods

        public override IGH_GeometricGoo Transform(Transform xform)
        {
            if (!IsValid) { return null; }

            //Make it deformable if it is not. Needed for shears, nonuniform scales and maybe others.
            if (xform.SimilarityType == TransformSimilarityType.NotSimilarity && !m_value.IsDeformable)
            {
                m_value.MakeDeformable();
            }


            m_value.Transform(xform);

            // A mirroring transform turns the face normals inward, so the Brep is flipped to keep
            // them pointing out.
            if(xform.SimilarityType== Rhino.Geometry.TransformSimilarityType.OrientationReversing)
            {
              m_value.Flip();
            }


            // Once the geometry has been changed it no longer matches the document object, so the
            // reference is dropped and the cached mesh and wires go stale.
            ReferenceID = Guid.Empty;
            ClearCaches();

            return this;
        }



        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            if (!IsValid)
                return null;

            if (!m_value.IsDeformable)
                m_value.MakeDeformable();

            xmorph.Morph(m_value);

            // A morphed Brep no longer matches its document object, so the reference and cached
            // previews are dropped.
            ReferenceID = Guid.Empty;
            ClearCaches();

            return this;
        }

        /// <summary>
        /// Attempt to cast a generic object to this type.
        /// </summary>
        /// <param name="source">Source object.</param>
        /// <returns>True on success, false on failure.</returns>
        public override bool CastFrom(object source)
        {
            ClearCaches();

            // Converts into a copy so a failed cast leaves this instance's value and reference as
            // they were.
            var tmp = new GH_Brep(this);
            if (GH_Convert.ToGHBrep(source, GH_Conversion.Both, ref tmp))
            {
                m_value = tmp.m_value;
                m_ref_id = tmp.m_ref_id;

                return true;
            }

            return false;
        }

        public override bool CastTo<T>(out T target)
        {
            if (m_value == null)
            {
                target = default(T);
                return false;
            }

            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_brep))
            {
                // Hands out a shallow duplicate so the caller gets its own object rather than the
                // stored Brep.
                object tmp = m_value.DuplicateShallow();
                target = (T)tmp;
                return true;
            }

            target = default(T);
            return false;
        }

        /// <summary>
        /// Creates a shallow duplicate of the data.
        /// </summary>
        /// <returns>A new instance of the data, which wraps the same internal data.</returns>
        public override object ScriptVariable()
        {
            if (m_value == null) { return null; }

            return m_value.DuplicateShallow();
        }

        #endregion

        #region (de)serialization
        /// <summary>
        /// Writes this Brep reference to a serialization stream.
        /// <remarks>The Brep value can be serialized from CommmonObject to bytearray.</remarks>
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public override bool Write(GH_IWriter writer)
        {
            writer.SetGuid("RefID", this.ReferenceID);
            // Referenced geometry is saved as its ID alone and reloaded from the document; only
            // unreferenced Breps carry their geometry bytes.
            if (ReferenceID == Guid.Empty && m_value != null)
            {
                var data = GH_Convert.CommonObjectToByteArray(m_value);
                if (data != null)
                {
                    writer.SetByteArray("ON_Data", data);
                }
            }

            return true;
        }
        /// <summary>
        /// Reads this Brep reference from a serialization stream.
        /// The Brep value can be deserialized from bytearray to CommonObject.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override bool Read(GH_IReader reader)
        {
            // Resets state before reading so nothing from the old value survives when "ON_Data" is
            // absent.
            ClearCaches();
            ReferenceID = Guid.Empty;
            Value = null;

            ReferenceID = reader.GetGuid("RefID");
            if (reader.ItemExists("ON_Data"))
            {
                var data = reader.GetByteArray("ON_Data");
                // Assigns the field directly, unlike the Value setter, so the caches cleared above
                // stay cleared without a second reset.
                m_value = GH_Convert.ByteArrayToCommonObject<Brep>(data);
            }
            return true;
        }
        #endregion

        #region IBakeAware
        public bool BakeGeometry(RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, out Guid obj_guid)
        {
            if (!IsValid)
            {
                obj_guid = Guid.Empty;
                return false;
            }

            obj_guid = doc.Objects.AddBrep(m_value, att);
            return true;
        }
        #endregion

        #region IPreview

        public BoundingBox ClippingBox
        {
          get
          {
            //prefer the reference geometry, but use the mesh if that isn't available
            if(m_value != null)
            {
              return m_value.GetBoundingBox(false);
            }
            else if(m_mesh != null)
            {
              return m_mesh.GetBoundingBox(false);
            }
            return BoundingBox.Empty;
          }
        }


        public void DrawViewportMeshes(GH_PreviewMeshArgs args)
        {
          if (!args.Pipeline.SupportsShading)
          {
            return;
          }
          // The shaded mesh is built lazily on the first draw and reused until the caches are
          // cleared.
          if (m_mesh == null)
          {
            if (m_value == null)
              return;

            var mp = args.MeshingParameters;
            if (mp == null)
              return;

            var meshes = Mesh.CreateFromBrep(m_value, mp);

            // A failed meshing still stores an empty mesh, so later draws do not retry meshing on
            // every frame.
            if (meshes == null)
            {
              m_mesh = new Mesh();
            }
            else if (meshes.Length == 1)
            {
              m_mesh = meshes[0];
            }
            else
            {
              // Several meshes from one Brep are merged so the preview and GetPreviewMeshes deal
              // with a single mesh.
              m_mesh = new Mesh();
              foreach (var item in meshes)
              {
                m_mesh.Append(item);
              }
            }

            if (m_mesh == null)
              return;
          }
          args.Pipeline.DrawMeshShaded(m_mesh, args.Material);

        }


        public void DrawViewportWires(GH_PreviewWireArgs args)
        {
            if (m_value == null)
                return;

            // Edge curves are cached in the same way and rebuilt only after ClearCaches or a new
            // value.
            if (m_wires == null)
            {
              m_wires=m_value.DuplicateEdgeCurves();
            }
            if (m_wires == null)
                return;


            for (int i = 0; i < m_wires.Length; i++)
              args.Pipeline.DrawCurve(m_wires[i], args.Color, 1);
        }

        public Mesh[] GetPreviewMeshes()
        {
            if (m_mesh == null)
                return null;
            else
                return new Mesh[] { m_mesh };
        }


        public void DestroyPreviewMeshes()
        {
            if (m_mesh == null)
                return;

            m_mesh.Dispose();
            m_mesh = null;
        }


        #endregion

        #region GOOOOOOOOOOOOOOO!
        /// <summary>
        /// Creates a proxy for editing this Brep reference.
        /// </summary>
        /// <returns>A new Brep proxy.</returns>
        public override IGH_GooProxy EmitProxy()
        {
            return new GH_BrepProxy(this);
        }

        public class GH_BrepProxy : GH_GooProxy<GH_Brep>
        {
            public GH_BrepProxy(GH_Brep Value)
                : base(Value)
            {
            }
            /// <summary>
            /// Lets the user pick a Brep and assigns it to the owner.
            /// </summary>
            public override void Construct()
            {
                try
                {
                    Instances.DocumentEditorFadeOut();
                    var brep = GH_BrepGetter.GetBrep();

                    if (brep != null)
                    {
                        // Takes the picked Brep's value and reference, then reloads from the
                        // document so the two agree.
                        Owner.m_value = brep.m_value;
                        Owner.m_ref_id = brep.m_ref_id;
                        Owner.LoadGeometry();
                    }
                }
                finally
                {
                    Instances.DocumentEditorFadeIn();
                }
            }
            /// <summary>
            /// FromString is not supported for Brep proxies.
            /// </summary>
            /// <param name="in"></param>
            /// <returns></returns>
            public override bool FromString(string @in)
            {
                return false;
            }

            [System.ComponentModel.Description("Object ID of referenced Brep")]
            [System.ComponentModel.Category("Reference")]
            [System.ComponentModel.DisplayName("Object ID")]
            [RefreshProperties(System.ComponentModel.RefreshProperties.All)]
            public string ObjectID
            {
                get
                {
                    // The ID is shown only for referenced geometry; otherwise the text is "none".
                    if (Owner.IsReferencedGeometry == true)
                        return string.Format("{0}", Owner.ReferenceID);
                    else
                        return "none";
                }
                set
                {
                    // Only geometry that already holds a reference can be re-pointed, and text
                    // that does not parse as a Guid is ignored.
                    if (Owner.IsReferencedGeometry == false) { return; }
                    try
                    {
                        var id = new Guid(value);

                        Owner.ReferenceID = id;
                        Owner.ClearCaches();
                        Owner.LoadGeometry();
                    }
                    catch (Exception) { }
                }
            }

            [System.ComponentModel.Description("Number of faces")]
            [System.ComponentModel.Category("Topology")]
            public int FaceCount
            {
                get
                {
                    if (Owner.Value == null) { return 0; }
                    return Owner.Value.Faces.Count();
                }
            }
            [System.ComponentModel.Description("Number of edges")]
            [System.ComponentModel.Category("Topology")]
            public int EdgeCount
            {
                get
                {
                    if (Owner.Value == null) { return 0; }
                    return Owner.Value.Edges.Count();
                }
            }
            [System.ComponentModel.Description("Number of vertices")]
            [System.ComponentModel.Category("Topology")]
            public int VertexCount
            {
                get
                {
                    if (Owner.Value == null) { return 0; }
                    return Owner.Value.DuplicateVertices().Length;
                }
            }
            [System.ComponentModel.Description("Number of loops")]
            [System.ComponentModel.Category("Topology")]
            public int LoopCount
            {
                get
                {
                    if (Owner.Value == null) { return 0; }
                    return Owner.Value.Loops.Count();
                }
            }
            [System.ComponentModel.Description("Solid (closed) Brep")]
            [System.ComponentModel.Category("Topology")]
            public bool Solid
            {
                get
                {
                    if (Owner.Value == null) { return false; }
                    return Owner.Value.IsSolid;
                }
            }
            [System.ComponentModel.Description("Manifold Brep geometry")]
            [System.ComponentModel.Category("Topology")]
            public bool Manifold
            {
                get
                {
                    if (Owner.Value == null) { return false; }
                    return Owner.Value.IsManifold;
                }
            }
            [System.ComponentModel.Description("Added surface area of all faces")]
            [System.ComponentModel.Category("Geometry")]
            public string Area
            {
                get
                {
                    if (Owner.Value == null) { return "none"; }
                    var prp = AreaMassProperties.Compute(Owner.Value);

                    return string.Format("{0:0.000} {1}\u00b2", prp.Area, GH_Format.RhinoUnitSymbol());
                }
            }
            [System.ComponentModel.Description("Volume of closed Brep")]
            [System.ComponentModel.Category("Geometry")]
            public string Volume
            {
                get
                {
                    if (Owner.Value == null) { return "none"; }
                    // Volume is reported only for closed, manifold Breps and is not computed
                    // otherwise.
                    if (Owner.Value.IsSolid == false) { return "Non-solid B-Rep"; }
                    if (Owner.Value.IsManifold == false) { return "Non-manifold B-Rep"; }

                    var prp = VolumeMassProperties.Compute(Owner.Value);
                    return string.Format("{0:0.000} {1}\u00b3", prp.Volume, GH_Format.RhinoUnitSymbol());
                }
            }
        }
        #endregion
    }
}
