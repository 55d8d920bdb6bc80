using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Rhino.Display;

namespace Grasshopper
{
  /// <summary>
  /// Static facade over Instances.Settings. Every setter updates the cached field, persists it,
  /// then raises its event, and skips all three when the value is unchanged. Events are raised on
  /// the caller's thread.
  /// </summary>
  public sealed class CentralSettings
  {
    #region private members

    /// <summary>
    /// Private, so the class is only used through its static members.
    /// </summary>
    private CentralSettings()
    {
    }

    /// <summary>
    /// All fields below are read from saved settings once, when the type is first touched. Later
    /// external edits to the settings are not picked up.
    /// </summary>
    static string m_templateFile = Instances.Settings.GetValue("TemplateFile", string.Empty);

    //  canvas settings
    static bool m_ribbonVisible = Instances.Settings.GetValue("Ribbon:Show", true);
    static bool m_ribbonSeparators = Instances.Settings.GetValue("Ribbon:DrawSeparators", true);
    static bool m_ribbonShowObscure = Instances.Settings.GetValue("Ribbon:ShowObscure", false);
    static bool m_ribbonDrawTabIcons = Instances.Settings.GetValue("Ribbon:DrawTabIcons", false);
    static bool m_canvasFancyWires = Instances.Settings.GetValue("Canvas:FancyWires", true);
    static bool m_canvasObjectIcons = Instances.Settings.GetValue("Canvas:DrawIcons", false);
    static bool m_canvasRadialMenu = Instances.Settings.GetValue("Canvas:RadialMenu", true);
    static bool m_canvasFullNames = Instances.Settings.GetValue("Canvas:FullNames", false);
    static bool m_canvasObsoleteTags = Instances.Settings.GetValue("Canvas:ObsoleteTags", true);
    static double m_canvasZuiZoomLevel = Instances.Settings.GetValue("Canvas:ZuiZoomLevel", 3.0);

    //  cursor settings
    static int m_tooltipWiggleRadius = Instances.Settings.GetValue("Tooltip:WiggleRadius", 0);

    //  3D settings
    static bool m_previewBumpZBuffer = Instances.Settings.GetValue("Preview:BumpZBuffer", true);
    static bool m_previewMeshEdges = Instances.Settings.GetValue("Preview:DrawMeshWires", false);
    static double m_previewPlaneRadius = Instances.Settings.GetValue("Preview:PlaneRadius", 4.0);
    /// <summary>
    /// Stored as an int and cast back without validation. An unknown number is kept as-is.
    /// </summary>
    static PointStyle m_previewPointStyle = (PointStyle) Instances.Settings.GetValue("Preview:PointStyle", (int) PointStyle.X);
    static bool m_previewGumballs = Instances.Settings.GetValue("Preview:Gumballs", true);

    //  components
    static bool m_componentCascadeMenus = Instances.Settings.GetValue("Component:CascadeMenus", false);

    // solution
    static bool m_solutionUndoRecord = Instances.Settings.GetValue("Solution:UndoRecord", true);

    //  security settings
    static GH_PruderyFilter m_pruderyLevel = (GH_PruderyFilter) Instances.Settings.GetValue("PruderyLevel", (int) GH_PruderyFilter.Medium);

    //  formatting
    static int m_formatENotationUpperLimit = Instances.Settings.GetValue("Format:ENotationUpperLimit", 6);
    static int m_formatENotationLowerLimit = Instances.Settings.GetValue("Format:ENotationLowerLimit", -5);
    static int m_formatScientificDigits = Instances.Settings.GetValue("Format:ScientificDigits", 4);
    static int m_formatDecimalDigits = Instances.Settings.GetValue("Format:DecimalDigits", 6);
    static bool m_formatAssumeIntegers = Instances.Settings.GetValue("Format:AssumeIntegers", true);
    static bool m_formatSpecialCasePi = Instances.Settings.GetValue("Format:MultiplesOfPi", true);

    //  author info
    static string m_authorName = Instances.Settings.GetValue("Author:Name", string.Empty);
    static string m_authorCompany = Instances.Settings.GetValue("Author:Company", string.Empty);
    static string m_authorCopyright = Instances.Settings.GetValue("Author:Copyright", string.Empty);
    static string m_authorAddress = Instances.Settings.GetValue("Author:Address", string.Empty);
    static string m_authorWebsite = Instances.Settings.GetValue("Author:Website", string.Empty);
    static string m_authorEMail = Instances.Settings.GetValue("Author:EMail", string.Empty);
    static string m_authorPhone = Instances.Settings.GetValue("Author:Phone", string.Empty);

    #endregion

    #region EVENTS

    /// <summary>
    /// Triggered when the author name has changed.
    /// This is a global setting not a user setting.
    /// </summary>
    public static event AuthorNameChangedEventHandler AuthorNameChanged;
    public delegate void AuthorNameChangedEventHandler();

    /// <summary>
    /// Triggered when the author company has changed.
    /// This is a global setting not a user setting.
    /// </summary>
    public static event AuthorCompanyChangedEventHandler AuthorCompanyChanged;
    public delegate void AuthorCompanyChangedEventHandler();

