/*
 * Hosts the main editor window: it builds the form, restores its saved layout when it loads, and
 * either hides or truly closes it when closing. Window geometry, the ribbon height and custom menu
 * shortcuts are saved during closing. MenuShortcutItems is the whitelist of menu items that may
 * carry custom shortcuts: a fixed set plus whatever subscribers to AggregateShortcutMenuItems add.
 * GetMenuShortcuts walks the main menu tree, and SaveCustomMenuShortcuts writes the result as XML
 * to the settings folder. The closing handler, CloseForReal and StoreDialogPositionData share the
 * m_closeForReal, m_collapsed and m_expandedheight fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Plugin;
using Rhino;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry;
using Point = System.Drawing.Point;
using Rhino.Runtime;
using Rhino.UI;

namespace Grasshopper.GUI
{
  #region class GH_DocumentEditor
  /// <summary>
  /// Represents the Grasshopper document editor windows.
  /// </summary>
  public partial class GH_DocumentEditor : Form
  {
    #region members

    /// <summary>
    /// Assigned once in the constructor with this form as its argument, so FormShepard returns the
    /// same instance for the life of the editor.
    /// </summary>
    readonly GH_FormShepard m_shepard;

    /// <summary>
    /// Set only by CloseForReal; the FormClosing handler reads it to let the close go through
    /// instead of cancelling it and hiding the window.
    /// </summary>
    private bool m_closeForReal;
    /// <summary>
    /// When true, StoreDialogPositionData saves m_expandedheight rather than the current height, so
    /// a collapsed window is restored at its full height.
    /// </summary>
    private bool m_collapsed;
    private static GH_SettingsGUI m_settingsGUI;
    private GH_UndoServerBrowser m_undoBrowser;
    private GH_RuntimeMessage m_statusbar_message;

    private System.ComponentModel.IContainer components;
    private ToolStripMenuItem withEventsField_mnuFile;
    private ToolStripMenuItem withEventsField_mnuEdit;
    private ToolStripMenuItem withEventsField_mnuView;
    private ToolStripMenuItem withEventsField_mnuSolution;
    private ToolStripMenuItem withEventsField_mnuHelp;
    internal StatusStrip StatusBar;
    private ToolStripStatusLabel withEventsField_lblMessage;
    private ToolStripMenuItem withEventsField_mnuUndo;
    private ToolStripMenuItem withEventsField_mnuRedo;
    private ToolStripMenuItem withEventsField_mnuCut;
    private ToolStripMenuItem withEventsField_mnuCopy;
    private ToolStripMenuItem withEventsField_mnuPaste;
    private ToolStripMenuItem withEventsField_mnuDelete;
    internal ToolStripSeparator ToolStripSeparator3;
    private ToolStripMenuItem withEventsField_mnuSelectAll;
    private ToolStripMenuItem withEventsField_mnuDeselectAll;
    private ToolStripMenuItem withEventsField_mnuInvertSelection;
    internal ToolStripSeparator ToolStripSeparator5;
    private ToolStripMenuItem withEventsField_mnuShiftUpstream;
    private ToolStripMenuItem withEventsField_mnuShiftDownstream;
    private ToolStripMenuItem withEventsField_mnuGrowUpstream;
    private ToolStripMenuItem withEventsField_mnuGrowDownstream;
    private ToolStripMenuItem withEventsField_mnuGrowSelection;
    private ToolStripMenuItem withEventsField_mnuRecompute;
    private ToolStripMenuItem withEventsField_mnuBakeSelected;
    private GH_Canvas withEventsField_Canvas;
    private ToolStripMenuItem withEventsField_mnuNewDocument;
    private ToolStripMenuItem withEventsField_mnuOpenDocument;
    private ToolStripMenuItem withEventsField_mnuSaveDocument;
    private ToolStripMenuItem withEventsField_mnuSaveDocumentAs;
    internal ToolStripSeparator ToolStripSeparator7;
    private ToolStripMenuItem withEventsField_mnuClose;
    private ToolStripMenuItem withEventsField_mnuSaveCopy;
    internal ToolStripSeparator ToolStripSeparator8;
    private ToolStripMenuItem withEventsField_mnuDocumentProperties;
    internal ToolStripSeparator ToolStripSeparator9;
    private ToolStripMenuItem withEventsField_mnuAbout;
    internal ToolStripSeparator ToolStripSeparator10;
    internal ToolStripSeparator ToolStripSeparator12;
    private ToolStripMenuItem withEventsField_mnuStoreCurrentView;
    internal ToolStripMenuItem mnuRestoreView;
    private ToolStripMenuItem withEventsField_mnuWidgets;
    internal ToolStripSeparator ToolStripSeparator16;
    internal ToolStripSeparator ToolStripSeparator15;
    internal GH_Splitter CanvasSplitter;
    internal ToolStripMenuItem mnuOpenGLSprites;
    internal Panel Panel1;
    internal ToolStripMenuItem mnuObjectBrowser;
    private ToolStripMenuItem withEventsField_mnuFocusUpperLeft;
    private ToolStripMenuItem withEventsField_mnuFocusUpperRight;
    private ToolStripMenuItem withEventsField_mnuZoomExtents;
    private ToolStripMenuItem withEventsField_mnuFocusLowerLeft;
    private ToolStripMenuItem withEventsField_mnuFocusLowerRight;
    private ToolStripMenuItem withEventsField_mnuNoPreview;
    private ToolStripMenuItem withEventsField_mnuShadedPreview;
    private ToolStripMenuItem withEventsField_mnuShowCanvasToolbar;
    internal ToolStripMenuItem mnuBlankWidgetItem;
    private ToolStripMenuItem withEventsField_mnuCategoryPanels;
    private ToolStripMenuItem withEventsField_mnuRemoteControlPanel;
    internal ToolStripMenuItem NoNamedViewsToolStripMenuItem;
    private ToolStripMenuItem withEventsField_mnuArrange;
    private ToolStripMenuItem withEventsField_mnuBringToFront;
    private ToolStripMenuItem withEventsField_mnuMoveForwards;
    private ToolStripMenuItem withEventsField_mnuMoveBackwards;
    private ToolStripMenuItem withEventsField_mnuPutToBack;
    internal ToolStripSeparator ToolStripSeparator19;
    internal ToolStripMenuItem mnuAlignSelection;
    internal ToolStripSeparator sepFps;
    private ToolStripMenuItem withEventsField_mnuPreviewOn;
    private ToolStripMenuItem withEventsField_mnuPreviewOff;
    private ToolStripMenuItem withEventsField_mnuDrawIcons;
    internal global::Grasshopper.GUI.Ribbon.GH_Ribbon Ribbon;
    private ToolStripMenuItem withEventsField_mnuGrasshopperGroup;
    private ToolStripMenuItem withEventsField_mnuRecentFiles;
    internal ContextMenuStrip MRUMenu;
    internal ToolStripSeparator ToolStripSeparator6;
    internal ToolStripMenuItem mnuPlaneRadius;
    internal ToolStripSeparator ToolStripSeparator2;
    private ToolStripMenuItem withEventsField_mnuClearIgnoreList;
    private ToolStripMenuItem withEventsField_mnuDrawFancyWires;
    private ToolStripMenuItem withEventsField_mnuDisableSolver;
    private ToolStripMenuItem withEventsField_mnuExportHelp;
    internal ToolStripSeparator ToolStripSeparator28;
    private ToolStripMenuItem withEventsField_mnuSaveState;
    internal ToolStripMenuItem mnuRestoreState;
    private ToolStripMenuItem withEventsField_mnuZoomSelected;
    private ToolStripMenuItem withEventsField_mnuExportHiRes;
    private ToolStripMenuItem withEventsField_mnuCanvasFps;
    private ToolStripMenuItem withEventsField_mnuDocuments;
    internal ToolStripSeparator ToolStripSeparator25;
    private ToolStripMenuItem withEventsField_mnuResetCanvas;
    private ToolStripMenuItem withEventsField_mnuSettingsFolder;
    private ToolStripMenuItem withEventsField_mnuTogglePreview;
    internal ToolStripSeparator ToolStripSeparator24;
    private ToolStripMenuItem withEventsField_mnuEnableSelection;
    private ToolStripMenuItem withEventsField_mnuDisableSelection;
    private ToolStripMenuItem withEventsField_mnuGroupSelection;
    internal ToolStripSeparator ToolStripSeparator30;
    private ToolStripMenuItem withEventsField_mnuDrawSeparators;
    private ToolStripMenuItem withEventsField_mnuPreviewSettings;
    internal GH_Toolstrip CanvasToolbar;
    private ToolStripComboBox withEventsField_ZoomComboBox;
    private ToolStripSplitButton withEventsField_ZoomExtentsButton;
    private ToolStripMenuItem withEventsField_btnZoomSelected;
    private ToolStripMenuItem withEventsField_btnZoomUpperLeft;
    private ToolStripMenuItem withEventsField_btnZoomUpperRight;
    private ToolStripMenuItem withEventsField_btnZoomLowerLeft;
    private ToolStripMenuItem withEventsField_btnZoomLowerRight;
    internal ToolStripSeparator ToolStripSeparator20;
    private ToolStripButton withEventsField_PreviewSettingsButton;
    internal GH_MenuStrip MainMenu;
    private ToolStripMenuItem withEventsField_mnuDownloadSDKDocs;
    private ToolStripMenuItem withEventsField_mnuDrawMeshEdges;
    internal ToolStripSeparator ToolStripSeparator31;
    private ToolStripMenuItem withEventsField_mnuUserObjectFolder;
    private ToolStripMenuItem withEventsField_mnuCreateUserObject;
    private ToolStripMenuItem withEventsField_mnuVersionHistory;
    private ToolStripMenuItem withEventsField_mnuRhinoZoomSelected;
    private ToolStripMenuItem withEventsField_mnuDrawAllComponents;
    private ToolStripMenuItem withEventsField_mnuPasteInPlace;
    private ToolStripMenuItem withEventsField_mnuPasteInCenter;
    private ToolStripMenuItem withEventsField_mnuFind;
    private ToolStripMenuItem withEventsField_mnuGHAFolder;
    internal ToolStripStatusLabel lblVersion;
    internal ToolStripMenuItem mnuSpecialFolders;
    private ToolStripMenuItem withEventsField_mnuClusterSelection;
    internal ToolStripMenuItem mnuDeleteState;
    private ToolStripMenuItem withEventsField_mnuUndoServer;
    private ToolStripMenuItem withEventsField_mnuDataViewer;
    private ToolStripMenuItem withEventsField_mnuPreferences;
    internal ToolStripSeparator ToolStripSeparator33;
    internal ToolStripMenuItem mnuRibbonLayout;
    internal ToolStripSeparator ToolStripSeparator34;
    internal GH_AnimatedProcessPanel GH_AnimatedProcessPanel1;
    private ToolStripButton withEventsField_OpenButton;
    internal ToolStripSeparator ToolStripSeparator21;
    private ToolStripButton withEventsField_SaveButton;
    private ToolStripButton withEventsField_PreviewOffButton;
    private ToolStripButton withEventsField_WireframeButton;
    private ToolStripButton withEventsField_ShadedButton;
    private ToolStripButton withEventsField_SelectedPreviewButton;
    internal ToolStripSeparator ToolStripSeparator23;
    private ToolStripSplitButton withEventsField_NamedViewsButton;
    internal ToolStripMenuItem btnViewDropDownFill;
    internal ToolStripMenuItem mnuZoom;
    internal ToolStripMenuItem mnuModifySelection;
    private ToolStripMenuItem withEventsField_mnuWireframePreview;
    private ToolStripMenuItem withEventsField_mnuSelectedOnlyPreview;
    private ToolStripMenuItem withEventsField_mnuDocumentFolder;
    private ToolStripButton withEventsField_SketchButton;
    private ToolStripMenuItem withEventsField_mnuToggleEnableSelection;
    private ToolStripMenuItem withEventsField_btnZoomOnPreview;
    internal ToolStripSeparator ToolStripSeparator4;
    private ToolStripMenuItem withEventsField_mnuCreate;
    private ToolStripMenuItem withEventsField_mnuFullNames;
    private ToolStripMenuItem withEventsField_mnuUpgradeComponents;
    private ToolStripDropDownButton withEventsField_PreviewMeshButton;
    internal ToolStripSeparator ToolStripSeparator11;
    private ToolStripMenuItem withEventsField_PreviewNoMeshingButton;
    private ToolStripMenuItem withEventsField_PreviewLowQualityButton;
    private ToolStripMenuItem withEventsField_PreviewHighQualityButton;
    private ToolStripMenuItem withEventsField_PreviewDocumentQualityButton;
    private ToolStripMenuItem withEventsField_PreviewCustomQualityButton;
    private ToolStripMenuItem withEventsField_EditCustomQualityButton;
    internal ToolStripMenuItem mnuPreviewMeshSettings;
    private ToolStripMenuItem withEventsField_mnuDisablePreviewMeshing;
    private ToolStripMenuItem withEventsField_mnuLowQualityMeshing;
    private ToolStripMenuItem withEventsField_mnuHighQualityMeshing;
    private ToolStripMenuItem withEventsField_mnuDocumentMeshQuality;
    private ToolStripMenuItem withEventsField_mnuCustomMeshQuality;
    internal ToolStripSeparator ToolStripSeparator22;
    private ToolStripMenuItem withEventsField_mnuEditCustomMeshQuality;
    private ToolStripMenuItem withEventsField_mnuAutoSaveFolder;
    private ToolStripMenuItem withEventsField_mnuDisplay;
    private ToolStripMenuItem withEventsField_mnuPreviewPointFlavour;
    private ToolStripMenuItem withEventsField_mnuPointStyleSimple;
    private ToolStripMenuItem withEventsField_mnuPointStyleCircle;
    private ToolStripMenuItem withEventsField_mnuPointStyleX;
    internal ToolStripSeparator ToolStripSeparator14;
    internal ToolStripSeparator ToolStripSeparator18;
    internal ToolStripSeparator ToolStripSeparator1;
    private ToolStripMenuItem withEventsField_mnuUngroupSelection;
    private ToolStripMenuItem withEventsField_mnuDocumentInfo;
    private ToolStripMenuItem withEventsField_BumpPreviewButton;
    internal ToolStripSeparator ToolStripSeparator17;
    private ToolStripMenuItem withEventsField_mnuExportQuick;
    private ToolStripMenuItem withEventsField_mnuClear;
    internal ToolStripMenuItem mnuTutorialFiles;
    private ToolStripMenuItem withEventsField_mnuNingCode;
    private ToolStripMenuItem withEventsField_mnuGumballs;

    /// <summary>
    /// Stays -1 until the Load handler copies Height into it after the saved size has been
    /// restored.
    /// </summary>
    private int m_expandedheight = -1;
    private int m_collapsedHeight = -1;
    private Size m_pasteoffset = new Size(0, 0);
    private System.Windows.Forms.Timer withEventsField_m_statusbar_timer;
    
    #endregion members

    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="GH_DocumentEditor"/> class. This should only be done once.
    /// </summary>
    public GH_DocumentEditor()
    {
      // MenuTitle is found by reflection; where the runtime Form type has no such property,
      // GetProperty returns null and nothing is set.
      if (HostUtils.RunningOnOSX)
      {
        var mi = GetType().GetProperty("MenuTitle");
        if (mi != null)
        {
          mi.SetValue(this, "Grasshopper");
        }
      }

      this.SetFloating();
      // Created before InitializeComponent, so FormShepard is already valid while the designer
      // controls are being built.
      m_shepard = new GH_FormShepard(this);
      m_statusbar_timer = new System.Windows.Forms.Timer();

      // These handlers are attached in the constructor, but Load only fires when the form is first
      // shown, so the layout restore and canvas event wiring happen then, not here.
      VisibleChanged += DocumentEditorVisibleChanged;
      KeyDown += EditorKeyDown;
      FormClosing += DocumentEditorFormClosing;
      Load += DocumentEditorFormLoad;

      // AllPaintingInWmPaint makes the form skip the separate background erase and paint
      // everything in WM_PAINT, which reduces flicker when it redraws.
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      InitializeComponent();
    }
    /// <summary>
    /// Handles the <see cref="E:System.Windows.Forms.Form.Load"/> event of the editor.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
    private void DocumentEditorFormLoad(object sender, EventArgs e)
    {
      Instances.EnforceInvariantCulture();
      GH_WindowsControlUtil.FixTextRenderingDefault(this.Controls);

      #region Set up UI

      CanvasSplitter.AdjustNeighbour();

      // The ribbon visibility and canvas toolbar state are applied before the saved geometry is
      // restored, so the form's layout is settled when Location and Size are set.
      ShowRibbonSettingChanged();
      FixCanvasToolbarState();

      RestoreDialogPositionData();
      // Captured after RestoreDialogPositionData, so this is the restored height.
      // StoreDialogPositionData saves this value in place of the real height while the window is
      // collapsed.
      m_expandedheight = Height;

      // Counterpart of SaveCustomMenuShortcuts, which the closing handler calls.
      LoadCustomMenuShortcuts();

      lblVersion.Text = Versioning.VersionString;
      lblVersion.Alignment = ToolStripItemAlignment.Right;

      #endregion

      #region Set up event watcher

      // These two subscriptions are removed in DocumentEditorFormClosing only when the form really
      // closes; a close that only hides the window keeps them.
      Canvas.DocumentChanged += CanvasDocumentChanged;
      Canvas.Document_ModifiedChanged += Canvas_DocumentModifiedChanged;

      CentralSettings.RibbonVisibleChanged += ShowRibbonSettingChanged;

      #endregion

      // Calls the handler once by hand with the current canvas document and null, so the UI
      // reflects whatever document is already on the canvas when the form loads.
      CanvasDocumentChanged(Canvas, new GH_CanvasDocumentChangedEventArgs(Canvas.Document, null));
      // Called with null sender and arguments, so that handler must not dereference either one.
      MenuDocumentsDropDownClosed(null, null);

      GH_Tooltip.EnsureTooltipForm();
    }

    #endregion constructors

    #region properties

    /// <summary>
    /// Gets the parent (owner) window. This is used by Rhino.
    /// </summary>
    public GH_FormShepard FormShepard
    {
      get { return m_shepard; }
    }

    #endregion

    #region closing and window state

    /// <summary>
    /// Closes the editor instead of merely hiding it.
    /// </summary>
    public void CloseForReal()
    {
      // The flag must be set before Close, because Close raises FormClosing synchronously and the
      // handler decides from it whether to cancel.
      m_closeForReal = true;
      Close();
    }
    /// <summary>
    /// Runs on every close attempt, including one that ends by hiding the window. Geometry,
    /// shortcuts and the thumbnail are saved first, then the document may be disabled, and focus
    /// always goes back to Rhino at the end.
    /// </summary>
    internal void DocumentEditorFormClosing(object sender, FormClosingEventArgs e)
    {
      // Both calls come before the hide-or-close decision, so layout and shortcuts are saved even
      // when the window is only hidden.
      StoreDialogPositionData();
      SaveCustomMenuShortcuts();

      if (Canvas.IsDocument)
        Canvas.Document.Thumbnail = Canvas.CreatePreview(GH_Canvas.ThumbnailSize);

      // When the remote panel is not visible, the document is disabled and the Rhino views are
      // redrawn so they repaint with the document disabled.
      if (Canvas.IsDocument && !Instances.IsRemotePanelVisible)
      {
        Canvas.Document.Enabled = false;
        Instances.ActiveRhinoDoc.Views.Redraw();
      }

      // The close is allowed through only for CloseForReal, an application exit, the owner form
      // closing, a Windows shutdown, or a full-screen window. For example, clicking the close
      // button gives CloseReason.UserClosing, so the else branch cancels the close and hides the
      // form instead.
      if (m_closeForReal ||
          e.CloseReason == CloseReason.ApplicationExitCall ||
          e.CloseReason == CloseReason.FormOwnerClosing ||
          e.CloseReason == CloseReason.WindowsShutDown ||
          WinFormsExtensions.IsFullScreen(this))
      {
        Canvas.DocumentChanged -= CanvasDocumentChanged;
        Canvas.Document_ModifiedChanged -= Canvas_DocumentModifiedChanged;
      }
      else
      {
        // Cancelling the close keeps the form instance and its canvas alive, so FadeIn can show it
        // again later.
        e.Cancel = true;
        Hide();
      }

      GH_PluginUtil.FocusOnRhino();
    }
    /// <summary>
    /// Full-screen bounds are not written, so leaving full screen does not overwrite the saved
    /// normal geometry. The ribbon height is stored in every case.
    /// </summary>
    internal void StoreDialogPositionData()
    {
      if (!WinFormsExtensions.IsFullScreen(this))
      {
        Instances.Settings.SetValue("DocEditor:State", (int)WindowState);
        Instances.Settings.SetValue("DocEditor:Location", Location);
        // The current width is kept together with the expanded height. For example, a window
        // collapsed to 80 pixels with m_expandedheight 600 is saved as (Width, 600).
        if (m_collapsed)
          Instances.Settings.SetValue("DocEditor:Size", new Size(Size.Width, m_expandedheight));
        else
          Instances.Settings.SetValue("DocEditor:Size", Size);
      }
      Instances.Settings.SetValue("Ribbon:Height", Ribbon.Height);
    }
    private void RestoreDialogPositionData()
    {
      // The default 0 equals FormWindowState.Normal, so a first run with no stored value goes
      // through the else branch.
      int state = Instances.Settings.GetValue("DocEditor:State", 0);
      if (state == (int)FormWindowState.Maximized)
      {
        WindowState = FormWindowState.Maximized;
      }
      else
      {
        // A window saved as minimized is reset to the default location (100,100) and size 720x450
        // and then restored as Normal, so it never reopens minimized.
        if (state == (int)FormWindowState.Minimized)
        {
          Instances.Settings.SetValue("DocEditor:Location", new Point(100, 100));
          Instances.Settings.SetValue("DocEditor:Size", new Size(720, 450));
        }
        WindowState = FormWindowState.Normal;
        Location = Instances.Settings.GetValue("DocEditor:Location", new Point(100, 100));
        Size = Instances.Settings.GetValue("DocEditor:Size", new Size(720, 450));
      }

      // The working area is taken from the screen that contains the restored Location. Each edge
      // is then clamped in turn. For example, with area.Right 1920, Width 720 and X 1500, X
      // becomes 1920 - 720 = 1200.
      Rectangle area = Screen.GetWorkingArea(Location);
      if (Location.X < 0)
        Location = new Point(0, Location.Y);
      if (Location.Y < 0)
        Location = new Point(Location.X, 0);
      if (Location.X > area.Right - Width)
        Location = new Point(area.Right - Width, Location.Y);
      if (Location.Y > area.Bottom - Height)
        Location = new Point(Location.X, area.Bottom - Height);

      // The stored height (default 100) is passed through Ribbon.NearestHeight before it is
      // applied, rather than used as is.
      Ribbon.Height = Ribbon.NearestHeight(Instances.Settings.GetValue("Ribbon:Height", 100));
    }

    /// <summary>
    /// Hides the editor if it sits on top of the viewports and gives focus back to the host.
    /// </summary>
    public void FadeOut()
    {
      // Does nothing while hidden. A visible editor is hidden only when it sits on top of the
      // viewports, but focus goes back to Rhino either way.
      if (!Visible) { return; }
      if (Instances.IsDocumentEditorOnTopOfViewports)
        Hide();
      GH_PluginUtil.FocusOnRhino();
    }
    /// <summary>
    /// Shows and selects the editor if it is hidden.
    /// </summary>
    public void FadeIn()
    {
      // base.Show and base.Select are called directly, bypassing any overrides of Show or Select
      // in this class.
      if (Visible) { return; }
      base.Show();
      base.Select();
    }

    /// <summary>
    /// Enables the canvas, toolbar, ribbon and menu.
    /// </summary>
    public void EnableUI()
    {
      // Mirrors DisableUI. Refresh and Invalidate repaint the canvas and ribbon at once, so the
      // change in their enabled state becomes visible.
      Canvas.ModifiersEnabled = true;
      CanvasToolbar.Enabled = true;
      Ribbon.Enabled = true;
      MainMenu.Enabled = true;
      Canvas.Refresh();
      Ribbon.Invalidate();
    }
    /// <summary>
    /// Disables the canvas, toolbar, ribbon and menu.
    /// </summary>
    public void DisableUI()
    {
      Canvas.ModifiersEnabled = false;
      CanvasToolbar.Enabled = false;
      Ribbon.Enabled = false;
      MainMenu.Enabled = false;
      Canvas.Refresh();
      Ribbon.Invalidate();
    }

    #endregion

    /// <summary>
    /// Raised on every read of MenuShortcutItems. Subscribers add their own menu items to e.Items,
    /// which extends the shortcut whitelist.
    /// </summary>
    public static event AggregateShortcutMenuItemsEventHandler AggregateShortcutMenuItems;

    /// <summary>
    /// Builds a new list on every read, so each read also raises AggregateShortcutMenuItems again.
    /// Callers in this class read it once per operation and reuse the list.
    /// </summary>
    internal List<ToolStripMenuItem> MenuShortcutItems
    {
      get
      {
        List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();

        #region build list by hand

        // Only membership in this list matters, because it is used through Contains; the order
        // here does not affect the result.
        items.Add(mnuNewDocument);
        items.Add(mnuOpenDocument);
        items.Add(mnuSaveDocument);
        items.Add(mnuSaveDocumentAs);
        items.Add(mnuSaveCopy);
        items.Add(mnuExportQuick);
        items.Add(mnuExportHiRes);
        items.Add(mnuCreateUserObject);
        items.Add(mnuDocumentProperties);
        items.Add(mnuPreferences);
        items.Add(mnuDocumentFolder);
        items.Add(mnuGHAFolder);
        items.Add(mnuUserObjectFolder);
        items.Add(mnuSettingsFolder);
        items.Add(mnuClose);

        items.Add(mnuUndo);
        items.Add(mnuRedo);

        items.Add(mnuUndoServer);

        items.Add(mnuCut);
        items.Add(mnuCopy);
        items.Add(mnuPaste);
        items.Add(mnuPasteInPlace);
        items.Add(mnuPasteInCenter);
        items.Add(mnuDelete);
        items.Add(mnuSelectAll);
        items.Add(mnuDeselectAll);
        items.Add(mnuInvertSelection);
        items.Add(mnuGrowSelection);
        items.Add(mnuGrowUpstream);
        items.Add(mnuGrowDownstream);
        items.Add(mnuShiftUpstream);
        items.Add(mnuShiftDownstream);
        items.Add(mnuPutToBack);
        items.Add(mnuBringToFront);
        items.Add(mnuMoveBackwards);
        items.Add(mnuMoveForwards);
        items.Add(mnuGroupSelection);
        items.Add(mnuUngroupSelection);
        items.Add(mnuClusterSelection);
        items.Add(mnuFind);
        items.Add(mnuCreate);
        items.Add(mnuShowCanvasToolbar);
        items.Add(mnuCategoryPanels);
        items.Add(mnuDrawSeparators);
        items.Add(mnuDrawAllComponents);
        items.Add(mnuDataViewer);
        items.Add(mnuStoreCurrentView);
        items.Add(mnuZoomSelected);
        items.Add(mnuZoomExtents);
        items.Add(mnuFocusUpperLeft);
        items.Add(mnuFocusLowerLeft);
        items.Add(mnuFocusUpperRight);
        items.Add(mnuFocusLowerRight);
        items.Add(mnuRhinoZoomSelected);
        items.Add(mnuDrawIcons);
        items.Add(mnuDrawFancyWires);
        items.Add(mnuFullNames);
        items.Add(mnuNoPreview);
        items.Add(mnuWireframePreview);
        items.Add(mnuShadedPreview);
        items.Add(mnuSelectedOnlyPreview);
        items.Add(mnuPreviewSettings);
        items.Add(mnuDrawMeshEdges);
        items.Add(mnuGumballs);
        items.Add(mnuClear);
        items.Add(mnuRecompute);
        items.Add(mnuDisableSolver);
        items.Add(mnuBakeSelected);
        items.Add(mnuSaveState);
        items.Add(mnuDisablePreviewMeshing);
        items.Add(mnuLowQualityMeshing);
        items.Add(mnuHighQualityMeshing);
        items.Add(mnuDocumentMeshQuality);
        items.Add(mnuCustomMeshQuality);
        items.Add(mnuPreviewOn);
        items.Add(mnuPreviewOff);
        items.Add(mnuTogglePreview);
        items.Add(mnuEnableSelection);
        items.Add(mnuDisableSelection);
        items.Add(mnuToggleEnableSelection);

        #endregion

        GH_MenuShortcutEventArgs e = new GH_MenuShortcutEventArgs(this);
        if (AggregateShortcutMenuItems != null)
          AggregateShortcutMenuItems(this, e);

        // Subscriber items go after the built-in ones. With no subscribers, only the items of the
        // event argument as constructed are added.
        items.AddRange(e.Items);

        return items;
      }
    }
    /// <summary>
    /// Walks each top-level menu tree and returns the whitelisted items in the order the menus show
    /// them, each with its current shortcut keys and display text.
    /// </summary>
    internal List<GH_MenuShortcut> GetMenuShortcuts()
    {
      List<GH_MenuShortcut> shortcuts = new List<GH_MenuShortcut>();

      List<ToolStripMenuItem> filter = MenuShortcutItems;

      foreach (ToolStripItem item in MainMenu.Items)
      {
        // Separators and other non-menu items at the top level are skipped.
        if (item as ToolStripMenuItem == null) { continue; }

        AppendItemsToShortcutList(string.Empty, (ToolStripMenuItem)item, shortcuts, filter);
      }

      return shortcuts;
    }
    /// <summary>
    /// Recursive, depth first: an item is added only if it is in filter, but its children are
    /// visited in every case. So a whitelisted item under a menu that is not whitelisted still
    /// appears in the list.
    /// </summary>
    private void AppendItemsToShortcutList(string root, ToolStripMenuItem item, List<GH_MenuShortcut> list, List<ToolStripMenuItem> filter)
    {
      // The path is the parent's root followed by this item's Text, exactly as shown, mnemonic
      // ampersands included.
      GH_MenuShortcut shortcut = new GH_MenuShortcut(string.Format("{0}{1}", root, item.Text));

      if (filter.Contains(item))
      {
        shortcut.Shortcut = item.ShortcutKeys;
        shortcut.ShortcutText = item.ShortcutKeyDisplayString;
        list.Add(shortcut);
      }

      foreach (ToolStripItem child in item.DropDownItems)
      {
        if (child as ToolStripMenuItem == null) { continue; }
        // Children get the parent's ItemPath plus a backslash as their root, which builds nested
        // paths one level at a time.
        AppendItemsToShortcutList(shortcut.ItemPath + "\\", (ToolStripMenuItem)child, list, filter);
      }
    }
    /// <summary>
    /// Throws on null. The whitelist is read once and shared by every ApplyToMenu call, so
    /// AggregateShortcutMenuItems is raised only once.
    /// </summary>
    internal void SetMenuShortCuts(IEnumerable<GH_MenuShortcut> shortcuts)
    {
      if (shortcuts == null)
        throw new ArgumentNullException("shortcuts");

      IEnumerable<ToolStripMenuItem> items = MenuShortcutItems;

      foreach (GH_MenuShortcut shortcut in shortcuts)
      {
        shortcut.ApplyToMenu(MainMenu, items);
      }
    }
    internal static string ShortCutXmlPath
    {
      // The file lives directly in the settings folder under a fixed name, so there is one file
      // per settings folder, shared by every editor.
      get { return Path.Combine(Folders.SettingsFolder, "grasshopper_menushortcuts.xml"); }
    }
    internal void SaveCustomMenuShortcuts()
    {
      // Any failure while creating the folder, serializing or writing is caught and discarded, so
      // closing the form carries on when the shortcuts cannot be saved.
      try
      {
        // CreateDirectory does nothing if the folder already exists, so this is only needed on the
        // first save.
        Directory.CreateDirectory(Folders.SettingsFolder);

        List<GH_MenuShortcut> shortcuts = GetMenuShortcuts();

        GH_LooseChunk chunk = new GH_LooseChunk("Shortcuts");
        // Each shortcut goes into its own child chunk named "Item", indexed 0 to Count-1. An empty
        // list produces a "Shortcuts" chunk with no children.
        for (int i = 0; i <= shortcuts.Count - 1; i++)
        {
          GH_IWriter sub = chunk.CreateChunk("Item", i);
          shortcuts[i].Write(sub);
        }

        string xml = chunk.Serialize_Xml();
        // WriteAllText replaces any existing file, so each save overwrites the previous shortcut
        // set completely.
        File.WriteAllText(ShortCutXmlPath, xml);
      }
      catch (Exception)
      {
      }
    }
  }


  #endregion class GH_DocumentEditor
}
