/*
 * Loads GUI icon images embedded in the assembly and hands them out as Eto bitmaps through named
 * static properties. Every property getter passes a fixed file name to one private helper. The
 * helper adds the resource folder prefix, opens the manifest resource stream from the assembly
 * that defines this class, and builds a new Bitmap from it. Nothing is cached and no state is
 * shared, so every read of a property repeats the lookup and returns a distinct Bitmap object.
 * Adding an icon means embedding the file under the prefixed name and adding one property whose
 * string matches that name exactly.
 */
using Forms = Eto.Forms;
using Drawing = Eto.Drawing;

namespace Grasshopper.EtoResources
{
  /// <summary>
  /// The class is static and has no fields, so it holds no image between calls. It has no access
  /// modifier, which makes it internal, so only code in this assembly can see these properties.
  /// </summary>
  static class Res_GuiIcons
  {
    /// <summary>
    /// Builds a bitmap from the embedded file called name; for example, Resource("Grip_16x16.png")
    /// opens "Grasshopper.Images.GuiIcons.Grip_16x16.png". The name must include its extension,
    /// because the extension is part of the manifest resource name and the .ico and .png entries
    /// below differ only by it.
    /// </summary>
    private static Eto.Drawing.Bitmap Resource(string name)
    {
      // The folder prefix is fixed here for every icon, so moving the images to another embedded
      // folder means changing only this string, while the file names in the properties stay as
      // they are. Manifest names are matched case-sensitively, so the prefix and each file name
      // must match the embedded name letter for letter.
      name = string.Format("Grasshopper.Images.GuiIcons.{0}", name);

      // Looks only in the assembly that defines Res_GuiIcons, not in the calling or entry
      // assembly, so the images must be embedded in this project. GetManifestResourceStream
      // returns null rather than throwing when no resource has the given name, and that result
      // goes straight to the Bitmap constructor.
      System.IO.Stream s = typeof(Res_GuiIcons).Assembly.GetManifestResourceStream(name);
      // Uses the Drawing alias declared at the top, which names the same Eto.Drawing.Bitmap type
      // that the properties spell out in full. Each call yields a separate instance, so two reads
      // of one property give two objects that are not reference-equal.
      return new Drawing.Bitmap(s);
    }

    /// <summary>
    /// Each getter below is a one-line call to Resource with a literal file name, so every read
    /// costs a resource lookup and an image load. Callers that draw the same icon again and again
    /// can keep the returned Bitmap instead of reading the property each time.
    /// </summary>
    public static Eto.Drawing.Bitmap Alpha_Background_20x20 { get { return Resource("Alpha_Background_20x20.png"); } }
    /// <summary>
    /// Not every property name carries a size suffix, and where one does, it only repeats the file
    /// name; nothing here checks the loaded image's dimensions.
    /// </summary>
    public static Eto.Drawing.Bitmap AutosaveWarning { get { return Resource("AutosaveWarning.png"); } }

    /// <summary>
    /// The 20x20 and 24x24 variants are separate embedded files. Nothing is scaled here, so each
    /// size needs its own resource and its own property.
    /// </summary>
    public static Eto.Drawing.Bitmap Bitmap_Dimensions_20x20 { get { return Resource("Bitmap_Dimensions_20x20.png"); } }
    public static Eto.Drawing.Bitmap Bitmap_Dimensions_24x24 { get { return Resource("Bitmap_Dimensions_24x24.png"); } }