    /// <summary>
    /// Triggered when the author copyright has changed.
    /// This is a global setting not a user setting.
    /// </summary>
    public static event AuthorCopyrightChangedEventHandler AuthorCopyrightChanged;
    public delegate void AuthorCopyrightChangedEventHandler();

    /// <summary>
    /// Triggered when the author address has changed.
    /// This is a global setting not a user setting.
    /// </summary>
    public static event AuthorAddressChangedEventHandler AuthorAddressChanged;
    public delegate void AuthorAddressChangedEventHandler();

    /// <summary>
    /// Triggered when the author website info has changed.
    /// This is a global setting not a user setting.
    /// </summary>
    public static event AuthorWebsiteChangedEventHandler AuthorWebsiteChanged;
    public delegate void AuthorWebsiteChangedEventHandler();

    /// <summary>
    /// Triggered when the author's email address has changed.
    /// This is a global setting not a user setting.
    /// </summary>
    public static event AuthorEMailChangedEventHandler AuthorEMailChanged;
    /// <summary>
    /// Defines a method handling the AuthorEMailChanged(Port) event.
    /// </summary>
    public delegate void AuthorEMailChangedEventHandler();

    /// <summary>
    /// Triggered when the author phone number has changed.
    /// This is a global setting not a user setting.
    /// </summary>
    public static event AuthorPhoneChangedEventHandler AuthorPhoneChanged;
    /// <summary>
    /// Defines a method handling the AuthorPhoneChanged(Port) event.
    /// </summary>
    public delegate void AuthorPhoneChangedEventHandler();

    /// <summary>
    /// Triggered when any of the formatting settings have changed. This is a global
    /// event trigger and a global setting.
    /// </summary>
    public static event FormattingChangedEventHandler FormattingChanged;
    /// <summary>
    /// Defines a method handling the FormattingChanged(Port) event.
    /// </summary>
    public delegate void FormattingChangedEventHandler();

    /// <summary>
    /// Triggered when the ribbon visibility setting has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event RibbonVisibleChangedEventHandler RibbonVisibleChanged;
    /// <summary>
    /// Defines a method handling the RibbonVisibleChanged(Port) event.
    /// </summary>
    public delegate void RibbonVisibleChangedEventHandler();

    /// <summary>
    /// Triggered when the 'show all icons' setting has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event RibbonAllIconsChangedEventHandler RibbonAllIconsChanged;
    /// <summary>
    /// Defines a method handling the RibbonAllIconsChanged(Port) event.
    /// </summary>
    public delegate void RibbonAllIconsChangedEventHandler();

    /// <summary>
    /// Triggered when the 'draw ribbon separators' setting has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event RibbonSeparatorsChangedEventHandler RibbonSeparatorsChanged;
    /// <summary>
    /// Defines a method handling the RibbonSeparatorsChanged(Port) event.
    /// </summary>
    public delegate void RibbonSeparatorsChangedEventHandler();

    /// <summary>
    /// Triggered when the 'draw ribbon tab icons' setting has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event RibbonDrawTabIconsChangedEventHandler RibbonDrawTabIconsChanged;
    /// <summary>
    /// Defines a method handling the RibbonDrawTabIconsChanged(Port) event.
    /// </summary>
    public delegate void RibbonDrawTabIconsChangedEventHandler();

    /// <summary>
    /// Triggered when the template file has changed.
    /// </summary>
    public static event TemplateFileChangedEventHandler TemplateFileChanged;
    /// <summary>
    /// Defines a method handling the TemplateFileChanged(Port) event.
    /// </summary>
    public delegate void TemplateFileChangedEventHandler();

    /// <summary>
    /// Triggered when the 'canvas fancy wires' setting has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event CanvasFancyWiresChangedEventHandler CanvasFancyWiresChanged;
    public delegate void CanvasFancyWiresChangedEventHandler();

    /// <summary>
    /// Triggered when the 'canvas object icons' setting has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event CanvasObjectIconsChangedEventHandler CanvasObjectIconsChanged;
    /// <summary>
    /// Defines a method handling the CanvasObjectIconsChanged(Port) event.
    /// </summary>
    public delegate void CanvasObjectIconsChangedEventHandler();

    /// <summary>
    /// Triggered when the 'canvas radial menu' setting has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event CanvasRadialMenuChangedEventHandler CanvasRadialMenuChanged;
    /// <summary>
    /// Defines a method handling the CanvasRadialMenuChanged(Port) event.
    /// </summary>
    public delegate void CanvasRadialMenuChangedEventHandler();

    /// <summary>
    /// Triggered when the 'show full names' setting has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event CanvasFullNamesChangedEventHandler CanvasFullNamesChanged;
    /// <summary>
    /// Defines a method handling the CanvasFullNamesChanged(Port) event.
    /// </summary>
    public delegate void CanvasFullNamesChangedEventHandler();

