#pragma warning disable 1591

namespace Grasshopper.Resources {
    /// <summary>
    /// A resource class, for looking up embedded toolbar images.
    /// </summary>
    internal class Res_CanvasToolbar {
        
        public Res_CanvasToolbar() {
        }

        private static global::System.Drawing.Bitmap Resource(string name) {
            name = string.Format("Grasshopper.Images.CanvasToolbar.{0}.png", name);
            var stream = typeof(Resources).Assembly.GetManifestResourceStream(name);
            return new global::System.Drawing.Bitmap(stream);
        }

        internal static global::System.Drawing.Bitmap Add_Group_24x24 {
            get {
                return Resource("Add_Group_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Add_Label_24x24 {
            get {
                return Resource("Add_Label_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Add_Separator_24x24 {
            get {
                return Resource("Add_Separator_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap AddDataItem_24x24 {
            get {
                return Resource("AddDataItem_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap AddPathItem_24x24 {
            get {
                return Resource("AddPathItem_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap AutoUpdate_24x24 {
            get {
                return Resource("AutoUpdate_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap BeforeAfterSolveInstance_24x24 {
            get {
                return Resource("BeforeAfterSolveInstance_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap BlackYellowBands_16x16 {
            get {
                return Resource("BlackYellowBands_16x16");
            }
        }

        internal static global::System.Drawing.Bitmap BracketClose_24x10 {
            get {
                return Resource("BracketClose_24x10");
            }
        }

        internal static global::System.Drawing.Bitmap BracketOpen_24x10 {
            get {
                return Resource("BracketOpen_24x10");
            }
        }

        internal static global::System.Drawing.Bitmap DeleteDataItem_24x24 {
            get {
                return Resource("DeleteDataItem_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Edit_Mode_24x24 {
            get {
                return Resource("Edit_Mode_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap EditDataAsText_24x24 {
            get {
                return Resource("EditDataAsText_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Focus_LowerLeft_20x20 {
            get {
                return Resource("Focus_LowerLeft_20x20");
            }
        }

        internal static global::System.Drawing.Bitmap Focus_LowerRight_20x20 {
            get {
                return Resource("Focus_LowerRight_20x20");
            }
        }

        internal static global::System.Drawing.Bitmap Focus_UpperLeft_20x20 {
            get {
                return Resource("Focus_UpperLeft_20x20");
            }
        }

        internal static global::System.Drawing.Bitmap Focus_UpperRight_20x20 {
            get {
                return Resource("Focus_UpperRight_20x20");
            }
        }

        internal static global::System.Drawing.Bitmap NamedView_24x24 {
            get {
                return Resource("NamedView_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap OpenFile_24x24 {
            get {
                return Resource("OpenFile_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_BumpZBuffer_24x24 {
            get {
                return Resource("Preview_BumpZBuffer_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_Gumballs_24x24 {
            get {
                return Resource("Preview_Gumballs_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_MeshEdges_24x24 {
            get {
                return Resource("Preview_MeshEdges_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_Off_24x24 {
            get {
                return Resource("Preview_Off_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_PreviewMeshCoarse_24x24 {
            get {
                return Resource("Preview_PreviewMeshCoarse_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_PreviewMeshCustom_24x24 {
            get {
                return Resource("Preview_PreviewMeshCustom_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_PreviewMeshDocument_24x24 {
            get {
                return Resource("Preview_PreviewMeshDocument_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_PreviewMeshNone_24x24 {
            get {
                return Resource("Preview_PreviewMeshNone_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_PreviewMeshSmooth_24x24 {
            get {
                return Resource("Preview_PreviewMeshSmooth_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_Selected_Filter_24x24 {
            get {
                return Resource("Preview_Selected_Filter_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_Settings_24x24 {
            get {
                return Resource("Preview_Settings_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_Shaded_24x24 {
            get {
                return Resource("Preview_Shaded_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Preview_Wireframe_24x24 {
            get {
                return Resource("Preview_Wireframe_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap SaveFile_24x24 {
            get {
                return Resource("SaveFile_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap ShrinkWindow_24x24 {
            get {
                return Resource("ShrinkWindow_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Sketch_24x24 {
            get {
                return Resource("Sketch_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap Target_24x24 {
            get {
                return Resource("Target_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap TargetInactive_24x24 {
            get {
                return Resource("TargetInactive_24x24");
            }
        }

        internal static global::System.Drawing.Bitmap ZoomAllObjects_20x20 {
            get {
                return Resource("ZoomAllObjects_20x20");
            }
        }

        internal static global::System.Drawing.Bitmap ZoomSelectedObjects_20x20 {
            get {
                return Resource("ZoomSelectedObjects_20x20");
            }
        }
    }
}

#pragma warning restore 1591
