/*
 * Loads the program's GUI, main-menu and material-editor images from PNG files, plus one ICO file,
 * embedded as manifest resources in the assembly that declares Grasshopper.Resources.Resources.
 * Each of the three classes has a private helper that inserts a short name into a fixed folder
 * prefix and extension. The helper then wraps the resulting resource stream in a new Bitmap or
 * Icon. Every property getter passes its own string literal to its class's helper, and nothing is
 * cached, so each read reopens the stream and decodes a fresh image that the caller then owns. The
 * classes share no state and need no setup or call order.
 */
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using System.Xml.Schema;
using System.Runtime;
using System.Windows.Forms;
using System.Drawing;

namespace Grasshopper.Resources
{
  /// <summary>
  /// Holds the images found under the GuiIcons folder. All members are static, so the class is
  /// never instantiated in practice. Every getter returns a Bitmap through Resource, except
  /// GrasshopperRemotePanel_16x16, which returns an Icon through ResourceIcon.
  /// </summary>
  class Res_GUI
  {
    /// <summary>
    /// Turns a short name into a full manifest name, opens that resource and decodes it. The lookup
    /// is an exact, case-sensitive string match, so the argument must equal the embedded file's
    /// base name; for example "Grip_16x16" becomes "Grasshopper.Images.GuiIcons.Grip_16x16.png". If
    /// no resource has that name, GetManifestResourceStream returns null and the Bitmap constructor
    /// throws. A misspelt name therefore fails only when the property is read, not at compile time.
    /// </summary>
    static Bitmap Resource(string name)
    {
      // The name fills the {0} slot verbatim, with no trimming or escaping. A caller passing
      // "Grip_16x16.png" would produce "Grasshopper.Images.GuiIcons.Grip_16x16.png.png", which
      // matches nothing.
      name = string.Format("Grasshopper.Images.GuiIcons.{0}.png", name);
      // Going through typeof(...).Assembly ties the lookup to the assembly that declares Resources
      // rather than to whichever assembly calls this, so every image must be embedded there. The
      // stream is handed straight to the Bitmap. A Bitmap built from a stream needs that stream to
      // stay readable for as long as the Bitmap is used, so wrapping s in a using block here would
      // break later drawing.
      System.IO.Stream s = typeof(Grasshopper.Resources.Resources).Assembly.GetManifestResourceStream(name);
      // A new Bitmap is created on every call, so two reads of the same property give two
      // independent objects. The caller owns each one and should dispose it, or keep it if the
      // image is drawn repeatedly.
      return new Bitmap(s);
    }

    /// <summary>
    /// Works the same way as Resource but looks for the .ico extension and returns a
    /// System.Drawing.Icon. For example, "GrasshopperRemotePanel_16x16" becomes
    /// "Grasshopper.Images.GuiIcons.GrasshopperRemotePanel_16x16.ico", and a .png with the same
    /// base name would not match.
    /// </summary>
    static Icon ResourceIcon(string name)
    {
      name = string.Format("Grasshopper.Images.GuiIcons.{0}.ico", name);
      System.IO.Stream s = typeof(Grasshopper.Resources.Resources).Assembly.GetManifestResourceStream(name);
      // A missing name yields a null stream, which the Icon constructor rejects with an exception.
      // Data that is not valid icon data also fails at this point.
      return new Icon(s);
    }

    /// <summary>
    /// The string literal, not the property name, decides which file loads. Renaming the property
    /// leaves the lookup unchanged, while changing the literal requires renaming the embedded file
    /// to match.
    /// </summary>
    internal static System.Drawing.Bitmap Alpha_Background_20x20
    {
      get
      {
        return Resource("Alpha_Background_20x20");
      }
    }

    /// <summary>
    /// A name without a size suffix is still the exact file name. Where a suffix such as _20x20
    /// appears, it is only part of the name: nothing in this class scales the image, so the
    /// returned size is whatever the file holds.
    /// </summary>
    internal static System.Drawing.Bitmap AutosaveWarning
    {
      get
      {
        return Resource("AutosaveWarning");
      }
    }

    internal static System.Drawing.Bitmap Bitmap_Dimensions_24x24
    {
      get
      {
        return Resource("Bitmap_Dimensions_24x24");
      }
    }

    /// <summary>
    /// Resolves to "Grasshopper.Images.GuiIcons.BloodDrip_48x24.png". The width and height written
    /// in the name are never checked against the decoded image.
    /// </summary>
    internal static System.Drawing.Bitmap BloodDrip_48x24
    {
      get
      {
        return Resource("BloodDrip_48x24");
      }
    }

    internal static System.Drawing.Bitmap BoldFont_20x20
    {
      get
      {
        return Resource("BoldFont_20x20");
      }
    }

    internal static System.Drawing.Bitmap Close_Toolbar_20x20
    {
      get
      {
        return Resource("Close_Toolbar_20x20");
      }
    }

    /// <summary>
    /// Close_Toolbar_20x20 and this property load two separate files. A caller that switches
    /// between them decodes a fresh Bitmap on each switch unless it keeps both results.
    /// </summary>
    internal static System.Drawing.Bitmap Close_Toolbar_Active_20x20
    {
      get
      {
        return Resource("Close_Toolbar_Active_20x20");
      }
    }