    /// <summary>
    /// Triggered when the 'show obsolete tags' setting has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event CanvasObsoleteTagsChangedEventHandler CanvasObsoleteTagsChanged;
    /// <summary>
    /// Defines a method handling the CanvasObsoleteTagsChanged(Port) event.
    /// </summary>
    public delegate void CanvasObsoleteTagsChangedEventHandler();

    /// <summary>
    /// Triggered when the default ZUI zoom level has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event CanvasZuiZoomLevelChangedEventHandler CanvasZuiZoomLevelChanged;
    /// <summary>
    /// Defines a method handling the CanvasZuiZoomLevelChanged(Port) event.
    /// </summary>
    public delegate void CanvasZuiZoomLevelChangedEventHandler();

    /// <summary>
    /// Triggered when the tooltip 'wiggle area' radius has changed. This is a canvas (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event TooltipWiggleRadiusChangedEventHandler TooltipWiggleRadiusChanged;
    /// <summary>
    /// Defines a method handling the TooltipWiggleRadiusChanged(Port) event.
    /// </summary>
    public delegate void TooltipWiggleRadiusChangedEventHandler();

    /// <summary>
    /// Triggered when 'draw mesh edge' settings has changed. This is a 3D display (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event PreviewMeshEdgesChangedEventHandler PreviewMeshEdgesChanged;
    /// <summary>
    /// Defines a method handling the PreviewMeshEdgesChanged(Port) event.
    /// </summary>
    public delegate void PreviewMeshEdgesChangedEventHandler();

    /// <summary>
    /// Triggered when 'plane radius' has changed. This is a 3D display (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event PreviewPlaneRadiusChangedEventHandler PreviewPlaneRadiusChanged;
    /// <summary>
    /// Defines a method handling the PreviewPlaneRadiusChanged(Port) event.
    /// </summary>
    public delegate void PreviewPlaneRadiusChangedEventHandler();

    /// <summary>
    /// Triggered when 'point style' has changed. This is a 3D display (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event PreviewPointStyleChangedEventHandler PreviewPointStyleChanged;
    /// <summary>
    /// Defines a method handling the PreviewPointStyleChanged(Port) event.
    /// </summary>
    public delegate void PreviewPointStyleChangedEventHandler();

    /// <summary>
    /// Triggered when 'base off z-buffer' has changed. This is a 3D display (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event PreviewBumpZBufferChangedEventHandler PreviewBumpZBufferChanged;
    /// <summary>
    /// Defines a method handling the PreviewBumpZBufferChanged(Port) event.
    /// </summary>
    public delegate void PreviewBumpZBufferChangedEventHandler();

    /// <summary>
    /// Triggered when 'draw gumballs' settings has changed. This is a 3D display (user) event trigger
    /// and a canvas (user) setting.
    /// </summary>
    public static event PreviewGumballsChangedEventHandler PreviewGumballsChanged;
    /// <summary>
    /// Defines a method handling the PreviewGumballsChanged(Port) event.
    /// </summary>
    public delegate void PreviewGumballsChangedEventHandler();

    /// <summary>
    /// Triggered when 'cascade menus' has changed.
    /// </summary>
    public static event ComponentCascadeMenusChangedEventHandler ComponentCascadeMenusChanged;
    /// <summary>
    /// Defines a method handling the ComponentCascadeMenusChanged(Port) event.
    /// </summary>
    public delegate void ComponentCascadeMenusChangedEventHandler();

    /// <summary>
    /// Triggered when 'create undo records for solutions' has changed.
    /// </summary>
    public static event CreateSolutionUndoRecordChangedEventHandler CreateSolutionUndoRecordChanged;
    /// <summary>
    /// Defines a method handling the CreateSolutionUndoRecordChanged(Port) event.
    /// </summary>
    public delegate void CreateSolutionUndoRecordChangedEventHandler();

    /// <summary>
    /// Triggered when the prudery level has changed.
    /// </summary>
    public static event PruderyLevelChangedEventHandler PruderyLevelChanged;
    /// <summary>
    /// Defines a method handling the PruderyLevelChanged(Port) event.
    /// </summary>
    public delegate void PruderyLevelChangedEventHandler();

    /// <summary>
    /// Triggered when load protection has changed.
    /// </summary>
    public static event LoadProtectionChangedEventHandler LoadProtectionChanged;
    /// <summary>
    /// Defines a method handling the LoadProtectionChanged(Port) event.
    /// </summary>
    public delegate void LoadProtectionChangedEventHandler(string pluginName);

    /// <summary>
    /// Triggered when load mechanism has changed.
    /// </summary>
    public static event LoadMechanismChangedEventHandler LoadMechanismChanged;
    /// <summary>
    /// Defines a method handling the LoadMechanismChanged(Port) event.
    /// </summary>
    public delegate void LoadMechanismChangedEventHandler(string pluginName);

    #endregion

    #region PROPERTIES

