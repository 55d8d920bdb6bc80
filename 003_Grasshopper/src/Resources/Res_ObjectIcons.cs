/*
 * Exposes object and parameter icons as System.Drawing bitmaps read from PNG files embedded in the
 * assembly. Every property passes its own name to Resource, which builds the manifest name under
 * Grasshopper.Images.ComponentIcons and decodes that stream into a new Bitmap. Nothing is cached:
 * each read opens a fresh stream and returns a separate Bitmap, so callers that draw often should
 * keep the result. A name with no matching embedded file fails only when its property is read, not
 * at build time.
 */
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Grasshopper.Resources
{
    /// <summary>
    /// Provides access to standard object icons.
    /// Bitmaps are loaded from the embedded resources each time they are accessed.
    /// </summary>
    internal static class Res_ObjectIcons
    {
        /// <summary>
        /// Turns a short icon name into a manifest resource name and decodes that resource. For
        /// "Obj_Timer_24x24" the lookup is "Grasshopper.Images.ComponentIcons.Obj_Timer_24x24.png".
        /// Manifest names are case-sensitive, so the text must match the embedded file exactly.
        /// </summary>
        static System.Drawing.Bitmap Resource(string name)
        {
            name = string.Format("Grasshopper.Images.ComponentIcons.{0}.png", name);
            // The resource is looked up in the assembly that defines the Resources type, and
            // GetManifestResourceStream returns null when no resource has that name.
            System.IO.Stream s = typeof (Resources).Assembly.GetManifestResourceStream(name);

            // A null stream makes the Bitmap constructor throw. The stream is not closed here
            // because a GDI+ bitmap built from a stream needs that stream for as long as the
            // bitmap lives.
            return new System.Drawing.Bitmap(s);
        }
        /// <summary>
        /// Each property's string is its own name, so renaming a property without renaming the
        /// embedded file, or the reverse, breaks the lookup at run time.
        /// </summary>
        internal static System.Drawing.Bitmap Balloon_Error_24x24 => Resource("Balloon_Error_24x24");

        internal static System.Drawing.Bitmap Balloon_Info_24x24 => Resource("Balloon_Info_24x24");

        internal static System.Drawing.Bitmap Balloon_Warning_24x24 => Resource("Balloon_Warning_24x24");

        /// <summary>
        /// Two reads of the same property return two distinct Bitmap objects, so comparing icons by
        /// reference never matches.
        /// </summary>
        internal static System.Drawing.Bitmap Grasshopper_Core_24x24 => Resource("Grasshopper_Core_24x24");

        internal static System.Drawing.Bitmap GroupObjects_24x24 => Resource("GroupObjects_24x24");

        /// <summary>
        /// Icon_Black and Icon_White are separate embedded files, and no colour conversion happens
        /// here.
        /// </summary>
        internal static System.Drawing.Bitmap Icon_Black_24x24 => Resource("Icon_Black_24x24");

        internal static System.Drawing.Bitmap Icon_White_24x24 => Resource("Icon_White_24x24");

        internal static System.Drawing.Bitmap InsertParameter_24x24 => Resource("InsertParameter_24x24");

        internal static System.Drawing.Bitmap Jump_Object_24x24 => Resource("Jump_Object_24x24");

        internal static System.Drawing.Bitmap MergeGroups_24x24 => Resource("MergeGroups_24x24");

        internal static System.Drawing.Bitmap Obj_3DTextTag_24x24 => Resource("Obj_3DTextTag_24x24");

        internal static System.Drawing.Bitmap Obj_BarGraph_24x24 => Resource("Obj_BarGraph_24x24");

        internal static System.Drawing.Bitmap Obj_BooleanToggle_24x24 => Resource("Obj_BooleanToggle_24x24");

        internal static System.Drawing.Bitmap Obj_BooleanToggle2_24x24 => Resource("Obj_BooleanToggle2_24x24");

        internal static System.Drawing.Bitmap Obj_ButtonObject_24x24 => Resource("Obj_ButtonObject_24x24");

        internal static System.Drawing.Bitmap Obj_CherryPicker_24x24 => Resource("Obj_CherryPicker_24x24");

        internal static System.Drawing.Bitmap Obj_ClearStructure_24x24 => Resource("Obj_ClearStructure_24x24");

        internal static System.Drawing.Bitmap Obj_Cluster_24x24 => Resource("Obj_Cluster_24x24");

        internal static System.Drawing.Bitmap Obj_ClusterGatewayParameter_24x24 => Resource("Obj_ClusterGatewayParameter_24x24");

        internal static System.Drawing.Bitmap Obj_ClusterInput_24x24 => Resource("Obj_ClusterInput_24x24");

        internal static System.Drawing.Bitmap Obj_ClusterOutput_24x24 => Resource("Obj_ClusterOutput_24x24");

        internal static System.Drawing.Bitmap Obj_ColourPicker_24x24 => Resource("Obj_ColourPicker_24x24");

        internal static System.Drawing.Bitmap Obj_ColourPickerChannel_24x24 => Resource("Obj_ColourPickerChannel_24x24");

        internal static System.Drawing.Bitmap Obj_ColourPickerTarget_24x24 => Resource("Obj_ColourPickerTarget_24x24");

        internal static System.Drawing.Bitmap Obj_ColourSwatch_24x24 => Resource("Obj_ColourSwatch_24x24");

        internal static System.Drawing.Bitmap Obj_ColourWheel_24x24 => Resource("Obj_ColourWheel_24x24");

        internal static System.Drawing.Bitmap Obj_CurvatureGraph_24x24 => Resource("Obj_CurvatureGraph_24x24");

        internal static System.Drawing.Bitmap Obj_CustomPreview_24x24 => Resource("Obj_CustomPreview_24x24");

        /// <summary>
        /// Every icon in this class carries the _24x24 suffix, but the decoded size is not checked
        /// anywhere here, so the suffix is only part of the name.
        /// </summary>
        internal static System.Drawing.Bitmap Obj_DataBuffer_24x24 => Resource("Obj_DataBuffer_24x24");

        internal static System.Drawing.Bitmap Obj_DataBufferAlways_24x24 => Resource("Obj_DataBufferAlways_24x24");

        internal static System.Drawing.Bitmap Obj_DataBufferButton_24x24 => Resource("Obj_DataBufferButton_24x24");

        internal static System.Drawing.Bitmap Obj_DataRecorder_24x24 => Resource("Obj_DataRecorder_24x24");

        internal static System.Drawing.Bitmap Obj_DialKnob_24x24 => Resource("Obj_DialKnob_24x24");

        internal static System.Drawing.Bitmap Obj_DigitScroller_24x24 => Resource("Obj_DigitScroller_24x24");

        internal static System.Drawing.Bitmap Obj_ExplodeTree_24x24 => Resource("Obj_ExplodeTree_24x24");

        internal static System.Drawing.Bitmap Obj_FindReplacePath_24x24 => Resource("Obj_FindReplacePath_24x24");

        internal static System.Drawing.Bitmap Obj_FlattenStructure_24x24 => Resource("Obj_FlattenStructure_24x24");

        internal static System.Drawing.Bitmap Obj_Gradient_24x24 => Resource("Obj_Gradient_24x24");

        internal static System.Drawing.Bitmap Obj_Graft_24x24 => Resource("Obj_Graft_24x24");

        internal static System.Drawing.Bitmap Obj_GraphMapper_24x24 => Resource("Obj_GraphMapper_24x24");

        internal static System.Drawing.Bitmap Obj_Group_24x24 => Resource("Obj_Group_24x24");

        internal static System.Drawing.Bitmap Obj_ImageSampler_24x24 => Resource("Obj_ImageSampler_24x24");

        internal static System.Drawing.Bitmap Obj_IsNull_24x24 => Resource("Obj_IsNull_24x24");

        internal static System.Drawing.Bitmap Obj_Legend_24x24 => Resource("Obj_Legend_24x24");

        internal static System.Drawing.Bitmap Obj_Markup_24x24 => Resource("Obj_Markup_24x24");

        internal static System.Drawing.Bitmap Obj_MatchTree_24x24 => Resource("Obj_MatchTree_24x24");

        internal static System.Drawing.Bitmap Obj_MatrixFlip_24x24 => Resource("Obj_MatrixFlip_24x24");

        /// <summary>
        /// Because the lookup is case-sensitive, the capitals in "MDSlider" must match the embedded
        /// file name exactly.
        /// </summary>
        internal static System.Drawing.Bitmap Obj_MDSlider_24x24 => Resource("Obj_MDSlider_24x24");

        internal static System.Drawing.Bitmap Obj_MetaBall_24x24 => Resource("Obj_MetaBall_24x24");

        internal static System.Drawing.Bitmap Obj_MetaBallEx_24x24 => Resource("Obj_MetaBallEx_24x24");

        internal static System.Drawing.Bitmap Obj_MetaBallPoint_24x24 => Resource("Obj_MetaBallPoint_24x24");

        internal static System.Drawing.Bitmap Obj_NumberSlider_24x24 => Resource("Obj_NumberSlider_24x24");

        internal static System.Drawing.Bitmap Obj_ParamViewer_24x24 => Resource("Obj_ParamViewer_24x24");

        internal static System.Drawing.Bitmap Obj_PathCompare_24x24 => Resource("Obj_PathCompare_24x24");

        internal static System.Drawing.Bitmap Obj_PathLexer_24x24 => Resource("Obj_PathLexer_24x24");

        internal static System.Drawing.Bitmap Obj_PieGraph_24x24 => Resource("Obj_PieGraph_24x24");

        internal static System.Drawing.Bitmap Obj_Placeholder_24x24 => Resource("Obj_Placeholder_24x24");

        internal static System.Drawing.Bitmap Obj_PointList_24x24 => Resource("Obj_PointList_24x24");

        internal static System.Drawing.Bitmap Obj_PruneTree_24x24 => Resource("Obj_PruneTree_24x24");

        internal static System.Drawing.Bitmap Obj_QuickGraph_24x24 => Resource("Obj_QuickGraph_24x24");

        internal static System.Drawing.Bitmap Obj_ReadFile_24x24 => Resource("Obj_ReadFile_24x24");

        internal static System.Drawing.Bitmap Obj_Scribble_24x24 => Resource("Obj_Scribble_24x24");

        internal static System.Drawing.Bitmap Obj_ShiftDataPaths_24x24 => Resource("Obj_ShiftDataPaths_24x24");

        internal static System.Drawing.Bitmap Obj_SimplifyTree_24x24 => Resource("Obj_SimplifyTree_24x24");

        internal static System.Drawing.Bitmap Obj_SmoothNumbers_24x24 => Resource("Obj_SmoothNumbers_24x24");

        internal static System.Drawing.Bitmap Obj_StreamFilter_24x24 => Resource("Obj_StreamFilter_24x24");

        internal static System.Drawing.Bitmap Obj_StreamGate_24x24 => Resource("Obj_StreamGate_24x24");

        internal static System.Drawing.Bitmap Obj_TextBalloon_24x24 => Resource("Obj_TextBalloon_24x24");

        internal static System.Drawing.Bitmap Obj_TextPanel_24x24 => Resource("Obj_TextPanel_24x24");

        internal static System.Drawing.Bitmap Obj_TextTag_24x24 => Resource("Obj_TextTag_24x24");

        internal static System.Drawing.Bitmap Obj_Timer_24x24 => Resource("Obj_Timer_24x24");

        internal static System.Drawing.Bitmap Obj_TimerArrow_24x24 => Resource("Obj_TimerArrow_24x24");

        internal static System.Drawing.Bitmap Obj_TreeMask_24x24 => Resource("Obj_TreeMask_24x24");

        internal static System.Drawing.Bitmap Obj_TrimTree_24x24 => Resource("Obj_TrimTree_24x24");

        internal static System.Drawing.Bitmap Obj_UnflattenTree_24x24 => Resource("Obj_UnflattenTree_24x24");

        internal static System.Drawing.Bitmap Obj_Unknown_24x24 => Resource("Obj_Unknown_24x24");

        internal static System.Drawing.Bitmap Obj_UserObject_24x24 => Resource("Obj_UserObject_24x24");

        internal static System.Drawing.Bitmap Obj_ValueList_24x24 => Resource("Obj_ValueList_24x24");

        internal static System.Drawing.Bitmap Obj_ValueTracker_24x24 => Resource("Obj_ValueTracker_24x24");

        /// <summary>
        /// Param_ icons sit in the same ComponentIcons folder as the Obj_ icons; the prefix is only
        /// part of the file name.
        /// </summary>
        internal static System.Drawing.Bitmap Param_2DInterval_24x24 => Resource("Param_2DInterval_24x24");

        internal static System.Drawing.Bitmap Param_Arc_24x24 => Resource("Param_Arc_24x24");

        internal static System.Drawing.Bitmap Param_Boolean_24x24 => Resource("Param_Boolean_24x24");

        internal static System.Drawing.Bitmap Param_Box_24x24 => Resource("Param_Box_24x24");

        internal static System.Drawing.Bitmap Param_Brep_24x24 => Resource("Param_Brep_24x24");

        internal static System.Drawing.Bitmap Param_Cache_24x24 => Resource("Param_Cache_24x24");

        internal static System.Drawing.Bitmap Param_Circle_24x24 => Resource("Param_Circle_24x24");

        internal static System.Drawing.Bitmap Param_Colour_24x24 => Resource("Param_Colour_24x24");

        internal static System.Drawing.Bitmap Param_Complex_24x24 => Resource("Param_Complex_24x24");

        internal static System.Drawing.Bitmap Param_Constant_24x24 => Resource("Param_Constant_24x24");

        internal static System.Drawing.Bitmap Param_Culture_24x24 => Resource("Param_Culture_24x24");

        internal static System.Drawing.Bitmap Param_Curve_24x24 => Resource("Param_Curve_24x24");

        internal static System.Drawing.Bitmap Param_DataPath_24x24 => Resource("Param_DataPath_24x24");

        internal static System.Drawing.Bitmap Param_Field_24x24 => Resource("Param_Field_24x24");

        internal static System.Drawing.Bitmap Param_Generic_24x24 => Resource("Param_Generic_24x24");

        internal static System.Drawing.Bitmap Param_Geometry_24x24 => Resource("Param_Geometry_24x24");

        internal static System.Drawing.Bitmap Param_GeometryPipeline_24x24 => Resource("Param_GeometryPipeline_24x24");

        internal static System.Drawing.Bitmap Param_Group_24x24 => Resource("Param_Group_24x24");

        internal static System.Drawing.Bitmap Param_Guid_24x24 => Resource("Param_Guid_24x24");

        internal static System.Drawing.Bitmap Param_Integer_24x24 => Resource("Param_Integer_24x24");

        internal static System.Drawing.Bitmap Param_Interval_24x24 => Resource("Param_Interval_24x24");

        internal static System.Drawing.Bitmap Param_Line_24x24 => Resource("Param_Line_24x24");

        internal static System.Drawing.Bitmap Param_Location_24x24 => Resource("Param_Location_24x24");

        internal static System.Drawing.Bitmap Param_Matrix_24x24 => Resource("Param_Matrix_24x24");

        internal static System.Drawing.Bitmap Param_Mesh_24x24 => Resource("Param_Mesh_24x24");

        internal static System.Drawing.Bitmap Param_MeshFace_24x24 => Resource("Param_MeshFace_24x24");

        internal static System.Drawing.Bitmap Param_MeshSettings_24x24 => Resource("Param_MeshSettings_24x24");

        internal static System.Drawing.Bitmap Param_Number_24x24 => Resource("Param_Number_24x24");

        internal static System.Drawing.Bitmap Param_OGLShader_24x24 => Resource("Param_OGLShader_24x24");

        internal static System.Drawing.Bitmap Param_Path_24x24 => Resource("Param_Path_24x24");

        internal static System.Drawing.Bitmap Param_Plane_24x24 => Resource("Param_Plane_24x24");

        internal static System.Drawing.Bitmap Param_Point_24x24 => Resource("Param_Point_24x24");

        internal static System.Drawing.Bitmap Param_ReadCache_24x24 => Resource("Param_ReadCache_24x24");

        internal static System.Drawing.Bitmap Param_Receiver_24x24 => Resource("Param_Receiver_24x24");

        internal static System.Drawing.Bitmap Param_Rectangle_24x24 => Resource("Param_Rectangle_24x24");

        internal static System.Drawing.Bitmap Param_Script_24x24 => Resource("Param_Script_24x24");

        internal static System.Drawing.Bitmap Param_String_24x24 => Resource("Param_String_24x24");

        internal static System.Drawing.Bitmap Param_Surface_24x24 => Resource("Param_Surface_24x24");

        internal static System.Drawing.Bitmap Param_Time_24x24 => Resource("Param_Time_24x24");

        internal static System.Drawing.Bitmap Param_Transform_24x24 => Resource("Param_Transform_24x24");

        internal static System.Drawing.Bitmap Param_Vector_24x24 => Resource("Param_Vector_24x24");

        internal static System.Drawing.Bitmap Param_WriteCache_24x24 => Resource("Param_WriteCache_24x24");

        /// <summary>
        /// RemoveParameter, SplitGroup and UngroupObjects have no Obj_ or Param_ prefix, so their
        /// manifest names take the form
        /// Grasshopper.Images.ComponentIcons.RemoveParameter_24x24.png.
        /// </summary>
        internal static System.Drawing.Bitmap RemoveParameter_24x24 => Resource("RemoveParameter_24x24");

        internal static System.Drawing.Bitmap SplitGroup_24x24 => Resource("SplitGroup_24x24");

        internal static System.Drawing.Bitmap UngroupObjects_24x24 => Resource("UngroupObjects_24x24");

        /// <summary>
        /// GH_AlignWidgetFrontEnd does not read this property; its icon comes from the same-named
        /// member of Res_ComponentIcons in the Eto resources.
        /// </summary>
        internal static System.Drawing.Bitmap Widget_Align_24x24 => Resource("Widget_Align_24x24");

        internal static System.Drawing.Bitmap Widget_Compass_24x24 => Resource("Widget_Compass_24x24");

        internal static System.Drawing.Bitmap Widget_Markov_24x24 => Resource("Widget_Markov_24x24");

        internal static System.Drawing.Bitmap Widget_Profiler_24x24 => Resource("Widget_Profiler_24x24");
    }
}