    /// <summary>
    /// A non-square suffix such as 48x24 is, like every other size suffix, just part of the literal
    /// file name; Resource does not parse it.
    /// </summary>
    public static Eto.Drawing.Bitmap BloodDrip_48x24 { get { return Resource("BloodDrip_48x24.png"); } }
    public static Eto.Drawing.Bitmap BoldFont_20x20 { get { return Resource("BoldFont_20x20.png"); } }
    public static Eto.Drawing.Bitmap CloseHelp_16x16 { get { return Resource("CloseHelp_16x16.png"); } }
    public static Eto.Drawing.Bitmap Close_Toolbar_20x20 { get { return Resource("Close_Toolbar_20x20.png"); } }
    public static Eto.Drawing.Bitmap Close_Toolbar_Active_20x20 { get { return Resource("Close_Toolbar_Active_20x20.png"); } }
    public static Eto.Drawing.Bitmap ClusterInstances_20x20 { get { return Resource("ClusterInstances_20x20.png"); } }
    /// <summary>
    /// The Collapse and Expand entries pair up by size suffix (10x10 and 7x7). That pairing exists
    /// only in the names, so a new size needs both files embedded and both properties added to stay
    /// matched.
    /// </summary>
    public static Eto.Drawing.Bitmap Collapse_10x10 { get { return Resource("Collapse_10x10.png"); } }
    public static Eto.Drawing.Bitmap Collapse_7x7 { get { return Resource("Collapse_7x7.png"); } }
    public static Eto.Drawing.Bitmap Collapsed_11x11 { get { return Resource("Collapsed_11x11.png"); } }
    public static Eto.Drawing.Bitmap ColourWheel { get { return Resource("ColourWheel.png"); } }
    public static Eto.Drawing.Bitmap ColourWheel_NonNoise { get { return Resource("ColourWheel_NonNoise.png"); } }
    /// <summary>
    /// The three colour mode icons differ only in the middle word of the file name. Callers pick
    /// one by choosing a property, since nothing here maps a mode value to an image.
    /// </summary>
    public static Eto.Drawing.Bitmap Colour_Mode_HSV_20x20 { get { return Resource("Colour_Mode_HSV_20x20.png"); } }
    public static Eto.Drawing.Bitmap Colour_Mode_RGB_20x20 { get { return Resource("Colour_Mode_RGB_20x20.png"); } }
    public static Eto.Drawing.Bitmap Colour_Mode_SRC_20x20 { get { return Resource("Colour_Mode_SRC_20x20.png"); } }
    public static Eto.Drawing.Bitmap CroppingFrame_24x24 { get { return Resource("CroppingFrame_24x24.png"); } }
    /// <summary>
    /// Active and inactive states are stored as two images rather than derived one from the other,
    /// as are the Toolbar, DigitScroll, Filter and Layout pairs. To change how one state looks,
    /// replace just that file.
    /// </summary>
    public static Eto.Drawing.Bitmap DataRecorder_ClearActive { get { return Resource("DataRecorder_ClearActive.png"); } }
    public static Eto.Drawing.Bitmap DataRecorder_ClearInactive { get { return Resource("DataRecorder_ClearInactive.png"); } }
    public static Eto.Drawing.Bitmap DataRecorder_RecordActive { get { return Resource("DataRecorder_RecordActive.png"); } }
    public static Eto.Drawing.Bitmap DataRecorder_RecordInactive { get { return Resource("DataRecorder_RecordInactive.png"); } }
    /// <summary>
    /// The Inactive word runs into the preceding name with no underscore and comes before the size
    /// suffix, so the embedded file must carry exactly that spelling.
    /// </summary>
    public static Eto.Drawing.Bitmap DigitScrollTextInputInactive_16x16 { get { return Resource("DigitScrollTextInputInactive_16x16.png"); } }
    public static Eto.Drawing.Bitmap DigitScrollTextInput_16x16 { get { return Resource("DigitScrollTextInput_16x16.png"); } }
    public static Eto.Drawing.Bitmap DisplayVersion_24x24 { get { return Resource("DisplayVersion_24x24.png"); } }
    public static Eto.Drawing.Bitmap Doc_Aborted_48x48 { get { return Resource("Doc_Aborted_48x48.png"); } }
    public static Eto.Drawing.Bitmap DragWindow_20x20 { get { return Resource("DragWindow_20x20.png"); } }
    public static Eto.Drawing.Bitmap DropDown_11x11 { get { return Resource("DropDown_11x11.png"); } }
    public static Eto.Drawing.Bitmap Expand_10x10 { get { return Resource("Expand_10x10.png"); } }
    public static Eto.Drawing.Bitmap Expand_7x7 { get { return Resource("Expand_7x7.png"); } }
    public static Eto.Drawing.Bitmap Expanded_11x11 { get { return Resource("Expanded_11x11.png"); } }
    /// <summary>
    /// Each filter kind (Brep, Curve, Mesh, Point) has an Inactive file and a plain one. The
    /// property name repeats the file name's spelling, so renaming either one means renaming both.
    /// </summary>
    public static Eto.Drawing.Bitmap Filter_BrepInactive_20x20 { get { return Resource("Filter_BrepInactive_20x20.png"); } }
    public static Eto.Drawing.Bitmap Filter_Brep_20x20 { get { return Resource("Filter_Brep_20x20.png"); } }
    public static Eto.Drawing.Bitmap Filter_CurveInactive_20x20 { get { return Resource("Filter_CurveInactive_20x20.png"); } }
    public static Eto.Drawing.Bitmap Filter_Curve_20x20 { get { return Resource("Filter_Curve_20x20.png"); } }
    public static Eto.Drawing.Bitmap Filter_MeshInactive_20x20 { get { return Resource("Filter_MeshInactive_20x20.png"); } }
    public static Eto.Drawing.Bitmap Filter_Mesh_20x20 { get { return Resource("Filter_Mesh_20x20.png"); } }
    public static Eto.Drawing.Bitmap Filter_PointInactive_20x20 { get { return Resource("Filter_PointInactive_20x20.png"); } }
    public static Eto.Drawing.Bitmap Filter_Point_20x20 { get { return Resource("Filter_Point_20x20.png"); } }