    /// <summary>
    /// Each author setter compares by calling Equals on the current value. A null value is not
    /// equal to the stored string, so it is stored and saved. After that, the next set would call
    /// Equals on null.
    /// </summary>
    public static string AuthorName
    {
      get { return m_authorName; }
      set
      {
        if (m_authorName.Equals(value))
          return;
        m_authorName = value;
        Instances.Settings.SetValue("Author:Name", value);
        if (null != AuthorNameChanged)
          AuthorNameChanged();
      }
    }

    public static string AuthorCompany
    {
      get { return m_authorCompany; }
      set
      {
        if (m_authorCompany.Equals(value))
          return;
        m_authorCompany = value;
        Instances.Settings.SetValue("Author:Company", value);
        if (null != AuthorCompanyChanged)
          AuthorCompanyChanged();
      }
    }

    public static string AuthorCopyright
    {
      get { return m_authorCopyright; }
      set
      {
        if ((m_authorCopyright).Equals(value))
          return;
        m_authorCopyright = value;
        Instances.Settings.SetValue("Author:Copyright", value);
        if (null != AuthorCopyrightChanged)
          AuthorCopyrightChanged();
      }
    }

    public static string AuthorCopyrightFormatted
    {
      get
      {
        string s = AuthorCopyright;

        s = s.Replace("(c)", "\u00A9");
        s = s.Replace("(C)", "\u00A9");

        s = s.Replace("(r)", "\u00AE");
        s = s.Replace("(R)", "\u00AE");

        s = s.Replace("(tm)", "\u2122");
        s = s.Replace("(TM)", "\u2122");

        s = s.Replace("<year>", DateTime.Now.Year.ToString());
        s = s.Replace("<YEAR>", DateTime.Now.Year.ToString());
        s = s.Replace("<Year>", DateTime.Now.Year.ToString());

        return s;
      }
    }

    public static string AuthorAddress
    {
      get { return m_authorAddress; }
      set
      {
        if (m_authorAddress.Equals(value))
          return;
        m_authorAddress = value;
        Instances.Settings.SetValue("Author:Address", value);
        if (null != AuthorAddressChanged)
          AuthorAddressChanged();
      }
    }

    public static string AuthorWebsite
    {
      get { return m_authorWebsite; }
      set
      {
        if (m_authorWebsite.Equals(value))
          return;
        m_authorWebsite = value;
        Instances.Settings.SetValue("Author:Website", value);
        if (null != AuthorWebsiteChanged)
          AuthorWebsiteChanged();
      }
    }

    public static string AuthorEMail
    {
      get { return m_authorEMail; }
      set
      {
        if (m_authorEMail.Equals(value))
          return;
        m_authorEMail = value;
        Instances.Settings.SetValue("Author:EMail", value);
        if (null != AuthorEMailChanged)
          AuthorEMailChanged();
      }
    }

    public static string AuthorPhone
    {
      get { return m_authorPhone; }
      set
      {
        if (m_authorPhone.Equals(value))
          return;
        m_authorPhone = value;
        Instances.Settings.SetValue("Author:Phone", value);
        if (null != AuthorPhoneChanged)
          AuthorPhoneChanged();
      }
    }

    public static IGH_Author AuthorDetails
    {
      get
      {
        return new GH_Author
        {
          Name = AuthorName,
          Company = AuthorCompany,
          Copyright = AuthorCopyrightFormatted,
          Address = AuthorAddress,
          Website = AuthorWebsite,
          EMail = AuthorEMail,
          Phone = AuthorPhone
        };
      }
    }

    /// <summary>
    /// Clamped to 1..12 before comparing, so setting 20 stores 12. Setting an out-of-range value
    /// that clamps to the current value fires no event. The value read at startup is not clamped.
    /// </summary>
    public static int FormatENotationUpperLimit
    {
      get { return m_formatENotationUpperLimit; }
      set
      {

        value = Math.Max(value, 1);
        value = Math.Min(value, 12);
        if (m_formatENotationUpperLimit == value)
          return;
        m_formatENotationUpperLimit = value;
        Instances.Settings.SetValue("Format:ENotationUpperLimit", value);
        if (null != FormattingChanged)
          FormattingChanged();
      }
    }

    /// <summary>
    /// Clamped to -12..-1. For example, -30 becomes -12 and 0 becomes -1.
    /// </summary>
    public static int FormatENotationLowerLimit
    {
      get { return m_formatENotationLowerLimit; }
      set
      {
        value = Math.Max(value, -12);
        value = Math.Min(value, -1);
        if (m_formatENotationLowerLimit == value)
          return;
        m_formatENotationLowerLimit = value;
        Instances.Settings.SetValue("Format:ENotationLowerLimit", value);
        if (null != FormattingChanged)
          FormattingChanged();
      }
    }

    /// <summary>
    /// Derived from the exponent. The default of 6 gives 1,000,000.
    /// </summary>
    public static double FormatENotationUpperThreshold
    {
      get { return Math.Pow(10.0, FormatENotationUpperLimit); }
    }

    /// <summary>
    /// The default exponent of -5 gives 0.00001.
    /// </summary>
    public static double FormatENotationLowerThreshold
    {
      get { return Math.Pow(10.0, FormatENotationLowerLimit); }
    }

