/*
 * Declares enumerations and interfaces that GUI and kernel types share, spread over namespaces
 * under Grasshopper.GUI and Grasshopper.Kernel. Nothing here has a method body or holds state; the
 * types only fix numeric codes and member signatures. Several enums are [Flags] sets whose
 * composite members are bitwise unions of single-bit members, so their values can be combined with
 * | and tested with &. The interfaces build on one another: IGH_ResponsiveObject and
 * IGH_TooltipAwareObject are inherited by IGH_MouseInteraction, IGH_Widget and IGH_Attributes, and
 * IGH_ActiveObject is inherited by IGH_Component.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Theme;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.Ribbon;
using Grasshopper.GUI.Canvas.TagArtists;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Widgets;
namespace Grasshopper.GUI
{
  public enum GH_FadePhase
  {
    Hidden,
    Hiding,
    Shown,
    Showing
  }
  public enum GH_FileRecoveryAction
  {
    None,
    OpenRecoveryFile,
    SaveRecoveryFile,
    DeleteRecoveryFile
  }
  /// <summary>
  /// This GH_Interpolation shares its name with Grasshopper.GUI.Stacks.GH_Interpolation, so any
  /// file that imports both namespaces must qualify the name.
  /// </summary>
  public enum GH_Interpolation
  {
    None,
    NearestNeighbour,
    Linear,
    EaseIn,
    EaseOut,
    EaseInAndOut
  }
  public enum GH_MarkerType
  {
    DocumentObject,
    RibbonTab,
    RibbonIcon
  }
  /// <summary>
  /// Unset is -1 and sits below None at 0, so an ordinal test such as &gt;= Low (1) excludes both
  /// Unset and None; the named levels then run Low 1, Medium 2, High 3 and Total 4.
  /// </summary>
  public enum GH_PruderyFilter
  {
    Unset = -1,
    None,
    Low,
    Medium,
    High,
    Total
  }
  public enum GH_SeparatorDisplay
  {
    None,
    Etched,
    EtchedFading,
    Dashed
  }
  public enum GH_SliderInputMode
  {
    None,
    OnKeyDown,
    OnDoubleClick,
    All
  }
  public enum GH_ToolstripItemKeyHandlerResult
  {
    Ignored,
    CloseMenu,
    MaintainMenu
  }
  public enum GH_TooltipPalette
  {
    White,
    Black,
    Grey,
    Yellow,
    Orange,
    Red,
    Green,
    Blue
  }
  public interface IGH_Embeddable
  {
    void PrepareForCommit();
    void PrepareForCancel();
  }
  public interface IGH_FileDropTarget
  {
    bool AcceptableFile(string path);
    bool HandleDrop(string path, PointF mouse_pt);
  }
  /// <summary>
  /// Each method takes a requested width or height in pixels and returns an int for that dimension.
  /// </summary>
  public interface IGH_FixedSizeControl
  {
    int NearestWidth(int w);
    int NearestHeight(int h);
  }
  public interface IGH_SettingCategory
  {
    string Parent { get; }
    string Name { get; }
    string Description { get; }
    Bitmap Icon { get; }
  }
  /// <summary>
  /// SettingsUI returns a WinForms Control, and Category is a plain string, not an
  /// IGH_SettingCategory reference.
  /// </summary>
  public interface IGH_SettingFrontend
  {
    string Category { get; }
    string Name { get; }
    IEnumerable<string> Keywords { get; }
    System.Windows.Forms.Control SettingsUI();
  }
  public interface IGH_ToolstripItemKeyHandler
  {
    GH_ToolstripItemKeyHandlerResult RespondToEnter();
    GH_ToolstripItemKeyHandlerResult RespondToEscape();
  }
  /// <summary>
  /// Icon and Diagram are set-only, so code holding an IGH_Tooltip can assign images but cannot
  /// read them back; the text members and Palette can be both read and written.
  /// </summary>
  public interface IGH_Tooltip
  {
    Image Icon { set; }
    Image Diagram { set; }
    string Title { get; set; }
    string Text { get; set; }
    string Description { get; set; }
    GH_TooltipPalette Palette { get; set; }
  }
}

namespace Grasshopper.GUI.Alignment
{
  public enum GH_Align
  {
    None,
    Left,
    Right,
    Top,
    Bottom,
    Vertical,
    Horizontal
  }
  public enum GH_Distribute
  {
    None,
    Vertical,
    Horizontal
  }
}

namespace Grasshopper.GUI.Base
{
  public enum GH_ColourSpace
  {
    None,
    RGB,
    HSV
  }
  public enum GH_DigitAlign
  {
    Justify,
    Left,
    Center,
    Right
  }
  public enum GH_SliderAccuracy
  {
    Float,
    Integer,
    Even,
    Odd
  }
  public enum GH_SliderGripDisplay
  {
    None,
    Numeric,
    Shape,
    ShapeAndText
  }
  public enum GH_SliderRailDisplay
  {
    None,
    Simple,
    Etched,
    Filled
  }
  public enum GH_SliderTickDisplay
  {
    None,
    Simple,
    Etched
  }
}

namespace Grasshopper.GUI.Canvas
{
  /// <summary>
  /// Setting None to -2 makes All -1 and starts the corners at 0: TopRight 0, TopLeft 1, BottomLeft
  /// 2 and BottomRight 3, followed by the edges Top 4, Left 5, Bottom 6 and Right 7.
  /// </summary>
  public enum GH_BorderTopology
  {
    None = -2,
    All,
    TopRight,
    TopLeft,
    BottomLeft,
    BottomRight,
    Top,
    Left,
    Bottom,
    Right
  }
  /// <summary>
  /// The byte codes are spaced ten apart. Groups and First share 0, and Overlay and Last share 30,
  /// so a loop from First to Last in steps of ten visits 0, 10, 20 and 30. Because of these
  /// aliases, converting 0 or 30 to text may give either name.
  /// </summary>
  public enum GH_CanvasChannel : byte
  {
    Groups = byte.MinValue,
    First = 0,
    Wires = 10,
    Objects = 20,
    Overlay = 30,
    Last = 30,
  }
  public enum GH_CanvasMode
  {
    Control,
    Thumbnail,
    Export
  }
  public enum GH_CanvasNavigation
  {
    None,
    PanLeft,
    PanRight,
    PanUp,
    PanDown,
    ZoomIn,
    ZoomOut
  }
  public enum GH_DragDropFileAction
  {
    None,
    Open,
    Examine,
    Insert,
    Group,
    Cluster
  }
  public enum GH_NamedViewType
  {
    target,
    center
  }
  public enum GH_ObjectResponse
  {
    Ignore,
    Capture,
    Release,
    Handled
  }
  /// <summary>
  /// Horizontal members are 0 to 2 and vertical members 10 to 12. Value / 10 therefore gives the
  /// axis (0 horizontal, 1 vertical) and value % 10 gives center 0, near 1, far 2; for example,
  /// vertical_far is 12, which gives axis 1 and position 2.
  /// </summary>
  public enum GH_Orientation
  {
    horizontal_center,
    horizontal_near,
    horizontal_far,
    vertical_center = 10,
    vertical_near,
    vertical_far,
  }
  public enum GH_Palette
  {
    Normal,
    Hidden,
    Locked,
    Warning,
    Error,
    White,
    Grey,
    Black,
    Brown,
    Pink,
    Blue,
    Transparent
  }
  public enum GH_WireDirection
  {
    left,
    right
  }
  public enum GH_WireType
  {
    dynamic,
    wireless,
    generic,
    faint,
    @null,
    item,
    list,
    tree
  }
  /// <summary>
  /// AddedToCanvas and RemovedFromCanvas take the canvas, and every Can* query returns a bool. The
  /// creation checks take either a canvas point or a source and target parameter pair.
  /// </summary>
  public interface IGH_CanvasValidator
  {
    void AddedToCanvas(GH_Canvas canvas);
    void RemovedFromCanvas(GH_Canvas canvas);
    bool AppliesToDocument(Guid id);
    bool CanAcceptObject(Guid id);
    bool CanCreateObject(Guid id, PointF pt);
    bool CanCreateWire(IGH_Param source, IGH_Param target);
    bool CanDeleteWire(IGH_Param source, IGH_Param target);
    bool CanDeleteObject(IGH_DocumentObject @object);
    bool CanDragObject(IGH_DocumentObject @object, PointF dragFromPoint);
    bool CanShowComponentSearchBox(PointF pt);
    bool CanShowCanvasMenu(PointF pt);
    bool CanShowObjectMenu(IGH_DocumentObject @object);
    bool CanNavigateCanvas();
  }
  /// <summary>
  /// Each handler receives the canvas as sender and returns Ignore, Capture, Release or Handled.
  /// Mouse handlers take a GH_CanvasMouseEvent, while key handlers take the plain WinForms
  /// KeyEventArgs.
  /// </summary>
  public interface IGH_ResponsiveObject
  {
    GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e);
    GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e);
    GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e);
    GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e);
    GH_ObjectResponse RespondToKeyDown(GH_Canvas sender, KeyEventArgs e);
    GH_ObjectResponse RespondToKeyUp(GH_Canvas sender, KeyEventArgs e);
  }
  public interface IGH_TooltipAwareObject
  {
    bool TooltipEnabled { get; }
    bool IsTooltipRegion(PointF canvasPoint);
    void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e);
  }
}

namespace Grasshopper.GUI.Canvas.Interaction
{
  /// <summary>
  /// Adds to the two inherited contracts the point where the mouse went down, in integer control
  /// coordinates and in PointF canvas coordinates, plus a read-only owning canvas and a Destroy
  /// call.
  /// </summary>
  public interface IGH_MouseInteraction : IGH_ResponsiveObject, IGH_TooltipAwareObject
  {
    Point ControlPointDown { get; }
    PointF CanvasPointDown { get; }

    bool DeactivateOnFocusLoss { get; }
    bool IsActive { get; }

    GH_Canvas Owner { get; }

    void Destroy();
  }
}

namespace Grasshopper.GUI.Canvas.TagArtists
{
  /// <summary>
  /// Paint receives the canvas and a single GH_CanvasChannel, and ID gives each artist a Guid
  /// identity.
  /// </summary>
  public interface IGH_TagArtist
  {
    Guid ID { get; }
    void Paint(GH_Canvas canvas, GH_CanvasChannel channel);
  }
}

namespace Grasshopper.GUI.Colours
{
  public enum GH_ColourBucketState
  {
    Blank,
    Selected,
    Active
  }
}

namespace Grasshopper.GUI.Equations
{
  public interface IGH_EquationFragment
  {
    PointF Pivot { get; set; }
    SizeF Size { get; }
    RectangleF Bounds { get; }
    Bitmap Icon { get; }
    string Name { get; }
    string Description { get; }
    bool Layout(Font font);
    bool Position(PointF location);
    string ToExpression();
    void Render(Graphics graphics, Font font, Color colour);
  }
}

namespace Grasshopper.GUI.Gradient
{
  public enum GH_GripSide
  {
    Both,
    Left,
    Right
  }
  public enum GH_GripType
  {
    Continuous,
    Discontinuous
  }
}

namespace Grasshopper.GUI.HTML
{
  public enum GH_HtmlFormatterPalette
  {
    Black,
    Gray,
    White,
    Red,
    Green,
    Blue,
    Yellow,
    Cyan,
    Magenta
  }
  public enum GH_HtmlListType
  {
    None,
    Unordered,
    Ordered
  }
  /// <summary>
  /// Single-bit values from 1 to 16 combine freely; for example, Strong | Code is 17. None is 0, so
  /// HasFlag(None) returns true for every value.
  /// </summary>
  [Flags]
  public enum GH_HtmlTextProperties
  {
    None = 0,
    Strong = 1,
    Emphasis = 2,
    SuperScript = 4,
    SubScript = 8,
    Code = 16
  }
}

namespace Grasshopper.GUI.IconEditor
{
  /// <summary>
  /// Inheriting GH_IO.GH_ISerializable makes every icon object meet that serialization contract as
  /// well. Each grip's Owner is typed back to IGH_IconObject.
  /// </summary>
  public interface IGH_IconObject : GH_IO.GH_ISerializable
  {
    Guid ObjectID { get; }
    Point Pivot { get; set; }
    Size Size { get; set; }
    Bitmap Image { get; }
    bool Contains(PointF pt);
    void Resize(Size newSize);
    List<IGH_IconObjectGrip> Grips();
    void RenderObject(Graphics G);
  }
  public interface IGH_IconObjectGrip
  {
    IGH_IconObject Owner { get; }
    object Tag { get; set; }
    int Index { get; }
    PointF Position { get; set; }
    bool Selected { get; set; }
    void RenderGrip(Graphics G);
  }
}

namespace Grasshopper.GUI.MRU
{
  /// <summary>
  /// The explicit codes 0, 1 and 2 hold even if the members are reordered. Unresolved is 0, so
  /// default(GH_FileResolveState) is Unresolved.
  /// </summary>
  public enum GH_FileResolveState
  {
    Unresolved = 0,
    Invalid = 1,
    Valid = 2,
  }
}

namespace Grasshopper.GUI.RemotePanel
{
  /// <summary>
  /// The codes are int-backed and numbered explicitly from 0 to 8, with None at 0 as the default
  /// value.
  /// </summary>
  public enum RcpLayoutKind : int
  {
    None = 0,
    Generic = 1,
    ItemAdded = 2,
    ItemRemoved = 3,
    ItemMoved = 4,
    ItemChanged = 5,
    GroupAdded = 6,
    GroupRemoved = 7,
    GroupMoved = 8,
  }

  /// <summary>
  /// The mouse handlers take WinForms MouseEventArgs rather than canvas events, yet return the
  /// canvas GH_ObjectResponse. DesiredHeight is read-only, while Bounds can be assigned.
  /// </summary>
  public interface IRcpItem
  {
    int DesiredHeight { get; }
    Rectangle Bounds { get; set; }
    Guid OwnerInstanceId { get; }
    void OnDelete();
    void Render(Graphics graphics);
    GH_ObjectResponse MouseDoubleClick(MouseEventArgs e);
    GH_ObjectResponse MouseClick(MouseEventArgs e);
    GH_ObjectResponse MouseDown(MouseEventArgs e);
    GH_ObjectResponse MouseMove(MouseEventArgs e);
    GH_ObjectResponse MouseUp(MouseEventArgs e);
  }
}

namespace Grasshopper.GUI.Ribbon
{
  /// <summary>
  /// Unset is 0, so a GH_RibbonMouseEvent field that is never assigned reads as Unset rather than
  /// Ignored.
  /// </summary>
  public enum GH_RibbonMouseEvent
  {
    Unset,
    Ignored,
    Handled,
    Handled_Redraw
  }
  public enum GH_TabDisplay
  {
    None = 0,
    FullName = 1,
    ShortName = 2,
    Symbol = 3,
    Icon = 4
  }
  public interface IGH_RibbonInteractiveObject
  {
    GH_RibbonMouseEvent MouseDown(GH_Ribbon sender, GH_RibbonMouseEventArgs e);
    GH_RibbonMouseEvent MouseMove(GH_Ribbon sender, GH_RibbonMouseEventArgs e);
    GH_RibbonMouseEvent MouseUp(GH_Ribbon sender, GH_RibbonMouseEventArgs e);
    GH_RibbonMouseEvent MouseClick(GH_Ribbon sender, GH_RibbonMouseEventArgs e);
    GH_RibbonMouseEvent MouseDoubleClick(GH_Ribbon sender, GH_RibbonMouseEventArgs e);
    void DisplayTooltip(GH_TooltipDisplayEventArgs e);
  }
}

namespace Grasshopper.GUI.Script
{
  public enum GH_ScriptLanguage
  {
    None,
    VB,
    CS
  }
}

namespace Grasshopper.GUI.Stacks
{
  /// <summary>
  /// No member has the value 0, so default(GH_Interpolation) in this namespace, or a field that is
  /// never assigned, holds a value that names no member; linear is 1 and cubic is 2.
  /// </summary>
  public enum GH_Interpolation
  {
    linear = 1,
    cubic = 2,
  }
}

namespace Grasshopper.GUI.StringDisplay
{
  public interface IGH_ListItem
  {
    Size ComputeSize(int layoutWidth);
    Rectangle BoundingBox { get; set; }
    void RenderItem(Graphics G, Rectangle destination);
  }
}

namespace Grasshopper.GUI.Theme
{
  /// <summary>
  /// The byte codes place Solid at 0 and Hatch at 1, and put the two gradient styles at 10 and 11,
  /// so a value of 10 or more marks a gradient.
  /// </summary>
  public enum GH_BackgroundStyle : byte
  {
    Solid = 0,
    Hatch = 1,
    GradientLeftRight = 10,
    GradientTopBottom = 11,
  }
}

namespace Grasshopper.GUI.Widgets
{
  public enum GH_MarkovWidgetDock
  {
    TopLeft,
    BottomLeft,
    TopRight,
    BottomRight
  }

  /// <summary>
  /// Owner can be set here, whereas IGH_MouseInteraction exposes it read-only. Contains takes both
  /// the control point and the canvas point, and Icon_24x24 supplies a Bitmap.
  /// </summary>
  public interface IGH_Widget : IGH_ResponsiveObject, IGH_TooltipAwareObject
  {
    GH_Canvas Owner { get; set; }

    bool Visible { get; set; }

    string Name { get; }
    string Description { get; }
    string TooltipText { get; }
    Bitmap Icon_24x24 { get; }

    void Render(GH_Canvas Canvas);
    bool Contains(Point pt_control, PointF pt_canvas);

    void AppendToMenu(ToolStripDropDownMenu menu);
  }
}

namespace Grasshopper.Kernel
{
  public enum GH_Arrange
  {
    MoveToFront,
    MoveForwards,
    MoveToBack,
    MoveBackwards
  }
  public enum GH_AutoSaveTrigger
  {
    undefined,
    doc_unload,
    object_added,
    object_removed,
    wire_event,
    data_matching_event ,
    data_modification_event ,
    object_generic
  }
  /// <summary>
  /// RGB is 14 (2 | 4 | 8) and ARGB is 15. Masking a value with RGB removes only the A bit, which
  /// is 1.
  /// </summary>
  [Flags]
  public enum GH_BitmapChannel
  {
    A = 1,
    R = 2,
    G = 4,
    B = 8,
    RGB = R | G | B,
    ARGB = A | R | G | B,
  }
  public enum GH_ClipboardType
  {
    System,
    Local,
    Global
  }
  public enum GH_Conversion : byte
  {
    Primary,
    Secondary,
    Both
  }
  public enum GH_DataComparison : byte
  {
    ShortestList,
    LongestList,
    CrossReference
  }
  public enum GH_DataMapping
  {
    None,
    Flatten,
    Graft
  }
  public enum GH_DocumentContext
  {
    Unknown,
    None,
    Open,
    Close,
    Loaded,
    Unloaded,
    Lock,
    Unlock
  }
  public enum GH_DocumentRank
  {
    Unset,
    TopLevel,
    Subsidiary
  }
  public enum GH_DocumentSettings
  {
    Preview,
    Properties
  }
  /// <summary>
  /// hidden is -1, which has every bit set in two's complement, so hidden &amp; x == x holds for
  /// every member x. primary starts at 2, which leaves the bit value 1 unassigned.
  /// </summary>
  [Flags]
  public enum GH_Exposure
  {
    hidden = -1,
    primary = 2,
    secondary = 4,
    tertiary = 8,
    quarternary = 16,
    quinary = 32,
    senary = 64,
    septenary = 128,
    /// <summary>
    /// dropdown and obscure both equal 65536, so they are one value under two names. The attributes
    /// mark dropdown obsolete and hide it from editor completion.
    /// </summary>
    [Obsolete("Dropdown is an obsolete flag. You need to use the Obscure flag instead")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    dropdown = 65536,
    obscure = 65536,
  }
  public enum GH_ExternalFileType
  {
    Unknown,
    Assembly,
    UserObject,
    Cluster
  }
  [Flags]
  public enum GH_FileWatcherEvents
  {
    None = 0, 
    Changed = 1 << 0,
    Renamed = 1 << 1,
    Created = 1 << 2,
    Deleted = 1 << 3,
    /// <summary>
    /// All is 15, the union of the four single-bit events.
    /// </summary>
    All = Changed | Renamed | Created | Deleted
  }
  public enum GH_Filter
  {
    DontCare,
    Include,
    Exclude
  }
  public enum GH_GetterResult
  {
    accept,
    success,
    cancel
  }
  public enum GH_GuidConflictSolution
  {
    Unset,
    Replace,
    ReplaceAll,
    Skip,
    SkipAll
  }
  public enum GH_IconDisplayMode
  {
    application,
    icon,
    name
  }
  public enum GH_LibraryLicense
  {
    unset,
    expired,
    alpha,
    beta,
    free,
    opensource,
    trial, 
    commercial,
    educational,
    developer,
    reseller,
    other
  }
  public enum GH_LineParserAction
  {
    Include,
    Ignore,
    Abort
  }
  /// <summary>
  /// These codes line up with GH_LoadingMechanism: ForceCOFF and COFF are both 1, and ForceDirect
  /// and Direct are both 2. Default at 0 exists only here, and -1 is None here but Unknown in the
  /// mechanism enum.
  /// </summary>
  public enum GH_LoadingDemand
  {
    None = -1, 
    Default = 0,
    ForceCOFF = 1,
    ForceDirect = 2
  }
  public enum GH_LoadingInstruction
  {
    Proceed,
    Abort
  }
  public enum GH_LoadingMechanism
  {
    Unknown = -1,
    COFF = 1,
    Direct = 2
  }
  /// <summary>
  /// The match levels are byte-backed flags on six bits, from 1 to 32. AllClean is 31, which leaves
  /// out Fuzzy at 32, and All is 63.
  /// </summary>
  [Flags]
  public enum GH_MatchLevel : byte
  {
    None = 0,
    
    Exact = 1 << 0,
    Start = 1 << 1,
    WordExact = 1 << 2, 
    WordStart = 1 << 3,
    Contains = 1 << 4,
    Fuzzy = 1 << 5,
    
    AllClean = Exact | Start | WordExact | WordStart | Contains,
    All = Exact | Start | WordExact | WordStart | Contains | Fuzzy
  }
  /// <summary>
  /// This is not a flags enum. Exact, Start, WordExact and WordStart all equal 100, and Contains
  /// and Fuzzy both equal 10, so converting 100 or 10 back to a name cannot tell the aliases apart.
  /// </summary>
  public enum GH_MatchWeight
  {
    Exact = 100,
    Start = 100,
    WordExact = 100,
    WordStart = 100,
    Contains = 10,
    Fuzzy = 10,
  }
  public enum GH_ObjectEventType
  {
    Unset = 0,
    NickName = 1,
    NickNameAccepted = 2,
    Icon = 3,
    IconDisplayMode = 4,
    Layout = 5,
    Sources = 6,
    Selected = 7,
    Enabled = 8,
    Preview = 9,
    PersistentData = 10,
    DataMatching = 11,
    DataMapping = 12,
    Options = 13,

    /// <summary>
    /// Custom takes int.MaxValue, so it stays above Options at 13 and above any code added after
    /// it.
    /// </summary>
    Custom = int.MaxValue,
  }
  /// <summary>
  /// These uint flags leave the bit values 2, 4 and 8 unassigned. grip is 768, the union of grip_in
  /// 256 and grip_out 512, and any is uint.MaxValue, which sets every bit, unassigned ones
  /// included.
  /// </summary>
  [Flags]
  public enum GH_ObjectSpecies : uint
  {
    none = 0,

    doc_object = 1 << 0,
    
    parameter = 1 << 4,
    component = 1 << 5,
    group = 1 << 6,
    wire = 1 << 7,

    grip_in = 1 << 8,
    grip_out = 1 << 9,
    grip = grip_in | grip_out,

    balloon = 1 << 10,

    any = uint.MaxValue
  }
  public enum GH_ObjectType
  {
    None = 0, 
    CompiledObject = 1,
    UserObject = 2
  }
  public enum GH_ParamAccess
  {
    item,
    list,
    tree
  }
  public enum GH_ParamData
  {
    unknown, 
    @void, 
    local, 
    remote
  }
  /// <summary>
  /// The fields fall into bit ranges: direction on bits 0 and 1, per-parameter properties on bits 2
  /// to 8, connections on bits 16 and 17, and SerialData on bit 24.
  /// </summary>
  [Flags]
  public enum GH_ParamHashFields
  {
    None = 0,

    Input = 1 << 0,
    Output = 1 << 1,
    InputAndOutput = Input | Output,

    InstanceId = 1 << 2,
    NickName = 1 << 3,
    Access = 1 << 4,
    TypeId = 1 << 5,
    PersistentData = 1 << 6,
    Expression = 1 << 7,
    TypeHint = 1 << 8,
    
    Sources = 1 << 16,
    Recipients = 1 << 17,
    SourcesAndRecipients = Sources | Recipients,
    
    SerialData = 1 << 24,

    /// <summary>
    /// All unites every named bit to give 0x10301FF, which is 16974335, and the attribute hides it
    /// from editor completion.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    All = Input | Output | Sources | Recipients | InstanceId | NickName | Access | TypeId | PersistentData | Expression | TypeHint | SerialData,
  }
  public enum GH_ParamKind
  {
    unknown, 
    floating, 
    input, 
    output
  }
  public enum GH_ParamWireDisplay
  {
    @default,
    faint,
    hidden
  }
  public enum GH_ParameterSide
  {
    Input,
    Output
  }
  public enum GH_PickBox
  {
    Window,
    Crossing
  }
  public enum GH_PluginFolderType
  {
    Core,
    Default,
    RhiFolder,
    UserFolder
  }
  public enum GH_PreviewFilter
  {
    None,
    Selected
  }
  public enum GH_PreviewMesh
  {
    None,
    LowQuality,
    HighQuality,
    Document,
    Custom
  }
  public enum GH_PreviewMode
  {
    Disabled,
    Wireframe,
    Shaded
  }
  public enum GH_PrincipalState
  {
    CannotBePrincipal,
    IsPrincipal,
    IsNotPrincipal
  }
  public enum GH_ProcessStep
  {
    PreProcess,
    Process,
    PostProcess,
    Aborted
  }
  public enum GH_ProfilerMode : byte
  {
    None = 0,
    Processor = 1,
    Memory = 2,
  }
  /// <summary>
  /// Grips is 6, the union of the input bit 2 and the output bit 4, while Wires sits apart at 1024.
  /// All is int.MaxValue, which sets all 31 non-sign bits and so includes every defined filter.
  /// </summary>
  [Flags]
  public enum GH_RelevantObjectFilter
  {
    None      = 0,

    Groups    = 1 << 0,
    InputGrips  = 1 << 1,
    OutputGrips  = 1 << 2,
    Grips     = InputGrips | OutputGrips,
    Attributes  = 1 << 3,
    Wires     = 1 << 10,

    All       = int.MaxValue
  }
  /// <summary>
  /// Blank is 0, Warning 10 and Error 20, while Remark takes byte.MaxValue, 255. A comparison of
  /// levels by number therefore sees Remark as the largest.
  /// </summary>
  public enum GH_RuntimeMessageLevel : byte
  {
    Blank = 0,
    Remark = byte.MaxValue,
    Warning = 10,
    Error = 20,
  }
  public enum GH_SelectionState
  {
    Changed,
    Unchanged
  }
  public enum GH_SelectionTopology
  {
    None,
    Convex,
    Concave
  }
  /// <summary>
  /// The type codes skip 5, jumping from _double at 4 to _string at 6. _unknown is -1 and _null is
  /// 0.
  /// </summary>
  public enum GH_SettingsType
  {
    _unknown = -1,
    _null = 0,
    _boolean = 1,
    _byte = 2,
    _integer = 3,
    _double = 4,
    _string = 6,
    _date = 7,
    _color = 8,
    _point = 9,
    _size = 10,
    _rectangle = 11,
  }
  public enum GH_SolutionMode
  {
    Default,
    CommandLine,
    Silent
  }
  /// <summary>
  /// The byte-backed phases Blank to Computed run from 0 to 4 in declaration order, while Failed
  /// stands apart at 10.
  /// </summary>
  public enum GH_SolutionPhase : byte
  {
    Blank = 0,
    Collecting =1,
    Collected = 2,
    Computing = 3,
    Computed = 4,
    Failed = 10
  }
  public enum GH_StateTagLayoutDirection
  {
    Left,
    Right
  }
  public enum GH_TimeKind
  {
    Unset = 0,
    Mixed = 1,
    PureTime = 2,
    PureDate = 3,
    DateAndTime = 4,
  }
  public enum GH_UndoOperation
  {
    ClearUndoStack,
    ClearRedoStack,
    RecordAdded,
    RecordRemoved,
    Undo,
    Redo
  }
  public enum GH_VarParamSide
  {
    Input,
    Output
  }
  /// <summary>
  /// The data lifecycle is exposed as three calls, ClearData, CollectData and ComputeData, with
  /// Phase settable from outside. SDKCompliancy takes an executable version and service release as
  /// ints. RuntimeMessages returns the message strings for one level, while RuntimeMessageLevel
  /// reports a single level for the whole object.
  /// </summary>
  public interface IGH_ActiveObject : IGH_DocumentObject, IGH_InstanceDescription, GH_IO.GH_ISerializable
  {
    void ClearData();
    void CollectData();
    void ComputeData();

    GH_SolutionPhase Phase { get; set; }

    bool Locked { get; set; }

    bool SDKCompliancy(int exeVersion, int exeServiceRelease);

    bool MutableNickName { get; set; }

    bool IsDataProvider { get; }
    bool DependsOn(IGH_ActiveObject PotentialSource);
    void RegisterRemoteIDs(GH_GuidTable id_list);

    void ClearRuntimeMessages();
    void AddRuntimeMessage(GH_RuntimeMessageLevel Type, string Message);
    IList<string> RuntimeMessages(GH_RuntimeMessageLevel level);
    GH_RuntimeMessageLevel RuntimeMessageLevel { get; }

    TimeSpan ProcessorTime { get; }
  }
  /// <summary>
  /// IsPickRegion has two overloads: one tests a point, and the other tests a rectangle using
  /// Window or Crossing picking. Parent, IsTopLevel and GetTopLevel link attributes into a tree,
  /// and AppendToAttributeTree adds entries to a list supplied by the caller. NewInstanceGuid has a
  /// parameterless form and a form that takes the Guid explicitly.
  /// </summary>
  public interface IGH_Attributes : GH_IO.GH_ISerializable, IGH_ResponsiveObject, IGH_TooltipAwareObject
  {
    PointF Pivot { get; set; }
    RectangleF Bounds { get; set; }
    bool AllowMessageBalloon { get; }

    bool HasInputGrip { get; }
    bool HasOutputGrip { get; }
    PointF InputGrip { get; }
    PointF OutputGrip { get; }

    bool IsPickRegion(PointF point);
    bool IsPickRegion(RectangleF box, GH_PickBox method);
    bool IsMenuRegion(PointF point);

    void ExpireLayout();
    void PerformLayout();

    void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel);
    bool InvalidateCanvas(GH_Canvas canvas, GH_CanvasMouseEvent e);

    IGH_DocumentObject DocObject { get; }

    IGH_Attributes Parent { get; set; }
    bool IsTopLevel { get; }
    IGH_Attributes GetTopLevel { get; }
    string PathName { get; }
    void AppendToAttributeTree(List<IGH_Attributes> attributes);

    void NewInstanceGuid();
    void NewInstanceGuid(Guid newID);
    Guid InstanceGuid { get; }

    bool Selected { get; set; }
  }
  /// <summary>
  /// Every member is a read-only string except IsEmpty, which reports emptiness as a bool.
  /// </summary>
  public interface IGH_Author
  {
    string Name { get; }
    string Email { get; }
    string Phone { get; }
    string Company { get; }
    string Address { get; }
    string Website { get; }
    string Copyright { get; }
    bool IsEmpty { get; }
  }
  /// <summary>
  /// BakeGeometry returns a bool and hands back the new object's Guid through its out parameter.
  /// </summary>
  public interface IGH_BakeAwareData
  {
    bool BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, out Guid obj_guid);
  }
  /// <summary>
  /// Both overloads take the Rhino document and a List&lt;Guid&gt; named obj_ids, and the second
  /// overload also takes ObjectAttributes.
  /// </summary>
  public interface IGH_BakeAwareObject
  {
    bool IsBakeCapable { get; }
    void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids);
    void BakeGeometry(Rhino.RhinoDoc doc, Rhino.DocObjects.ObjectAttributes att, List<Guid> obj_ids);
  }
  /// <summary>
  /// IGH_DocumentObject, IGH_InstanceDescription and GH_ISerializable are listed again even though
  /// they already arrive through IGH_ActiveObject, which has no effect in C#. MasterParameterIndex
  /// is settable, and IsValidMasterParameterIndex is its read-only companion.
  /// </summary>
  public interface IGH_Component : IGH_ActiveObject, IGH_PreviewObject, IGH_BakeAwareObject, IGH_DocumentObject, IGH_InstanceDescription, GH_IO.GH_ISerializable
  {
    bool InConstructor { get; }

    /// <summary>
    /// This attribute hides DataComparison from editor completion, but the property remains
    /// readable and writable.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    GH_DataComparison DataComparison { get; set; }
    string Message { get; set; }

    GH_ComponentParamServer Params { get; }

    int MasterParameterIndex { get; set; }
    bool IsValidMasterParameterIndex { get; }

    int RunCount { get; }
  }
  /// <summary>
  /// The single method takes a GH_DebugDescriptionWriter and returns nothing.
  /// </summary>
  public interface IGH_DebugDescription
  {
    void AppendToDebugLog(GH_DebugDescriptionWriter writer);
  }
}