    public static Eto.Drawing.Bitmap FocusFrame_24x24 { get { return Resource("FocusFrame_24x24.png"); } }
    public static Eto.Drawing.Bitmap ForgetSettings_24x24 { get { return Resource("ForgetSettings_24x24.png"); } }
    public static Eto.Drawing.Bitmap FormattingSettings_24x24 { get { return Resource("FormattingSettings_24x24.png"); } }
    public static Eto.Drawing.Bitmap Generic_Library_24x24 { get { return Resource("Generic_Library_24x24.png"); } }
    public static Eto.Drawing.Bitmap Generic_OpenFile_24x24 { get { return Resource("Generic_OpenFile_24x24.png"); } }
    public static Eto.Drawing.Bitmap Generic_Variations_24x24 { get { return Resource("Generic_Variations_24x24.png"); } }
    public static Eto.Drawing.Bitmap GracehopperBug { get { return Resource("GracehopperBug.png"); } }
    public static Eto.Drawing.Bitmap Gradient_AddGrip_16x16 { get { return Resource("Gradient_AddGrip_16x16.png"); } }
    /// <summary>
    /// This entry loads an .ico file, yet Resource hands its stream to the Bitmap constructor like
    /// every other entry. The next property reads the .png file with the same base name, and the
    /// _png suffix on that property keeps the two names apart in C#.
    /// </summary>
    public static Eto.Drawing.Bitmap GrasshopperRemotePanel_16x16 { get { return Resource("GrasshopperRemotePanel_16x16.ico"); } }
    public static Eto.Drawing.Bitmap GrasshopperRemotePanel_16x16_png { get { return Resource("GrasshopperRemotePanel_16x16.png"); } }
    public static Eto.Drawing.Bitmap Grip_16x16 { get { return Resource("Grip_16x16.png"); } }
    public static Eto.Drawing.Bitmap Grip_7x16 { get { return Resource("Grip_7x16.png"); } }
    public static Eto.Drawing.Bitmap IconMarker_72x72 { get { return Resource("IconMarker_72x72.png"); } }
    public static Eto.Drawing.Bitmap ItalicFont_16x16 { get { return Resource("ItalicFont_16x16.png"); } }
    public static Eto.Drawing.Bitmap ItalicFont_20x20 { get { return Resource("ItalicFont_20x20.png"); } }
    public static Eto.Drawing.Bitmap KurtGodelLightCone { get { return Resource("KurtGodelLightCone.png"); } }
    /// <summary>
    /// Here the state word comes after the action word and before the size, whereas in the
    /// DataRecorder names the state ends the name. Each literal must follow whichever form its
    /// embedded file uses.
    /// </summary>
    public static Eto.Drawing.Bitmap LayoutDeleteActive_20x20 { get { return Resource("LayoutDeleteActive_20x20.png"); } }
    public static Eto.Drawing.Bitmap LayoutDeleteInactive_20x20 { get { return Resource("LayoutDeleteInactive_20x20.png"); } }
    public static Eto.Drawing.Bitmap LayoutEditActive_20x20 { get { return Resource("LayoutEditActive_20x20.png"); } }
    public static Eto.Drawing.Bitmap LayoutEditInactive_20x20 { get { return Resource("LayoutEditInactive_20x20.png"); } }
    public static Eto.Drawing.Bitmap LayoutInvisible_20x20 { get { return Resource("LayoutInvisible_20x20.png"); } }
    public static Eto.Drawing.Bitmap LayoutVisible_20x20 { get { return Resource("LayoutVisible_20x20.png"); } }
    public static Eto.Drawing.Bitmap Locked_20x20 { get { return Resource("Locked_20x20.png"); } }
    public static Eto.Drawing.Bitmap Locked_40x40 { get { return Resource("Locked_40x40.png"); } }
    public static Eto.Drawing.Bitmap Mapping_Operator_14x15 { get { return Resource("Mapping_Operator_14x15.png"); } }

