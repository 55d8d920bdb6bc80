using Eto.Drawing;
using System.IO;

namespace Grasshopper.EtoResources
{
    /// <summary>
    /// Static holder for the context menu icons, built the same way as the main menu holder but
    /// with a separate resource folder. Every property returns a new bitmap on each read, so a
    /// caller that needs the same image more than once has to keep its own reference. Some file
    /// names carry a pixel size and others, such as the colour wheel and wire display entries, do
    /// not. The argument must still match the embedded file name exactly either way.
    /// </summary>
    internal static class Res_ContextMenus
    {
        /// <summary>
        /// Loads one embedded context menu image by file name. The argument must include the ".png"
        /// extension, because the extension is part of the resource name and is not added here. A
        /// name like "Help_16x16.png" becomes "Grasshopper.Images.ContextMenus.Help_16x16.png".
        /// </summary>
        private static Bitmap Resource(string name)
        {
            // The prefix ends in "ContextMenus", so only images embedded under that folder are
            // reachable through this method. It is kept separate from the main menu prefix. Two
            // files with the same name in the two folders therefore do not collide, since their
            // full resource names differ. Changing this prefix or moving the folder breaks every
            // property in this class at once.
            name = string.Format("Grasshopper.Images.ContextMenus.{0}", name);
            // The lookup uses this class's own assembly, and names are matched case-sensitively.
            // The property ParamViewer_DrawTree_16X16 uses an upper-case "X", unlike the other
            // file names. Its argument must keep that exact casing to match the embedded file
            // name, or the lookup returns null. The same rule applies to any new entry, whose name
            // must match the embedded file name letter for letter.
            Stream stream = typeof(Res_ContextMenus).Assembly.GetManifestResourceStream(name);
            // The image is decoded from the stream when the property is read, not when the class
            // is first used. A missing or unreadable resource therefore fails only when that
            // particular icon is requested. It does not fail at startup, and it does not affect
            // the other icons.
            return new Eto.Drawing.Bitmap(stream);
        }

