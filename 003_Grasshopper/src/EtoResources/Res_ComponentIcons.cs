/*
 * Loads PNG icons embedded in this assembly and hands them out as Eto bitmaps through read-only
 * static properties. Each property passes a fixed file name to the private Resource helper. The
 * helper prefixes that name with the embedded-resource namespace, opens the matching manifest
 * stream from the assembly that contains this class, and wraps the stream in a new
 * Eto.Drawing.Bitmap. Nothing is cached and the properties share no state, so every read opens a
 * new stream and builds a new bitmap object. Both System.Drawing and Eto.Drawing are imported,
 * which is why the Bitmap type is always written with its full Eto.Drawing prefix.
 */
using System.Drawing;
using Eto.Drawing;

namespace Grasshopper.EtoResources
{
	/// <summary>
	/// The class is static and internal, so it has no instances and can only be used from inside
	/// this assembly. Callers read a property such as Res_ComponentIcons.Param_Point_24x24
	/// directly.
	/// </summary>
	internal static class Res_ComponentIcons
	{
		/// <summary>
		/// Turns a bare file name into a bitmap. The name must match the embedded file exactly,
		/// including the .png extension, because the manifest lookup compares full resource names
		/// case-sensitively.
		/// </summary>
		private static Eto.Drawing.Bitmap Resource(string name)
		{
			// Builds the full manifest name by putting the fixed namespace in front. For example,
			// "Param_Box_24x24.png" becomes
			// "Grasshopper.Images.ComponentIcons.Param_Box_24x24.png". Reassigning the parameter
			// only changes the local copy, not the caller's string.
			name = string.Format("Grasshopper.Images.ComponentIcons.{0}", name);
			// Looks the resource up in the assembly that defines this class, not in the calling or
			// entry assembly, so the PNG files have to be embedded in this same assembly.
			// GetManifestResourceStream returns null when no resource has the requested name.
			var stream = typeof(Res_ComponentIcons).Assembly.GetManifestResourceStream(name);
			// A new bitmap is decoded on every call, so two reads of the same property give two
			// separate objects.
			return new Eto.Drawing.Bitmap(stream);
		}
		