    /// <summary>
    /// Backed by the "Format:ScientificDigits" key and clamped to 1..12.
    /// </summary>
    public static int FormatENotationDigits
    {
      get { return m_formatScientificDigits; }
      set
      {
        value = Math.Min(value, 12);
        value = Math.Max(value, 1);
        if (m_formatScientificDigits == value)
          return;
        m_formatScientificDigits = value;
        Instances.Settings.SetValue("Format:ScientificDigits", value);
        if (null != FormattingChanged)
          FormattingChanged();
      }
    }

    /// <summary>
    /// Clamped to 1..12. Every formatting setter shares the single FormattingChanged event.
    /// </summary>
    public static int FormatDecimalDigits
    {
      get { return m_formatDecimalDigits; }
      set
      {
        value = Math.Min(value, 12);
        value = Math.Max(value, 1);
        if (m_formatDecimalDigits == value)
          return;
        m_formatDecimalDigits = value;
        Instances.Settings.SetValue("Format:DecimalDigits", value);
        if (null != FormattingChanged)
          FormattingChanged();
      }
    }

    /// <summary>
    /// Stored under the "Format:AssumeIntegers" key despite the property name.
    /// </summary>
    public static bool FormatMultiplesOfOne
    {
      get { return m_formatAssumeIntegers; }
      set
      {
        if (m_formatAssumeIntegers == value)
          return;
        m_formatAssumeIntegers = value;
        Instances.Settings.SetValue("Format:AssumeIntegers", value);
        if (null != FormattingChanged)
          FormattingChanged();
      }
    }

    public static bool FormatMultiplesOfPi
    {
      get { return m_formatSpecialCasePi; }
      set
      {
        if (m_formatSpecialCasePi == value)
          return;
        m_formatSpecialCasePi = value;
        Instances.Settings.SetValue("Format:MultiplesOfPi", value);
        if (null != FormattingChanged)
          FormattingChanged();
      }
    }

    public static bool RibbonVisible
    {
      get { return m_ribbonVisible; }
      set
      {
        if (m_ribbonVisible == value)
          return;
        m_ribbonVisible = value;
        Instances.Settings.SetValue("Ribbon:Show", value);
        if (null != RibbonVisibleChanged)
          RibbonVisibleChanged();
      }
    }

    /// <summary>
    /// Raises RibbonAllIconsChanged, not an event named after this property.
    /// </summary>
    public static bool RibbonShowObscure
    {
      get { return m_ribbonShowObscure; }
      set
      {
        if (m_ribbonShowObscure == value)
          return;
        m_ribbonShowObscure = value;
        Instances.Settings.SetValue("Ribbon:ShowObscure", value);
        if (null != RibbonAllIconsChanged)
          RibbonAllIconsChanged();
      }
    }

    public static bool RibbonSeparators
    {
      get { return m_ribbonSeparators; }
      set
      {
        if (m_ribbonSeparators == value)
          return;
        m_ribbonSeparators = value;
        Instances.Settings.SetValue("Ribbon:DrawSeparators", value);
        if (null != RibbonSeparatorsChanged)
          RibbonSeparatorsChanged();
      }
    }

    public static bool RibbonDrawTabIcons
    {
      get 
      
      { return m_ribbonDrawTabIcons; }
      set
      {
        if (m_ribbonDrawTabIcons == value)
          return;
        m_ribbonDrawTabIcons = value;
        Instances.Settings.SetValue("Ribbon:DrawTabIcons", value);
        if (null != RibbonDrawTabIconsChanged)
          RibbonDrawTabIconsChanged();
      }
    }

    /// <summary>
    /// A null, empty or whitespace value is normalized to an empty string, meaning no template. The
    /// comparison ignores case, so changing only the casing of the path is neither saved nor
    /// announced.
    /// </summary>
    public static string TemplateFile
    {
      get { return m_templateFile; }
      set
      {
        if (string.IsNullOrWhiteSpace(value))
          value = string.Empty;
        // Ordinal, case-insensitive comparison, matching how Windows treats file paths.
        if (m_templateFile.Equals(value, StringComparison.OrdinalIgnoreCase))
          return;

        m_templateFile = value;

        Instances.Settings.SetValue("TemplateFile", value);

        if (TemplateFileChanged != null)
          TemplateFileChanged();
      }
    }

    /// <summary>
    /// Only a non-blank path that exists on disk counts. Any exception from File.Exists is treated
    /// as no template.
    /// </summary>
    public static bool IsTemplateFile
    {
      get
      {
        if (string.IsNullOrWhiteSpace(m_templateFile))
          return false;

        try
        {
          return File.Exists(TemplateFile);
        }
        catch (Exception)
        {
          return false;
        }
      }
    }

    public static bool CanvasFancyWires
    {
      get { return m_canvasFancyWires; }
      set
      {
        if (m_canvasFancyWires == value)
          return;
        m_canvasFancyWires = value;
        Instances.Settings.SetValue("Canvas:FancyWires", m_canvasFancyWires);
        if (null != CanvasFancyWiresChanged)
          CanvasFancyWiresChanged();
      }
    }

