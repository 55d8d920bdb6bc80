/*
 * Supplies images used by context menus as embedded PNG resources. The private Resource helper
 * prefixes a short name with the ContextMenus path, asks the assembly holding Properties.Resources
 * for that stream and decodes it into a new Bitmap. Every static property is a one-line wrapper
 * around that helper with its own fixed name. Because nothing is stored, each property read
 * performs a fresh lookup and decode, there is no shared state, and the properties can be read in
 * any order.
 */
namespace Grasshopper.Resources
{
  /// <summary>
  /// The class has no instance members and is used only through its static properties. Its default
  /// internal access, together with the internal properties, keeps these images visible only inside
  /// this assembly.
  /// </summary>
  class Res_ContextMenu
  {
    /// <summary>
    /// Works like the other resource classes but uses its own prefix. A short name such as
    /// "Help_16x16" here resolves to "Grasshopper.Images.ContextMenus.Help_16x16.png", never to an
    /// image with the same short name in another folder.
    /// </summary>
    static System.Drawing.Bitmap Resource(string name)
    {
      // The parameter is overwritten with the full name; the original short name is not needed
      // after this line.
      name = string.Format("Grasshopper.Images.ContextMenus.{0}.png", name);
      // GetManifestResourceStream matches names case-sensitively and returns null when nothing
      // matches. In that case the Bitmap constructor below throws instead of producing an empty
      // image.
      System.IO.Stream stream = typeof(Properties.Resources).Assembly.GetManifestResourceStream(name);
      // The stream is not closed here because a Bitmap built from a stream may read from it for as
      // long as it lives. The caller owns the returned Bitmap.
      return new System.Drawing.Bitmap(stream);
    }