    internal static System.Drawing.Bitmap ClusterInstances_20x20
    {
      get
      {
        return Resource("ClusterInstances_20x20");
      }
    }

    /// <summary>
    /// Collapse_7x7 and Collapsed_11x11 differ by one letter as well as by size. Each literal must
    /// match its own file, so one cannot stand in for the other.
    /// </summary>
    internal static System.Drawing.Bitmap Collapse_7x7
    {
      get
      {
        return Resource("Collapse_7x7");
      }
    }

    internal static System.Drawing.Bitmap Collapsed_11x11
    {
      get
      {
        return Resource("Collapsed_11x11");
      }
    }

    /// <summary>
    /// The three Colour_Mode_* getters differ only in the middle segment (HSV, RGB, SRC), and each
    /// maps to its own .png under GuiIcons.
    /// </summary>
    internal static System.Drawing.Bitmap Colour_Mode_HSV_20x20
    {
      get
      {
        return Resource("Colour_Mode_HSV_20x20");
      }
    }

    internal static System.Drawing.Bitmap Colour_Mode_RGB_20x20
    {
      get
      {
        return Resource("Colour_Mode_RGB_20x20");
      }
    }

    internal static System.Drawing.Bitmap Colour_Mode_SRC_20x20
    {
      get
      {
        return Resource("Colour_Mode_SRC_20x20");
      }
    }

    /// <summary>
    /// Resolves to "Grasshopper.Images.GuiIcons.ColourWheel.png", with no size in the name to hint
    /// at the decoded dimensions.
    /// </summary>
    internal static System.Drawing.Bitmap ColourWheel
    {
      get
      {
        return Resource("ColourWheel");
      }
    }

    internal static System.Drawing.Bitmap CroppingFrame_24x24
    {
      get
      {
        return Resource("CroppingFrame_24x24");
      }
    }

    /// <summary>
    /// The four DataRecorder_* getters pair Clear and Record with Active and Inactive. Each state
    /// is a separate embedded file rather than one image altered in code.
    /// </summary>
    internal static System.Drawing.Bitmap DataRecorder_ClearActive
    {
      get
      {
        return Resource("DataRecorder_ClearActive");
      }
    }

    internal static System.Drawing.Bitmap DataRecorder_ClearInactive
    {
      get
      {
        return Resource("DataRecorder_ClearInactive");
      }
    }

    internal static System.Drawing.Bitmap DataRecorder_RecordActive
    {
      get
      {
        return Resource("DataRecorder_RecordActive");
      }
    }

    internal static System.Drawing.Bitmap DataRecorder_RecordInactive
    {
      get
      {
        return Resource("DataRecorder_RecordInactive");
      }
    }

    internal static System.Drawing.Bitmap DigitScrollTextInput_16x16
    {
      get
      {
        return Resource("DigitScrollTextInput_16x16");
      }
    }

    /// <summary>
    /// The Inactive variant is its own resource. Reading it does not reuse or derive from the
    /// Bitmap returned by DigitScrollTextInput_16x16.
    /// </summary>
    internal static System.Drawing.Bitmap DigitScrollTextInputInactive_16x16
    {
      get
      {
        return Resource("DigitScrollTextInputInactive_16x16");
      }
    }

    internal static System.Drawing.Bitmap DisplayVersion_24x24
    {
      get
      {
        return Resource("DisplayVersion_24x24");
      }
    }

    internal static System.Drawing.Bitmap Doc_Aborted_48x48
    {
      get
      {
        return Resource("Doc_Aborted_48x48");
      }
    }

    internal static System.Drawing.Bitmap DragWindow_20x20
    {
      get
      {
        return Resource("DragWindow_20x20");
      }
    }

    internal static System.Drawing.Bitmap DropDown_11x11
    {
      get
      {
        return Resource("DropDown_11x11");
      }
    }

    internal static System.Drawing.Bitmap Expand_7x7
    {
      get
      {
        return Resource("Expand_7x7");
      }
    }

    internal static System.Drawing.Bitmap Expanded_11x11
    {
      get
      {
        return Resource("Expanded_11x11");
      }
    }

    /// <summary>
    /// Eight Filter_* getters cover Brep, Curve, Mesh and Point, each with an Inactive partner.
    /// Both states of each pair must be embedded, or the missing one throws when read.
    /// </summary>
    internal static System.Drawing.Bitmap Filter_Brep_20x20
    {
      get
      {
        return Resource("Filter_Brep_20x20");
      }
    }

    internal static System.Drawing.Bitmap Filter_BrepInactive_20x20
    {
      get
      {
        return Resource("Filter_BrepInactive_20x20");
      }
    }

    internal static System.Drawing.Bitmap Filter_Curve_20x20
    {
      get
      {
        return Resource("Filter_Curve_20x20");
      }
    }

    internal static System.Drawing.Bitmap Filter_CurveInactive_20x20
    {
      get
      {
        return Resource("Filter_CurveInactive_20x20");
      }
    }

    internal static System.Drawing.Bitmap Filter_Mesh_20x20
    {
      get
      {
        return Resource("Filter_Mesh_20x20");
      }
    }