    public static bool CanvasObjectIcons
    {
      get { return m_canvasObjectIcons; }
      set
      {
        if (m_canvasObjectIcons == value)
          return;
        m_canvasObjectIcons = value;
        Instances.Settings.SetValue("Canvas:DrawIcons", value);
        if (null != CanvasObjectIconsChanged)
          CanvasObjectIconsChanged();
      }
    }

    public static bool CanvasRadialMenu
    {
      get { return m_canvasRadialMenu; }
      set
      {
        if (m_canvasRadialMenu == value)
          return;
        m_canvasRadialMenu = value;
        Instances.Settings.SetValue("Canvas:RadialMenu", value);
        if (null != CanvasRadialMenuChanged)
          CanvasRadialMenuChanged();
      }
    }

    public static bool CanvasFullNames
    {
      get { return m_canvasFullNames; }
      set
      {
        if (m_canvasFullNames == value)
          return;
        m_canvasFullNames = value;
        Instances.Settings.SetValue("Canvas:FullNames", value);
        if (null != CanvasFullNamesChanged)
          CanvasFullNamesChanged();
      }
    }

    public static bool CanvasObsoleteTags
    {
      get { return m_canvasObsoleteTags; }
      set
      {
        if (m_canvasObsoleteTags == value)
          return;
        m_canvasObsoleteTags = value;
        Instances.Settings.SetValue("Canvas:ObsoleteTags", value);
        if (null != CanvasObsoleteTagsChanged)
          CanvasObsoleteTagsChanged();
      }
    }

    /// <summary>
    /// Kept as a double to match the stored type and exposed as a float. The conversion goes double
    /// to float on read and float to double on write.
    /// </summary>
    public static float CanvasZuiZoomLevel
    {
      get { return Convert.ToSingle(m_canvasZuiZoomLevel); }
      set
      {
        if (m_canvasZuiZoomLevel == value)
          return;
        m_canvasZuiZoomLevel = value;
        Instances.Settings.SetValue("Canvas:ZuiZoomLevel", (double)value);
        if (null != CanvasZuiZoomLevelChanged)
          CanvasZuiZoomLevelChanged();
      }
    }

    /// <summary>
    /// Negative values are raised to 0. The default of 0 is the lower bound.
    /// </summary>
    public static int TooltipWiggleRadius
    {
      get { return m_tooltipWiggleRadius; }
      set
      {
        value = Math.Max(value, 0);
        if (m_tooltipWiggleRadius == value)
          return;
        m_tooltipWiggleRadius = value;
        Instances.Settings.SetValue("Tooltip:WiggleRadius", value);
        if (null != TooltipWiggleRadiusChanged)
          TooltipWiggleRadiusChanged();
      }
    }

    public static bool PreviewMeshEdges
    {
      get { return m_previewMeshEdges; }
      set
      {
        if (m_previewMeshEdges == value)
          return;
        m_previewMeshEdges = value;
        Instances.Settings.SetValue("Preview:DrawMeshWires", value);
        if (null != PreviewMeshEdgesChanged)
          PreviewMeshEdgesChanged();
      }
    }

    public static double PreviewPlaneRadius
    {
      get { return m_previewPlaneRadius; }
      set
      {
        if (m_previewPlaneRadius == value)
          return;
        m_previewPlaneRadius = value;
        Instances.Settings.SetValue("Preview:PlaneRadius", value);
        if (null != PreviewPlaneRadiusChanged)
          PreviewPlaneRadiusChanged();
      }
    }

    public static PointStyle PreviewPointStyle
    {
      get { return m_previewPointStyle; }
      set
      {
        if (m_previewPointStyle == value)
          return;
        m_previewPointStyle = value;
        Instances.Settings.SetValue("Preview:PointStyle", (int)value);
        if (null != PreviewPointStyleChanged)
          PreviewPointStyleChanged();
      }
    }

    /// <summary>
    /// Besides the event, this setter also redraws all views of the active Rhino document, and it
    /// does so after handlers run. A null active document would throw here.
    /// </summary>
    public static bool PreviewBumpZBuffer
    {
      get { return m_previewBumpZBuffer; }
      set
      {
        if (m_previewBumpZBuffer == value)
          return;
        m_previewBumpZBuffer = value;
        Instances.Settings.SetValue("Preview:BumpZBuffer", value);
        if (null != PreviewBumpZBufferChanged)
          PreviewBumpZBufferChanged();
        Instances.ActiveRhinoDoc.Views.Redraw();
      }
    }

    public static bool PreviewGumballs
    {
      get { return m_previewGumballs; }
      set
      {
        if (m_previewGumballs == value)
          return;
        m_previewGumballs = value;
        Instances.Settings.SetValue("Preview:Gumballs", value);
        if (null != PreviewGumballsChanged)
          PreviewGumballsChanged();
      }
    }

