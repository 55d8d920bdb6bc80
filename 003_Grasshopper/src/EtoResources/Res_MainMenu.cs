using Eto.Drawing;
using System.IO;

namespace Grasshopper.EtoResources
{
    /// <summary>
    /// Static holder for the main menu icons. Each property below calls Resource with a file name
    /// and returns a new bitmap on every read, because nothing here caches the result. Two reads of
    /// the same property give two separate Bitmap objects.
    /// </summary>
    internal static class Res_MainMenu
    {
        /// <summary>
        /// Loads one embedded image by file name. The name passed in must carry the ".png"
        /// extension and match the embedded file name exactly. A name like "Copy_20x20.png" becomes
        /// "Grasshopper.Images.MainMenu.Copy_20x20.png".
        /// </summary>
        private static Bitmap Resource(string name)
        {
            // The manifest resource name is a dotted path, so the prefix must match the embedded
            // folder path exactly. Renaming or moving the images folder, or changing this prefix,
            // breaks every property in this class together. The prefix ends in "MainMenu", so this
            // method cannot reach context menu images even though they sit in the same assembly.
            name = string.Format("Grasshopper.Images.MainMenu.{0}", name);
            // The lookup uses the assembly that defines this class, so the images must be embedded
            // in that same assembly. GetManifestResourceStream compares names case-sensitively and
            // returns null when no resource matches. A wrong letter case or a missing file
            // therefore shows up as a null stream rather than a lookup exception.
            Stream stream = typeof(Res_MainMenu).Assembly.GetManifestResourceStream(name);
            // The bitmap is decoded from the stream here, so a stream that is null or not a
            // readable image fails at this point. Whatever the bitmap constructor throws reaches
            // the caller of the property.
            return new Eto.Drawing.Bitmap(stream);
        }