    /// <summary>
    /// Every property read builds a new Bitmap. Assigning Access_Item_16x16 to three menu items
    /// therefore decodes the PNG three times and gives three separate objects.
    /// </summary>
    internal static System.Drawing.Bitmap Access_Item_16x16 { get { return Resource("Access_Item_16x16"); } }
    internal static System.Drawing.Bitmap Access_List_16x16 { get { return Resource("Access_List_16x16"); } }
    internal static System.Drawing.Bitmap Access_Tree_16x16 { get { return Resource("Access_Tree_16x16"); } }
    /// <summary>
    /// The size suffix is part of the resource name itself, so Align_Bottom_11x11 loads
    /// "Grasshopper.Images.ContextMenus.Align_Bottom_11x11.png". Renaming either the property
    /// string or the embedded file without the other breaks the lookup.
    /// </summary>
    internal static System.Drawing.Bitmap Align_Bottom_11x11 { get { return Resource("Align_Bottom_11x11"); } }
    internal static System.Drawing.Bitmap Align_Horizontal_11x11 { get { return Resource("Align_Horizontal_11x11"); } }
    internal static System.Drawing.Bitmap Align_Left_11x11 { get { return Resource("Align_Left_11x11"); } }
    internal static System.Drawing.Bitmap Align_Right_11x11 { get { return Resource("Align_Right_11x11"); } }
    internal static System.Drawing.Bitmap Align_Top_11x11 { get { return Resource("Align_Top_11x11"); } }
    internal static System.Drawing.Bitmap Align_Vertical_11x11 { get { return Resource("Align_Vertical_11x11"); } }
    internal static System.Drawing.Bitmap ClusterInfo_16x16 { get { return Resource("ClusterInfo_16x16"); } }
    /// <summary>
    /// These names carry no size suffix, so the lookup is for exactly
    /// "Grasshopper.Images.ContextMenus.ColourWheelBichromatic.png". The helper adds nothing but
    /// the prefix and the ".png" extension.
    /// </summary>
    internal static System.Drawing.Bitmap ColourWheelBichromatic { get { return Resource("ColourWheelBichromatic"); } }
    internal static System.Drawing.Bitmap ColourWheelComplementary { get { return Resource("ColourWheelComplementary"); } }
    internal static System.Drawing.Bitmap ColourWheelMonochromatic { get { return Resource("ColourWheelMonochromatic"); } }
    internal static System.Drawing.Bitmap ColourWheelTetrachromatic { get { return Resource("ColourWheelTetrachromatic"); } }
    internal static System.Drawing.Bitmap ColourWheelTetrad { get { return Resource("ColourWheelTetrad"); } }
    internal static System.Drawing.Bitmap ColourWheelTriad { get { return Resource("ColourWheelTriad"); } }
    internal static System.Drawing.Bitmap ColourWheelTrichromatic { get { return Resource("ColourWheelTrichromatic"); } }
    /// <summary>
    /// Component_Display_Default, _Icon and _Name resolve to three separate files. The helper
    /// treats each string as opaque, so the shared part of the names has no meaning to it.
    /// </summary>
    internal static System.Drawing.Bitmap Component_Display_Default { get { return Resource("Component_Display_Default"); } }
    internal static System.Drawing.Bitmap Component_Display_Icon { get { return Resource("Component_Display_Icon"); } }
    internal static System.Drawing.Bitmap Component_Display_Name { get { return Resource("Component_Display_Name"); } }
    internal static System.Drawing.Bitmap Distribute_Horizontal_11x11 { get { return Resource("Distribute_Horizontal_11x11"); } }
    internal static System.Drawing.Bitmap Distribute_Vertical_11x11 { get { return Resource("Distribute_Vertical_11x11"); } }
    internal static System.Drawing.Bitmap Edit_PanelText_16x16 { get { return Resource("Edit_PanelText_16x16"); } }
    /// <summary>
    /// The 20x20 symbols go through the same helper as the 16x16 icons. Nothing here resizes
    /// images, so each bitmap comes back at whatever size its embedded PNG has.
    /// </summary>
    internal static System.Drawing.Bitmap ErrorSymbol_20x20 { get { return Resource("ErrorSymbol_20x20"); } }
    internal static System.Drawing.Bitmap Font_Comic_16x16 { get { return Resource("Font_Comic_16x16"); } }
    internal static System.Drawing.Bitmap Font_Courier_16x16 { get { return Resource("Font_Courier_16x16"); } }
    internal static System.Drawing.Bitmap Font_SansSerif_16x16 { get { return Resource("Font_SansSerif_16x16"); } }
    internal static System.Drawing.Bitmap Font_TimesNewRoman_16x16 { get { return Resource("Font_TimesNewRoman_16x16"); } }
    internal static System.Drawing.Bitmap Font_Trebuchet_16x16 { get { return Resource("Font_Trebuchet_16x16"); } }
    /// <summary>
    /// The Graph_ group is a long run of near-identical lines. A typo in one string shows up only
    /// when that particular property is first read, because no lookup happens until then.
    /// </summary>
    internal static System.Drawing.Bitmap Graph_Bezier_16x16 { get { return Resource("Graph_Bezier_16x16"); } }
    internal static System.Drawing.Bitmap Graph_Blank_16x16 { get { return Resource("Graph_Blank_16x16"); } }
    internal static System.Drawing.Bitmap Graph_Conic_16x16 { get { return Resource("Graph_Conic_16x16"); } }
    internal static System.Drawing.Bitmap Graph_DoubleSine_16x16 { get { return Resource("Graph_DoubleSine_16x16"); } }
    internal static System.Drawing.Bitmap Graph_Gaussian_16x16 { get { return Resource("Graph_Gaussian_16x16"); } }
    internal static System.Drawing.Bitmap Graph_Linear_16x16 { get { return Resource("Graph_Linear_16x16"); } }
    internal static System.Drawing.Bitmap Graph_Parabola_16x16 { get { return Resource("Graph_Parabola_16x16"); } }
    internal static System.Drawing.Bitmap Graph_Perlin_16x16 { get { return Resource("Graph_Perlin_16x16"); } }
    internal static System.Drawing.Bitmap Graph_Power_16x16 { get { return Resource("Graph_Power_16x16"); } }
    internal static System.Drawing.Bitmap Graph_Sinc_16x16 { get { return Resource("Graph_Sinc_16x16"); } }
    internal static System.Drawing.Bitmap Graph_Sine_16x16 { get { return Resource("Graph_Sine_16x16"); } }
    internal static System.Drawing.Bitmap Graph_SquareRoot_16x16 { get { return Resource("Graph_SquareRoot_16x16"); } }
    internal static System.Drawing.Bitmap Group_Boxes_Outline_16x16 { get { return Resource("Group_Boxes_Outline_16x16"); } }
    internal static System.Drawing.Bitmap Group_MetaBall_Outline_16x16 { get { return Resource("Group_MetaBall_Outline_16x16"); } }
    internal static System.Drawing.Bitmap Group_Rectangle_Outline_16x16 { get { return Resource("Group_Rectangle_Outline_16x16"); } }
    internal static System.Drawing.Bitmap GroupTag_16x16 { get { return Resource("GroupTag_16x16"); } }
    internal static System.Drawing.Bitmap Help_16x16 { get { return Resource("Help_16x16"); } }
    internal static System.Drawing.Bitmap LegendDiscreteHorizontal_16x16 { get { return Resource("LegendDiscreteHorizontal_16x16"); } }
    internal static System.Drawing.Bitmap LegendDiscreteVertical_16x16 { get { return Resource("LegendDiscreteVertical_16x16"); } }
    internal static System.Drawing.Bitmap LegendSmoothHorizontal_16x16 { get { return Resource("LegendSmoothHorizontal_16x16"); } }
    internal static System.Drawing.Bitmap LegendSmoothVertical_16x16 { get { return Resource("LegendSmoothVertical_16x16"); } }
    internal static System.Drawing.Bitmap Markov_BottomLeft_16x16 { get { return Resource("Markov_BottomLeft_16x16"); } }
    internal static System.Drawing.Bitmap Markov_BottomRight_16x16 { get { return Resource("Markov_BottomRight_16x16"); } }
    internal static System.Drawing.Bitmap Markov_TopLeft_16x16 { get { return Resource("Markov_TopLeft_16x16"); } }
    internal static System.Drawing.Bitmap Markov_TopRight_16x16 { get { return Resource("Markov_TopRight_16x16"); } }
    internal static System.Drawing.Bitmap Match_CrossReference_16x16 { get { return Resource("Match_CrossReference_16x16"); } }
    internal static System.Drawing.Bitmap Match_LongestList_16x16 { get { return Resource("Match_LongestList_16x16"); } }
    internal static System.Drawing.Bitmap Match_ShortestList_16x16 { get { return Resource("Match_ShortestList_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Degrees_16x16 { get { return Resource("Modifier_Degrees_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Expression_16x16 { get { return Resource("Modifier_Expression_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Flatten_16x16 { get { return Resource("Modifier_Flatten_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Graft_16x16 { get { return Resource("Modifier_Graft_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Invert_16x16 { get { return Resource("Modifier_Invert_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Normalise_16x16 { get { return Resource("Modifier_Normalise_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Principal_16x16 { get { return Resource("Modifier_Principal_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Reverse_16x16 { get { return Resource("Modifier_Reverse_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Simplify_16x16 { get { return Resource("Modifier_Simplify_16x16"); } }
    internal static System.Drawing.Bitmap Modifier_Synchronize_16x16 { get { return Resource("Modifier_Synchronize_16x16"); } }
    internal static System.Drawing.Bitmap Panel_AlignCenter_16x16 { get { return Resource("Panel_AlignCenter_16x16"); } }
    internal static System.Drawing.Bitmap Panel_AlignLeft_16x16 { get { return Resource("Panel_AlignLeft_16x16"); } }
    internal static System.Drawing.Bitmap Panel_AlignRight_16x16 { get { return Resource("Panel_AlignRight_16x16"); } }
    internal static System.Drawing.Bitmap Panel_DrawIndices_16x16 { get { return Resource("Panel_DrawIndices_16x16"); } }
    internal static System.Drawing.Bitmap Panel_DrawPaths_16x16 { get { return Resource("Panel_DrawPaths_16x16"); } }
    internal static System.Drawing.Bitmap Panel_MultilineData_16x16 { get { return Resource("Panel_MultilineData_16x16"); } }
    internal static System.Drawing.Bitmap Panel_StreamContents_16x16 { get { return Resource("Panel_StreamContents_16x16"); } }
    internal static System.Drawing.Bitmap Panel_StreamDestination_16x16 { get { return Resource("Panel_StreamDestination_16x16"); } }
    /// <summary>
    /// The upper-case X in "16X16" is passed through unchanged. The embedded file must be named
    /// with the same capital X for the case-sensitive lookup to find it.
    /// </summary>
    internal static System.Drawing.Bitmap ParamViewer_DrawTree_16X16 { get { return Resource("ParamViewer_DrawTree_16X16"); } }
    internal static System.Drawing.Bitmap RemarkSymbol_20x20 { get { return Resource("RemarkSymbol_20x20"); } }
    internal static System.Drawing.Bitmap Sample_Channel_Alpha_16x16 { get { return Resource("Sample_Channel_Alpha_16x16"); } }
    internal static System.Drawing.Bitmap Sample_Channel_Blue_16x16 { get { return Resource("Sample_Channel_Blue_16x16"); } }
    internal static System.Drawing.Bitmap Sample_Channel_Colour_16x16 { get { return Resource("Sample_Channel_Colour_16x16"); } }
    internal static System.Drawing.Bitmap Sample_Channel_Green_16x16 { get { return Resource("Sample_Channel_Green_16x16"); } }
    internal static System.Drawing.Bitmap Sample_Channel_Hue_16x16 { get { return Resource("Sample_Channel_Hue_16x16"); } }
    internal static System.Drawing.Bitmap Sample_Channel_Luminance_16x16 { get { return Resource("Sample_Channel_Luminance_16x16"); } }
    internal static System.Drawing.Bitmap Sample_Channel_Red_16x16 { get { return Resource("Sample_Channel_Red_16x16"); } }
    internal static System.Drawing.Bitmap Sample_Channel_Saturation_16x16 { get { return Resource("Sample_Channel_Saturation_16x16"); } }
    internal static System.Drawing.Bitmap Sampling_Clamp_16x16 { get { return Resource("Sampling_Clamp_16x16"); } }
    internal static System.Drawing.Bitmap Sampling_Flip_16x16 { get { return Resource("Sampling_Flip_16x16"); } }
    internal static System.Drawing.Bitmap Sampling_Tile_16x16 { get { return Resource("Sampling_Tile_16x16"); } }
    /// <summary>
    /// The order of the properties has no effect: each one is independent and can be read without
    /// any other being read first.
    /// </summary>
    internal static System.Drawing.Bitmap ValueList_Cyclical_16x16 { get { return Resource("ValueList_Cyclical_16x16"); } }
    internal static System.Drawing.Bitmap Variable_Params_Input_16x16 { get { return Resource("Variable_Params_Input_16x16"); } }
    internal static System.Drawing.Bitmap Variable_Params_Output_16x16 { get { return Resource("Variable_Params_Output_16x16"); } }
    internal static System.Drawing.Bitmap WarningSymbol_20x20 { get { return Resource("WarningSymbol_20x20"); } }
    /// <summary>
    /// Like the ColourWheel names, the WireDisplay_ names have no size suffix. This one maps to
    /// "Grasshopper.Images.ContextMenus.WireDisplay_Default.png", and the others follow the same
    /// pattern.
    /// </summary>
    internal static System.Drawing.Bitmap WireDisplay_Default { get { return Resource("WireDisplay_Default"); } }
    internal static System.Drawing.Bitmap WireDisplay_Faint { get { return Resource("WireDisplay_Faint"); } }
    /// <summary>
    /// Adding a menu image means embedding a PNG whose manifest name has the ContextMenus prefix,
    /// then adding one more property of this form with its short name.
    /// </summary>
    internal static System.Drawing.Bitmap WireDisplay_Hidden { get { return Resource("WireDisplay_Hidden"); } }
  }
}