    public static bool ComponentCascadeMenus
    {
      get { return m_componentCascadeMenus; }
      set
      {
        if (m_componentCascadeMenus == value)
          return;
        m_componentCascadeMenus = value;
        Instances.Settings.SetValue("Component:CascadeMenus", value);
        if (null != ComponentCascadeMenusChanged)
          ComponentCascadeMenusChanged();
      }
    }

    public static bool CreateSolutionUndoRecord
    {
      get { return m_solutionUndoRecord; }
      set
      {
        if (m_solutionUndoRecord == value)
          return;

        m_solutionUndoRecord = value;
        Instances.Settings.SetValue("Solution:UndoRecord", value);

        if (null != CreateSolutionUndoRecordChanged)
          CreateSolutionUndoRecordChanged();
      }
    }

    /// <summary>
    /// Gets and sets the Prudery filter.
    /// </summary>
    public static GH_PruderyFilter PruderyLevel
    {
      // Only the five known filter levels are passed through. Any other stored number, including a
      // corrupt or unknown one, is reported as Unset rather than returned raw.
      get
      {
        GH_PruderyFilter filter = GH_PruderyFilter.Unset;
        switch (m_pruderyLevel)
        {
          case GH_PruderyFilter.Total:  filter = (GH_PruderyFilter.Total); break;
          case GH_PruderyFilter.High:   filter = (GH_PruderyFilter.High); break;
          case GH_PruderyFilter.Medium: filter = (GH_PruderyFilter.Medium); break;
          case GH_PruderyFilter.Low:    filter = (GH_PruderyFilter.Low); break;
          case GH_PruderyFilter.None:   filter = (GH_PruderyFilter.None); break;
        }

        return filter;
      }
      // No range check is made, so an out-of-range value is stored and saved as given, but the
      // getter then reports it as Unset.
      set
      {
        if (m_pruderyLevel == value)
          return;

        m_pruderyLevel = value;

        Instances.Settings.SetValue("PruderyLevel", (int)value);

        if (PruderyLevelChanged != null)
          PruderyLevelChanged();
      }
    }
    #endregion

    #region ASSEMBLIES

    /// <summary>
    /// Names of load-protected plugins. The list is filled lazily from "Load:Protection", and null
    /// means it has not been read yet. Every public entry point calls ReadLoadProtection first, so
    /// the list is never null past that call.
    /// </summary>
    private static List<string> m_loadProtection = null;

    /// <summary>
    /// Match is ordinal and case-sensitive, as List.Contains uses string equality.
    /// </summary>
    public static bool IsLoadProtected(string pluginName)
    {
      ReadLoadProtection();
      return m_loadProtection.Contains(pluginName);
    }

    /// <summary>
    /// Adds or removes a plugin from the protected list. Storage is rewritten and
    /// LoadProtectionChanged fires only when membership actually changes. Adding a name that is
    /// already present, or removing one that is absent, does nothing.
    /// </summary>
    public static void SetLoadProtected(string pluginName, bool loadProtect)
    {
      ReadLoadProtection();

      int index = m_loadProtection.IndexOf(pluginName);

      if (loadProtect)
      {
        if (index < 0)
        {
          m_loadProtection.Add(pluginName);
          WriteLoadProtection();
          if (LoadProtectionChanged != null)
            LoadProtectionChanged(pluginName);
        }
      }
      else if (index >= 0)
      {
        m_loadProtection.RemoveAt(index);
        WriteLoadProtection();
        if (LoadProtectionChanged != null)
          LoadProtectionChanged(pluginName);
      }
    }

    /// <summary>
    /// Reads the '|' separated protection list once. Empty pieces such as the middle of "A||B" are
    /// dropped. Names are not checked for duplicates on read.
    /// </summary>
    private static void ReadLoadProtection()
    {
      if (m_loadProtection != null)
        return;
      m_loadProtection = new List<string>();

      string data = Instances.Settings.GetValue("Load:Protection", string.Empty);
      if (string.IsNullOrWhiteSpace(data)) return;

      string[] pieces = data.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
      if (pieces == null) return;
      if (pieces.Length == 0) return;

      foreach (string piece in pieces)
        m_loadProtection.Add(piece);
    }

    /// <summary>
    /// An empty list deletes the stored key rather than writing an empty string. A name that
    /// contains '|' would split into two names on the next read.
    /// </summary>
    private static void WriteLoadProtection()
    {
      if (m_loadProtection == null)
        return;
      if (m_loadProtection.Count == 0)
      {
        Instances.Settings.DeleteValue("Load:Protection");
        return;
      }

      Instances.Settings.SetValue("Load:Protection", string.Join("|", m_loadProtection));
    }

    /// <summary>
    /// A plugin with no stored entry reports None. Callers never get an exception for unknown
    /// names.
    /// </summary>
    public static GH_LoadingDemand GetLoadMechanism(string pluginName)
    {
      ReadLoadMechanism();
      if (!m_loadMechanism.ContainsKey(pluginName)) return GH_LoadingDemand.None;

      return m_loadMechanism[pluginName];
    }