    /// <summary>
    /// Horizontal and vertical margins are two distinct files; neither is produced from the other
    /// at load time.
    /// </summary>
    public static Eto.Drawing.Bitmap Margin_Horizontal_24x24 { get { return Resource("Margin_Horizontal_24x24.png"); } }
    public static Eto.Drawing.Bitmap Margin_Vertical_24x24 { get { return Resource("Margin_Vertical_24x24.png"); } }

    public static Eto.Drawing.Bitmap MenuShortCutConflict_16x16 { get { return Resource("MenuShortCutConflict_16x16.png"); } }
    /// <summary>
    /// The up and down arrows come as Black and Grey files. Which one is used depends only on the
    /// property a caller reads, because Resource takes no colour or state argument.
    /// </summary>
    public static Eto.Drawing.Bitmap NumArrow_Down_Black { get { return Resource("NumArrow_Down_Black.png"); } }
    public static Eto.Drawing.Bitmap NumArrow_Down_Grey { get { return Resource("NumArrow_Down_Grey.png"); } }
    public static Eto.Drawing.Bitmap NumArrow_Up_Black { get { return Resource("NumArrow_Up_Black.png"); } }
    public static Eto.Drawing.Bitmap NumArrow_Up_Grey { get { return Resource("NumArrow_Up_Grey.png"); } }
    /// <summary>
    /// The four NumericScroll images cover None, Up, Down and Up_Down. The combined Up_Down case is
    /// loaded from its own file rather than assembled from the Up and Down images.
    /// </summary>
    public static Eto.Drawing.Bitmap NumericScroll_Down { get { return Resource("NumericScroll_Down.png"); } }
    public static Eto.Drawing.Bitmap NumericScroll_None { get { return Resource("NumericScroll_None.png"); } }
    public static Eto.Drawing.Bitmap NumericScroll_Up { get { return Resource("NumericScroll_Up.png"); } }
    public static Eto.Drawing.Bitmap NumericScroll_Up_Down { get { return Resource("NumericScroll_Up_Down.png"); } }
    public static Eto.Drawing.Bitmap ObjectMarker_96x96 { get { return Resource("ObjectMarker_96x96.png"); } }
    public static Eto.Drawing.Bitmap OpenCluster_Empty_63x56 { get { return Resource("OpenCluster_Empty_63x56.png"); } }
    public static Eto.Drawing.Bitmap Open_Toolbar_Active_20x20 { get { return Resource("Open_Toolbar_Active_20x20.png"); } }
    public static Eto.Drawing.Bitmap Panel_AlignCenter_24x24 { get { return Resource("Panel_AlignCenter_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_AlignLeft_24x24 { get { return Resource("Panel_AlignLeft_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_AlignRight_24x24 { get { return Resource("Panel_AlignRight_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_DecreaseFont_24x24 { get { return Resource("Panel_DecreaseFont_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_DrawIndices_24x24 { get { return Resource("Panel_DrawIndices_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_DrawPaths_24x24 { get { return Resource("Panel_DrawPaths_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_IncreaseFont_24x24 { get { return Resource("Panel_IncreaseFont_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_MultiLine_24x24 { get { return Resource("Panel_MultiLine_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_PickColour_24x24 { get { return Resource("Panel_PickColour_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_PickFont_24x24 { get { return Resource("Panel_PickFont_24x24.png"); } }
    public static Eto.Drawing.Bitmap Panel_SpecialCodes_24x24 { get { return Resource("Panel_SpecialCodes_24x24.png"); } }

    public static Eto.Drawing.Bitmap Panel_Wrap_24x24 { get { return Resource("Panel_Wrap_24x24.png"); } }

    /// <summary>
    /// The four PieChart_Resize entries end in LL, LR, UL and UR and differ only in that suffix,
    /// and each read loads only the file with that suffix.
    /// </summary>
    public static Eto.Drawing.Bitmap PieChart_Resize_LL { get { return Resource("PieChart_Resize_LL.png"); } }
    public static Eto.Drawing.Bitmap PieChart_Resize_LR { get { return Resource("PieChart_Resize_LR.png"); } }
    public static Eto.Drawing.Bitmap PieChart_Resize_UL { get { return Resource("PieChart_Resize_UL.png"); } }
    public static Eto.Drawing.Bitmap PieChart_Resize_UR { get { return Resource("PieChart_Resize_UR.png"); } }
    /// <summary>
    /// Progress frames are numbered 00 through 09 with two-digit padding, giving ten separate
    /// properties. There is no indexed accessor, so code that steps through them must name each
    /// property, and an eleventh frame would need both a new file and a new property.
    /// </summary>
    public static Eto.Drawing.Bitmap Progress_00_24x24 { get { return Resource("Progress_00_24x24.png"); } }
    public static Eto.Drawing.Bitmap Progress_01_24x24 { get { return Resource("Progress_01_24x24.png"); } }
    public static Eto.Drawing.Bitmap Progress_02_24x24 { get { return Resource("Progress_02_24x24.png"); } }
    public static Eto.Drawing.Bitmap Progress_03_24x24 { get { return Resource("Progress_03_24x24.png"); } }
    public static Eto.Drawing.Bitmap Progress_04_24x24 { get { return Resource("Progress_04_24x24.png"); } }
    public static Eto.Drawing.Bitmap Progress_05_24x24 { get { return Resource("Progress_05_24x24.png"); } }
    public static Eto.Drawing.Bitmap Progress_06_24x24 { get { return Resource("Progress_06_24x24.png"); } }
    public static Eto.Drawing.Bitmap Progress_07_24x24 { get { return Resource("Progress_07_24x24.png"); } }
    public static Eto.Drawing.Bitmap Progress_08_24x24 { get { return Resource("Progress_08_24x24.png"); } }
    public static Eto.Drawing.Bitmap Progress_09_24x24 { get { return Resource("Progress_09_24x24.png"); } }
    /// <summary>
    /// The Prudery entries are five levels: Lowest, Low, Medium, High and Highest. They are listed
    /// here in alphabetical order, not by level, and each is a separate file.
    /// </summary>
    public static Eto.Drawing.Bitmap Prudery_High_24x24 { get { return Resource("Prudery_High_24x24.png"); } }
    public static Eto.Drawing.Bitmap Prudery_Highest_24x24 { get { return Resource("Prudery_Highest_24x24.png"); } }
    public static Eto.Drawing.Bitmap Prudery_Low_24x24 { get { return Resource("Prudery_Low_24x24.png"); } }

    public static Eto.Drawing.Bitmap Prudery_Lowest_24x24 { get { return Resource("Prudery_Lowest_24x24.png"); } }
    public static Eto.Drawing.Bitmap Prudery_Medium_24x24 { get { return Resource("Prudery_Medium_24x24.png"); } }
    /// <summary>
    /// The RibbonLayout entries mix 20x20 and 24x24 suffixes. The suffix is only part of the file
    /// name and carries no size information that Resource uses.
    /// </summary>
    public static Eto.Drawing.Bitmap RibbonLayoutExposure_24x24 { get { return Resource("RibbonLayoutExposure_24x24.png"); } }
    public static Eto.Drawing.Bitmap RibbonLayoutInsert_20x20 { get { return Resource("RibbonLayoutInsert_20x20.png"); } }
    public static Eto.Drawing.Bitmap RibbonLayoutItem_24x24 { get { return Resource("RibbonLayoutItem_24x24.png"); } }
    public static Eto.Drawing.Bitmap RibbonLayoutItems_24x24 { get { return Resource("RibbonLayoutItems_24x24.png"); } }
    public static Eto.Drawing.Bitmap RibbonLayoutPanel_24x24 { get { return Resource("RibbonLayoutPanel_24x24.png"); } }
    public static Eto.Drawing.Bitmap RibbonLayoutTab_24x24 { get { return Resource("RibbonLayoutTab_24x24.png"); } }
    public static Eto.Drawing.Bitmap RibbonLayout_20x20 { get { return Resource("RibbonLayout_20x20.png"); } }
    public static Eto.Drawing.Bitmap Scroll_12x12 { get { return Resource("Scroll_12x12.png"); } }
    public static Eto.Drawing.Bitmap ShrinkScriptEditor_24x24 { get { return Resource("ShrinkScriptEditor_24x24.png"); } }
    /// <summary>
    /// The Slider entries are Even, Float, Integer and Odd variants at one size each, so another
    /// variant would need a matching embedded file and property.
    /// </summary>
    public static Eto.Drawing.Bitmap Slider_Even_20x20 { get { return Resource("Slider_Even_20x20.png"); } }
    public static Eto.Drawing.Bitmap Slider_Float_20x20 { get { return Resource("Slider_Float_20x20.png"); } }
    public static Eto.Drawing.Bitmap Slider_Integer_20x20 { get { return Resource("Slider_Integer_20x20.png"); } }
    public static Eto.Drawing.Bitmap Slider_Odd_20x20 { get { return Resource("Slider_Odd_20x20.png"); } }
    public static Eto.Drawing.Bitmap StripePattern_48x48 { get { return Resource("StripePattern_48x48.png"); } }
    public static Eto.Drawing.Bitmap TabMarker_96x96 { get { return Resource("TabMarker_96x96.png"); } }
    /// <summary>
    /// TimersBlocked has both 16x16 and 24x24 files, but TimersFree has only 16x16 here, so this
    /// class offers no 24x24 TimersFree bitmap.
    /// </summary>
    public static Eto.Drawing.Bitmap TimersBlocked_16x16 { get { return Resource("TimersBlocked_16x16.png"); } }
    public static Eto.Drawing.Bitmap TimersBlocked_24x24 { get { return Resource("TimersBlocked_24x24.png"); } }
    public static Eto.Drawing.Bitmap TimersFree_16x16 { get { return Resource("TimersFree_16x16.png"); } }
    public static Eto.Drawing.Bitmap Unlocked_20x20 { get { return Resource("Unlocked_20x20.png"); } }
    public static Eto.Drawing.Bitmap ViewportFrame_24x24 { get { return Resource("ViewportFrame_24x24.png"); } }
    public static Eto.Drawing.Bitmap Viewport_Dimensions_20x20 { get { return Resource("Viewport_Dimensions_20x20.png"); } }
    public static Eto.Drawing.Bitmap VoronoiOverdoseWarning { get { return Resource("VoronoiOverdoseWarning.png"); } }
    public static Eto.Drawing.Bitmap WavePattern_48x48 { get { return Resource("WavePattern_48x48.png"); } }
    /// <summary>
    /// These two names are lower-case, unlike the rest. Manifest names are case-sensitive, so each
    /// literal must keep this lower-case spelling to match its embedded file.
    /// </summary>
    public static Eto.Drawing.Bitmap trashcan_closed { get { return Resource("trashcan_closed.png"); } }
    public static Eto.Drawing.Bitmap trashcan_open { get { return Resource("trashcan_open.png"); } }


  }
}
