using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
namespace Grasshopper.GUI
{
    /// <summary>
    /// Represents a stand-alone visual document editor. In Grasshopper, this is known as the "main window".
    /// </summary>
    public partial class GH_DocumentEditor : System.Windows.Forms.Form {
        /// <summary>
        /// Docked controls are added Fill first and MainMenu last, so the menu, ribbon and splitter
        /// claim the top edge before the panel fills the rest.
        /// </summary>
        private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GH_DocumentEditor));
			this.MRUMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuRecentFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.StatusBar = new System.Windows.Forms.StatusStrip();
			this.lblMessage = new System.Windows.Forms.ToolStripStatusLabel();
			this.lblVersion = new System.Windows.Forms.ToolStripStatusLabel();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.Canvas = new Grasshopper.GUI.Canvas.GH_Canvas();
			this.CanvasToolbar = new Grasshopper.GUI.GH_Toolstrip();
			this.OpenButton = new System.Windows.Forms.ToolStripButton();
			this.SaveButton = new System.Windows.Forms.ToolStripButton();
			this.ToolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
			this.ZoomComboBox = new System.Windows.Forms.ToolStripComboBox();
			this.ZoomExtentsButton = new System.Windows.Forms.ToolStripSplitButton();
			this.btnZoomSelected = new System.Windows.Forms.ToolStripMenuItem();
			this.btnZoomUpperLeft = new System.Windows.Forms.ToolStripMenuItem();
			this.btnZoomUpperRight = new System.Windows.Forms.ToolStripMenuItem();
			this.btnZoomLowerLeft = new System.Windows.Forms.ToolStripMenuItem();
			this.btnZoomLowerRight = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.btnZoomOnPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.NamedViewsButton = new System.Windows.Forms.ToolStripSplitButton();
			this.btnViewDropDownFill = new System.Windows.Forms.ToolStripMenuItem();
			this.SketchButton = new System.Windows.Forms.ToolStripButton();
			this.PreviewMeshButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.PreviewNoMeshingButton = new System.Windows.Forms.ToolStripMenuItem();
			this.PreviewLowQualityButton = new System.Windows.Forms.ToolStripMenuItem();
			this.PreviewHighQualityButton = new System.Windows.Forms.ToolStripMenuItem();
			this.PreviewDocumentQualityButton = new System.Windows.Forms.ToolStripMenuItem();
			this.PreviewCustomQualityButton = new System.Windows.Forms.ToolStripMenuItem();
			this.EditCustomQualityButton = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
			this.BumpPreviewButton = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.PreviewSettingsButton = new System.Windows.Forms.ToolStripButton();
			this.SelectedPreviewButton = new System.Windows.Forms.ToolStripButton();
			this.ToolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
			this.ShadedButton = new System.Windows.Forms.ToolStripButton();
			this.WireframeButton = new System.Windows.Forms.ToolStripButton();
			this.PreviewOffButton = new System.Windows.Forms.ToolStripButton();
			this.ToolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
			this.CanvasSplitter = new Grasshopper.GUI.GH_Splitter();
			this.Ribbon = new Grasshopper.GUI.Ribbon.GH_Ribbon();
			this.MainMenu = new Grasshopper.GUI.GH_MenuStrip();
			this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNewDocument = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOpenDocument = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSaveDocument = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSaveDocumentAs = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSaveCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuExportQuick = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuExportHiRes = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDocumentProperties = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCreateUserObject = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRibbonLayout = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator34 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuDocumentFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSpecialFolders = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGHAFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSettingsFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUserObjectFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAutoSaveFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuPreferences = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUndo = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRedo = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUndoServer = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCut = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPasteInPlace = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPasteInCenter = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator31 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeselectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuInvertSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuModifySelection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGrowSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGrowUpstream = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGrowDownstream = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuShiftUpstream = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShiftDownstream = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuArrange = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPutToBack = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuBringToFront = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMoveBackwards = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMoveForwards = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuAlignSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuGroupSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUngroupSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuClusterSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator30 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuFind = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCreate = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuResetCanvas = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRemoteControlPanel = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShowCanvasToolbar = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCategoryPanels = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDrawSeparators = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDrawAllComponents = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDataViewer = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuObjectBrowser = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuStoreCurrentView = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRestoreView = new System.Windows.Forms.ToolStripMenuItem();
			this.NoNamedViewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuZoom = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuZoomSelected = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuZoomExtents = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFocusUpperLeft = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFocusUpperRight = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFocusLowerLeft = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFocusLowerRight = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRhinoZoomSelected = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCanvasFps = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDocumentInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDisplay = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDrawIcons = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDrawFancyWires = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuFullNames = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuPreviewMeshSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDisablePreviewMeshing = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuLowQualityMeshing = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHighQualityMeshing = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDocumentMeshQuality = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCustomMeshQuality = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuEditCustomMeshQuality = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNoPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuWireframePreview = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuShadedPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSelectedOnlyPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPreviewSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuPreviewPointFlavour = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPointStyleSimple = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPointStyleCircle = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPointStyleX = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPlaneRadius = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDrawMeshEdges = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGumballs = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuOpenGLSprites = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuWidgets = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuBlankWidgetItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuSolution = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRecompute = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuClear = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDisableSolver = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuClearIgnoreList = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuUpgradeComponents = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuBakeSelected = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSaveState = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRestoreState = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDeleteState = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuPreviewOn = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPreviewOff = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTogglePreview = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuEnableSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDisableSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuToggleEnableSelection = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuTutorialFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuGrasshopperGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuNingCode = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuExportHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDownloadSDKDocs = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuVersionHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDocuments = new System.Windows.Forms.ToolStripMenuItem();
			this.sepFps = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripSeparator33 = new System.Windows.Forms.ToolStripSeparator();
			this.StatusBar.SuspendLayout();
			this.Panel1.SuspendLayout();
			this.CanvasToolbar.SuspendLayout();
			this.MainMenu.SuspendLayout();
			this.SuspendLayout();
			//
			//MRUMenu
			//
			this.MRUMenu.AutoSize = false;
			this.MRUMenu.Font = new System.Drawing.Font("Arial", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.MRUMenu.Name = "mnuMRU";
			this.MRUMenu.OwnerItem = this.mnuRecentFiles;
			this.MRUMenu.ShowImageMargin = false;
			this.MRUMenu.ShowItemToolTips = false;
			this.MRUMenu.Size = new System.Drawing.Size(250, 450);
			//
			//mnuRecentFiles
			//
			this.mnuRecentFiles.DropDown = this.MRUMenu;
			this.mnuRecentFiles.Name = "mnuRecentFiles";
			this.mnuRecentFiles.Size = new System.Drawing.Size(243, 26);
			this.mnuRecentFiles.Text = "Recent Files";
			this.mnuRecentFiles.ToolTipText = "Display a list of recently accessed files";
			//
			//StatusBar
			//
			this.StatusBar.Font = new System.Drawing.Font("Arial", 9.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.StatusBar.GripMargin = new System.Windows.Forms.Padding(0);
			this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.lblMessage,
			this.lblVersion});
			this.StatusBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.StatusBar.Location = new System.Drawing.Point(0, 540);
			this.StatusBar.Name = "StatusBar";
			this.StatusBar.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
			this.StatusBar.Size = new System.Drawing.Size(684, 22);
			this.StatusBar.TabIndex = 4;
			//
			//lblMessage
			//
			this.lblMessage.BorderStyle = System.Windows.Forms.Border3DStyle.Etched;
			this.lblMessage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblMessage.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.lblMessage.Margin = new System.Windows.Forms.Padding(2, 2, 2, 0);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(13, 20);
			this.lblMessage.Spring = true;
			this.lblMessage.Text = "…";
			//
			//lblVersion
			//
			this.lblVersion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.lblVersion.Enabled = false;
			this.lblVersion.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(53, 17);
			this.lblVersion.Text = "<version>";
			this.lblVersion.ToolTipText = "Grasshopper version";
			//
			//Panel1
			//
			this.Panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Panel1.Controls.Add(this.Canvas);
			this.Panel1.Controls.Add(this.CanvasToolbar);
			this.Panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Panel1.Location = new System.Drawing.Point(0, 133);
			this.Panel1.Name = "Panel1";
			this.Panel1.Size = new System.Drawing.Size(684, 407);
			this.Panel1.TabIndex = 9;
			//
			//Canvas
			//
			this.Canvas.AccessibleRole = System.Windows.Forms.AccessibleRole.Pane;
			this.Canvas.ActiveInteraction = null;
			this.Canvas.ActiveObject = null;
			this.Canvas.ActiveWidget = null;
			this.Canvas.AllowDrop = true;
			this.Canvas.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Canvas.Document = null;
			this.Canvas.Location = new System.Drawing.Point(0, 31);
			this.Canvas.ModifiersEnabled = true;
			this.Canvas.Name = "Canvas";
			this.Canvas.Size = new System.Drawing.Size(680, 372);
			this.Canvas.TabIndex = 0;
			this.Canvas.ValidGraphics = true;
			//
			//CanvasToolbar
			//
			this.CanvasToolbar.ClickThrough = true;
			this.CanvasToolbar.Font = new System.Drawing.Font("Arial", 9.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.CanvasToolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.CanvasToolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.OpenButton,
			this.SaveButton,
			this.ToolStripSeparator21,
			this.ZoomComboBox,
			this.ZoomExtentsButton,
			this.NamedViewsButton,
			this.SketchButton,
			this.PreviewMeshButton,
			this.ToolStripSeparator11,
			this.PreviewSettingsButton,
			this.SelectedPreviewButton,
			this.ToolStripSeparator23,
			this.ShadedButton,
			this.WireframeButton,
			this.PreviewOffButton});
			this.CanvasToolbar.Location = new System.Drawing.Point(0, 0);
			this.CanvasToolbar.Name = "CanvasToolbar";
			this.CanvasToolbar.Size = new System.Drawing.Size(680, 31);
			this.CanvasToolbar.TabIndex = 12;
			this.CanvasToolbar.Text = "GH_Toolstrip1";
			//
			//OpenButton
			//
			this.OpenButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.OpenButton.Image = Grasshopper.Resources.Res_CanvasToolbar.OpenFile_24x24;
			this.OpenButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.OpenButton.ImageTransparentColor = Color.Magenta;
			this.OpenButton.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
			this.OpenButton.Name = "OpenButton";
			this.OpenButton.Size = new System.Drawing.Size(28, 28);
			this.OpenButton.Text = "Open";
			this.OpenButton.ToolTipText = "Open a gh or ghx file";
			//
			//SaveButton
			//
			this.SaveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.SaveButton.Image = Grasshopper.Resources.Res_CanvasToolbar.SaveFile_24x24;
			this.SaveButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.SaveButton.ImageTransparentColor = Color.Magenta;
			this.SaveButton.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
			this.SaveButton.Name = "SaveButton";
			this.SaveButton.Size = new System.Drawing.Size(28, 28);
			this.SaveButton.Text = "Open";
			this.SaveButton.ToolTipText = "Save the current file";
			//
			//ToolStripSeparator21
			//
			this.ToolStripSeparator21.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
			this.ToolStripSeparator21.Name = "ToolStripSeparator21";
			this.ToolStripSeparator21.Size = new System.Drawing.Size(6, 31);
			//
			//ZoomComboBox
			//
			this.ZoomComboBox.AutoSize = false;
			this.ZoomComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ZoomComboBox.Font = new System.Drawing.Font("Segoe UI", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.ZoomComboBox.Items.AddRange(new object[] {
			"5% ",
			"10% ",
			"25% ",
			"50% ",
			"100% ",
			"150% ",
			"200% ",
			"500% "});
			this.ZoomComboBox.Margin = new System.Windows.Forms.Padding(2, 0, 1, 0);
			this.ZoomComboBox.MaxLength = 5;
			this.ZoomComboBox.Name = "ZoomComboBox";
			this.ZoomComboBox.Size = new System.Drawing.Size(70, 25);
			this.ZoomComboBox.Text = "100% ";
			this.ZoomComboBox.ToolTipText = "Zoom factor";
			//
			//ZoomExtentsButton
			//
			this.ZoomExtentsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ZoomExtentsButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnZoomSelected,
			this.btnZoomUpperLeft,
			this.btnZoomUpperRight,
			this.btnZoomLowerLeft,
			this.btnZoomLowerRight,
			this.ToolStripSeparator4,
			this.btnZoomOnPreview});
			this.ZoomExtentsButton.Image = Grasshopper.Resources.Res_CanvasToolbar.ZoomAllObjects_20x20;
			this.ZoomExtentsButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ZoomExtentsButton.ImageTransparentColor = Color.Magenta;
			this.ZoomExtentsButton.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
			this.ZoomExtentsButton.Name = "ZoomExtentsButton";
			this.ZoomExtentsButton.Size = new System.Drawing.Size(36, 28);
			this.ZoomExtentsButton.Text = "Focus on All objects";
			this.ZoomExtentsButton.ToolTipText = "View entire document";
			//
			//btnZoomSelected
			//
			this.btnZoomSelected.Image = Grasshopper.Resources.Res_CanvasToolbar.ZoomSelectedObjects_20x20;
			this.btnZoomSelected.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnZoomSelected.Name = "btnZoomSelected";
			this.btnZoomSelected.Size = new System.Drawing.Size(182, 26);
			this.btnZoomSelected.Text = "Zoom Selected";
			this.btnZoomSelected.ToolTipText = "View all selected objects";
			//
			//btnZoomUpperLeft
			//
			this.btnZoomUpperLeft.Image = Grasshopper.Resources.Res_CanvasToolbar.Focus_UpperLeft_20x20;
			this.btnZoomUpperLeft.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnZoomUpperLeft.Name = "btnZoomUpperLeft";
			this.btnZoomUpperLeft.Size = new System.Drawing.Size(182, 26);
			this.btnZoomUpperLeft.Text = "Focus on Upper Left";
			this.btnZoomUpperLeft.ToolTipText = "View upper left corner of document";
			//
			//btnZoomUpperRight
			//
			this.btnZoomUpperRight.Image = Grasshopper.Resources.Res_CanvasToolbar.Focus_UpperRight_20x20;
			this.btnZoomUpperRight.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnZoomUpperRight.Name = "btnZoomUpperRight";
			this.btnZoomUpperRight.Size = new System.Drawing.Size(182, 26);
			this.btnZoomUpperRight.Text = "Focus on Upper Right";
			this.btnZoomUpperRight.ToolTipText = "View upper right corner of document";
			//
			//btnZoomLowerLeft
			//
			this.btnZoomLowerLeft.Image = Grasshopper.Resources.Res_CanvasToolbar.Focus_LowerLeft_20x20;
			this.btnZoomLowerLeft.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnZoomLowerLeft.Name = "btnZoomLowerLeft";
			this.btnZoomLowerLeft.Size = new System.Drawing.Size(182, 26);
			this.btnZoomLowerLeft.Text = "Focus on Lower Left";
			this.btnZoomLowerLeft.ToolTipText = "View lower left corner of document";
			//
			//btnZoomLowerRight
			//
			this.btnZoomLowerRight.Image = Grasshopper.Resources.Res_CanvasToolbar.Focus_LowerRight_20x20;
			this.btnZoomLowerRight.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnZoomLowerRight.Name = "btnZoomLowerRight";
			this.btnZoomLowerRight.Size = new System.Drawing.Size(182, 26);
			this.btnZoomLowerRight.Text = "Focus on Lower Right";
			this.btnZoomLowerRight.ToolTipText = "View lower right corner of document";
			//
			//ToolStripSeparator4
			//
			this.ToolStripSeparator4.Name = "ToolStripSeparator4";
			this.ToolStripSeparator4.Size = new System.Drawing.Size(179, 6);
			//
			//btnZoomOnPreview
			//
			this.btnZoomOnPreview.Image = Grasshopper.Resources.Res_MainMenu.ZoomOnPreview_20x20;
			this.btnZoomOnPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnZoomOnPreview.Name = "btnZoomOnPreview";
			this.btnZoomOnPreview.Size = new System.Drawing.Size(182, 26);
			this.btnZoomOnPreview.Text = "Zoom on Preview";
			this.btnZoomOnPreview.ToolTipText = "Focus on the selected preview geometry";
			//
			//NamedViewsButton
			//
			this.NamedViewsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.NamedViewsButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.btnViewDropDownFill});
			this.NamedViewsButton.Image = Grasshopper.Resources.Res_CanvasToolbar.NamedView_24x24;
			this.NamedViewsButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.NamedViewsButton.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
			this.NamedViewsButton.Name = "NamedViewsButton";
			this.NamedViewsButton.Size = new System.Drawing.Size(40, 28);
			this.NamedViewsButton.Text = "Add View";
			this.NamedViewsButton.ToolTipText = "Add named view…";
			//
			//btnViewDropDownFill
			//
			this.btnViewDropDownFill.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.btnViewDropDownFill.Name = "btnViewDropDownFill";
			this.btnViewDropDownFill.Size = new System.Drawing.Size(147, 22);
			this.btnViewDropDownFill.Text = "Drop-down filler";
			//
			//SketchButton
			//
			this.SketchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.SketchButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Sketch_24x24;
			this.SketchButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.SketchButton.ImageTransparentColor = Color.Magenta;
			this.SketchButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.SketchButton.Name = "SketchButton";
			this.SketchButton.Size = new System.Drawing.Size(28, 28);
			this.SketchButton.Text = "Sketch";
			this.SketchButton.ToolTipText = "Create a new sketch object";
			//
			//PreviewMeshButton
			//
			this.PreviewMeshButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.PreviewMeshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.PreviewMeshButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.PreviewNoMeshingButton,
			this.PreviewLowQualityButton,
			this.PreviewHighQualityButton,
			this.PreviewDocumentQualityButton,
			this.PreviewCustomQualityButton,
			this.EditCustomQualityButton,
			this.ToolStripSeparator17,
			this.BumpPreviewButton});
			this.PreviewMeshButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshSmooth_24x24;
			this.PreviewMeshButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.PreviewMeshButton.ImageTransparentColor = Color.Magenta;
			this.PreviewMeshButton.Name = "PreviewMeshButton";
			this.PreviewMeshButton.Size = new System.Drawing.Size(37, 28);
			this.PreviewMeshButton.Text = "Preview Mesh Quality";
			//
			//PreviewNoMeshingButton
			//
			this.PreviewNoMeshingButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshNone_24x24;
			this.PreviewNoMeshingButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.PreviewNoMeshingButton.Name = "PreviewNoMeshingButton";
			this.PreviewNoMeshingButton.Size = new System.Drawing.Size(179, 30);
			this.PreviewNoMeshingButton.Text = "Disable Meshing";
			this.PreviewNoMeshingButton.ToolTipText = "Do not compute preview meshes";
			//
			//PreviewLowQualityButton
			//
			this.PreviewLowQualityButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshCoarse_24x24;
			this.PreviewLowQualityButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.PreviewLowQualityButton.Name = "PreviewLowQualityButton";
			this.PreviewLowQualityButton.Size = new System.Drawing.Size(179, 30);
			this.PreviewLowQualityButton.Text = "Low Quality";
			this.PreviewLowQualityButton.ToolTipText = "Fast and coarse preview meshing";
			//
			//PreviewHighQualityButton
			//
			this.PreviewHighQualityButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshSmooth_24x24;
			this.PreviewHighQualityButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.PreviewHighQualityButton.Name = "PreviewHighQualityButton";
			this.PreviewHighQualityButton.Size = new System.Drawing.Size(179, 30);
			this.PreviewHighQualityButton.Text = "High Quality";
			this.PreviewHighQualityButton.ToolTipText = "Slow and smooth preview meshing";
			//
			//PreviewDocumentQualityButton
			//
			this.PreviewDocumentQualityButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshDocument_24x24;
			this.PreviewDocumentQualityButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.PreviewDocumentQualityButton.Name = "PreviewDocumentQualityButton";
			this.PreviewDocumentQualityButton.Size = new System.Drawing.Size(179, 30);
			this.PreviewDocumentQualityButton.Text = "Document Quality";
			this.PreviewDocumentQualityButton.ToolTipText = "Use the Rhino document meshing settings";
			//
			//PreviewCustomQualityButton
			//
			this.PreviewCustomQualityButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshCustom_24x24;
			this.PreviewCustomQualityButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.PreviewCustomQualityButton.Name = "PreviewCustomQualityButton";
			this.PreviewCustomQualityButton.Size = new System.Drawing.Size(179, 30);
			this.PreviewCustomQualityButton.Text = "Custom Quality";
			this.PreviewCustomQualityButton.ToolTipText = "Use custom mesh quality";
			//
			//EditCustomQualityButton
			//
			this.EditCustomQualityButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.EditCustomQualityButton.Name = "EditCustomQualityButton";
			this.EditCustomQualityButton.Size = new System.Drawing.Size(179, 30);
			this.EditCustomQualityButton.Text = "Edit Custom Quality…";
			this.EditCustomQualityButton.ToolTipText = "Modify the custom mesh quality";
			//
			//ToolStripSeparator17
			//
			this.ToolStripSeparator17.Name = "ToolStripSeparator17";
			this.ToolStripSeparator17.Size = new System.Drawing.Size(176, 6);
			//
			//BumpPreviewButton
			//
			this.BumpPreviewButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_BumpZBuffer_24x24;
			this.BumpPreviewButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.BumpPreviewButton.Name = "BumpPreviewButton";
			this.BumpPreviewButton.Size = new System.Drawing.Size(179, 30);
			this.BumpPreviewButton.Text = "Bump Preview";
			this.BumpPreviewButton.ToolTipText = "When checked, points and curves will be drawn slightly closer than they actually" + " are";
			//
			//ToolStripSeparator11
			//
			this.ToolStripSeparator11.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.ToolStripSeparator11.Name = "ToolStripSeparator11";
			this.ToolStripSeparator11.Size = new System.Drawing.Size(6, 31);
			//
			//PreviewSettingsButton
			//
			this.PreviewSettingsButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.PreviewSettingsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.PreviewSettingsButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_Settings_24x24;
			this.PreviewSettingsButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.PreviewSettingsButton.ImageTransparentColor = Color.Magenta;
			this.PreviewSettingsButton.Name = "PreviewSettingsButton";
			this.PreviewSettingsButton.Size = new System.Drawing.Size(28, 28);
			this.PreviewSettingsButton.Text = "Document preview settings…";
			//
			//SelectedPreviewButton
			//
			this.SelectedPreviewButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.SelectedPreviewButton.Checked = true;
			this.SelectedPreviewButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.SelectedPreviewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.SelectedPreviewButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_Selected_Filter_24x24;
			this.SelectedPreviewButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.SelectedPreviewButton.ImageTransparentColor = Color.Magenta;
			this.SelectedPreviewButton.Name = "SelectedPreviewButton";
			this.SelectedPreviewButton.Size = new System.Drawing.Size(28, 28);
			this.SelectedPreviewButton.Text = "Selected";
			this.SelectedPreviewButton.ToolTipText = "Only draw preview geometry for selected objects";
			//
			//ToolStripSeparator23
			//
			this.ToolStripSeparator23.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.ToolStripSeparator23.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.ToolStripSeparator23.Name = "ToolStripSeparator23";
			this.ToolStripSeparator23.Size = new System.Drawing.Size(6, 31);
			//
			//ShadedButton
			//
			this.ShadedButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.ShadedButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ShadedButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_Shaded_24x24;
			this.ShadedButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.ShadedButton.ImageTransparentColor = Color.Magenta;
			this.ShadedButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.ShadedButton.Name = "ShadedButton";
			this.ShadedButton.Size = new System.Drawing.Size(28, 28);
			this.ShadedButton.Text = "Shaded";
			this.ShadedButton.ToolTipText = "Draw shaded preview geometry";
			//
			//WireframeButton
			//
			this.WireframeButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.WireframeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.WireframeButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_Wireframe_24x24;
			this.WireframeButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.WireframeButton.ImageTransparentColor = Color.Magenta;
			this.WireframeButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 2);
			this.WireframeButton.Name = "WireframeButton";
			this.WireframeButton.Size = new System.Drawing.Size(28, 28);
			this.WireframeButton.Text = "Wireframe";
			this.WireframeButton.ToolTipText = "Draw wireframe preview geometry";
			//
			//PreviewOffButton
			//
			this.PreviewOffButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.PreviewOffButton.Checked = true;
			this.PreviewOffButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.PreviewOffButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.PreviewOffButton.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_Off_24x24;
			this.PreviewOffButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.PreviewOffButton.ImageTransparentColor = Color.Magenta;
			this.PreviewOffButton.Name = "PreviewOffButton";
			this.PreviewOffButton.Size = new System.Drawing.Size(28, 28);
			this.PreviewOffButton.Text = "Preview Off";
			this.PreviewOffButton.ToolTipText = "Don't draw any preview geometry";
			//
			//ToolStripSeparator20
			//
			this.ToolStripSeparator20.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.ToolStripSeparator20.Name = "ToolStripSeparator20";
			this.ToolStripSeparator20.Size = new System.Drawing.Size(6, 31);
			//
			//CanvasSplitter
			//
			this.CanvasSplitter.BackColor = System.Drawing.SystemColors.Control;
			this.CanvasSplitter.Cursor = Cursors.HSplit;
			this.CanvasSplitter.Dock = System.Windows.Forms.DockStyle.Top;
			this.CanvasSplitter.Location = new System.Drawing.Point(0, 128);
			this.CanvasSplitter.MaxSize = 200;
			this.CanvasSplitter.MinSize = 50;
			this.CanvasSplitter.Name = "CanvasSplitter";
			this.CanvasSplitter.Size = new System.Drawing.Size(684, 5);
			this.CanvasSplitter.TabIndex = 4;
			//
			//Ribbon
			//
			this.Ribbon.AccessibleRole = System.Windows.Forms.AccessibleRole.PageTab;
			this.Ribbon.ActiveObject = null;
			this.Ribbon.ActiveTab = null;
			this.Ribbon.ActiveTabIndex = -1;
			this.Ribbon.ActiveTabName = System.String.Empty;
			this.Ribbon.AllowDrop = true;
			this.Ribbon.Dock = System.Windows.Forms.DockStyle.Top;
			this.Ribbon.Location = new System.Drawing.Point(0, 24);
			this.Ribbon.Name = "Ribbon";
			this.Ribbon.Size = new System.Drawing.Size(684, 104);
			this.Ribbon.TabIndex = 10;
			this.Ribbon.TooltipDelay = 350;
			//
			//MainMenu
			//
			this.MainMenu.AccessibleRole = System.Windows.Forms.AccessibleRole.MenuBar;
			this.MainMenu.ClickThrough = true;
			this.MainMenu.Font = new System.Drawing.Font("Arial", 9.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
			this.MainMenu.GripMargin = new System.Windows.Forms.Padding(0);
			this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuFile,
			this.mnuEdit,
			this.mnuView,
			this.mnuDisplay,
			this.mnuSolution,
			this.mnuHelp,
			this.mnuDocuments});
			this.MainMenu.Location = new System.Drawing.Point(0, 0);
			this.MainMenu.Name = "MainMenu";
			this.MainMenu.Size = new System.Drawing.Size(684, 24);
			this.MainMenu.TabIndex = 11;
			this.MainMenu.Text = "MainMenu";
			//
			//mnuFile
			//
			this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuNewDocument,
			this.mnuOpenDocument,
			this.mnuRecentFiles,
			this.ToolStripSeparator25,
			this.mnuSaveDocument,
			this.mnuSaveDocumentAs,
			this.mnuSaveCopy,
			this.ToolStripSeparator1,
			this.mnuExportQuick,
			this.mnuExportHiRes,
			this.mnuDocumentProperties,
			this.ToolStripSeparator8,
			this.mnuCreateUserObject,
			this.mnuRibbonLayout,
			this.ToolStripSeparator34,
			this.mnuDocumentFolder,
			this.mnuSpecialFolders,
			this.ToolStripSeparator7,
			this.mnuPreferences,
			this.mnuClose});
			this.mnuFile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuFile.Name = "mnuFile";
			this.mnuFile.Size = new System.Drawing.Size(35, 20);
			this.mnuFile.Text = "File";
			//
			//mnuNewDocument
			//
			this.mnuNewDocument.Image = Grasshopper.Resources.Res_MainMenu.NewFile_20x20;
			this.mnuNewDocument.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuNewDocument.Name = "mnuNewDocument";
			this.mnuNewDocument.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N);
			this.mnuNewDocument.Size = new System.Drawing.Size(243, 26);
			this.mnuNewDocument.Text = "New Document";
			this.mnuNewDocument.ToolTipText = "Create a new Grasshopper document";
			//
			//mnuOpenDocument
			//
			this.mnuOpenDocument.Image = Grasshopper.Resources.Res_MainMenu.Open_20x20;
			this.mnuOpenDocument.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuOpenDocument.Name = "mnuOpenDocument";
			this.mnuOpenDocument.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O);
			this.mnuOpenDocument.Size = new System.Drawing.Size(243, 26);
			this.mnuOpenDocument.Text = "Open Document…";
			this.mnuOpenDocument.ToolTipText = "Open an existing Grasshopper document";
			//
			//ToolStripSeparator25
			//
			this.ToolStripSeparator25.Name = "ToolStripSeparator25";
			this.ToolStripSeparator25.Size = new System.Drawing.Size(240, 6);
			//
			//mnuSaveDocument
			//
			this.mnuSaveDocument.Image = Grasshopper.Resources.Res_MainMenu.Save_20x20;
			this.mnuSaveDocument.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuSaveDocument.Name = "mnuSaveDocument";
			this.mnuSaveDocument.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
			this.mnuSaveDocument.Size = new System.Drawing.Size(243, 26);
			this.mnuSaveDocument.Text = "Save Document";
			this.mnuSaveDocument.ToolTipText = "Save the currently active document";
			//
			//mnuSaveDocumentAs
			//
			this.mnuSaveDocumentAs.Image = Grasshopper.Resources.Res_MainMenu.SaveAs_20x20;
			this.mnuSaveDocumentAs.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuSaveDocumentAs.Name = "mnuSaveDocumentAs";
			this.mnuSaveDocumentAs.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.S);
			this.mnuSaveDocumentAs.Size = new System.Drawing.Size(243, 26);
			this.mnuSaveDocumentAs.Text = "Save Document As…";
			this.mnuSaveDocumentAs.ToolTipText = "Save the currently active document under a different name";
			//
			//mnuSaveCopy
			//
			this.mnuSaveCopy.Name = "mnuSaveCopy";
			this.mnuSaveCopy.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.S);
			this.mnuSaveCopy.Size = new System.Drawing.Size(243, 26);
			this.mnuSaveCopy.Text = "Save Backup";
			this.mnuSaveCopy.ToolTipText = "Save a time-stamped copy of the current document";
			//
			//ToolStripSeparator1
			//
			this.ToolStripSeparator1.Name = "ToolStripSeparator1";
			this.ToolStripSeparator1.Size = new System.Drawing.Size(240, 6);
			//
			//mnuExportQuick
			//
			this.mnuExportQuick.Image = Grasshopper.Resources.Res_MainMenu.ExportQuickImage_20x20;
			this.mnuExportQuick.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuExportQuick.Name = "mnuExportQuick";
			this.mnuExportQuick.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.Q);
			this.mnuExportQuick.Size = new System.Drawing.Size(243, 26);
			this.mnuExportQuick.Text = "Export Quick Image...";
			this.mnuExportQuick.ToolTipText = "Export the Canvas as an image";
			//
			//mnuExportHiRes
			//
			this.mnuExportHiRes.Image = Grasshopper.Resources.Res_MainMenu.ExportHighResolution_20x20;
			this.mnuExportHiRes.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuExportHiRes.Name = "mnuExportHiRes";
			this.mnuExportHiRes.Size = new System.Drawing.Size(243, 26);
			this.mnuExportHiRes.Text = "Export Hi-Res Image…";
			this.mnuExportHiRes.ToolTipText = "Export the current document as a high-resolution image";
			//
			//mnuDocumentProperties
			//
			this.mnuDocumentProperties.Name = "mnuDocumentProperties";
			this.mnuDocumentProperties.Size = new System.Drawing.Size(243, 26);
			this.mnuDocumentProperties.Text = "Document Properties…";
			//
			//ToolStripSeparator8
			//
			this.ToolStripSeparator8.Name = "ToolStripSeparator8";
			this.ToolStripSeparator8.Size = new System.Drawing.Size(240, 6);
			//
			//mnuCreateUserObject
			//
			this.mnuCreateUserObject.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuCreateUserObject.Name = "mnuCreateUserObject";
			this.mnuCreateUserObject.Size = new System.Drawing.Size(243, 26);
			this.mnuCreateUserObject.Text = "Create User Object…";
			//
			//mnuRibbonLayout
			//
			this.mnuRibbonLayout.Image = Grasshopper.Resources.Res_MainMenu.RibbonLayout_20x20;
			this.mnuRibbonLayout.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuRibbonLayout.Name = "mnuRibbonLayout";
			this.mnuRibbonLayout.Size = new System.Drawing.Size(243, 26);
			this.mnuRibbonLayout.Text = "Ribbon Layout";
			//
			//ToolStripSeparator34
			//
			this.ToolStripSeparator34.Name = "ToolStripSeparator34";
			this.ToolStripSeparator34.Size = new System.Drawing.Size(240, 6);
			//
			//mnuDocumentFolder
			//
			this.mnuDocumentFolder.Image = Grasshopper.Resources.Res_MainMenu.SpecialFolder_20x20;
			this.mnuDocumentFolder.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDocumentFolder.Name = "mnuDocumentFolder";
			this.mnuDocumentFolder.Size = new System.Drawing.Size(243, 26);
			this.mnuDocumentFolder.Text = "Show In Folder";
			this.mnuDocumentFolder.ToolTipText = "Open the folder containing the current document";
			//
			//mnuSpecialFolders
			//
			this.mnuSpecialFolders.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuGHAFolder,
			this.mnuSettingsFolder,
			this.mnuUserObjectFolder,
			this.mnuAutoSaveFolder});
			this.mnuSpecialFolders.Image = Grasshopper.Resources.Res_MainMenu.SpecialFolder_20x20;
			this.mnuSpecialFolders.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuSpecialFolders.Name = "mnuSpecialFolders";
			this.mnuSpecialFolders.Size = new System.Drawing.Size(243, 26);
			this.mnuSpecialFolders.Text = "Special Folders";
			this.mnuSpecialFolders.ToolTipText = "Provides access to important Grasshopper folders";
			//
			//mnuGHAFolder
			//
			this.mnuGHAFolder.Image = Grasshopper.Resources.Res_MainMenu.SpecialFolder_20x20;
			this.mnuGHAFolder.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuGHAFolder.Name = "mnuGHAFolder";
			this.mnuGHAFolder.Size = new System.Drawing.Size(169, 26);
			this.mnuGHAFolder.Text = "Components Folder";
			this.mnuGHAFolder.ToolTipText = "Open the folder that contains 3rd party Component Libraries";
			//
			//mnuSettingsFolder
			//
			this.mnuSettingsFolder.Image = Grasshopper.Resources.Res_MainMenu.SpecialFolder_20x20;
			this.mnuSettingsFolder.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuSettingsFolder.Name = "mnuSettingsFolder";
			this.mnuSettingsFolder.Size = new System.Drawing.Size(169, 26);
			this.mnuSettingsFolder.Text = "Settings Folder";
			this.mnuSettingsFolder.ToolTipText = "Open the folder that contains all the Grasshopper user settings";
			//
			//mnuUserObjectFolder
			//
			this.mnuUserObjectFolder.Image = Grasshopper.Resources.Res_MainMenu.SpecialFolder_20x20;
			this.mnuUserObjectFolder.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuUserObjectFolder.Name = "mnuUserObjectFolder";
			this.mnuUserObjectFolder.Size = new System.Drawing.Size(169, 26);
			this.mnuUserObjectFolder.Text = "User Object Folder";
			this.mnuUserObjectFolder.ToolTipText = "Open the folder that contains all the User Objects";
			//
			//mnuAutoSaveFolder
			//
			this.mnuAutoSaveFolder.Image = Grasshopper.Resources.Res_MainMenu.SpecialFolder_20x20;
			this.mnuAutoSaveFolder.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuAutoSaveFolder.Name = "mnuAutoSaveFolder";
			this.mnuAutoSaveFolder.Size = new System.Drawing.Size(169, 26);
			this.mnuAutoSaveFolder.Text = "AutoSave Folder";
			//
			//ToolStripSeparator7
			//
			this.ToolStripSeparator7.Name = "ToolStripSeparator7";
			this.ToolStripSeparator7.Size = new System.Drawing.Size(240, 6);
			//
			//mnuPreferences
			//
			this.mnuPreferences.Name = "mnuPreferences";
			this.mnuPreferences.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.P);
			this.mnuPreferences.Size = new System.Drawing.Size(243, 26);
			this.mnuPreferences.Text = "Preferences…";
			this.mnuPreferences.ToolTipText = "Show the Grasshopper preferences window";
			//
			//mnuClose
			//
			this.mnuClose.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuClose.Name = "mnuClose";
			this.mnuClose.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W);
			this.mnuClose.Size = new System.Drawing.Size(243, 26);
			this.mnuClose.Text = "Close";
			//
			//mnuEdit
			//
			this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuUndo,
			this.mnuRedo,
			this.mnuUndoServer,
			this.ToolStripSeparator3,
			this.mnuCut,
			this.mnuCopy,
			this.mnuPaste,
			this.mnuPasteInPlace,
			this.mnuPasteInCenter,
			this.mnuDelete,
			this.ToolStripSeparator31,
			this.mnuSelectAll,
			this.mnuDeselectAll,
			this.mnuInvertSelection,
			this.mnuModifySelection,
			this.mnuArrange,
			this.ToolStripSeparator5,
			this.mnuGroupSelection,
			this.mnuUngroupSelection,
			this.mnuClusterSelection,
			this.ToolStripSeparator30,
			this.mnuFind,
			this.mnuCreate});
			this.mnuEdit.Name = "mnuEdit";
			this.mnuEdit.Size = new System.Drawing.Size(37, 20);
			this.mnuEdit.Text = "Edit";
			//
			//mnuUndo
			//
			this.mnuUndo.Image = Grasshopper.Resources.Res_MainMenu.Undo_20x20;
			this.mnuUndo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuUndo.Name = "mnuUndo";
			this.mnuUndo.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z);
			this.mnuUndo.Size = new System.Drawing.Size(213, 26);
			this.mnuUndo.Text = "Undo";
			//
			//mnuRedo
			//
			this.mnuRedo.Image = Grasshopper.Resources.Res_MainMenu.Redo_20x20;
			this.mnuRedo.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuRedo.Name = "mnuRedo";
			this.mnuRedo.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y);
			this.mnuRedo.Size = new System.Drawing.Size(213, 26);
			this.mnuRedo.Text = "Redo";
			//
			//mnuUndoServer
			//
			this.mnuUndoServer.Name = "mnuUndoServer";
			this.mnuUndoServer.Size = new System.Drawing.Size(213, 26);
			this.mnuUndoServer.Text = "Undo Server…";
			this.mnuUndoServer.Visible = false;
			//
			//ToolStripSeparator3
			//
			this.ToolStripSeparator3.Name = "ToolStripSeparator3";
			this.ToolStripSeparator3.Size = new System.Drawing.Size(210, 6);
			//
			//mnuCut
			//
			this.mnuCut.Image = Grasshopper.Resources.Res_MainMenu.Cut_20x20;
			this.mnuCut.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuCut.Name = "mnuCut";
			this.mnuCut.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X);
			this.mnuCut.Size = new System.Drawing.Size(213, 26);
			this.mnuCut.Text = "Cut";
			this.mnuCut.ToolTipText = "Cut the selected objects and place them in the clipboard";
			//
			//mnuCopy
			//
			this.mnuCopy.Image = Grasshopper.Resources.Res_MainMenu.Copy_20x20;
			this.mnuCopy.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuCopy.Name = "mnuCopy";
			this.mnuCopy.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C);
			this.mnuCopy.Size = new System.Drawing.Size(213, 26);
			this.mnuCopy.Text = "Copy";
			this.mnuCopy.ToolTipText = "Copy the selected objects into the clipboard";
			//
			//mnuPaste
			//
			this.mnuPaste.Image = Grasshopper.Resources.Res_MainMenu.Paste_20x20;
			this.mnuPaste.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPaste.Name = "mnuPaste";
			this.mnuPaste.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V);
			this.mnuPaste.Size = new System.Drawing.Size(213, 26);
			this.mnuPaste.Text = "Paste";
			this.mnuPaste.ToolTipText = "Paste objects from the clipboard";
			//
			//mnuPasteInPlace
			//
			this.mnuPasteInPlace.Image = Grasshopper.Resources.Res_MainMenu.PasteInPlace_20x20;
			this.mnuPasteInPlace.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPasteInPlace.Name = "mnuPasteInPlace";
			this.mnuPasteInPlace.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.V);
			this.mnuPasteInPlace.Size = new System.Drawing.Size(213, 26);
			this.mnuPasteInPlace.Text = "Paste In Place";
			this.mnuPasteInPlace.ToolTipText = "Paste objects from the clipboard in their original location";
			//
			//mnuPasteInCenter
			//
			this.mnuPasteInCenter.Image = Grasshopper.Resources.Res_MainMenu.PasteInCenter_20x20;
			this.mnuPasteInCenter.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPasteInCenter.Name = "mnuPasteInCenter";
			this.mnuPasteInCenter.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.V);
			this.mnuPasteInCenter.Size = new System.Drawing.Size(213, 26);
			this.mnuPasteInCenter.Text = "Paste In Center";
			this.mnuPasteInCenter.ToolTipText = "Paste objects from the clipboard into the center of the canvas";
			//
			//mnuDelete
			//
			this.mnuDelete.Image = Grasshopper.Resources.Res_MainMenu.Delete_20x20;
			this.mnuDelete.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDelete.Name = "mnuDelete";
			this.mnuDelete.ShortcutKeys = Rhino.Runtime.HostUtils.RunningOnOSX ? Keys.Back : Keys.Delete;
			this.mnuDelete.Size = new System.Drawing.Size(213, 26);
			this.mnuDelete.Text = "Delete";
			this.mnuDelete.ToolTipText = "Delete all selected objects from the active document";
			//
			//ToolStripSeparator31
			//
			this.ToolStripSeparator31.Name = "ToolStripSeparator31";
			this.ToolStripSeparator31.Size = new System.Drawing.Size(210, 6);
			//
			//mnuSelectAll
			//
			this.mnuSelectAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuSelectAll.Name = "mnuSelectAll";
			this.mnuSelectAll.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A);
			this.mnuSelectAll.Size = new System.Drawing.Size(213, 26);
			this.mnuSelectAll.Text = "Select All";
			this.mnuSelectAll.ToolTipText = "Select all objects in the active document";
			//
			//mnuDeselectAll
			//
			this.mnuDeselectAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDeselectAll.Name = "mnuDeselectAll";
			this.mnuDeselectAll.ShortcutKeyDisplayString = "Ctrl+D, Escape";
			this.mnuDeselectAll.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control);
			this.mnuDeselectAll.Size = new System.Drawing.Size(213, 26);
			this.mnuDeselectAll.Text = "Deselect All";
			this.mnuDeselectAll.ToolTipText = "Deselect all the objects in the active document";
			//
			//mnuInvertSelection
			//
			this.mnuInvertSelection.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuInvertSelection.Name = "mnuInvertSelection";
			this.mnuInvertSelection.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.I);
			this.mnuInvertSelection.Size = new System.Drawing.Size(213, 26);
			this.mnuInvertSelection.Text = "Invert Selection";
			this.mnuInvertSelection.ToolTipText = "Invert the selected state of all objects in the active document";
			//
			//mnuModifySelection
			//
			this.mnuModifySelection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuGrowSelection,
			this.mnuGrowUpstream,
			this.mnuGrowDownstream,
			this.ToolStripSeparator10,
			this.mnuShiftUpstream,
			this.mnuShiftDownstream});
			this.mnuModifySelection.Name = "mnuModifySelection";
			this.mnuModifySelection.Size = new System.Drawing.Size(213, 26);
			this.mnuModifySelection.Text = "Modify Selection";
			//
			//mnuGrowSelection
			//
			this.mnuGrowSelection.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuGrowSelection.Name = "mnuGrowSelection";
			this.mnuGrowSelection.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.A);
			this.mnuGrowSelection.Size = new System.Drawing.Size(241, 22);
			this.mnuGrowSelection.Text = "Grow Selection";
			this.mnuGrowSelection.ToolTipText = "Select all inputs and outputs for the current selection";
			//
			//mnuGrowUpstream
			//
			this.mnuGrowUpstream.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuGrowUpstream.Name = "mnuGrowUpstream";
			this.mnuGrowUpstream.ShortcutKeys = (System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton) | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.Control);
			this.mnuGrowUpstream.Size = new System.Drawing.Size(241, 22);
			this.mnuGrowUpstream.Text = "Grow Upstream";
			this.mnuGrowUpstream.ToolTipText = "Select all inputs for the current selection";
			//
			//mnuGrowDownstream
			//
			this.mnuGrowDownstream.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuGrowDownstream.Name = "mnuGrowDownstream";
			this.mnuGrowDownstream.ShortcutKeys = (System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton) | System.Windows.Forms.Keys.MButton) | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.Shift) | System.Windows.Forms.Keys.Control);
			this.mnuGrowDownstream.Size = new System.Drawing.Size(241, 22);
			this.mnuGrowDownstream.Text = "Grow Downstream";
			this.mnuGrowDownstream.ToolTipText = "Select all outputs for the current selection";
			//
			//ToolStripSeparator10
			//
			this.ToolStripSeparator10.Name = "ToolStripSeparator10";
			this.ToolStripSeparator10.Size = new System.Drawing.Size(238, 6);
			//
			//mnuShiftUpstream
			//
			this.mnuShiftUpstream.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuShiftUpstream.Name = "mnuShiftUpstream";
			this.mnuShiftUpstream.ShortcutKeys = (System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton) | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.Control);
			this.mnuShiftUpstream.Size = new System.Drawing.Size(241, 22);
			this.mnuShiftUpstream.Text = "Shift Upstream";
			this.mnuShiftUpstream.ToolTipText = "Select the inputs for the current selection";
			//
			//mnuShiftDownstream
			//
			this.mnuShiftDownstream.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuShiftDownstream.Name = "mnuShiftDownstream";
			this.mnuShiftDownstream.ShortcutKeys = (System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton) | System.Windows.Forms.Keys.MButton) | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.Control);
			this.mnuShiftDownstream.Size = new System.Drawing.Size(241, 22);
			this.mnuShiftDownstream.Text = "Shift Downstream";
			this.mnuShiftDownstream.ToolTipText = "Select all outputs for the current selection";
			//
			//mnuArrange
			//
			this.mnuArrange.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuPutToBack,
			this.mnuBringToFront,
			this.mnuMoveBackwards,
			this.mnuMoveForwards,
			this.ToolStripSeparator19,
			this.mnuAlignSelection});
			this.mnuArrange.Name = "mnuArrange";
			this.mnuArrange.Size = new System.Drawing.Size(213, 26);
			this.mnuArrange.Text = "Arrange";
			this.mnuArrange.ToolTipText = "Modify the z-depth of selected objects";
			//
			//mnuPutToBack
			//
			this.mnuPutToBack.Image = Grasshopper.Resources.Res_MainMenu.Arrange_MoveToBottom_20x20;
			this.mnuPutToBack.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPutToBack.Name = "mnuPutToBack";
			this.mnuPutToBack.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B);
			this.mnuPutToBack.Size = new System.Drawing.Size(223, 26);
			this.mnuPutToBack.Text = "Put To Back";
			this.mnuPutToBack.ToolTipText = "Put selection to the back of the visual layers";
			//
			//mnuBringToFront
			//
			this.mnuBringToFront.Image = Grasshopper.Resources.Res_MainMenu.Arrange_MoveToTop_20x20;
			this.mnuBringToFront.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuBringToFront.Name = "mnuBringToFront";
			this.mnuBringToFront.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F);
			this.mnuBringToFront.Size = new System.Drawing.Size(223, 26);
			this.mnuBringToFront.Text = "Bring To Front";
			this.mnuBringToFront.ToolTipText = "Bring selection to the front of the visual layers";
			//
			//mnuMoveBackwards
			//
			this.mnuMoveBackwards.Image = Grasshopper.Resources.Res_MainMenu.Arrange_MoveDown_20x20;
			this.mnuMoveBackwards.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuMoveBackwards.Name = "mnuMoveBackwards";
			this.mnuMoveBackwards.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.B);
			this.mnuMoveBackwards.Size = new System.Drawing.Size(223, 26);
			this.mnuMoveBackwards.Text = "Move Backwards";
			this.mnuMoveBackwards.ToolTipText = "Move selection down one visual layer";
			//
			//mnuMoveForwards
			//
			this.mnuMoveForwards.Image = Grasshopper.Resources.Res_MainMenu.Arrange_MoveUp_20x20;
			this.mnuMoveForwards.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuMoveForwards.Name = "mnuMoveForwards";
			this.mnuMoveForwards.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.F);
			this.mnuMoveForwards.Size = new System.Drawing.Size(223, 26);
			this.mnuMoveForwards.Text = "Move Forwards";
			this.mnuMoveForwards.ToolTipText = "Move selection up one visual layer";
			//
			//ToolStripSeparator19
			//
			this.ToolStripSeparator19.Name = "ToolStripSeparator19";
			this.ToolStripSeparator19.Size = new System.Drawing.Size(220, 6);
			//
			//mnuAlignSelection
			//
			this.mnuAlignSelection.Enabled = false;
			this.mnuAlignSelection.Name = "mnuAlignSelection";
			this.mnuAlignSelection.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.W);
			this.mnuAlignSelection.Size = new System.Drawing.Size(223, 26);
			this.mnuAlignSelection.Text = "Align Selection";
			//
			//ToolStripSeparator5
			//
			this.ToolStripSeparator5.Name = "ToolStripSeparator5";
			this.ToolStripSeparator5.Size = new System.Drawing.Size(210, 6);
			//
			//mnuGroupSelection
			//
			this.mnuGroupSelection.Image = Grasshopper.Resources.Res_MainMenu.Group_20x20;
			this.mnuGroupSelection.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuGroupSelection.Name = "mnuGroupSelection";
			this.mnuGroupSelection.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.G);
			this.mnuGroupSelection.Size = new System.Drawing.Size(213, 26);
			this.mnuGroupSelection.Text = "Group";
			this.mnuGroupSelection.ToolTipText = "Create a group from the current selection.";
			//
			//mnuUngroupSelection
			//
			this.mnuUngroupSelection.Image = Grasshopper.Resources.Res_MainMenu.Ungroup_20x20;
			this.mnuUngroupSelection.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuUngroupSelection.Name = "mnuUngroupSelection";
			this.mnuUngroupSelection.ShortcutKeys = (System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control) | System.Windows.Forms.Keys.G);
			this.mnuUngroupSelection.Size = new System.Drawing.Size(213, 26);
			this.mnuUngroupSelection.Text = "Ungroup";
			this.mnuUngroupSelection.ToolTipText = "Remove all selected objects from all groups";
			//
			//mnuClusterSelection
			//
			this.mnuClusterSelection.Image = Grasshopper.Resources.Res_MainMenu.Cluster_20x20;
			this.mnuClusterSelection.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuClusterSelection.Name = "mnuClusterSelection";
			this.mnuClusterSelection.Size = new System.Drawing.Size(213, 26);
			this.mnuClusterSelection.Text = "Cluster";
			this.mnuClusterSelection.ToolTipText = "Create a cluster from the current selection.";
			//
			//ToolStripSeparator30
			//
			this.ToolStripSeparator30.Name = "ToolStripSeparator30";
			this.ToolStripSeparator30.Size = new System.Drawing.Size(210, 6);
			//
			//mnuFind
			//
			this.mnuFind.Image = Grasshopper.Resources.Res_MainMenu.Find_20x20;
			this.mnuFind.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuFind.Name = "mnuFind";
			this.mnuFind.ShortcutKeys = System.Windows.Forms.Keys.F3;
			this.mnuFind.Size = new System.Drawing.Size(213, 26);
			this.mnuFind.Text = "Find…";
			//
			//mnuCreate
			//
			this.mnuCreate.Name = "mnuCreate";
			this.mnuCreate.ShortcutKeys = System.Windows.Forms.Keys.F4;
			this.mnuCreate.Size = new System.Drawing.Size(213, 26);
			this.mnuCreate.Text = "Create…";
			this.mnuCreate.ToolTipText = "Display the Create Component pop-up";
			//
			//mnuView
			//
			this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuResetCanvas,
			this.mnuRemoteControlPanel,
			this.mnuShowCanvasToolbar,
			this.mnuCategoryPanels,
			this.mnuDrawSeparators,
			this.mnuDrawAllComponents,
			this.mnuDataViewer,
			this.mnuObjectBrowser,
			this.ToolStripSeparator12,
			this.mnuStoreCurrentView,
			this.mnuRestoreView,
			this.mnuZoom,
			this.ToolStripSeparator18,
			this.mnuCanvasFps,
			this.mnuDocumentInfo});
			this.mnuView.Name = "mnuView";
			this.mnuView.Size = new System.Drawing.Size(42, 20);
			this.mnuView.Text = "View";
			//
			//mnuResetCanvas
			//
			this.mnuResetCanvas.Image = Grasshopper.Resources.Res_MainMenu.ResetCanvas_20x20;
			this.mnuResetCanvas.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuResetCanvas.Name = "mnuResetCanvas";
			this.mnuResetCanvas.Size = new System.Drawing.Size(181, 26);
			this.mnuResetCanvas.Text = "Reset Canvas…";
			this.mnuResetCanvas.ToolTipText = "Reset errors and re-enable the canvas";
			//
			//mnuRemoteControlPanel
			//
			this.mnuRemoteControlPanel.Image = Grasshopper.Resources.Res_MainMenu.RCP_20x20;
			this.mnuRemoteControlPanel.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuRemoteControlPanel.Name = "mnuRemoteControlPanel";
			this.mnuRemoteControlPanel.Size = new System.Drawing.Size(181, 26);
			this.mnuRemoteControlPanel.Text = "Remote Control Panel";
			//
			//mnuShowCanvasToolbar
			//
			this.mnuShowCanvasToolbar.Image = Grasshopper.Resources.Res_MainMenu.CanvasToolbar_20x20;
			this.mnuShowCanvasToolbar.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuShowCanvasToolbar.Name = "mnuShowCanvasToolbar";
			this.mnuShowCanvasToolbar.Size = new System.Drawing.Size(181, 26);
			this.mnuShowCanvasToolbar.Text = "Canvas Toolbar";
			this.mnuShowCanvasToolbar.ToolTipText = "Show or hide the canvas toolbar";
			//
			//mnuCategoryPanels
			//
			this.mnuCategoryPanels.Image = Grasshopper.Resources.Res_MainMenu.ComponentTabs_20x20;
			this.mnuCategoryPanels.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuCategoryPanels.Name = "mnuCategoryPanels";
			this.mnuCategoryPanels.Size = new System.Drawing.Size(181, 26);
			this.mnuCategoryPanels.Text = "Component Tabs";
			this.mnuCategoryPanels.ToolTipText = "Show or hide the Component tabs";
			//
			//mnuDrawSeparators
			//
			this.mnuDrawSeparators.Image = Grasshopper.Resources.Res_MainMenu.ExposureSeparators_20x20;
			this.mnuDrawSeparators.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDrawSeparators.Name = "mnuDrawSeparators";
			this.mnuDrawSeparators.Size = new System.Drawing.Size(181, 26);
			this.mnuDrawSeparators.Text = "Panel Separators";
			this.mnuDrawSeparators.ToolTipText = "Show or hide separators between icon groups on the panels";
			//
			//mnuDrawAllComponents
			//
			this.mnuDrawAllComponents.Image = Grasshopper.Resources.Res_MainMenu.ShowObscure_20x20;
			this.mnuDrawAllComponents.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDrawAllComponents.Name = "mnuDrawAllComponents";
			this.mnuDrawAllComponents.Size = new System.Drawing.Size(181, 26);
			this.mnuDrawAllComponents.Text = "Obscure Components";
			this.mnuDrawAllComponents.ToolTipText = "Show or hide obscure components on the panels (normally they are only shown on d" + "ropdowns)";
			//
			//mnuDataViewer
			//
			this.mnuDataViewer.Image = Grasshopper.Resources.Res_MainMenu.DataViewer_20x20;
			this.mnuDataViewer.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDataViewer.Name = "mnuDataViewer";
			this.mnuDataViewer.Size = new System.Drawing.Size(181, 26);
			this.mnuDataViewer.Text = "Data Viewer…";
			this.mnuDataViewer.ToolTipText = "Show a new Data Viewer window";
			//
			//mnuObjectBrowser
			//
			this.mnuObjectBrowser.Name = "mnuObjectBrowser";
			this.mnuObjectBrowser.Size = new System.Drawing.Size(181, 26);
			this.mnuObjectBrowser.Text = "Object Browser…";
			//
			//ToolStripSeparator12
			//
			this.ToolStripSeparator12.Name = "ToolStripSeparator12";
			this.ToolStripSeparator12.Size = new System.Drawing.Size(178, 6);
			//
			//mnuStoreCurrentView
			//
			this.mnuStoreCurrentView.Image = Grasshopper.Resources.Res_MainMenu.NamedView_20x20;
			this.mnuStoreCurrentView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuStoreCurrentView.Name = "mnuStoreCurrentView";
			this.mnuStoreCurrentView.Size = new System.Drawing.Size(181, 26);
			this.mnuStoreCurrentView.Text = "Store Current View…";
			this.mnuStoreCurrentView.ToolTipText = "Save the current canvas view";
			//
			//mnuRestoreView
			//
			this.mnuRestoreView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.NoNamedViewsToolStripMenuItem});
			this.mnuRestoreView.Image = Grasshopper.Resources.Res_MainMenu.NamedView_20x20;
			this.mnuRestoreView.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuRestoreView.Name = "mnuRestoreView";
			this.mnuRestoreView.Size = new System.Drawing.Size(181, 26);
			this.mnuRestoreView.Text = "Restore Named View";
			//
			//NoNamedViewsToolStripMenuItem
			//
			this.NoNamedViewsToolStripMenuItem.Enabled = false;
			this.NoNamedViewsToolStripMenuItem.Name = "NoNamedViewsToolStripMenuItem";
			this.NoNamedViewsToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
			this.NoNamedViewsToolStripMenuItem.Text = "No Named Views…";
			//
			//mnuZoom
			//
			this.mnuZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuZoomSelected,
			this.mnuZoomExtents,
			this.mnuFocusUpperLeft,
			this.mnuFocusUpperRight,
			this.mnuFocusLowerLeft,
			this.mnuFocusLowerRight,
			this.mnuRhinoZoomSelected});
			this.mnuZoom.Name = "mnuZoom";
			this.mnuZoom.Size = new System.Drawing.Size(181, 26);
			this.mnuZoom.Text = "Zoom";
			//
			//mnuZoomSelected
			//
			this.mnuZoomSelected.Image = Grasshopper.Resources.Res_MainMenu.ZoomSelected_16x16;
			this.mnuZoomSelected.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuZoomSelected.Name = "mnuZoomSelected";
			this.mnuZoomSelected.Size = new System.Drawing.Size(167, 26);
			this.mnuZoomSelected.Text = "Zoom Selected";
			//
			//mnuZoomExtents
			//
			this.mnuZoomExtents.Image = Grasshopper.Resources.Res_MainMenu.ZoomDocument_16x16;
			this.mnuZoomExtents.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuZoomExtents.Name = "mnuZoomExtents";
			this.mnuZoomExtents.Size = new System.Drawing.Size(167, 26);
			this.mnuZoomExtents.Text = "Zoom Extents";
			//
			//mnuFocusUpperLeft
			//
			this.mnuFocusUpperLeft.Image = Grasshopper.Resources.Res_MainMenu.Focus_UpperLeft_16x16;
			this.mnuFocusUpperLeft.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuFocusUpperLeft.Name = "mnuFocusUpperLeft";
			this.mnuFocusUpperLeft.Size = new System.Drawing.Size(167, 26);
			this.mnuFocusUpperLeft.Text = "Focus Upper-Left";
			//
			//mnuFocusUpperRight
			//
			this.mnuFocusUpperRight.Image = Grasshopper.Resources.Res_MainMenu.Focus_UpperRight_16x16;
			this.mnuFocusUpperRight.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuFocusUpperRight.Name = "mnuFocusUpperRight";
			this.mnuFocusUpperRight.Size = new System.Drawing.Size(167, 26);
			this.mnuFocusUpperRight.Text = "Focus Upper-Right";
			//
			//mnuFocusLowerLeft
			//
			this.mnuFocusLowerLeft.Image = Grasshopper.Resources.Res_MainMenu.Focus_LowerLeft_16x16;
			this.mnuFocusLowerLeft.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuFocusLowerLeft.Name = "mnuFocusLowerLeft";
			this.mnuFocusLowerLeft.Size = new System.Drawing.Size(167, 26);
			this.mnuFocusLowerLeft.Text = "Focus Lower-Left";
			//
			//mnuFocusLowerRight
			//
			this.mnuFocusLowerRight.Image = Grasshopper.Resources.Res_MainMenu.Focus_LowerRight_16x16;
			this.mnuFocusLowerRight.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuFocusLowerRight.Name = "mnuFocusLowerRight";
			this.mnuFocusLowerRight.Size = new System.Drawing.Size(167, 26);
			this.mnuFocusLowerRight.Text = "Focus Lower-Right";
			//
			//mnuRhinoZoomSelected
			//
			this.mnuRhinoZoomSelected.Image = Grasshopper.Resources.Res_MainMenu.ZoomOnPreview_20x20;
			this.mnuRhinoZoomSelected.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuRhinoZoomSelected.Name = "mnuRhinoZoomSelected";
			this.mnuRhinoZoomSelected.Size = new System.Drawing.Size(167, 26);
			this.mnuRhinoZoomSelected.Text = "Zoom on Preview";
			this.mnuRhinoZoomSelected.ToolTipText = "Focus on the selected preview geometry";
			//
			//ToolStripSeparator18
			//
			this.ToolStripSeparator18.Name = "ToolStripSeparator18";
			this.ToolStripSeparator18.Size = new System.Drawing.Size(178, 6);
			//
			//mnuCanvasFps
			//
			this.mnuCanvasFps.Image = Grasshopper.Resources.Res_MainMenu.CanvasRedraw_20x20;
			this.mnuCanvasFps.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuCanvasFps.Name = "mnuCanvasFps";
			this.mnuCanvasFps.Size = new System.Drawing.Size(181, 26);
			this.mnuCanvasFps.Text = "Canvas redraw speed";
			this.mnuCanvasFps.ToolTipText = "Test the frames/second performance of the Canvas";
			//
			//mnuDocumentInfo
			//
			this.mnuDocumentInfo.Name = "mnuDocumentInfo";
			this.mnuDocumentInfo.Size = new System.Drawing.Size(181, 26);
			this.mnuDocumentInfo.Text = "Document Info…";
			this.mnuDocumentInfo.ToolTipText = "Display some debug information about the current document";
			//
			//mnuDisplay
			//
			this.mnuDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuDrawIcons,
			this.mnuDrawFancyWires,
			this.mnuFullNames,
			this.ToolStripSeparator6,
			this.mnuPreviewMeshSettings,
			this.mnuNoPreview,
			this.mnuWireframePreview,
			this.mnuShadedPreview,
			this.mnuSelectedOnlyPreview,
			this.mnuPreviewSettings,
			this.ToolStripSeparator14,
			this.mnuPreviewPointFlavour,
			this.mnuPlaneRadius,
			this.mnuDrawMeshEdges,
			this.mnuGumballs,
			this.mnuOpenGLSprites,
			this.ToolStripSeparator2,
			this.mnuWidgets});
			this.mnuDisplay.Name = "mnuDisplay";
			this.mnuDisplay.Size = new System.Drawing.Size(53, 20);
			this.mnuDisplay.Text = "Display";
			//
			//mnuDrawIcons
			//
			this.mnuDrawIcons.Image = Grasshopper.Resources.Res_MainMenu.Component_Icons_20x20;
			this.mnuDrawIcons.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDrawIcons.Name = "mnuDrawIcons";
			this.mnuDrawIcons.Size = new System.Drawing.Size(215, 26);
			this.mnuDrawIcons.Text = "Draw Icons";
			this.mnuDrawIcons.ToolTipText = "Draw component icons instead of names";
			//
			//mnuDrawFancyWires
			//
			this.mnuDrawFancyWires.Image = Grasshopper.Resources.Res_MainMenu.Fancy_Wires_20x20;
			this.mnuDrawFancyWires.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDrawFancyWires.Name = "mnuDrawFancyWires";
			this.mnuDrawFancyWires.Size = new System.Drawing.Size(215, 26);
			this.mnuDrawFancyWires.Text = "Draw Fancy Wires";
			this.mnuDrawFancyWires.ToolTipText = "Draw wires using a different line-style for every type of data flow" + Convert.ToChar(13) + Convert.ToChar(10);
			//
			//mnuFullNames
			//
			this.mnuFullNames.Image = Grasshopper.Resources.Res_MainMenu.ShowFullName_20x20;
			this.mnuFullNames.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuFullNames.Name = "mnuFullNames";
			this.mnuFullNames.Size = new System.Drawing.Size(215, 26);
			this.mnuFullNames.Text = "Draw Full Names";
			this.mnuFullNames.ToolTipText = "Draw full names instead of abbreviations";
			//
			//ToolStripSeparator6
			//
			this.ToolStripSeparator6.Name = "ToolStripSeparator6";
			this.ToolStripSeparator6.Size = new System.Drawing.Size(212, 6);
			//
			//mnuPreviewMeshSettings
			//
			this.mnuPreviewMeshSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuDisablePreviewMeshing,
			this.mnuLowQualityMeshing,
			this.mnuHighQualityMeshing,
			this.mnuDocumentMeshQuality,
			this.mnuCustomMeshQuality,
			this.ToolStripSeparator22,
			this.mnuEditCustomMeshQuality});
			this.mnuPreviewMeshSettings.Name = "mnuPreviewMeshSettings";
			this.mnuPreviewMeshSettings.Size = new System.Drawing.Size(215, 26);
			this.mnuPreviewMeshSettings.Text = "Preview Mesh Settings";
			//
			//mnuDisablePreviewMeshing
			//
			this.mnuDisablePreviewMeshing.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshNone_24x24;
			this.mnuDisablePreviewMeshing.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDisablePreviewMeshing.Name = "mnuDisablePreviewMeshing";
			this.mnuDisablePreviewMeshing.Size = new System.Drawing.Size(173, 30);
			this.mnuDisablePreviewMeshing.Text = "Disable Meshing";
			this.mnuDisablePreviewMeshing.ToolTipText = "Do not compute preview meshes";
			//
			//mnuLowQualityMeshing
			//
			this.mnuLowQualityMeshing.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshCoarse_24x24;
			this.mnuLowQualityMeshing.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuLowQualityMeshing.Name = "mnuLowQualityMeshing";
			this.mnuLowQualityMeshing.Size = new System.Drawing.Size(173, 30);
			this.mnuLowQualityMeshing.Text = "Low Quality";
			this.mnuLowQualityMeshing.ToolTipText = "Fast and coarse preview meshing";
			//
			//mnuHighQualityMeshing
			//
			this.mnuHighQualityMeshing.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshSmooth_24x24;
			this.mnuHighQualityMeshing.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuHighQualityMeshing.Name = "mnuHighQualityMeshing";
			this.mnuHighQualityMeshing.Size = new System.Drawing.Size(173, 30);
			this.mnuHighQualityMeshing.Text = "High Quality";
			this.mnuHighQualityMeshing.ToolTipText = "Slow and smooth preview meshing";
			//
			//mnuDocumentMeshQuality
			//
			this.mnuDocumentMeshQuality.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshDocument_24x24;
			this.mnuDocumentMeshQuality.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDocumentMeshQuality.Name = "mnuDocumentMeshQuality";
			this.mnuDocumentMeshQuality.Size = new System.Drawing.Size(173, 30);
			this.mnuDocumentMeshQuality.Text = "Document Quality";
			this.mnuDocumentMeshQuality.ToolTipText = "Use the Rhino document meshing settings";
			//
			//mnuCustomMeshQuality
			//
			this.mnuCustomMeshQuality.Image = Grasshopper.Resources.Res_CanvasToolbar.Preview_PreviewMeshCustom_24x24;
			this.mnuCustomMeshQuality.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuCustomMeshQuality.Name = "mnuCustomMeshQuality";
			this.mnuCustomMeshQuality.Size = new System.Drawing.Size(173, 30);
			this.mnuCustomMeshQuality.Text = "Custom Quality";
			this.mnuCustomMeshQuality.ToolTipText = "Use custom mesh quality";
			//
			//ToolStripSeparator22
			//
			this.ToolStripSeparator22.Name = "ToolStripSeparator22";
			this.ToolStripSeparator22.Size = new System.Drawing.Size(170, 6);
			//
			//mnuEditCustomMeshQuality
			//
			this.mnuEditCustomMeshQuality.Name = "mnuEditCustomMeshQuality";
			this.mnuEditCustomMeshQuality.Size = new System.Drawing.Size(173, 30);
			this.mnuEditCustomMeshQuality.Text = "Edit Custom Quality";
			this.mnuEditCustomMeshQuality.ToolTipText = "Modify the custom mesh quality";
			//
			//mnuNoPreview
			//
			this.mnuNoPreview.Image = Grasshopper.Resources.Res_MainMenu.NoPreview_20x20;
			this.mnuNoPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuNoPreview.Name = "mnuNoPreview";
			this.mnuNoPreview.ShortcutKeys = (System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.ShiftKey) | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.Control));
			this.mnuNoPreview.Size = new System.Drawing.Size(215, 26);
			this.mnuNoPreview.Text = "No Preview";
			this.mnuNoPreview.ToolTipText = "Don't draw any preview geometry";
			//
			//mnuWireframePreview
			//
			this.mnuWireframePreview.Image = Grasshopper.Resources.Res_MainMenu.WireframePreview_20x20;
			this.mnuWireframePreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuWireframePreview.Name = "mnuWireframePreview";
			this.mnuWireframePreview.ShortcutKeys = (System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.ShiftKey) | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.Control));
			this.mnuWireframePreview.Size = new System.Drawing.Size(215, 26);
			this.mnuWireframePreview.Text = "Wireframe Preview";
			this.mnuWireframePreview.ToolTipText = "Draw wireframe preview geometry";
			//
			//mnuShadedPreview
			//
			this.mnuShadedPreview.Image = Grasshopper.Resources.Res_MainMenu.ShadedPreview_20x20;
			this.mnuShadedPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuShadedPreview.Name = "mnuShadedPreview";
			this.mnuShadedPreview.ShortcutKeys = (System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton) | System.Windows.Forms.Keys.ShiftKey) | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.Control));
			this.mnuShadedPreview.Size = new System.Drawing.Size(215, 26);
			this.mnuShadedPreview.Text = "Shaded Preview";
			this.mnuShadedPreview.ToolTipText = "Draw shaded preview geometry";
			//
			//mnuSelectedOnlyPreview
			//
			this.mnuSelectedOnlyPreview.Image = Grasshopper.Resources.Res_MainMenu.SelectedOnlyPreview_20x20;
			this.mnuSelectedOnlyPreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuSelectedOnlyPreview.Name = "mnuSelectedOnlyPreview";
			this.mnuSelectedOnlyPreview.Size = new System.Drawing.Size(215, 26);
			this.mnuSelectedOnlyPreview.Text = "Selected Only Preview";
			this.mnuSelectedOnlyPreview.ToolTipText = "Only draw preview geometry for selected objects";
			//
			//mnuPreviewSettings
			//
			this.mnuPreviewSettings.Image = Grasshopper.Resources.Res_MainMenu.PreviewSettings_20x20;
			this.mnuPreviewSettings.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPreviewSettings.Name = "mnuPreviewSettings";
			this.mnuPreviewSettings.Size = new System.Drawing.Size(215, 26);
			this.mnuPreviewSettings.Text = "Preview Settings…";
			this.mnuPreviewSettings.ToolTipText = "Show the preview settings for the current document";
			//
			//ToolStripSeparator14
			//
			this.ToolStripSeparator14.Name = "ToolStripSeparator14";
			this.ToolStripSeparator14.Size = new System.Drawing.Size(212, 6);
			//
			//mnuPreviewPointFlavour
			//
			this.mnuPreviewPointFlavour.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuPointStyleSimple,
			this.mnuPointStyleCircle,
			this.mnuPointStyleX});
			this.mnuPreviewPointFlavour.Name = "mnuPreviewPointFlavour";
			this.mnuPreviewPointFlavour.Size = new System.Drawing.Size(215, 26);
			this.mnuPreviewPointFlavour.Text = "Preview Point Flavour";
			this.mnuPreviewPointFlavour.ToolTipText = "Set the style of preview points";
			//
			//mnuPointStyleSimple
			//
			this.mnuPointStyleSimple.Image = Grasshopper.Resources.Res_MainMenu.PointStyleSimplePoint_20x20;
			this.mnuPointStyleSimple.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPointStyleSimple.Name = "mnuPointStyleSimple";
			this.mnuPointStyleSimple.Size = new System.Drawing.Size(104, 26);
			this.mnuPointStyleSimple.Text = "Dot";
			this.mnuPointStyleSimple.ToolTipText = "A small dot of a single colour";
			//
			//mnuPointStyleCircle
			//
			this.mnuPointStyleCircle.Image = Grasshopper.Resources.Res_MainMenu.PointStyleControlPoint_20x20;
			this.mnuPointStyleCircle.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPointStyleCircle.Name = "mnuPointStyleCircle";
			this.mnuPointStyleCircle.Size = new System.Drawing.Size(104, 26);
			this.mnuPointStyleCircle.Text = "Point";
			this.mnuPointStyleCircle.ToolTipText = "A slightly larger dot with a white center";
			//
			//mnuPointStyleX
			//
			this.mnuPointStyleX.Image = Grasshopper.Resources.Res_MainMenu.PointStyleX_20x20;
			this.mnuPointStyleX.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPointStyleX.Name = "mnuPointStyleX";
			this.mnuPointStyleX.Size = new System.Drawing.Size(104, 26);
			this.mnuPointStyleX.Text = "Cross";
			this.mnuPointStyleX.ToolTipText = "An x-shaped cross";
			//
			//mnuPlaneRadius
			//
			this.mnuPlaneRadius.Image = Grasshopper.Resources.Res_MainMenu.PlanePreviewRadius_20x20;
			this.mnuPlaneRadius.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPlaneRadius.Name = "mnuPlaneRadius";
			this.mnuPlaneRadius.Size = new System.Drawing.Size(215, 26);
			this.mnuPlaneRadius.Text = "Preview Plane Size";
			this.mnuPlaneRadius.ToolTipText = "Set the size (in model units) of preview planes";
			//
			//mnuDrawMeshEdges
			//
			this.mnuDrawMeshEdges.Image = Grasshopper.Resources.Res_MainMenu.MeshWireDisplay_20x20;
			this.mnuDrawMeshEdges.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDrawMeshEdges.Name = "mnuDrawMeshEdges";
			this.mnuDrawMeshEdges.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control);
			this.mnuDrawMeshEdges.Size = new System.Drawing.Size(215, 26);
			this.mnuDrawMeshEdges.Text = "Preview Mesh Edges";
			this.mnuDrawMeshEdges.ToolTipText = "Show or hide mesh edges in the preview";
			//
			//mnuGumballs
			//
			this.mnuGumballs.Image = Grasshopper.Resources.Res_MainMenu.Display_Gumballs_20x20;
			this.mnuGumballs.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuGumballs.Name = "mnuGumballs";
			this.mnuGumballs.Size = new System.Drawing.Size(215, 26);
			this.mnuGumballs.Text = "Gumballs";
			//
			//mnuOpenGLSprites
			//
			this.mnuOpenGLSprites.Enabled = false;
			this.mnuOpenGLSprites.Image = Grasshopper.Resources.Res_MainMenu.OpenGL_Sprites_20x20;
			this.mnuOpenGLSprites.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuOpenGLSprites.Name = "mnuOpenGLSprites";
			this.mnuOpenGLSprites.Size = new System.Drawing.Size(215, 26);
			this.mnuOpenGLSprites.Text = "Use OpenGL Sprites";
			this.mnuOpenGLSprites.Visible = false;
			//
			//ToolStripSeparator2
			//
			this.ToolStripSeparator2.Name = "ToolStripSeparator2";
			this.ToolStripSeparator2.Size = new System.Drawing.Size(212, 6);
			//
			//mnuWidgets
			//
			this.mnuWidgets.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuBlankWidgetItem});
			this.mnuWidgets.Image = Grasshopper.Resources.Res_MainMenu.Widgets_20x20;
			this.mnuWidgets.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuWidgets.Name = "mnuWidgets";
			this.mnuWidgets.Size = new System.Drawing.Size(215, 26);
			this.mnuWidgets.Text = "Canvas Widgets";
			//
			//mnuBlankWidgetItem
			//
			this.mnuBlankWidgetItem.Enabled = false;
			this.mnuBlankWidgetItem.Name = "mnuBlankWidgetItem";
			this.mnuBlankWidgetItem.Size = new System.Drawing.Size(168, 22);
			this.mnuBlankWidgetItem.Text = "No widgets loaded…";
			//
			//mnuSolution
			//
			this.mnuSolution.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuRecompute,
			this.mnuClear,
			this.mnuDisableSolver,
			this.mnuClearIgnoreList,
			this.mnuUpgradeComponents,
			this.mnuBakeSelected,
			this.ToolStripSeparator16,
			this.mnuSaveState,
			this.mnuRestoreState,
			this.mnuDeleteState,
			this.ToolStripSeparator15,
			this.mnuPreviewOn,
			this.mnuPreviewOff,
			this.mnuTogglePreview,
			this.ToolStripSeparator24,
			this.mnuEnableSelection,
			this.mnuDisableSelection,
			this.mnuToggleEnableSelection});
			this.mnuSolution.Name = "mnuSolution";
			this.mnuSolution.Size = new System.Drawing.Size(57, 20);
			this.mnuSolution.Text = "Solution";
			//
			//mnuRecompute
			//
			this.mnuRecompute.Image = Grasshopper.Resources.Res_MainMenu.RunSolution_20x20;
			this.mnuRecompute.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuRecompute.Name = "mnuRecompute";
			this.mnuRecompute.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.mnuRecompute.Size = new System.Drawing.Size(227, 26);
			this.mnuRecompute.Text = "Recompute";
			this.mnuRecompute.ToolTipText = "Force a complete recompute of all objects";
			//
			//mnuClear
			//
			this.mnuClear.Name = "mnuClear";
			this.mnuClear.ShortcutKeys = System.Windows.Forms.Keys.F6;
			this.mnuClear.Size = new System.Drawing.Size(227, 26);
			this.mnuClear.Text = "Clear";
			this.mnuClear.ToolTipText = "Clear all data from all objects";
			//
			//mnuDisableSolver
			//
			this.mnuDisableSolver.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDisableSolver.Name = "mnuDisableSolver";
			this.mnuDisableSolver.Size = new System.Drawing.Size(227, 26);
			this.mnuDisableSolver.Text = "Disable Solver";
			this.mnuDisableSolver.ToolTipText = "Disable/Enable the Grasshopper solver";
			//
			//mnuClearIgnoreList
			//
			this.mnuClearIgnoreList.Name = "mnuClearIgnoreList";
			this.mnuClearIgnoreList.Size = new System.Drawing.Size(227, 26);
			this.mnuClearIgnoreList.Text = "Clear Exceptions";
			this.mnuClearIgnoreList.ToolTipText = "Re-enable all disabled exceptions";
			//
			//mnuUpgradeComponents
			//
			this.mnuUpgradeComponents.Name = "mnuUpgradeComponents";
			this.mnuUpgradeComponents.Size = new System.Drawing.Size(227, 26);
			this.mnuUpgradeComponents.Text = "Upgrade Components...";
			this.mnuUpgradeComponents.ToolTipText = "Replace legacy components with their most recent reincarnations";
			//
			//mnuBakeSelected
			//
			this.mnuBakeSelected.Image = Grasshopper.Resources.Res_MainMenu.Bake_20x20;
			this.mnuBakeSelected.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuBakeSelected.Name = "mnuBakeSelected";
			this.mnuBakeSelected.ShortcutKeyDisplayString = "Insert";
			this.mnuBakeSelected.ShortcutKeys = System.Windows.Forms.Keys.Insert;
			this.mnuBakeSelected.Size = new System.Drawing.Size(227, 26);
			this.mnuBakeSelected.Text = "Bake Selected";
			this.mnuBakeSelected.ToolTipText = "Bake geometry inside all selected objects";
			//
			//ToolStripSeparator16
			//
			this.ToolStripSeparator16.Name = "ToolStripSeparator16";
			this.ToolStripSeparator16.Size = new System.Drawing.Size(224, 6);
			//
			//mnuSaveState
			//
			this.mnuSaveState.Image = Grasshopper.Resources.Res_MainMenu.SolutionState_20x20;
			this.mnuSaveState.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuSaveState.Name = "mnuSaveState";
			this.mnuSaveState.Size = new System.Drawing.Size(227, 26);
			this.mnuSaveState.Text = "Save State…";
			this.mnuSaveState.ToolTipText = "Save the current state of specific objects";
			//
			//mnuRestoreState
			//
			this.mnuRestoreState.Name = "mnuRestoreState";
			this.mnuRestoreState.Size = new System.Drawing.Size(227, 26);
			this.mnuRestoreState.Text = "Restore State";
			//
			//mnuDeleteState
			//
			this.mnuDeleteState.Name = "mnuDeleteState";
			this.mnuDeleteState.Size = new System.Drawing.Size(227, 26);
			this.mnuDeleteState.Text = "Delete State";
			//
			//ToolStripSeparator15
			//
			this.ToolStripSeparator15.Name = "ToolStripSeparator15";
			this.ToolStripSeparator15.Size = new System.Drawing.Size(224, 6);
			//
			//mnuPreviewOn
			//
			this.mnuPreviewOn.Image = Grasshopper.Resources.Res_MainMenu.Object_Preview_On_20x20;
			this.mnuPreviewOn.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPreviewOn.Name = "mnuPreviewOn";
			this.mnuPreviewOn.Size = new System.Drawing.Size(227, 26);
			this.mnuPreviewOn.Text = "Preview Selected On";
			this.mnuPreviewOn.ToolTipText = "Enable preview geometry for all selected objects";
			//
			//mnuPreviewOff
			//
			this.mnuPreviewOff.Image = Grasshopper.Resources.Res_MainMenu.Object_Preview_Off_20x20;
			this.mnuPreviewOff.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuPreviewOff.Name = "mnuPreviewOff";
			this.mnuPreviewOff.Size = new System.Drawing.Size(227, 26);
			this.mnuPreviewOff.Text = "Preview Selected Off";
			this.mnuPreviewOff.ToolTipText = "Disable preview geometry for all selected objects";
			//
			//mnuTogglePreview
			//
			this.mnuTogglePreview.Image = Grasshopper.Resources.Res_MainMenu.Object_Preview_Toggle_20x20;
			this.mnuTogglePreview.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuTogglePreview.Name = "mnuTogglePreview";
			this.mnuTogglePreview.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q);
			this.mnuTogglePreview.Size = new System.Drawing.Size(227, 26);
			this.mnuTogglePreview.Text = "Toggle Preview";
			this.mnuTogglePreview.ToolTipText = "Toggle preview geometry visibility for all selected objects";
			//
			//ToolStripSeparator24
			//
			this.ToolStripSeparator24.Name = "ToolStripSeparator24";
			this.ToolStripSeparator24.Size = new System.Drawing.Size(224, 6);
			//
			//mnuEnableSelection
			//
			this.mnuEnableSelection.Image = Grasshopper.Resources.Res_MainMenu.Object_Enabled_On_20x20;
			this.mnuEnableSelection.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuEnableSelection.Name = "mnuEnableSelection";
			this.mnuEnableSelection.Size = new System.Drawing.Size(227, 26);
			this.mnuEnableSelection.Text = "Enable Selected";
			this.mnuEnableSelection.ToolTipText = "Enable all selected objects";
			//
			//mnuDisableSelection
			//
			this.mnuDisableSelection.Image = Grasshopper.Resources.Res_MainMenu.Object_Enabled_Off_20x20;
			this.mnuDisableSelection.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDisableSelection.Name = "mnuDisableSelection";
			this.mnuDisableSelection.Size = new System.Drawing.Size(227, 26);
			this.mnuDisableSelection.Text = "Disable Selected";
			this.mnuDisableSelection.ToolTipText = "Disable all selected objects";
			//
			//mnuToggleEnableSelection
			//
			this.mnuToggleEnableSelection.Image = Grasshopper.Resources.Res_MainMenu.Object_Enabled_Toggle_20x20;
			this.mnuToggleEnableSelection.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuToggleEnableSelection.Name = "mnuToggleEnableSelection";
			this.mnuToggleEnableSelection.ShortcutKeys = (System.Windows.Forms.Keys)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E);
			this.mnuToggleEnableSelection.Size = new System.Drawing.Size(227, 26);
			this.mnuToggleEnableSelection.Text = "Toggle Enable Selected";
			this.mnuToggleEnableSelection.ToolTipText = "Disable all selected objects";
			//
			//mnuHelp
			//
			this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mnuTutorialFiles,
			this.mnuGrasshopperGroup,
			this.mnuNingCode,
			this.ToolStripSeparator9,
			this.mnuExportHelp,
			this.mnuDownloadSDKDocs,
			this.ToolStripSeparator28,
			this.mnuVersionHistory,
			this.mnuAbout});
			this.mnuHelp.Name = "mnuHelp";
			this.mnuHelp.Size = new System.Drawing.Size(41, 20);
			this.mnuHelp.Text = "Help";
			//
			//mnuTutorialFiles
			//
			this.mnuTutorialFiles.Name = "mnuTutorialFiles";
			this.mnuTutorialFiles.Size = new System.Drawing.Size(182, 26);
			this.mnuTutorialFiles.Text = "Tutorial Files";
			//
			//mnuGrasshopperGroup
			//
			this.mnuGrasshopperGroup.Image = Grasshopper.Resources.Res_MainMenu.Weblink_20x20;
			this.mnuGrasshopperGroup.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuGrasshopperGroup.Name = "mnuGrasshopperGroup";
			this.mnuGrasshopperGroup.Size = new System.Drawing.Size(182, 26);
			this.mnuGrasshopperGroup.Text = "Grasshopper Support";
			this.mnuGrasshopperGroup.ToolTipText = "Open the Grasshopper NING site";
			//
			//mnuNingCode
			//
			this.mnuNingCode.Name = "mnuNingCode";
			this.mnuNingCode.Size = new System.Drawing.Size(182, 26);
			this.mnuNingCode.Text = "Generate Ning code…";
			//
			//ToolStripSeparator9
			//
			this.ToolStripSeparator9.Name = "ToolStripSeparator9";
			this.ToolStripSeparator9.Size = new System.Drawing.Size(179, 6);
			//
			//mnuExportHelp
			//
			this.mnuExportHelp.Name = "mnuExportHelp";
			this.mnuExportHelp.Size = new System.Drawing.Size(182, 26);
			this.mnuExportHelp.Text = "Export Help…";
			this.mnuExportHelp.ToolTipText = "Collect all help topics and create a local off-line help repository";
			//
			//mnuDownloadSDKDocs
			//
			this.mnuDownloadSDKDocs.Name = "mnuDownloadSDKDocs";
			this.mnuDownloadSDKDocs.Size = new System.Drawing.Size(182, 26);
			this.mnuDownloadSDKDocs.Text = "Download SDK Help…";
			this.mnuDownloadSDKDocs.ToolTipText = "Download the Grasshopper SDK documentation";
			//
			//ToolStripSeparator28
			//
			this.ToolStripSeparator28.Name = "ToolStripSeparator28";
			this.ToolStripSeparator28.Size = new System.Drawing.Size(179, 6);
			//
			//mnuVersionHistory
			//
			this.mnuVersionHistory.Image = Grasshopper.Resources.Res_MainMenu.VersionHistory_20x20;
			this.mnuVersionHistory.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuVersionHistory.Name = "mnuVersionHistory";
			this.mnuVersionHistory.Size = new System.Drawing.Size(182, 26);
			this.mnuVersionHistory.Text = "Version History";
			this.mnuVersionHistory.ToolTipText = "View the online version history records";
			//
			//mnuAbout
			//
			this.mnuAbout.Image = Grasshopper.Resources.Res_MainMenu.About_20x20;
			this.mnuAbout.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuAbout.Name = "mnuAbout";
			this.mnuAbout.Size = new System.Drawing.Size(182, 26);
			this.mnuAbout.Text = "About…";
			//
			//mnuDocuments
			//
			this.mnuDocuments.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.mnuDocuments.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.mnuDocuments.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.mnuDocuments.Name = "mnuDocuments";
			this.mnuDocuments.Size = new System.Drawing.Size(83, 20);
			this.mnuDocuments.Text = "<documents>";
			this.mnuDocuments.ToolTipText = "Access to all loaded Grasshopper document";
			//
			//sepFps
			//
			this.sepFps.Name = "sepFps";
			this.sepFps.Size = new System.Drawing.Size(196, 6);
			//
			//ToolStripSeparator33
			//
			this.ToolStripSeparator33.Name = "ToolStripSeparator33";
			this.ToolStripSeparator33.Size = new System.Drawing.Size(196, 6);
			//
			//GH_DocumentEditor
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(684, 562);
			this.Controls.Add(this.Panel1);
			this.Controls.Add(this.StatusBar);
			this.Controls.Add(this.CanvasSplitter);
			this.Controls.Add(this.Ribbon);
			this.Controls.Add(this.MainMenu);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.MainMenu;
			this.Name = "GH_DocumentEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Grasshopper - unnamed*";
			this.StatusBar.ResumeLayout(false);
			this.StatusBar.PerformLayout();
			this.Panel1.ResumeLayout(false);
			this.Panel1.PerformLayout();
			this.CanvasToolbar.ResumeLayout(false);
			this.CanvasToolbar.PerformLayout();
			this.MainMenu.ResumeLayout(false);
			this.MainMenu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
    
	}
}