        /// <summary>
        /// Image/bitmap data for the About_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap About_20x20 { get { return Resource("About_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Arrange_MoveDown_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Arrange_MoveDown_16x16 { get { return Resource("Arrange_MoveDown_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Arrange_MoveDown_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Arrange_MoveDown_20x20 { get { return Resource("Arrange_MoveDown_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Arrange_MoveToBottom_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Arrange_MoveToBottom_16x16 { get { return Resource("Arrange_MoveToBottom_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Arrange_MoveToBottom_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Arrange_MoveToBottom_20x20 { get { return Resource("Arrange_MoveToBottom_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Arrange_MoveToTop_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Arrange_MoveToTop_16x16 { get { return Resource("Arrange_MoveToTop_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Arrange_MoveToTop_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Arrange_MoveToTop_20x20 { get { return Resource("Arrange_MoveToTop_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Arrange_MoveUp_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Arrange_MoveUp_16x16 { get { return Resource("Arrange_MoveUp_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Arrange_MoveUp_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Arrange_MoveUp_20x20 { get { return Resource("Arrange_MoveUp_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Autosave_Disabled_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Autosave_Disabled_16x16 { get { return Resource("Autosave_Disabled_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Autosave_Enabled_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Autosave_Enabled_16x16 { get { return Resource("Autosave_Enabled_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Bake_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Bake_20x20 { get { return Resource("Bake_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the CanvasRadialMenu_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap CanvasRadialMenu_20x20 { get { return Resource("CanvasRadialMenu_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the CanvasRedraw_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap CanvasRedraw_20x20 { get { return Resource("CanvasRedraw_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the CanvasToolbar_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap CanvasToolbar_20x20 { get { return Resource("CanvasToolbar_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Cluster_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Cluster_20x20 { get { return Resource("Cluster_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ComponentCascadeMenus_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ComponentCascadeMenus_20x20 { get { return Resource("ComponentCascadeMenus_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ComponentTabs_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ComponentTabs_20x20 { get { return Resource("ComponentTabs_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Component_Icons_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Component_Icons_20x20 { get { return Resource("Component_Icons_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Copy_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Copy_20x20 { get { return Resource("Copy_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Cut_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Cut_20x20 { get { return Resource("Cut_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the DataViewer_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap DataViewer_20x20 { get { return Resource("DataViewer_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the DeleteState_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap DeleteState_20x20 { get { return Resource("DeleteState_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Delete_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Delete_20x20 { get { return Resource("Delete_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the DiscardCluster_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap DiscardCluster_20x20 { get { return Resource("DiscardCluster_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Display_Gumballs_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Display_Gumballs_20x20 { get { return Resource("Display_Gumballs_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ExportHighResolution_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ExportHighResolution_20x20 { get { return Resource("ExportHighResolution_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ExportQuickImage_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ExportQuickImage_20x20 { get { return Resource("ExportQuickImage_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ExposureSeparators_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ExposureSeparators_20x20 { get { return Resource("ExposureSeparators_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Fancy_Wires_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Fancy_Wires_20x20 { get { return Resource("Fancy_Wires_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Find_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Find_20x20 { get { return Resource("Find_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Focus_LowerLeft_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Focus_LowerLeft_16x16 { get { return Resource("Focus_LowerLeft_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Focus_LowerRight_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Focus_LowerRight_16x16 { get { return Resource("Focus_LowerRight_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Focus_UpperLeft_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Focus_UpperLeft_16x16 { get { return Resource("Focus_UpperLeft_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Focus_UpperRight_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Focus_UpperRight_16x16 { get { return Resource("Focus_UpperRight_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the GHADefaultLoading_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap GHADefaultLoading_20x20 { get { return Resource("GHADefaultLoading_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the GHALoadingOptions_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap GHALoadingOptions_20x20 { get { return Resource("GHALoadingOptions_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the GHAMemoryLoading_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap GHAMemoryLoading_20x20 { get { return Resource("GHAMemoryLoading_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the GHAPluginLoading_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap GHAPluginLoading_20x20 { get { return Resource("GHAPluginLoading_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Group_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Group_20x20 { get { return Resource("Group_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the MeshWireDisplay_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap MeshWireDisplay_20x20 { get { return Resource("MeshWireDisplay_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the MultiLineEditor_BlankInfo_24x24 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap MultiLineEditor_BlankInfo_24x24 { get { return Resource("MultiLineEditor_BlankInfo_24x24.png"); } }
        /// <summary>
        /// Image/bitmap data for the MultiLineEditor_LineInfo_24x24 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap MultiLineEditor_LineInfo_24x24 { get { return Resource("MultiLineEditor_LineInfo_24x24.png"); } }
        /// <summary>
        /// Image/bitmap data for the MultiLineEditor_PathInfo_24x24 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap MultiLineEditor_PathInfo_24x24 { get { return Resource("MultiLineEditor_PathInfo_24x24.png"); } }
        /// <summary>
        /// Image/bitmap data for the NamedView_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap NamedView_20x20 { get { return Resource("NamedView_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the NewFile_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap NewFile_20x20 { get { return Resource("NewFile_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the NoPreview_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap NoPreview_20x20 { get { return Resource("NoPreview_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Object_Enabled_Off_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Object_Enabled_Off_20x20 { get { return Resource("Object_Enabled_Off_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Object_Enabled_On_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Object_Enabled_On_20x20 { get { return Resource("Object_Enabled_On_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Object_Enabled_Toggle_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Object_Enabled_Toggle_20x20 { get { return Resource("Object_Enabled_Toggle_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Object_Preview_Off_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Object_Preview_Off_20x20 { get { return Resource("Object_Preview_Off_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Object_Preview_On_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Object_Preview_On_20x20 { get { return Resource("Object_Preview_On_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Object_Preview_Toggle_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Object_Preview_Toggle_20x20 { get { return Resource("Object_Preview_Toggle_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the OpenGL_Sprites_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap OpenGL_Sprites_20x20 { get { return Resource("OpenGL_Sprites_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Open_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Open_20x20 { get { return Resource("Open_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the PasteInCenter_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap PasteInCenter_20x20 { get { return Resource("PasteInCenter_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the PasteInPlace_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap PasteInPlace_20x20 { get { return Resource("PasteInPlace_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Paste_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Paste_20x20 { get { return Resource("Paste_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the PlanePreviewRadius_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap PlanePreviewRadius_20x20 { get { return Resource("PlanePreviewRadius_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the PointStyleControlPoint_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap PointStyleControlPoint_20x20 { get { return Resource("PointStyleControlPoint_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the PointStyleSimplePoint_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap PointStyleSimplePoint_20x20 { get { return Resource("PointStyleSimplePoint_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the PointStyleX_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap PointStyleX_20x20 { get { return Resource("PointStyleX_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the PreviewSettings_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap PreviewSettings_20x20 { get { return Resource("PreviewSettings_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the RCP_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap RCP_20x20 { get { return Resource("RCP_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Redo_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Redo_16x16 { get { return Resource("Redo_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Redo_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Redo_20x20 { get { return Resource("Redo_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ResetCanvas_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ResetCanvas_20x20 { get { return Resource("ResetCanvas_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the RibbonLayout_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap RibbonLayout_20x20 { get { return Resource("RibbonLayout_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the RunSolution_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap RunSolution_20x20 { get { return Resource("RunSolution_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the SaveAs_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap SaveAs_20x20 { get { return Resource("SaveAs_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Save_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Save_20x20 { get { return Resource("Save_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the SelectedOnlyPreview_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap SelectedOnlyPreview_20x20 { get { return Resource("SelectedOnlyPreview_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ShadedPreview_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ShadedPreview_20x20 { get { return Resource("ShadedPreview_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ShowAllComponents_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ShowAllComponents_20x20 { get { return Resource("ShowAllComponents_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ShowFullName_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ShowFullName_20x20 { get { return Resource("ShowFullName_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ShowObscure_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ShowObscure_20x20 { get { return Resource("ShowObscure_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the SketchInteraction_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap SketchInteraction_20x20 { get { return Resource("SketchInteraction_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the SolutionState_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap SolutionState_20x20 { get { return Resource("SolutionState_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the SpecialFolder_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap SpecialFolder_20x20 { get { return Resource("SpecialFolder_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the TooltipWiggle_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap TooltipWiggle_20x20 { get { return Resource("TooltipWiggle_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Undo_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Undo_16x16 { get { return Resource("Undo_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Undo_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Undo_20x20 { get { return Resource("Undo_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Ungroup_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Ungroup_20x20 { get { return Resource("Ungroup_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the UserObject_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap UserObject_16x16 { get { return Resource("UserObject_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the VersionHistory_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap VersionHistory_20x20 { get { return Resource("VersionHistory_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Weblink_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Weblink_20x20 { get { return Resource("Weblink_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Widgets_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Widgets_20x20 { get { return Resource("Widgets_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the WireframePreview_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap WireframePreview_20x20 { get { return Resource("WireframePreview_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ZoomDocument_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ZoomDocument_16x16 { get { return Resource("ZoomDocument_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the ZoomOnPreview_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ZoomOnPreview_20x20 { get { return Resource("ZoomOnPreview_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the ZoomSelected_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ZoomSelected_16x16 { get { return Resource("ZoomSelected_16x16.png"); } }
    }
}