        /// <summary>
        /// Image/bitmap data for the Access_Item_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Access_Item_16x16 { get { return Resource("Access_Item_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Access_List_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Access_List_16x16 { get { return Resource("Access_List_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Access_Tree_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Access_Tree_16x16 { get { return Resource("Access_Tree_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Align_Bottom_11x11 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Align_Bottom_11x11 { get { return Resource("Align_Bottom_11x11.png"); } }
        /// <summary>
        /// Image/bitmap data for the Align_Horizontal_11x11 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Align_Horizontal_11x11 { get { return Resource("Align_Horizontal_11x11.png"); } }
        /// <summary>
        /// Image/bitmap data for the Align_Left_11x11 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Align_Left_11x11 { get { return Resource("Align_Left_11x11.png"); } }
        /// <summary>
        /// Image/bitmap data for the Align_Right_11x11 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Align_Right_11x11 { get { return Resource("Align_Right_11x11.png"); } }
        /// <summary>
        /// Image/bitmap data for the Align_Top_11x11 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Align_Top_11x11 { get { return Resource("Align_Top_11x11.png"); } }
        /// <summary>
        /// Image/bitmap data for the Align_Vertical_11x11 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Align_Vertical_11x11 { get { return Resource("Align_Vertical_11x11.png"); } }
        /// <summary>
        /// Image/bitmap data for the ClusterInfo_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ClusterInfo_16x16 { get { return Resource("ClusterInfo_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the ColourWheelBichromatic icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ColourWheelBichromatic { get { return Resource("ColourWheelBichromatic.png"); } }
        /// <summary>
        /// Image/bitmap data for the ColourWheelComplementary icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ColourWheelComplementary { get { return Resource("ColourWheelComplementary.png"); } }
        /// <summary>
        /// Image/bitmap data for the ColourWheelMonochromatic icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ColourWheelMonochromatic { get { return Resource("ColourWheelMonochromatic.png"); } }
        /// <summary>
        /// Image/bitmap data for the ColourWheelTetrachromatic icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ColourWheelTetrachromatic { get { return Resource("ColourWheelTetrachromatic.png"); } }
        /// <summary>
        /// Image/bitmap data for the ColourWheelTetrad icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ColourWheelTetrad { get { return Resource("ColourWheelTetrad.png"); } }
        /// <summary>
        /// Image/bitmap data for the ColourWheelTriad icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ColourWheelTriad { get { return Resource("ColourWheelTriad.png"); } }
        /// <summary>
        /// Image/bitmap data for the ColourWheelTrichromatic icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ColourWheelTrichromatic { get { return Resource("ColourWheelTrichromatic.png"); } }
        /// <summary>
        /// Image/bitmap data for the Component_Display_Default icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Component_Display_Default { get { return Resource("Component_Display_Default.png"); } }
        /// <summary>
        /// Image/bitmap data for the Component_Display_Icon icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Component_Display_Icon { get { return Resource("Component_Display_Icon.png"); } }
        /// <summary>
        /// Image/bitmap data for the Component_Display_Name icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Component_Display_Name { get { return Resource("Component_Display_Name.png"); } }
        /// <summary>
        /// Image/bitmap data for the Distribute_Horizontal_11x11 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Distribute_Horizontal_11x11 { get { return Resource("Distribute_Horizontal_11x11.png"); } }
        /// <summary>
        /// Image/bitmap data for the Distribute_Vertical_11x11 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Distribute_Vertical_11x11 { get { return Resource("Distribute_Vertical_11x11.png"); } }
        /// <summary>
        /// Image/bitmap data for the Edit_PanelText_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Edit_PanelText_16x16 { get { return Resource("Edit_PanelText_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the ErrorSymbol_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ErrorSymbol_20x20 { get { return Resource("ErrorSymbol_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Font_Comic_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Font_Comic_16x16 { get { return Resource("Font_Comic_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Font_Courier_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Font_Courier_16x16 { get { return Resource("Font_Courier_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Font_SansSerif_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Font_SansSerif_16x16 { get { return Resource("Font_SansSerif_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Font_TimesNewRoman_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Font_TimesNewRoman_16x16 { get { return Resource("Font_TimesNewRoman_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Font_Trebuchet_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Font_Trebuchet_16x16 { get { return Resource("Font_Trebuchet_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Bezier_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Bezier_16x16 { get { return Resource("Graph_Bezier_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Blank_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Blank_16x16 { get { return Resource("Graph_Blank_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Conic_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Conic_16x16 { get { return Resource("Graph_Conic_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_DoubleSine_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_DoubleSine_16x16 { get { return Resource("Graph_DoubleSine_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Gaussian_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Gaussian_16x16 { get { return Resource("Graph_Gaussian_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Linear_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Linear_16x16 { get { return Resource("Graph_Linear_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Parabola_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Parabola_16x16 { get { return Resource("Graph_Parabola_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Perlin_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Perlin_16x16 { get { return Resource("Graph_Perlin_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Power_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Power_16x16 { get { return Resource("Graph_Power_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Sinc_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Sinc_16x16 { get { return Resource("Graph_Sinc_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_Sine_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_Sine_16x16 { get { return Resource("Graph_Sine_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Graph_SquareRoot_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Graph_SquareRoot_16x16 { get { return Resource("Graph_SquareRoot_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the GroupTag_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap GroupTag_16x16 { get { return Resource("GroupTag_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Group_Boxes_Outline_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Group_Boxes_Outline_16x16 { get { return Resource("Group_Boxes_Outline_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Group_Boxes_Outline_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Group_Boxes_Outline_20x20 { get { return Resource("Group_Boxes_Outline_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Group_MetaBall_Outline_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Group_MetaBall_Outline_16x16 { get { return Resource("Group_MetaBall_Outline_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Group_MetaBall_Outline_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Group_MetaBall_Outline_20x20 { get { return Resource("Group_MetaBall_Outline_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Group_Rectangle_Outline_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Group_Rectangle_Outline_16x16 { get { return Resource("Group_Rectangle_Outline_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Group_Rectangle_Outline_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Group_Rectangle_Outline_20x20 { get { return Resource("Group_Rectangle_Outline_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Help_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Help_16x16 { get { return Resource("Help_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the LegendDiscreteHorizontal_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap LegendDiscreteHorizontal_16x16 { get { return Resource("LegendDiscreteHorizontal_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the LegendDiscreteVertical_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap LegendDiscreteVertical_16x16 { get { return Resource("LegendDiscreteVertical_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the LegendSmoothHorizontal_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap LegendSmoothHorizontal_16x16 { get { return Resource("LegendSmoothHorizontal_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the LegendSmoothVertical_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap LegendSmoothVertical_16x16 { get { return Resource("LegendSmoothVertical_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Markov_BottomLeft_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Markov_BottomLeft_16x16 { get { return Resource("Markov_BottomLeft_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Markov_BottomRight_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Markov_BottomRight_16x16 { get { return Resource("Markov_BottomRight_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Markov_TopLeft_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Markov_TopLeft_16x16 { get { return Resource("Markov_TopLeft_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Markov_TopRight_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Markov_TopRight_16x16 { get { return Resource("Markov_TopRight_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Match_CrossReference_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Match_CrossReference_16x16 { get { return Resource("Match_CrossReference_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Match_LongestList_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Match_LongestList_16x16 { get { return Resource("Match_LongestList_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Match_ShortestList_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Match_ShortestList_16x16 { get { return Resource("Match_ShortestList_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Degrees_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Degrees_16x16 { get { return Resource("Modifier_Degrees_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Expression_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Expression_16x16 { get { return Resource("Modifier_Expression_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Flatten_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Flatten_16x16 { get { return Resource("Modifier_Flatten_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Graft_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Graft_16x16 { get { return Resource("Modifier_Graft_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Invert_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Invert_16x16 { get { return Resource("Modifier_Invert_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Normalise_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Normalise_16x16 { get { return Resource("Modifier_Normalise_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Principal_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Principal_16x16 { get { return Resource("Modifier_Principal_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Reverse_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Reverse_16x16 { get { return Resource("Modifier_Reverse_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Simplify_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Simplify_16x16 { get { return Resource("Modifier_Simplify_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Modifier_Synchronize_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Modifier_Synchronize_16x16 { get { return Resource("Modifier_Synchronize_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Panel_AlignCenter_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Panel_AlignCenter_16x16 { get { return Resource("Panel_AlignCenter_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Panel_AlignLeft_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Panel_AlignLeft_16x16 { get { return Resource("Panel_AlignLeft_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Panel_AlignRight_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Panel_AlignRight_16x16 { get { return Resource("Panel_AlignRight_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Panel_DrawIndices_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Panel_DrawIndices_16x16 { get { return Resource("Panel_DrawIndices_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Panel_DrawPaths_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Panel_DrawPaths_16x16 { get { return Resource("Panel_DrawPaths_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Panel_MultilineData_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Panel_MultilineData_16x16 { get { return Resource("Panel_MultilineData_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Panel_StreamContents_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Panel_StreamContents_16x16 { get { return Resource("Panel_StreamContents_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Panel_StreamDestination_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Panel_StreamDestination_16x16 { get { return Resource("Panel_StreamDestination_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the ParamViewer_DrawTree_16X16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ParamViewer_DrawTree_16X16 { get { return Resource("ParamViewer_DrawTree_16X16.png"); } }
        /// <summary>
        /// Image/bitmap data for the RemarkSymbol_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap RemarkSymbol_20x20 { get { return Resource("RemarkSymbol_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sample_Channel_Alpha_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sample_Channel_Alpha_16x16 { get { return Resource("Sample_Channel_Alpha_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sample_Channel_Blue_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sample_Channel_Blue_16x16 { get { return Resource("Sample_Channel_Blue_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sample_Channel_Colour_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sample_Channel_Colour_16x16 { get { return Resource("Sample_Channel_Colour_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sample_Channel_Green_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sample_Channel_Green_16x16 { get { return Resource("Sample_Channel_Green_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sample_Channel_Hue_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sample_Channel_Hue_16x16 { get { return Resource("Sample_Channel_Hue_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sample_Channel_Luminance_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sample_Channel_Luminance_16x16 { get { return Resource("Sample_Channel_Luminance_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sample_Channel_Red_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sample_Channel_Red_16x16 { get { return Resource("Sample_Channel_Red_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sample_Channel_Saturation_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sample_Channel_Saturation_16x16 { get { return Resource("Sample_Channel_Saturation_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sampling_Clamp_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sampling_Clamp_16x16 { get { return Resource("Sampling_Clamp_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sampling_Flip_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sampling_Flip_16x16 { get { return Resource("Sampling_Flip_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Sampling_Tile_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Sampling_Tile_16x16 { get { return Resource("Sampling_Tile_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the ValueList_Cyclical_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap ValueList_Cyclical_16x16 { get { return Resource("ValueList_Cyclical_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Variable_Params_Input_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Variable_Params_Input_16x16 { get { return Resource("Variable_Params_Input_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the Variable_Params_Output_16x16 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap Variable_Params_Output_16x16 { get { return Resource("Variable_Params_Output_16x16.png"); } }
        /// <summary>
        /// Image/bitmap data for the WarningSymbol_20x20 icon.
        /// </summary>
        public static Eto.Drawing.Bitmap WarningSymbol_20x20 { get { return Resource("WarningSymbol_20x20.png"); } }
        /// <summary>
        /// Image/bitmap data for the WireDisplay_Default icon.
        /// </summary>
        public static Eto.Drawing.Bitmap WireDisplay_Default { get { return Resource("WireDisplay_Default.png"); } }
        /// <summary>
        /// Image/bitmap data for the WireDisplay_Faint icon.
        /// </summary>
        public static Eto.Drawing.Bitmap WireDisplay_Faint { get { return Resource("WireDisplay_Faint.png"); } }
        /// <summary>
        /// Image/bitmap data for the WireDisplay_Hidden icon.
        /// </summary>
        public static Eto.Drawing.Bitmap WireDisplay_Hidden { get { return Resource("WireDisplay_Hidden.png"); } }
    }
}
