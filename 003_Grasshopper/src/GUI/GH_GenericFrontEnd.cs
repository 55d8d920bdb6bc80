using System.Collections.Generic;
using System.Windows.Forms;
using Rhino.Runtime;

namespace Grasshopper.GUI
{
  /// <summary>
  /// Provides a frontend for the Grasshopper loading settings.
  /// </summary>
  public class GH_GHALoadSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_GHALoadSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Solver"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Plugin", "Plug-in", "Addon", "Add-on", "Addin", "Add-in", "Loading", "GHA", "Library", "Load", "Protect", "COFF", "Direct", "Memory" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Plug-in Loading"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      // This control is returned as it is. The Eto-based pages elsewhere in this file are
      // converted with ToSwf instead.
      return new SettingsControls.GH_GHALoadingOptionsFrontEnd();
    }
  }

  /// <summary>
  /// Provides a frontend for the Grasshopper author settings.
  /// </summary>
  public class GH_AuthorSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_AuthorSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Author"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Author", "Copyright", "Company", "Address", "Owner" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Author"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      // The page is built as an Eto control and converted to a Windows Forms control, because
      // SettingsUI must return a System.Windows.Forms Control.
      return new SettingsControls.GH_AuthorSettings_FrontEnd().ToSwf(false);
    }
  }

  /// <summary>
  /// Provides a frontend for the Grasshopper auto save settings.
  /// </summary>
  public class GH_AutoSaveSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_AutoSaveSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Files"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Save", "Auto", "Backup", "File", "Recover", "Crash" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "AutoSave"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_AutoSaveSettingsFrontEnd().ToSwf(false);
    }
  }

  /// <summary>
  /// Provides a frontend for the Grasshopper MRU settings.
  /// </summary>
  public class GH_MRUSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_MRUSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Files"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Save", "File", "Open", "GHX", "GH", "Format", "Flavour", "Type", "MRU", "Recent" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Recent Files"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_RecentFilesSettingsFrontEnd();
    }
  }

  /// <summary>
  /// Provides a frontend for the canvas overlay graphics settings.
  /// </summary>
  public class GH_CanvasOverlaySettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_CanvasOverlaySettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Interface"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Canvas", "Overlay", "Old", "Obsolete", "Marker" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Overlay Graphics"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_CanvasOverlaySettingsFrontEnd();
    }
  }

  /// <summary>
  /// Provides a frontend for the canvas ZUI settings.
  /// </summary>
  public class GH_CanvasZuiSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_CanvasZuiSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Widgets"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new string[] { "Canvas", "Zui", "Zoom" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Zooming widgets"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_ZuiZoomFrontEnd().ToSwf(false);
    }
  }

  /// <summary>
  /// Provides a User interface for the tool-tip settings.
  /// </summary>
  public class GH_TooltipWiggleSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_TooltipWiggleSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Interface"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Tooltip", "Radius", "Wiggle", "Noise", "Mouse", "Cursor", "Tablet", "Stylus", "Pen" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Tooltips"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_TooltipSettings_FrontEnd();
    }
  }

  /// <summary>
  /// Provides a frontend for the standard font family settings.
  /// </summary>
  public class GH_FontStandardSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_FontStandardSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Fonts"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Font", "Text" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Standard Font"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      // One font control class serves all three font pages. The Represents call chooses which
      // family this instance edits, and it must run before the control is returned.
      var ctr = new SettingsControls.GH_FontFamilySettingsFrontEnd();
      ctr.RepresentsStandardFamily();
      return ctr;
    }
  }

  /// <summary>
  /// Provides a frontend for the script font family settings.
  /// </summary>
  public class GH_FontScriptSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_FontScriptSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Fonts"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Font", "Text" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      // The leading tabs are part of the display name, so this string is not equal to plain
      // "Script Font" wherever names are compared or sorted.
      get { return "\t\tScript Font"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      var ctr = new SettingsControls.GH_FontFamilySettingsFrontEnd();
      ctr.RepresentsScriptFamily();
      return ctr;
    }
  }

  /// <summary>
  /// Provides a frontend for the script console family settings.
  /// </summary>
  public class GH_FontConsoleSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_FontConsoleSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Fonts"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Font", "Text" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      // The leading tab is part of the display name, so this string is not equal to plain "Console
      // Font" wherever names are compared or sorted.
      get { return "\tConsole Font"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      var ctr = new SettingsControls.GH_FontFamilySettingsFrontEnd();
      ctr.RepresentsConsoleFamily();
      return ctr;
    }
  }

  /// <summary>
  /// Provides a frontend for the prudery settings.
  /// </summary>
  public class GH_PruderySettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_PruderySettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Interface"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Filter", "Content" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Content Filter"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_PruderySettingsFrontEnd().ToSwf(false);
    }
  }

  /// <summary>
  /// Provides a frontend for the canvas context menu settings.
  /// </summary>
  public class GH_ComponentMenuSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_ComponentMenuSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Interface"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Menu", "Context", "Component", "Input", "Output" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Context Menus"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_ObjectMenuSettingsFrontEnd();
    }
  }

  /// <summary>
  /// Provides a frontend for the menu shortcut settings.
  /// </summary>
  public class GH_MenuShortcutSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_MenuShortcutSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Interface"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Menu", "Shortcut" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Shortcuts"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_MenuShortcutFrontEnd();
    }
  }

  /// <summary>
  /// Provides a frontend for the align widget settings.
  /// </summary>
  public class GH_AlignWidgetSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_AlignWidgetSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Widgets"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Widget", "Align", "Distribute", "Layout" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Align"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_AlignWidgetFrontEnd().ToSwf(false);
    }
  }

  /// <summary>
  /// Provides a frontend for the Markov widget.
  /// </summary>
  public class GH_MarkovWidgetSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_MarkovWidgetSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Widgets";  }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Widget", "Markov" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Markov"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_MarkovWidgetSettingFrontEnd().ToSwf(false);
    }
  }

  /// <summary>
  /// Provides a frontend for the profiler widget.
  /// </summary>
  public class GH_ProfilerWidgetSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_ProfilerWidgetSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Widgets"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Widget", "Profiler", "Timer" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Profiler"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_ProfilerWidgetFrontEnd().ToSwf(false);
    }
  }

  /// <summary>
  /// Provides a frontend for the compass widget.
  /// </summary>
  public class GH_CompassWidgetSettingsUI : IGH_SettingFrontend
  {

    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_CompassWidgetSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Widgets"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Widget", "Compass" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Compass"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_CompassWidgetFrontEnd().ToSwf(false);
    }
  }

  /// <summary>
  /// Provides a frontend for the messages widget.
  /// </summary>
  public class GH_MessagesWidgetSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_MessagesWidgetSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Widgets"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Widget", "Messages", "Balloon", "Info", "Warning", "Error" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Messages"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      return new SettingsControls.GH_MessageWidgetFrontEnd().ToSwf(false);
    }
  }

  /// <summary>
  /// Provides a frontend for the standard canvas palette.
  /// </summary>
  public class GH_CapsuleStandardPaletteSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_CapsuleStandardPaletteSettingsUI() { }

    #endregion

    /// <summary>
    /// Gets the name of the settings category.
    /// </summary>
    public string Category
    {
      get { return "Palette"; }
    }

    /// <summary>
    /// Gets the keywords associated with these settings.
    /// </summary>
    public IEnumerable<string> Keywords
    {
      get { return new[] { "Capsule", "Palette", "Skin", "Box", "GUI" }; }
    }

    /// <summary>
    /// Gets the name associated with these settings.
    /// </summary>
    public string Name
    {
      get { return "Standard Capsule"; }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      // Each palette page stacks two palette editors with a separator between them inside one
      // plain panel, and the panel is returned as the settings control.
      Panel pattern = new Panel();
      // On macOS the panel background is made transparent, so the dialog's own background shows
      // through behind the editors.
      if (HostUtils.RunningOnOSX) { pattern.BackColor = System.Drawing.Color.Transparent; }

      var ctrb = new SettingsControls.GH_GenericCapsulePaletteSettings();
      // The editor is given the shared skin palette object directly, so any edits it makes go to
      // that palette rather than to a copy made here.
      ctrb.Palette = Canvas.GH_Skin.palette_normal_standard;
      ctrb.Dock = DockStyle.Top;
      ctrb.Text = "Normal";

      var ctrs = new SettingsControls.GH_GenericCapsulePaletteSettings();
      ctrs.Palette = Canvas.GH_Skin.palette_normal_selected;
      ctrs.Dock = DockStyle.Top;
      ctrs.Text = "Selected";

      var sep = new GH_HorizontalSeparator();
      sep.Dock = DockStyle.Top;
      sep.Height = 10;

      // With DockStyle.Top, the control added last is docked first and ends up at the top. Adding
      // "Selected", then the separator, then "Normal" gives the visual order Normal, separator,
      // Selected.
      pattern.Controls.Add(ctrs);
      pattern.Controls.Add(sep);
      pattern.Controls.Add(ctrb);
      // After the docking layout runs, "Selected" is the lowest child, so its Bottom plus a 3
      // pixel margin sizes the panel to its content. If the add order changes, a different control
      // is lowest and the height no longer covers everything.
      pattern.Height = ctrs.Bottom + 3;
      return pattern;
    }
  }

  /// <summary>
  /// Provides a frontend for the hidden capsule palette. It uses the same two-editor layout as the
  /// standard palette page.
  /// </summary>
  public class GH_CapsuleHiddenPaletteSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_CapsuleHiddenPaletteSettingsUI() { }

    #endregion

    public string Category
    {
      get
      {
        return "Palette";
      }
    }

    public IEnumerable<string> Keywords
    {
      get
      {
        return new[] { "Capsule", "Palette", "Skin", "Box", "GUI" };
      }
    }

    public string Name
    {
      get
      {
        return "Hidden Capsule";
      }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      // Uses the same layout as the standard capsule page. Controls are added bottom-up because
      // DockStyle.Top stacks the last added control at the top.
      Panel pattern = new Panel();
      if (HostUtils.RunningOnOSX) { pattern.BackColor = System.Drawing.Color.Transparent; }

      var ctrb = new SettingsControls.GH_GenericCapsulePaletteSettings();
      ctrb.Palette = Canvas.GH_Skin.palette_hidden_standard;
      ctrb.Dock = DockStyle.Top;
      ctrb.Text = "Normal";

      var ctrs = new SettingsControls.GH_GenericCapsulePaletteSettings();
      ctrs.Palette = Canvas.GH_Skin.palette_hidden_selected;
      ctrs.Dock = DockStyle.Top;
      ctrs.Text = "Selected";

      var sep = new GH_HorizontalSeparator();
      sep.Dock = DockStyle.Top;
      sep.Height = 10;

      pattern.Controls.Add(ctrs);
      pattern.Controls.Add(sep);
      pattern.Controls.Add(ctrb);
      // Sizes the panel to the lowest docked child, which is "Selected", plus a 3 pixel margin.
      pattern.Height = ctrs.Bottom + 3;
      return pattern;
    }
  }

  /// <summary>
  /// Provides a frontend for the disabled palette.
  /// </summary>
  public class GH_CapsuleDisabledPaletteSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_CapsuleDisabledPaletteSettingsUI() { }

    #endregion

    public string Category
    {
      get
      {
        return "Palette";
      }
    }

    public IEnumerable<string> Keywords
    {
      get
      {
        return new[] { "Capsule", "Palette", "Skin", "Box", "GUI" };
      }
    }

    public string Name
    {
      get
      {
        return "Disabled Capsule";
      }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      // Uses the same layout as the standard capsule page. Controls are added bottom-up because
      // DockStyle.Top stacks the last added control at the top.
      Panel pattern = new Panel();
      if (HostUtils.RunningOnOSX) { pattern.BackColor = System.Drawing.Color.Transparent; }

      var ctrb = new SettingsControls.GH_GenericCapsulePaletteSettings();
      ctrb.Palette = Canvas.GH_Skin.palette_locked_standard;
      ctrb.Dock = DockStyle.Top;
      ctrb.Text = "Normal";

      var ctrs = new SettingsControls.GH_GenericCapsulePaletteSettings();
      ctrs.Palette = Canvas.GH_Skin.palette_locked_selected;
      ctrs.Dock = DockStyle.Top;
      ctrs.Text = "Selected";

      var sep = new GH_HorizontalSeparator();
      sep.Dock = DockStyle.Top;
      sep.Height = 10;

      pattern.Controls.Add(ctrs);
      pattern.Controls.Add(sep);
      pattern.Controls.Add(ctrb);
      // Sizes the panel to the lowest docked child, which is "Selected", plus a 3 pixel margin.
      pattern.Height = ctrs.Bottom + 3;
      return pattern;
    }
  }
  
  /// <summary>
  /// Provides a frontend for the warning palette.
  /// </summary>
  public class GH_CapsuleWarningPaletteSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_CapsuleWarningPaletteSettingsUI() { }

    #endregion

    public string Category
    {
      get
      {
        return "Palette";
      }
    }

    public IEnumerable<string> Keywords
    {
      get
      {
        return new[] { "Capsule", "Palette", "Skin", "Box", "GUI" };
      }
    }

    public string Name
    {
      get
      {
        return "Warning Capsule";
      }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      // Uses the same layout as the standard capsule page. Controls are added bottom-up because
      // DockStyle.Top stacks the last added control at the top.
      Panel pattern = new Panel();
      if (HostUtils.RunningOnOSX) { pattern.BackColor = System.Drawing.Color.Transparent; }

      var ctrb = new SettingsControls.GH_GenericCapsulePaletteSettings();
      ctrb.Palette = Canvas.GH_Skin.palette_warning_standard;
      ctrb.Dock = DockStyle.Top;
      ctrb.Text = "Normal";

      var ctrs = new SettingsControls.GH_GenericCapsulePaletteSettings();
      ctrs.Palette = Canvas.GH_Skin.palette_warning_selected;
      ctrs.Dock = DockStyle.Top;
      ctrs.Text = "Selected";

      var sep = new GH_HorizontalSeparator();
      sep.Dock = DockStyle.Top;
      sep.Height = 10;

      pattern.Controls.Add(ctrs);
      pattern.Controls.Add(sep);
      pattern.Controls.Add(ctrb);
      // Sizes the panel to the lowest docked child, which is "Selected", plus a 3 pixel margin.
      pattern.Height = ctrs.Bottom + 3;
      return pattern;
    }
  }
  
  /// <summary>
  /// Provides a frontend for the error capsule palette.
  /// </summary>
  public class GH_CapsuleErrorPaletteSettingsUI : IGH_SettingFrontend
  {
    #region Constructor

    /// <summary>
    /// Constructs a new instance of this settings frontend class.
    /// </summary>
    public GH_CapsuleErrorPaletteSettingsUI() { }

    #endregion

    public string Category
    {
      get
      {
        return "Palette";
      }
    }

    public IEnumerable<string> Keywords
    {
      get
      {
        return new[] { "Capsule", "Palette", "Skin", "Box", "GUI" };
      }
    }

    public string Name
    {
      get
      {
        return "Error Capsule";
      }
    }

    /// <summary>
    /// Gets the UI associated with these settings.
    /// </summary>
    /// <returns></returns>
    public Control SettingsUI()
    {
      // Uses the same layout as the standard capsule page. Controls are added bottom-up because
      // DockStyle.Top stacks the last added control at the top.
      Panel pattern = new Panel();
      if (HostUtils.RunningOnOSX) { pattern.BackColor = System.Drawing.Color.Transparent; }

      var ctrb = new SettingsControls.GH_GenericCapsulePaletteSettings();
      ctrb.Palette = Canvas.GH_Skin.palette_error_standard;
      ctrb.Dock = DockStyle.Top;
      ctrb.Text = "Normal";

      var ctrs = new SettingsControls.GH_GenericCapsulePaletteSettings();
      ctrs.Palette = Canvas.GH_Skin.palette_error_selected;
      ctrs.Dock = DockStyle.Top;
      ctrs.Text = "Selected";

      var sep = new GH_HorizontalSeparator();
      sep.Dock = DockStyle.Top;
      sep.Height = 10;

      pattern.Controls.Add(ctrs);
      pattern.Controls.Add(sep);
      pattern.Controls.Add(ctrb);
      // Sizes the panel to the lowest docked child, which is "Selected", plus a 3 pixel margin.
      pattern.Height = ctrs.Bottom + 3;
      return pattern;
    }
  }

}