    /// <summary>
    /// Records how a plugin should load and raises LoadMechanismChanged only when the stored value
    /// actually changes. None means no entry, so setting None removes any existing entry. Each
    /// other mode replaces a different existing value, returns early if the value is already the
    /// same, and otherwise writes and notifies. A mechanism value not listed in the switch is
    /// ignored.
    /// </summary>
    public static void SetLoadMechanism(string pluginName, GH_LoadingDemand mechanism)
    {
      ReadLoadMechanism();

      switch (mechanism)
      {
        case GH_LoadingDemand.None:
          if (m_loadMechanism.ContainsKey(pluginName))
          {
            m_loadMechanism.Remove(pluginName);
            WriteLoadMechanism();
            if (LoadMechanismChanged != null)
              LoadMechanismChanged(pluginName);
          }
          break;

        case GH_LoadingDemand.Default:
          if (m_loadMechanism.ContainsKey(pluginName))
          {
            if (m_loadMechanism[pluginName] == GH_LoadingDemand.Default)
              return;
            // Remove before Add, because SortedList.Add throws on a key that already exists.
            m_loadMechanism.Remove(pluginName);
          }
          m_loadMechanism.Add(pluginName, mechanism);
          WriteLoadMechanism();
          if (LoadMechanismChanged != null)
            LoadMechanismChanged(pluginName);
          break;

        case GH_LoadingDemand.ForceDirect:
          if (m_loadMechanism.ContainsKey(pluginName))
          {
            if (m_loadMechanism[pluginName] == GH_LoadingDemand.ForceDirect)
              return;
            m_loadMechanism.Remove(pluginName);
          }
          m_loadMechanism.Add(pluginName, mechanism);
          WriteLoadMechanism();
          if (LoadMechanismChanged != null)
            LoadMechanismChanged(pluginName);
          break;

        case GH_LoadingDemand.ForceCOFF:
          if (m_loadMechanism.ContainsKey(pluginName))
          {
            if (m_loadMechanism[pluginName] == GH_LoadingDemand.ForceCOFF)
              return;
            m_loadMechanism.Remove(pluginName);
          }
          m_loadMechanism.Add(pluginName, mechanism);
          WriteLoadMechanism();
          if (LoadMechanismChanged != null)
            LoadMechanismChanged(pluginName);
          break;
      }
    }

    /// <summary>
    /// Per-plugin loading mode, keyed by plugin name and filled lazily on first use; null means the
    /// stored value has not been parsed yet. A SortedList keeps the written string in key order, so
    /// equal contents always serialize the same way.
    /// </summary>
    private static SortedList<string, GH_LoadingDemand> m_loadMechanism = null;
    /// <summary>
    /// Parses the "Load:Mechanism" setting, stored as "name:int|name:int", into m_loadMechanism
    /// once per session. For example "A:1|B:2" yields two entries. A piece that does not split into
    /// exactly two parts is skipped. A piece whose number does not parse, or whose name repeats an
    /// earlier one, throws inside the try; it is reported through Tracing and skipped, and the rest
    /// still load.
    /// </summary>
    private static void ReadLoadMechanism()
    {
      if (m_loadMechanism != null)
        return;
      m_loadMechanism = new SortedList<string, GH_LoadingDemand>();

      string data = Instances.Settings.GetValue("Load:Mechanism", string.Empty);
      if (string.IsNullOrWhiteSpace(data)) return;

      string[] pieces = data.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
      if (pieces == null) return;
      if (pieces.Length == 0) return;

      foreach (string piece in pieces)
      {
        // Colons are separators here, so a plugin name containing ':' splits into more than two
        // parts and that entry is dropped on read.
        string[] components = piece.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        if (components.Length != 2) continue;

        try
        {
          string name = components[0];
          // The cast accepts any integer, so a stored number that matches no GH_LoadingDemand
          // member still becomes an entry.
          GH_LoadingDemand demand = (GH_LoadingDemand)int.Parse(components[1]);
          m_loadMechanism.Add(name, demand);
        }
        catch (Exception e)
        {
          Tracing.Assert(new Guid("{25004279-AAF8-4567-899D-3EAFC9A2D174}"), "GHA Loading Mechanism settings deserialization failed", e);
        }
      }
    }
    /// <summary>
    /// Writes the map back as "name:int|name:int". An empty map deletes the key instead of storing
    /// an empty string. Entries whose value is None are left out of the string, although
    /// SetLoadMechanism removes None entries rather than storing them.
    /// </summary>
    private static void WriteLoadMechanism()
    {
      if (m_loadMechanism == null)
        return;
      if (m_loadMechanism.Count == 0)
      {
        Instances.Settings.DeleteValue("Load:Mechanism");
        return;
      }

      List<string> pieces = new List<string>();
      foreach (KeyValuePair<string, GH_LoadingDemand> pair in m_loadMechanism)
      {
        if (pair.Value == GH_LoadingDemand.None) continue;
        pieces.Add(string.Format("{0}:{1}", pair.Key, Convert.ToInt32(pair.Value)));
      }

      Instances.Settings.SetValue("Load:Mechanism", string.Join("|", pieces));
    }
    #endregion
  }
}