		/// <summary>
		/// Each getter only forwards a literal file name. Renaming the property alone does not
		/// change which image loads, but editing the literal does.
		/// </summary>
		public static Eto.Drawing.Bitmap Balloon_Error_24x24
		{
			get
			{
				return Resource("Balloon_Error_24x24.png");
			}
		}
		/// <summary>
		/// Resolves to Grasshopper.Images.ComponentIcons.Balloon_Info_24x24.png. The _24x24 part
		/// belongs to the file name and is passed through unchanged.
		/// </summary>
		public static Eto.Drawing.Bitmap Balloon_Info_24x24
		{
			get
			{
				return Resource("Balloon_Info_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Balloon_Warning_24x24
		{
			get
			{
				return Resource("Balloon_Warning_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Grasshopper_Core_24x24
		{
			get
			{
				return Resource("Grasshopper_Core_24x24.png");
			}
		}
		/// <summary>
		/// GroupObjects, MergeGroups, SplitGroup and UngroupObjects load four separate files, even
		/// though their names are similar.
		/// </summary>
		public static Eto.Drawing.Bitmap GroupObjects_24x24
		{
			get
			{
				return Resource("GroupObjects_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Icon_Black_24x24
		{
			get
			{
				return Resource("Icon_Black_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Icon_White_24x24
		{
			get
			{
				return Resource("Icon_White_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap InsertParameter_24x24
		{
			get
			{
				return Resource("InsertParameter_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Jump_Object_24x24
		{
			get
			{
				return Resource("Jump_Object_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap MergeGroups_24x24
		{
			get
			{
				return Resource("MergeGroups_24x24.png");
			}
		}
		/// <summary>
		/// The names starting with Obj_ begin here. Each literal repeats its property name with
		/// .png added, and that match is what keeps the list easy to check by eye.
		/// </summary>
		public static Eto.Drawing.Bitmap Obj_3DTextTag_24x24
		{
			get
			{
				return Resource("Obj_3DTextTag_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_BarGraph_24x24
		{
			get
			{
				return Resource("Obj_BarGraph_24x24.png");
			}
		}
		/// <summary>
		/// Obj_BooleanToggle2_24x24 and the next property load different files. The digit is part
		/// of the resource name, so the two literals must stay distinct.
		/// </summary>
		public static Eto.Drawing.Bitmap Obj_BooleanToggle2_24x24
		{
			get
			{
				return Resource("Obj_BooleanToggle2_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_BooleanToggle_24x24
		{
			get
			{
				return Resource("Obj_BooleanToggle_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ButtonObject_24x24
		{
			get
			{
				return Resource("Obj_ButtonObject_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_CherryPicker_24x24
		{
			get
			{
				return Resource("Obj_CherryPicker_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ClearStructure_24x24
		{
			get
			{
				return Resource("Obj_ClearStructure_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ClusterGatewayParameter_24x24
		{
			get
			{
				return Resource("Obj_ClusterGatewayParameter_24x24.png");
			}
		}
		/// <summary>
		/// Obj_ClusterInput and Obj_ClusterOutput differ only in one word, and each needs its own
		/// embedded file.
		/// </summary>
		public static Eto.Drawing.Bitmap Obj_ClusterInput_24x24
		{
			get
			{
				return Resource("Obj_ClusterInput_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ClusterOutput_24x24
		{
			get
			{
				return Resource("Obj_ClusterOutput_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_Cluster_24x24
		{
			get
			{
				return Resource("Obj_Cluster_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ColourPickerChannel_24x24
		{
			get
			{
				return Resource("Obj_ColourPickerChannel_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ColourPickerTarget_24x24
		{
			get
			{
				return Resource("Obj_ColourPickerTarget_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ColourPicker_24x24
		{
			get
			{
				return Resource("Obj_ColourPicker_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ColourSwatch_24x24
		{
			get
			{
				return Resource("Obj_ColourSwatch_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ColourWheel_24x24
		{
			get
			{
				return Resource("Obj_ColourWheel_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_CurvatureGraph_24x24
		{
			get
			{
				return Resource("Obj_CurvatureGraph_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_CustomPreview_24x24
		{
			get
			{
				return Resource("Obj_CustomPreview_24x24.png");
			}
		}
		/// <summary>
		/// Obj_DataBufferAlways, Obj_DataBufferButton and Obj_DataBuffer share a prefix but point
		/// at three different resources. The lookup matches whole names only, never prefixes.
		/// </summary>
		public static Eto.Drawing.Bitmap Obj_DataBufferAlways_24x24
		{
			get
			{
				return Resource("Obj_DataBufferAlways_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_DataBufferButton_24x24
		{
			get
			{
				return Resource("Obj_DataBufferButton_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_DataBuffer_24x24
		{
			get
			{
				return Resource("Obj_DataBuffer_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_DataRecorder_24x24
		{
			get
			{
				return Resource("Obj_DataRecorder_24x24.png");
			}
		}
		/// <summary>
		/// Resolves to Grasshopper.Images.ComponentIcons.Obj_DialKnob_24x24.png. A typo anywhere in
		/// the literal makes the stream lookup return null rather than finding a near match.
		/// </summary>
		public static Eto.Drawing.Bitmap Obj_DialKnob_24x24
		{
			get
			{
				return Resource("Obj_DialKnob_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_DigitScroller_24x24
		{
			get
			{
				return Resource("Obj_DigitScroller_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ExplodeTree_24x24
		{
			get
			{
				return Resource("Obj_ExplodeTree_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_FindReplacePath_24x24
		{
			get
			{
				return Resource("Obj_FindReplacePath_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_FlattenStructure_24x24
		{
			get
			{
				return Resource("Obj_FlattenStructure_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_Gradient_24x24
		{
			get
			{
				return Resource("Obj_Gradient_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_Graft_24x24
		{
			get
			{
				return Resource("Obj_Graft_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_GraphMapper_24x24
		{
			get
			{
				return Resource("Obj_GraphMapper_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_Group_24x24
		{
			get
			{
				return Resource("Obj_Group_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ImageSampler_24x24
		{
			get
			{
				return Resource("Obj_ImageSampler_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_IsNull_24x24
		{
			get
			{
				return Resource("Obj_IsNull_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_Legend_24x24
		{
			get
			{
				return Resource("Obj_Legend_24x24.png");
			}
		}
		/// <summary>
		/// The literal keeps the exact capital letters of the embedded file. Writing it in another
		/// case would make the case-sensitive lookup miss.
		/// </summary>
		public static Eto.Drawing.Bitmap Obj_MDSlider_24x24
		{
			get
			{
				return Resource("Obj_MDSlider_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_Markup_24x24
		{
			get
			{
				return Resource("Obj_Markup_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_MatchTree_24x24
		{
			get
			{
				return Resource("Obj_MatchTree_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_MatrixFlip_24x24
		{
			get
			{
				return Resource("Obj_MatrixFlip_24x24.png");
			}
		}
		/// <summary>
		/// Obj_MetaBallEx, Obj_MetaBallPoint and Obj_MetaBall are three separate resources that are
		/// listed side by side.
		/// </summary>
		public static Eto.Drawing.Bitmap Obj_MetaBallEx_24x24
		{
			get
			{
				return Resource("Obj_MetaBallEx_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_MetaBallPoint_24x24
		{
			get
			{
				return Resource("Obj_MetaBallPoint_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_MetaBall_24x24
		{
			get
			{
				return Resource("Obj_MetaBall_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_NumberSlider_24x24
		{
			get
			{
				return Resource("Obj_NumberSlider_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ParamViewer_24x24
		{
			get
			{
				return Resource("Obj_ParamViewer_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_PathCompare_24x24
		{
			get
			{
				return Resource("Obj_PathCompare_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_PathLexer_24x24
		{
			get
			{
				return Resource("Obj_PathLexer_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_PieGraph_24x24
		{
			get
			{
				return Resource("Obj_PieGraph_24x24.png");
			}
		}
		/// <summary>
		/// Like every other getter, this one does no lookup of its own. It relies entirely on
		/// Resource to build the name and decode the image.
		/// </summary>
		public static Eto.Drawing.Bitmap Obj_Placeholder_24x24
		{
			get
			{
				return Resource("Obj_Placeholder_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_PointList_24x24
		{
			get
			{
				return Resource("Obj_PointList_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_PruneTree_24x24
		{
			get
			{
				return Resource("Obj_PruneTree_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_QuickGraph_24x24
		{
			get
			{
				return Resource("Obj_QuickGraph_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ReadFile_24x24
		{
			get
			{
				return Resource("Obj_ReadFile_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_Scribble_24x24
		{
			get
			{
				return Resource("Obj_Scribble_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ShiftDataPaths_24x24
		{
			get
			{
				return Resource("Obj_ShiftDataPaths_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_SimplifyTree_24x24
		{
			get
			{
				return Resource("Obj_SimplifyTree_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_SmoothNumbers_24x24
		{
			get
			{
				return Resource("Obj_SmoothNumbers_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_StreamFilter_24x24
		{
			get
			{
				return Resource("Obj_StreamFilter_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_StreamGate_24x24
		{
			get
			{
				return Resource("Obj_StreamGate_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_TextBalloon_24x24
		{
			get
			{
				return Resource("Obj_TextBalloon_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_TextPanel_24x24
		{
			get
			{
				return Resource("Obj_TextPanel_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_TextTag_24x24
		{
			get
			{
				return Resource("Obj_TextTag_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_TimerArrow_24x24
		{
			get
			{
				return Resource("Obj_TimerArrow_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_Timer_24x24
		{
			get
			{
				return Resource("Obj_Timer_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_TreeMask_24x24
		{
			get
			{
				return Resource("Obj_TreeMask_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_TrimTree_24x24
		{
			get
			{
				return Resource("Obj_TrimTree_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_UnflattenTree_24x24
		{
			get
			{
				return Resource("Obj_UnflattenTree_24x24.png");
			}
		}
		/// <summary>
		/// This icon is returned like any other one. Nothing in this class substitutes it
		/// automatically when a different lookup finds no resource.
		/// </summary>
		public static Eto.Drawing.Bitmap Obj_Unknown_24x24
		{
			get
			{
				return Resource("Obj_Unknown_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_UserObject_24x24
		{
			get
			{
				return Resource("Obj_UserObject_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ValueList_24x24
		{
			get
			{
				return Resource("Obj_ValueList_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Obj_ValueTracker_24x24
		{
			get
			{
				return Resource("Obj_ValueTracker_24x24.png");
			}
		}
		/// <summary>
		/// The names starting with Param_ begin here under the same scheme. This one reads
		/// Grasshopper.Images.ComponentIcons.Param_2DInterval_24x24.png, with the leading digit
		/// kept as written.
		/// </summary>
		public static Eto.Drawing.Bitmap Param_2DInterval_24x24
		{
			get
			{
				return Resource("Param_2DInterval_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Arc_24x24
		{
			get
			{
				return Resource("Param_Arc_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Boolean_24x24
		{
			get
			{
				return Resource("Param_Boolean_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Box_24x24
		{
			get
			{
				return Resource("Param_Box_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Brep_24x24
		{
			get
			{
				return Resource("Param_Brep_24x24.png");
			}
		}
		/// <summary>
		/// Param_CacheReload and Param_Cache load two distinct files. Shortening the first literal
		/// would quietly load the second image instead.
		/// </summary>
		public static Eto.Drawing.Bitmap Param_CacheReload_24x24
		{
			get
			{
				return Resource("Param_CacheReload_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Cache_24x24
		{
			get
			{
				return Resource("Param_Cache_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Circle_24x24
		{
			get
			{
				return Resource("Param_Circle_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Colour_24x24
		{
			get
			{
				return Resource("Param_Colour_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Complex_24x24
		{
			get
			{
				return Resource("Param_Complex_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Constant_24x24
		{
			get
			{
				return Resource("Param_Constant_24x24.png");
			}
		}
		/// <summary>
		/// Each access decodes the PNG again. A caller that draws this icon often can keep the
		/// returned bitmap instead of reading the property each time.
		/// </summary>
		public static Eto.Drawing.Bitmap Param_Culture_24x24
		{
			get
			{
				return Resource("Param_Culture_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Curve_24x24
		{
			get
			{
				return Resource("Param_Curve_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_DataPath_24x24
		{
			get
			{
				return Resource("Param_DataPath_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Field_24x24
		{
			get
			{
				return Resource("Param_Field_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Generic_24x24
		{
			get
			{
				return Resource("Param_Generic_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_GeometryPipeline_24x24
		{
			get
			{
				return Resource("Param_GeometryPipeline_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Geometry_24x24
		{
			get
			{
				return Resource("Param_Geometry_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Group_24x24
		{
			get
			{
				return Resource("Param_Group_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Guid_24x24
		{
			get
			{
				return Resource("Param_Guid_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Integer_24x24
		{
			get
			{
				return Resource("Param_Integer_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Interval_24x24
		{
			get
			{
				return Resource("Param_Interval_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Line_24x24
		{
			get
			{
				return Resource("Param_Line_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Location_24x24
		{
			get
			{
				return Resource("Param_Location_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Matrix_24x24
		{
			get
			{
				return Resource("Param_Matrix_24x24.png");
			}
		}
		/// <summary>
		/// Param_MeshFace, Param_MeshSettings and Param_Mesh share a prefix and still need three
		/// separate embedded files.
		/// </summary>
		public static Eto.Drawing.Bitmap Param_MeshFace_24x24
		{
			get
			{
				return Resource("Param_MeshFace_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_MeshSettings_24x24
		{
			get
			{
				return Resource("Param_MeshSettings_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Mesh_24x24
		{
			get
			{
				return Resource("Param_Mesh_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Number_24x24
		{
			get
			{
				return Resource("Param_Number_24x24.png");
			}
		}
		/// <summary>
		/// The literal keeps the upper-case letters of the embedded name as written, and the lookup
		/// depends on that exact spelling.
		/// </summary>
		public static Eto.Drawing.Bitmap Param_OGLShader_24x24
		{
			get
			{
				return Resource("Param_OGLShader_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Path_24x24
		{
			get
			{
				return Resource("Param_Path_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Plane_24x24
		{
			get
			{
				return Resource("Param_Plane_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Point_24x24
		{
			get
			{
				return Resource("Param_Point_24x24.png");
			}
		}
		/// <summary>
		/// Param_ReadCache, together with Param_WriteCache further down, follows the same
		/// one-file-per-property rule as the Cache icons above.
		/// </summary>
		public static Eto.Drawing.Bitmap Param_ReadCache_24x24
		{
			get
			{
				return Resource("Param_ReadCache_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Receiver_24x24
		{
			get
			{
				return Resource("Param_Receiver_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Rectangle_24x24
		{
			get
			{
				return Resource("Param_Rectangle_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Script_24x24
		{
			get
			{
				return Resource("Param_Script_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_String_24x24
		{
			get
			{
				return Resource("Param_String_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Surface_24x24
		{
			get
			{
				return Resource("Param_Surface_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Time_24x24
		{
			get
			{
				return Resource("Param_Time_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Transform_24x24
		{
			get
			{
				return Resource("Param_Transform_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_Vector_24x24
		{
			get
			{
				return Resource("Param_Vector_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Param_WriteCache_24x24
		{
			get
			{
				return Resource("Param_WriteCache_24x24.png");
			}
		}
		/// <summary>
		/// RemoveParameter and InsertParameter are separate resources that sit at the top level of
		/// the namespace prefix, with no Obj_ or Param_ part.
		/// </summary>
		public static Eto.Drawing.Bitmap RemoveParameter_24x24
		{
			get
			{
				return Resource("RemoveParameter_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap SplitGroup_24x24
		{
			get
			{
				return Resource("SplitGroup_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap UngroupObjects_24x24
		{
			get
			{
				return Resource("UngroupObjects_24x24.png");
			}
		}
		/// <summary>
		/// The names starting with Widget_ begin here. They resolve the same way, for example to
		/// Grasshopper.Images.ComponentIcons.Widget_Align_24x24.png.
		/// </summary>
		public static Eto.Drawing.Bitmap Widget_Align_24x24
		{
			get
			{
				return Resource("Widget_Align_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Widget_Compass_24x24
		{
			get
			{
				return Resource("Widget_Compass_24x24.png");
			}
		}
		public static Eto.Drawing.Bitmap Widget_Markov_24x24
		{
			get
			{
				return Resource("Widget_Markov_24x24.png");
			}
		}
		/// <summary>
		/// To add a new icon, embed the PNG so that its manifest name starts with
		/// Grasshopper.Images.ComponentIcons. and add another getter like this one. Resource itself
		/// needs no change.
		/// </summary>
		public static Eto.Drawing.Bitmap Widget_Profiler_24x24
		{
			get
			{
				return Resource("Widget_Profiler_24x24.png");
			}
		}
	}
}