    internal static System.Drawing.Bitmap Filter_MeshInactive_20x20
    {
      get
      {
        return Resource("Filter_MeshInactive_20x20");
      }
    }

    internal static System.Drawing.Bitmap Filter_Point_20x20
    {
      get
      {
        return Resource("Filter_Point_20x20");
      }
    }

    internal static System.Drawing.Bitmap Filter_PointInactive_20x20
    {
      get
      {
        return Resource("Filter_PointInactive_20x20");
      }
    }

    internal static System.Drawing.Bitmap FocusFrame_24x24
    {
      get
      {
        return Resource("FocusFrame_24x24");
      }
    }

    internal static System.Drawing.Bitmap ForgetSettings_24x24
    {
      get
      {
        return Resource("ForgetSettings_24x24");
      }
    }

    internal static System.Drawing.Bitmap FormattingSettings_24x24
    {
      get
      {
        return Resource("FormattingSettings_24x24");
      }
    }

    internal static System.Drawing.Bitmap Generic_Library_24x24
    {
      get
      {
        return Resource("Generic_Library_24x24");
      }
    }

    internal static System.Drawing.Bitmap Generic_OpenFile_24x24
    {
      get
      {
        return Resource("Generic_OpenFile_24x24");
      }
    }

    internal static System.Drawing.Bitmap Generic_Variations_24x24
    {
      get
      {
        return Resource("Generic_Variations_24x24");
      }
    }

    /// <summary>
    /// The literal is used exactly as written, and its spelling must match the embedded file
    /// character for character.
    /// </summary>
    internal static System.Drawing.Bitmap GracehopperBug
    {
      get
      {
        return Resource("GracehopperBug");
      }
    }

    internal static System.Drawing.Bitmap Gradient_AddGrip_16x16
    {
      get
      {
        return Resource("Gradient_AddGrip_16x16");
      }
    }

    /// <summary>
    /// The only getter in this class that goes through ResourceIcon, so it looks for a .ico file
    /// and returns an Icon. Changing it to return a Bitmap would also mean calling Resource and
    /// embedding a .png under the same base name.
    /// </summary>
    internal static System.Drawing.Icon GrasshopperRemotePanel_16x16
    {
      get
      {
        return ResourceIcon("GrasshopperRemotePanel_16x16");
      }
    }

    internal static System.Drawing.Bitmap Grip_16x16
    {
      get
      {
        return Resource("Grip_16x16");
      }
    }

    /// <summary>
    /// Grip_7x16 and Grip_16x16 are separate files of different shapes. Neither is produced by
    /// cropping or scaling the other.
    /// </summary>
    internal static System.Drawing.Bitmap Grip_7x16
    {
      get
      {
        return Resource("Grip_7x16");
      }
    }

    internal static System.Drawing.Bitmap IconMarker_72x72
    {
      get
      {
        return Resource("IconMarker_72x72");
      }
    }

    internal static System.Drawing.Bitmap ItalicFont_20x20
    {
      get
      {
        return Resource("ItalicFont_20x20");
      }
    }

    internal static System.Drawing.Bitmap KurtGodelLightCone
    {
      get
      {
        return Resource("KurtGodelLightCone");
      }
    }

    /// <summary>
    /// The Layout* getters come in Delete and Edit pairs with Active and Inactive variants, plus a
    /// Visible/Invisible pair. Every variant is read from its own file under GuiIcons.
    /// </summary>
    internal static System.Drawing.Bitmap LayoutDeleteActive_20x20
    {
      get
      {
        return Resource("LayoutDeleteActive_20x20");
      }
    }

    internal static System.Drawing.Bitmap LayoutDeleteInactive_20x20
    {
      get
      {
        return Resource("LayoutDeleteInactive_20x20");
      }
    }

    internal static System.Drawing.Bitmap LayoutEditActive_20x20
    {
      get
      {
        return Resource("LayoutEditActive_20x20");
      }
    }

    internal static System.Drawing.Bitmap LayoutEditInactive_20x20
    {
      get
      {
        return Resource("LayoutEditInactive_20x20");
      }
    }

    internal static System.Drawing.Bitmap LayoutInvisible_20x20
    {
      get
      {
        return Resource("LayoutInvisible_20x20");
      }
    }

    internal static System.Drawing.Bitmap LayoutVisible_20x20
    {
      get
      {
        return Resource("LayoutVisible_20x20");
      }
    }

    internal static System.Drawing.Bitmap Locked_20x20
    {
      get
      {
        return Resource("Locked_20x20");
      }
    }

    /// <summary>
    /// Locked_40x40 is a second file, not a doubled Locked_20x20, so the two can differ in content
    /// as well as size.
    /// </summary>
    internal static System.Drawing.Bitmap Locked_40x40
    {
      get
      {
        return Resource("Locked_40x40");
      }
    }

    /// <summary>
    /// Resolves to "Grasshopper.Images.GuiIcons.Mapping_Operator_14x15.png". The suffix is not
    /// square, and that is fine because the code never interprets it.
    /// </summary>
    internal static System.Drawing.Bitmap Mapping_Operator_14x15
    {
      get
      {
        return Resource("Mapping_Operator_14x15");
      }
    }

    internal static System.Drawing.Bitmap Margin_Horizontal_24x24
    {
      get
      {
        return Resource("Margin_Horizontal_24x24");
      }
    }

