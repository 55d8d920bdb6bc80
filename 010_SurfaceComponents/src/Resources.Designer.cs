namespace SurfaceComponents {
    using System.Drawing;

    /// <summary>
    ///   A resource class for looking up the embedded images.
    /// </summary>
    internal static class Resources {

        private static Bitmap Resource(string name)
        {
            name = string.Format("SurfaceComponents.Images.{0}", name);
            var stream = typeof(Resources).Assembly.GetManifestResourceStream(name);
            return new Bitmap(stream);
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap AreaMoments_24x24 {
            get {
                return Resource("AreaMoments_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap AreaProperties_24x24 {
            get {
                return Resource("AreaProperties_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BRepBrepIntersection_24x24 {
            get {
                return Resource("BRepBrepIntersection_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BRepClosestPoint_24x24 {
            get {
                return Resource("BRepClosestPoint_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BRepCurveIntersection_24x24 {
            get {
                return Resource("BRepCurveIntersection_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BRepEdges_24x24 {
            get {
                return Resource("BRepEdges_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BRepExplode_24x24 {
            get {
                return Resource("BRepExplode_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BRepLineIntersection_24x24 {
            get {
                return Resource("BRepLineIntersection_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BRepWireframe_24x24 {
            get {
                return Resource("BRepWireframe_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BlurMesh_24x24 {
            get {
                return Resource("BlurMesh_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BooleanDifference_24x24 {
            get {
                return Resource("BooleanDifference_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BooleanIntersection_24x24 {
            get {
                return Resource("BooleanIntersection_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BooleanTrim_24x24 {
            get {
                return Resource("BooleanTrim_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BooleanUnion_24x24 {
            get {
                return Resource("BooleanUnion_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BoundingBox_24x24 {
            get {
                return Resource("BoundingBox_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Box2Pt_24x24 {
            get {
                return Resource("Box2Pt_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BoxCWHD_24x24 {
            get {
                return Resource("BoxCWHD_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BoxCorners_24x24 {
            get {
                return Resource("BoxCorners_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BoxInterval_24x24 {
            get {
                return Resource("BoxInterval_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BoxProperties_24x24 {
            get {
                return Resource("BoxProperties_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BoxRectangle_24x24 {
            get {
                return Resource("BoxRectangle_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BoxSlits_24x24 {
            get {
                return Resource("BoxSlits_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BrepFlipNormals_24x24 {
            get {
                return Resource("BrepFlipNormals_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BrepInclusionMultiple_24x24 {
            get {
                return Resource("BrepInclusionMultiple_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BrepInclusion_24x24 {
            get {
                return Resource("BrepInclusion_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap BrepTopology_24x24 {
            get {
                return Resource("BrepTopology_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CapHoles_24x24 {
            get {
                return Resource("CapHoles_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CapPlanarHoles_24x24 {
            get {
                return Resource("CapPlanarHoles_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CollisionManyMany_24x24 {
            get {
                return Resource("CollisionManyMany_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CollisionOneMany_24x24 {
            get {
                return Resource("CollisionOneMany_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ConeAR_24x24 {
            get {
                return Resource("ConeAR_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Contour2_24x24 {
            get {
                return Resource("Contour2_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Contour_24x24 {
            get {
                return Resource("Contour_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CopyTrims_24x24 {
            get {
                return Resource("CopyTrims_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CreateSolid_24x24 {
            get {
                return Resource("CreateSolid_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Curvature_24x24 {
            get {
                return Resource("Curvature_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CurveContour2_24x24 {
            get {
                return Resource("CurveContour2_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap CurveContour_24x24 {
            get {
                return Resource("CurveContour_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Cylinder_24x24 {
            get {
                return Resource("Cylinder_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap DecomposeBox_24x24 {
            get {
                return Resource("DecomposeBox_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EdgeSurface_24x24 {
            get {
                return Resource("EdgeSurface_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EvalSurface_24x24 {
            get {
                return Resource("EvalSurface_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EvaluateBox_24x24 {
            get {
                return Resource("EvaluateBox_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap EvaluateMesh_24x24 {
            get {
                return Resource("EvaluateMesh_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExtrudeAlong_24x24 {
            get {
                return Resource("ExtrudeAlong_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExtrudeLinear_24x24 {
            get {
                return Resource("ExtrudeLinear_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExtrudeStraight_24x24 {
            get {
                return Resource("ExtrudeStraight_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ExtrudeToPoint_24x24 {
            get {
                return Resource("ExtrudeToPoint_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap FragmentPatch_24x24 {
            get {
                return Resource("FragmentPatch_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap JoinBreps_24x24 {
            get {
                return Resource("JoinBreps_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap LoftSettings_24x24 {
            get {
                return Resource("LoftSettings_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Loft_24x24 {
            get {
                return Resource("Loft_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MakeMesh_24x24 {
            get {
                return Resource("MakeMesh_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MapOntoSurface_24x24 {
            get {
                return Resource("MapOntoSurface_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MergeCoplanarFaces_24x24 {
            get {
                return Resource("MergeCoplanarFaces_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshBooleanDifference_24x24 {
            get {
                return Resource("MeshBooleanDifference_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshBooleanIntersection_24x24 {
            get {
                return Resource("MeshBooleanIntersection_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshBooleanUnion_24x24 {
            get {
                return Resource("MeshBooleanUnion_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshBox_24x24 {
            get {
                return Resource("MeshBox_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshBrep_24x24 {
            get {
                return Resource("MeshBrep_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshClosestPoint_24x24 {
            get {
                return Resource("MeshClosestPoint_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshColour_24x24 {
            get {
                return Resource("MeshColour_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshComponents_24x24 {
            get {
                return Resource("MeshComponents_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshCurveIntersect_24x24 {
            get {
                return Resource("MeshCurveIntersect_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshEdges_24x24 {
            get {
                return Resource("MeshEdges_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshFaceBoundaries_24x24 {
            get {
                return Resource("MeshFaceBoundaries_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshFaceCircles_24x24 {
            get {
                return Resource("MeshFaceCircles_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshFaceCorners_24x24 {
            get {
                return Resource("MeshFaceCorners_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshFaceCull_24x24 {
            get {
                return Resource("MeshFaceCull_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshFaceDelete_24x24 {
            get {
                return Resource("MeshFaceDelete_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshFaceNormal_24x24 {
            get {
                return Resource("MeshFaceNormal_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshInclusion_24x24 {
            get {
                return Resource("MeshInclusion_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshJoin_24x24 {
            get {
                return Resource("MeshJoin_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshMeshIntersect_24x24 {
            get {
                return Resource("MeshMeshIntersect_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshPlaneSplit_24x24 {
            get {
                return Resource("MeshPlaneSplit_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshPlane_24x24 {
            get {
                return Resource("MeshPlane_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshQuad_24x24 {
            get {
                return Resource("MeshQuad_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshQuadrangulate_24x24 {
            get {
                return Resource("MeshQuadrangulate_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshRayIntersect_24x24 {
            get {
                return Resource("MeshRayIntersect_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSection_24x24 {
            get {
                return Resource("MeshSection_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSettingsCustom_24x24 {
            get {
                return Resource("MeshSettingsCustom_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSettingsJagged_24x24 {
            get {
                return Resource("MeshSettingsJagged_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSettingsSmooth_24x24 {
            get {
                return Resource("MeshSettingsSmooth_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshShadow_24x24 {
            get {
                return Resource("MeshShadow_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSmooth_24x24 {
            get {
                return Resource("MeshSmooth_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSphereEx_24x24 {
            get {
                return Resource("MeshSphereEx_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSphere_24x24 {
            get {
                return Resource("MeshSphere_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSplitDisjoint_24x24 {
            get {
                return Resource("MeshSplitDisjoint_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSplit_24x24 {
            get {
                return Resource("MeshSplit_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshSurfaceUV_24x24 {
            get {
                return Resource("MeshSurfaceUV_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshTriangle_24x24 {
            get {
                return Resource("MeshTriangle_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshTriangulate_24x24 {
            get {
                return Resource("MeshTriangulate_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshUnweld_24x24 {
            get {
                return Resource("MeshUnweld_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshVertexCull_24x24 {
            get {
                return Resource("MeshVertexCull_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshVertexDelete_24x24 {
            get {
                return Resource("MeshVertexDelete_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap MeshWeld_24x24 {
            get {
                return Resource("MeshWeld_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap NetworkSurface_24x24 {
            get {
                return Resource("NetworkSurface_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap OcclusionAdvanced_24x24 {
            get {
                return Resource("OcclusionAdvanced_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap OcclusionSimple_24x24 {
            get {
                return Resource("OcclusionSimple_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap OsculatingCircles_24x24 {
            get {
                return Resource("OsculatingCircles_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Parameter_LoftOptions_24x24 {
            get {
                return Resource("Parameter_LoftOptions_24x24.png");
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Parameter_MeshPoint_24x24 {
            get {
                return Resource("Parameter_MeshPoint_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Patch_24x24 {
            get {
                return Resource("Patch_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PipeVariable_24x24 {
            get {
                return Resource("PipeVariable_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Pipe_24x24 {
            get {
                return Resource("Pipe_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PlanarSrf_24x24 {
            get {
                return Resource("PlanarSrf_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PlanarSurface_24x24 {
            get {
                return Resource("PlanarSurface_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PlaneBox_24x24 {
            get {
                return Resource("PlaneBox_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PlaneSurface_24x24 {
            get {
                return Resource("PlaneSurface_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PlaneThroughBox_24x24 {
            get {
                return Resource("PlaneThroughBox_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PlaneThroughShape_24x24 {
            get {
                return Resource("PlaneThroughShape_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap PrincipalCurvatures_24x24 {
            get {
                return Resource("PrincipalCurvatures_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RailRevolve_24x24 {
            get {
                return Resource("RailRevolve_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ReTrim_24x24 {
            get {
                return Resource("ReTrim_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RegionSlits_24x24 {
            get {
                return Resource("RegionSlits_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Revolve_24x24 {
            get {
                return Resource("Revolve_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap RuledSurface_24x24 {
            get {
                return Resource("RuledSurface_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Section_24x24 {
            get {
                return Resource("Section_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap ShapeInsideBrep_24x24 {
            get {
                return Resource("ShapeInsideBrep_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SimpleMesh_24x24 {
            get {
                return Resource("SimpleMesh_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SimpleRegionIntersection_24x24 {
            get {
                return Resource("SimpleRegionIntersection_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SimpleRegionSubtraction_24x24 {
            get {
                return Resource("SimpleRegionSubtraction_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SimpleRegionUnion_24x24 {
            get {
                return Resource("SimpleRegionUnion_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Sphere4Pt_24x24 {
            get {
                return Resource("Sphere4Pt_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SphereCR_24x24 {
            get {
                return Resource("SphereCR_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SplitSolid_24x24 {
            get {
                return Resource("SplitSolid_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SprayMesh_24x24 {
            get {
                return Resource("SprayMesh_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SrfCorners_24x24 {
            get {
                return Resource("SrfCorners_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SrfPtGrid_24x24 {
            get {
                return Resource("SrfPtGrid_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SubSurface_24x24 {
            get {
                return Resource("SubSurface_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SumSurface_24x24 {
            get {
                return Resource("SumSurface_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SurfaceClosestPoint_24x24 {
            get {
                return Resource("SurfaceClosestPoint_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SurfaceComponentsLibrary {
            get {
                return Resource("SurfaceComponentsLibrary.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SurfaceCurveIntersection_24x24 {
            get {
                return Resource("SurfaceCurveIntersection_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SurfaceDimensions_24x24 {
            get {
                return Resource("SurfaceDimensions_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SurfaceLineIntersection_24x24 {
            get {
                return Resource("SurfaceLineIntersection_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SurfaceOffsetLoose_24x24 {
            get {
                return Resource("SurfaceOffsetLoose_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SurfaceOffset_24x24 {
            get {
                return Resource("SurfaceOffset_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SurfacePoints_24x24 {
            get {
                return Resource("SurfacePoints_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SurfaceSplit_24x24 {
            get {
                return Resource("SurfaceSplit_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Sweep1_24x24 {
            get {
                return Resource("Sweep1_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Sweep2_24x24 {
            get {
                return Resource("Sweep2_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TrimInclusion_24x24 {
            get {
                return Resource("TrimInclusion_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UnTrim_24x24 {
            get {
                return Resource("UnTrim_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap VolumeMoments_24x24 {
            get {
                return Resource("VolumeMoments_24x24.png");
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap VolumeProperties_24x24 {
            get {
                return Resource("VolumeProperties_24x24.png");
            }
        }
    }
}