    internal static System.Drawing.Bitmap Margin_Vertical_24x24
    {
      get
      {
        return Resource("Margin_Vertical_24x24");
      }
    }

    internal static System.Drawing.Bitmap MenuShortCutConflict_16x16
    {
      get
      {
        return Resource("MenuShortCutConflict_16x16");
      }
    }

    internal static System.Drawing.Bitmap ObjectMarker_96x96
    {
      get
      {
        return Resource("ObjectMarker_96x96");
      }
    }

    internal static System.Drawing.Bitmap Open_Toolbar_Active_20x20
    {
      get
      {
        return Resource("Open_Toolbar_Active_20x20");
      }
    }

    /// <summary>
    /// Resolves to "Grasshopper.Images.GuiIcons.OpenCluster_Empty_63x56.png". Like the other
    /// suffixes, 63x56 only names the file.
    /// </summary>
    internal static System.Drawing.Bitmap OpenCluster_Empty_63x56
    {
      get
      {
        return Resource("OpenCluster_Empty_63x56");
      }
    }

    /// <summary>
    /// Each of the twelve Panel_* getters opens its own stream. Building a set of controls that
    /// uses all of them decodes twelve images every time the set is built.
    /// </summary>
    internal static System.Drawing.Bitmap Panel_AlignCenter_24x24
    {
      get
      {
        return Resource("Panel_AlignCenter_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_AlignLeft_24x24
    {
      get
      {
        return Resource("Panel_AlignLeft_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_AlignRight_24x24
    {
      get
      {
        return Resource("Panel_AlignRight_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_DecreaseFont_24x24
    {
      get
      {
        return Resource("Panel_DecreaseFont_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_DrawIndices_24x24
    {
      get
      {
        return Resource("Panel_DrawIndices_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_DrawPaths_24x24
    {
      get
      {
        return Resource("Panel_DrawPaths_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_IncreaseFont_24x24
    {
      get
      {
        return Resource("Panel_IncreaseFont_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_MultiLine_24x24
    {
      get
      {
        return Resource("Panel_MultiLine_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_PickColour_24x24
    {
      get
      {
        return Resource("Panel_PickColour_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_PickFont_24x24
    {
      get
      {
        return Resource("Panel_PickFont_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_SpecialCodes_24x24
    {
      get
      {
        return Resource("Panel_SpecialCodes_24x24");
      }
    }

    internal static System.Drawing.Bitmap Panel_Wrap_24x24
    {
      get
      {
        return Resource("Panel_Wrap_24x24");
      }
    }

    /// <summary>
    /// The five Prudery_* getters differ only in suffix and are declared in alphabetical order, so
    /// their declaration order carries no meaning.
    /// </summary>
    internal static System.Drawing.Bitmap Prudery_High_24x24
    {
      get
      {
        return Resource("Prudery_High_24x24");
      }
    }

    internal static System.Drawing.Bitmap Prudery_Highest_24x24
    {
      get
      {
        return Resource("Prudery_Highest_24x24");
      }
    }

    internal static System.Drawing.Bitmap Prudery_Low_24x24
    {
      get
      {
        return Resource("Prudery_Low_24x24");
      }
    }

    internal static System.Drawing.Bitmap Prudery_Lowest_24x24
    {
      get
      {
        return Resource("Prudery_Lowest_24x24");
      }
    }

    internal static System.Drawing.Bitmap Prudery_Medium_24x24
    {
      get
      {
        return Resource("Prudery_Medium_24x24");
      }
    }

    /// <summary>
    /// A property with the same name exists in Res_MainMenu. This one resolves to
    /// "Grasshopper.Images.GuiIcons.RibbonLayout_20x20.png" and the other to
    /// "Grasshopper.Images.MainMenu.RibbonLayout_20x20.png", so they are two embedded files and
    /// editing one leaves the other unchanged.
    /// </summary>
    internal static System.Drawing.Bitmap RibbonLayout_20x20
    {
      get
      {
        return Resource("RibbonLayout_20x20");
      }
    }

    /// <summary>
    /// The RibbonLayout* group mixes 20x20 and 24x24 names. Callers placing them together get
    /// whatever sizes the files hold.
    /// </summary>
    internal static System.Drawing.Bitmap RibbonLayoutExposure_24x24
    {
      get
      {
        return Resource("RibbonLayoutExposure_24x24");
      }
    }

    internal static System.Drawing.Bitmap RibbonLayoutInsert_20x20
    {
      get
      {
        return Resource("RibbonLayoutInsert_20x20");
      }
    }

    internal static System.Drawing.Bitmap RibbonLayoutItem_24x24
    {
      get
      {
        return Resource("RibbonLayoutItem_24x24");
      }
    }

    internal static System.Drawing.Bitmap RibbonLayoutItems_24x24
    {
      get
      {
        return Resource("RibbonLayoutItems_24x24");
      }
    }

    internal static System.Drawing.Bitmap RibbonLayoutPanel_24x24
    {
      get
      {
        return Resource("RibbonLayoutPanel_24x24");
      }
    }

    internal static System.Drawing.Bitmap RibbonLayoutTab_24x24
    {
      get
      {
        return Resource("RibbonLayoutTab_24x24");
      }
    }

    internal static System.Drawing.Bitmap Scroll_12x12
    {
      get
      {
        return Resource("Scroll_12x12");
      }
    }

    internal static System.Drawing.Bitmap ShrinkScriptEditor_24x24
    {
      get
      {
        return Resource("ShrinkScriptEditor_24x24");
      }
    }

    /// <summary>
    /// The four Slider_* getters (Even, Float, Integer, Odd) each load their own .png under
    /// GuiIcons.
    /// </summary>
    internal static System.Drawing.Bitmap Slider_Even_20x20
    {
      get
      {
        return Resource("Slider_Even_20x20");
      }
    }

    internal static System.Drawing.Bitmap Slider_Float_20x20
    {
      get
      {
        return Resource("Slider_Float_20x20");
      }
    }

    internal static System.Drawing.Bitmap Slider_Integer_20x20
    {
      get
      {
        return Resource("Slider_Integer_20x20");
      }
    }

    internal static System.Drawing.Bitmap Slider_Odd_20x20
    {
      get
      {
        return Resource("Slider_Odd_20x20");
      }
    }

    internal static System.Drawing.Bitmap StripePattern_48x48
    {
      get
      {
        return Resource("StripePattern_48x48");
      }
    }

    internal static System.Drawing.Bitmap TabMarker_96x96
    {
      get
      {
        return Resource("TabMarker_96x96");
      }
    }

    /// <summary>
    /// TimersBlocked exists as a 16x16 file and a 24x24 file, and each size is looked up as its own
    /// resource.
    /// </summary>
    internal static System.Drawing.Bitmap TimersBlocked_16x16
    {
      get
      {
        return Resource("TimersBlocked_16x16");
      }
    }

    internal static System.Drawing.Bitmap TimersBlocked_24x24
    {
      get
      {
        return Resource("TimersBlocked_24x24");
      }
    }

    internal static System.Drawing.Bitmap TimersFree_16x16
    {
      get
      {
        return Resource("TimersFree_16x16");
      }
    }

    /// <summary>
    /// This literal and trashcan_open start in lower case. Because manifest lookups are
    /// case-sensitive, "Trashcan_closed" would not find the file.
    /// </summary>
    internal static System.Drawing.Bitmap trashcan_closed
    {
      get
      {
        return Resource("trashcan_closed");
      }
    }

    internal static System.Drawing.Bitmap trashcan_open
    {
      get
      {
        return Resource("trashcan_open");
      }
    }

    internal static System.Drawing.Bitmap Unlocked_20x20
    {
      get
      {
        return Resource("Unlocked_20x20");
      }
    }

    internal static System.Drawing.Bitmap Viewport_Dimensions_20x20
    {
      get
      {
        return Resource("Viewport_Dimensions_20x20");
      }
    }

    internal static System.Drawing.Bitmap ViewportFrame_24x24
    {
      get
      {
        return Resource("ViewportFrame_24x24");
      }
    }

    /// <summary>
    /// Resolves to "Grasshopper.Images.GuiIcons.VoronoiOverdoseWarning.png". A new GuiIcons image
    /// needs the file embedded under that folder and a getter passing its exact base name.
    /// </summary>
    internal static System.Drawing.Bitmap VoronoiOverdoseWarning
    {
      get
      {
        return Resource("VoronoiOverdoseWarning");
      }
    }
  }

  /// <summary>
  /// Follows the same pattern as Res_GUI but reads from the MainMenu folder. There is no icon
  /// helper, so every getter returns a Bitmap decoded from a .png.
  /// </summary>
  class Res_MainMenu
  {
    /// <summary>
    /// Differs from Res_GUI.Resource only in the folder segment: "About_20x20" becomes
    /// "Grasshopper.Images.MainMenu.About_20x20.png". An unknown name fails the same way, with a
    /// null stream passed to the Bitmap constructor.
    /// </summary>
    static Bitmap Resource(string name)
    {
      name = string.Format("Grasshopper.Images.MainMenu.{0}.png", name);
      System.IO.Stream s = typeof(Grasshopper.Resources.Resources).Assembly.GetManifestResourceStream(name);
      // A fresh Bitmap is returned on each call, and the caller is responsible for disposing it.
      return new Bitmap(s);
    }

    internal static System.Drawing.Bitmap About_20x20
    {
      get
      {
        return Resource("About_20x20");
      }
    }

    /// <summary>
    /// The four Arrange_* getters each resolve to a distinct file, e.g.
    /// "Grasshopper.Images.MainMenu.Arrange_MoveDown_20x20.png".
    /// </summary>
    internal static System.Drawing.Bitmap Arrange_MoveDown_20x20
    {
      get
      {
        return Resource("Arrange_MoveDown_20x20");
      }
    }

    internal static System.Drawing.Bitmap Arrange_MoveToBottom_20x20
    {
      get
      {
        return Resource("Arrange_MoveToBottom_20x20");
      }
    }

    internal static System.Drawing.Bitmap Arrange_MoveToTop_20x20
    {
      get
      {
        return Resource("Arrange_MoveToTop_20x20");
      }
    }

    internal static System.Drawing.Bitmap Arrange_MoveUp_20x20
    {
      get
      {
        return Resource("Arrange_MoveUp_20x20");
      }
    }

    internal static System.Drawing.Bitmap Bake_20x20
    {
      get
      {
        return Resource("Bake_20x20");
      }
    }

    internal static System.Drawing.Bitmap CanvasRadialMenu_20x20
    {
      get
      {
        return Resource("CanvasRadialMenu_20x20");
      }
    }

    internal static System.Drawing.Bitmap CanvasRedraw_20x20
    {
      get
      {
        return Resource("CanvasRedraw_20x20");
      }
    }

    internal static System.Drawing.Bitmap CanvasToolbar_20x20
    {
      get
      {
        return Resource("CanvasToolbar_20x20");
      }
    }

    internal static System.Drawing.Bitmap Cluster_20x20
    {
      get
      {
        return Resource("Cluster_20x20");
      }
    }

    internal static System.Drawing.Bitmap Component_Icons_20x20
    {
      get
      {
        return Resource("Component_Icons_20x20");
      }
    }

    internal static System.Drawing.Bitmap ComponentCascadeMenus_20x20
    {
      get
      {
        return Resource("ComponentCascadeMenus_20x20");
      }
    }

    internal static System.Drawing.Bitmap ComponentTabs_20x20
    {
      get
      {
        return Resource("ComponentTabs_20x20");
      }
    }

    internal static System.Drawing.Bitmap Copy_20x20
    {
      get
      {
        return Resource("Copy_20x20");
      }
    }

    internal static System.Drawing.Bitmap Cut_20x20
    {
      get
      {
        return Resource("Cut_20x20");
      }
    }

    internal static System.Drawing.Bitmap DataViewer_20x20
    {
      get
      {
        return Resource("DataViewer_20x20");
      }
    }

    internal static System.Drawing.Bitmap Delete_20x20
    {
      get
      {
        return Resource("Delete_20x20");
      }
    }

    internal static System.Drawing.Bitmap DeleteState_20x20
    {
      get
      {
        return Resource("DeleteState_20x20");
      }
    }

    internal static System.Drawing.Bitmap DiscardCluster_20x20
    {
      get
      {
        return Resource("DiscardCluster_20x20");
      }
    }

    internal static System.Drawing.Bitmap Display_Gumballs_20x20
    {
      get
      {
        return Resource("Display_Gumballs_20x20");
      }
    }

    internal static System.Drawing.Bitmap ExportHighResolution_20x20
    {
      get
      {
        return Resource("ExportHighResolution_20x20");
      }
    }

    internal static System.Drawing.Bitmap ExportQuickImage_20x20
    {
      get
      {
        return Resource("ExportQuickImage_20x20");
      }
    }

    internal static System.Drawing.Bitmap ExposureSeparators_20x20
    {
      get
      {
        return Resource("ExposureSeparators_20x20");
      }
    }

    internal static System.Drawing.Bitmap Fancy_Wires_20x20
    {
      get
      {
        return Resource("Fancy_Wires_20x20");
      }
    }

    internal static System.Drawing.Bitmap Find_20x20
    {
      get
      {
        return Resource("Find_20x20");
      }
    }

    /// <summary>
    /// The four Focus_* images are named 16x16, unlike most MainMenu names, which end in _20x20.
    /// </summary>
    internal static System.Drawing.Bitmap Focus_LowerLeft_16x16
    {
      get
      {
        return Resource("Focus_LowerLeft_16x16");
      }
    }

    internal static System.Drawing.Bitmap Focus_LowerRight_16x16
    {
      get
      {
        return Resource("Focus_LowerRight_16x16");
      }
    }

    internal static System.Drawing.Bitmap Focus_UpperLeft_16x16
    {
      get
      {
        return Resource("Focus_UpperLeft_16x16");
      }
    }

    internal static System.Drawing.Bitmap Focus_UpperRight_16x16
    {
      get
      {
        return Resource("Focus_UpperRight_16x16");
      }
    }

    /// <summary>
    /// The four GHA* getters share a prefix but load four separate files. Renaming one file means
    /// updating only its own literal.
    /// </summary>
    internal static System.Drawing.Bitmap GHADefaultLoading_20x20
    {
      get
      {
        return Resource("GHADefaultLoading_20x20");
      }
    }

    internal static System.Drawing.Bitmap GHALoadingOptions_20x20
    {
      get
      {
        return Resource("GHALoadingOptions_20x20");
      }
    }

    internal static System.Drawing.Bitmap GHAMemoryLoading_20x20
    {
      get
      {
        return Resource("GHAMemoryLoading_20x20");
      }
    }

    internal static System.Drawing.Bitmap GHAPluginLoading_20x20
    {
      get
      {
        return Resource("GHAPluginLoading_20x20");
      }
    }

    internal static System.Drawing.Bitmap Group_20x20
    {
      get
      {
        return Resource("Group_20x20");
      }
    }

    internal static System.Drawing.Bitmap MeshWireDisplay_20x20
    {
      get
      {
        return Resource("MeshWireDisplay_20x20");
      }
    }

    /// <summary>
    /// The MultiLineEditor_* images are named 24x24 in a folder where most names end in _20x20.
    /// Nothing here resizes them.
    /// </summary>
    internal static System.Drawing.Bitmap MultiLineEditor_BlankInfo_24x24
    {
      get
      {
        return Resource("MultiLineEditor_BlankInfo_24x24");
      }
    }

    internal static System.Drawing.Bitmap MultiLineEditor_LineInfo_24x24
    {
      get
      {
        return Resource("MultiLineEditor_LineInfo_24x24");
      }
    }

    internal static System.Drawing.Bitmap MultiLineEditor_PathInfo_24x24
    {
      get
      {
        return Resource("MultiLineEditor_PathInfo_24x24");
      }
    }

    internal static System.Drawing.Bitmap NamedView_20x20
    {
      get
      {
        return Resource("NamedView_20x20");
      }
    }

    internal static System.Drawing.Bitmap NewFile_20x20
    {
      get
      {
        return Resource("NewFile_20x20");
      }
    }

    internal static System.Drawing.Bitmap NoPreview_20x20
    {
      get
      {
        return Resource("NoPreview_20x20");
      }
    }

    /// <summary>
    /// The Object_Enabled_* and Object_Preview_* groups each have Off, On and Toggle files. Reading
    /// all six decodes six images.
    /// </summary>
    internal static System.Drawing.Bitmap Object_Enabled_Off_20x20
    {
      get
      {
        return Resource("Object_Enabled_Off_20x20");
      }
    }

    internal static System.Drawing.Bitmap Object_Enabled_On_20x20
    {
      get
      {
        return Resource("Object_Enabled_On_20x20");
      }
    }

    internal static System.Drawing.Bitmap Object_Enabled_Toggle_20x20
    {
      get
      {
        return Resource("Object_Enabled_Toggle_20x20");
      }
    }

    internal static System.Drawing.Bitmap Object_Preview_Off_20x20
    {
      get
      {
        return Resource("Object_Preview_Off_20x20");
      }
    }

    internal static System.Drawing.Bitmap Object_Preview_On_20x20
    {
      get
      {
        return Resource("Object_Preview_On_20x20");
      }
    }

    internal static System.Drawing.Bitmap Object_Preview_Toggle_20x20
    {
      get
      {
        return Resource("Object_Preview_Toggle_20x20");
      }
    }

    internal static System.Drawing.Bitmap Open_20x20
    {
      get
      {
        return Resource("Open_20x20");
      }
    }

    internal static System.Drawing.Bitmap OpenGL_Sprites_20x20
    {
      get
      {
        return Resource("OpenGL_Sprites_20x20");
      }
    }

    internal static System.Drawing.Bitmap Paste_20x20
    {
      get
      {
        return Resource("Paste_20x20");
      }
    }

    internal static System.Drawing.Bitmap PasteInCenter_20x20
    {
      get
      {
        return Resource("PasteInCenter_20x20");
      }
    }

    internal static System.Drawing.Bitmap PasteInPlace_20x20
    {
      get
      {
        return Resource("PasteInPlace_20x20");
      }
    }

    internal static System.Drawing.Bitmap PlanePreviewRadius_20x20
    {
      get
      {
        return Resource("PlanePreviewRadius_20x20");
      }
    }

    /// <summary>
    /// The three PointStyle* getters resolve to, e.g.,
    /// "Grasshopper.Images.MainMenu.PointStyleX_20x20.png".
    /// </summary>
    internal static System.Drawing.Bitmap PointStyleControlPoint_20x20
    {
      get
      {
        return Resource("PointStyleControlPoint_20x20");
      }
    }

    internal static System.Drawing.Bitmap PointStyleSimplePoint_20x20
    {
      get
      {
        return Resource("PointStyleSimplePoint_20x20");
      }
    }

    internal static System.Drawing.Bitmap PointStyleX_20x20
    {
      get
      {
        return Resource("PointStyleX_20x20");
      }
    }

    internal static System.Drawing.Bitmap PreviewSettings_20x20
    {
      get
      {
        return Resource("PreviewSettings_20x20");
      }
    }

    internal static System.Drawing.Bitmap RCP_20x20
    {
      get
      {
        return Resource("RCP_20x20");
      }
    }

    internal static System.Drawing.Bitmap Redo_20x20
    {
      get
      {
        return Resource("Redo_20x20");
      }
    }

    internal static System.Drawing.Bitmap ResetCanvas_20x20
    {
      get
      {
        return Resource("ResetCanvas_20x20");
      }
    }

    /// <summary>
    /// Same property name as in Res_GUI, but this literal is prefixed with the MainMenu folder, so
    /// it loads a different embedded file.
    /// </summary>
    internal static System.Drawing.Bitmap RibbonLayout_20x20
    {
      get
      {
        return Resource("RibbonLayout_20x20");
      }
    }

    internal static System.Drawing.Bitmap RunSolution_20x20
    {
      get
      {
        return Resource("RunSolution_20x20");
      }
    }

    internal static System.Drawing.Bitmap Save_20x20
    {
      get
      {
        return Resource("Save_20x20");
      }
    }

    internal static System.Drawing.Bitmap SaveAs_20x20
    {
      get
      {
        return Resource("SaveAs_20x20");
      }
    }

    internal static System.Drawing.Bitmap SelectedOnlyPreview_20x20
    {
      get
      {
        return Resource("SelectedOnlyPreview_20x20");
      }
    }

    internal static System.Drawing.Bitmap ShadedPreview_20x20
    {
      get
      {
        return Resource("ShadedPreview_20x20");
      }
    }

    internal static System.Drawing.Bitmap ShowAllComponents_20x20
    {
      get
      {
        return Resource("ShowAllComponents_20x20");
      }
    }

    internal static System.Drawing.Bitmap ShowFullName_20x20
    {
      get
      {
        return Resource("ShowFullName_20x20");
      }
    }

    internal static System.Drawing.Bitmap ShowObscure_20x20
    {
      get
      {
        return Resource("ShowObscure_20x20");
      }
    }

    internal static System.Drawing.Bitmap SketchInteraction_20x20
    {
      get
      {
        return Resource("SketchInteraction_20x20");
      }
    }

    internal static System.Drawing.Bitmap SolutionState_20x20
    {
      get
      {
        return Resource("SolutionState_20x20");
      }
    }

    internal static System.Drawing.Bitmap SpecialFolder_20x20
    {
      get
      {
        return Resource("SpecialFolder_20x20");
      }
    }

    internal static System.Drawing.Bitmap TooltipWiggle_20x20
    {
      get
      {
        return Resource("TooltipWiggle_20x20");
      }
    }

    internal static System.Drawing.Bitmap Undo_20x20
    {
      get
      {
        return Resource("Undo_20x20");
      }
    }

    internal static System.Drawing.Bitmap Ungroup_20x20
    {
      get
      {
        return Resource("Ungroup_20x20");
      }
    }

    internal static System.Drawing.Bitmap VersionHistory_20x20
    {
      get
      {
        return Resource("VersionHistory_20x20");
      }
    }

    internal static System.Drawing.Bitmap Weblink_20x20
    {
      get
      {
        return Resource("Weblink_20x20");
      }
    }

    internal static System.Drawing.Bitmap Widgets_20x20
    {
      get
      {
        return Resource("Widgets_20x20");
      }
    }

    internal static System.Drawing.Bitmap WireframePreview_20x20
    {
      get
      {
        return Resource("WireframePreview_20x20");
      }
    }

    /// <summary>
    /// ZoomDocument_16x16 and ZoomSelected_16x16 are 16x16 files, while ZoomOnPreview_20x20 is
    /// 20x20. They are not scaled to a common size.
    /// </summary>
    internal static System.Drawing.Bitmap ZoomDocument_16x16
    {
      get
      {
        return Resource("ZoomDocument_16x16");
      }
    }

    internal static System.Drawing.Bitmap ZoomOnPreview_20x20
    {
      get
      {
        return Resource("ZoomOnPreview_20x20");
      }
    }

    internal static System.Drawing.Bitmap ZoomSelected_16x16
    {
      get
      {
        return Resource("ZoomSelected_16x16");
      }
    }
  }

  /// <summary>
  /// Loads images from the MaterialEditor folder. Seven of its eight getters use names ending in
  /// _100x100, and ConstantGrey has no size suffix.
  /// </summary>
  class Res_MaterialEditor
  {
    /// <summary>
    /// "BackEdges_100x100" becomes "Grasshopper.Images.MaterialEditor.BackEdges_100x100.png". A
    /// folder typo here would make every getter in this class fail.
    /// </summary>
    static Bitmap Resource(string name)
    {
      name = string.Format("Grasshopper.Images.MaterialEditor.{0}.png", name);
      System.IO.Stream s = typeof(Grasshopper.Resources.Resources).Assembly.GetManifestResourceStream(name);
      return new Bitmap(s);
    }

    internal static System.Drawing.Bitmap BackEdges_100x100
    {
      get
      {
        return Resource("BackEdges_100x100");
      }
    }

    /// <summary>
    /// The capital G in BackGround is part of the case-sensitive lookup and must match the embedded
    /// file exactly.
    /// </summary>
    internal static System.Drawing.Bitmap BackGround_100x100
    {
      get
      {
        return Resource("BackGround_100x100");
      }
    }

    /// <summary>
    /// Resolves to "Grasshopper.Images.MaterialEditor.ConstantGrey.png".
    /// </summary>
    internal static System.Drawing.Bitmap ConstantGrey
    {
      get
      {
        return Resource("ConstantGrey");
      }
    }

    internal static System.Drawing.Bitmap FrontEdges_100x100
    {
      get
      {
        return Resource("FrontEdges_100x100");
      }
    }

    internal static System.Drawing.Bitmap GroundShadow_100x100
    {
      get
      {
        return Resource("GroundShadow_100x100");
      }
    }

    internal static System.Drawing.Bitmap Highlight_100x100
    {
      get
      {
        return Resource("Highlight_100x100");
      }
    }

    internal static System.Drawing.Bitmap SelfShadow_100x100
    {
      get
      {
        return Resource("SelfShadow_100x100");
      }
    }

    /// <summary>
    /// Like every getter in this class, it decodes a new Bitmap on each read. Callers that draw
    /// these images repeatedly should keep the result rather than read the property again.
    /// </summary>
    internal static System.Drawing.Bitmap SphereShading_100x100
    {
      get
      {
        return Resource("SphereShading_100x100");
      }
    }
  }
}
