/*
 * Exposes the document editor's menu items, toolbar buttons and zoom controls as properties whose
 * setters keep event subscriptions matched to whichever control is currently stored. Each property
 * reads and writes a backing field. Assigning a control first unhooks the handlers from the
 * previous control, then stores the new value and hooks the same handlers onto it, so only the
 * stored control raises events into the editor. Most properties wire only Click. The documents
 * menu, the zoom combo box and the two split buttons wire several events, and their setters unhook
 * and rehook all of them as a set.
 */
using System.Windows.Forms;

namespace Grasshopper.GUI
{
  public partial class GH_DocumentEditor : System.Windows.Forms.Form
  {
	/// <summary>
	/// The getter returns the stored item and creates nothing, so it is null until something
	/// assigns it. The setter unhooks, stores, then rehooks. Assigning the same item twice still
	/// leaves one subscription: after the first set the item has 1 handler, the second set removes
	/// it (0) and adds it back (1). Without the removal it would have 2, and one click would run
	/// MnuClearIgnoreListClick twice.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuClearIgnoreList
	{
	  get { return withEventsField_mnuClearIgnoreList; }
	  set
	  {
		// The unhook must run before the field is overwritten. After the overwrite the old item
		// can no longer be reached from here, and it would keep calling the handler for as long as
		// it stays on a menu.
		if (withEventsField_mnuClearIgnoreList != null)
		{
		  withEventsField_mnuClearIgnoreList.Click -= MnuClearIgnoreListClick;
		}
		// The value is stored even when it is null, so assigning null disconnects the current item
		// and leaves the property empty.
		withEventsField_mnuClearIgnoreList = value;
		// This null check stops a null assignment from dereferencing a missing item. In that case
		// the property ends with no handler attached.
		if (withEventsField_mnuClearIgnoreList != null)
		{
		  withEventsField_mnuClearIgnoreList.Click += MnuClearIgnoreListClick;
		}
	  }
	}
	/// <summary>
	/// Same swap pattern. Replacing this item moves the MnuDrawFancyWiresClick subscription to the
	/// new item, and the old item stops triggering it.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDrawFancyWires
	{
	  get { return withEventsField_mnuDrawFancyWires; }
	  set
	  {
		if (withEventsField_mnuDrawFancyWires != null)
		{
		  withEventsField_mnuDrawFancyWires.Click -= MnuDrawFancyWiresClick;
		}
		withEventsField_mnuDrawFancyWires = value;
		if (withEventsField_mnuDrawFancyWires != null)
		{
		  withEventsField_mnuDrawFancyWires.Click += MnuDrawFancyWiresClick;
		}
	  }
	}
	/// <summary>
	/// Holds the solver-disabling menu item. A replacement item takes over the
	/// MnuDisableSolverClick subscription, and the previous one loses it before the field changes.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDisableSolver
	{
	  get { return withEventsField_mnuDisableSolver; }
	  set
	  {
		if (withEventsField_mnuDisableSolver != null)
		{
		  withEventsField_mnuDisableSolver.Click -= MnuDisableSolverClick;
		}
		withEventsField_mnuDisableSolver = value;
		if (withEventsField_mnuDisableSolver != null)
		{
		  withEventsField_mnuDisableSolver.Click += MnuDisableSolverClick;
		}
	  }
	}
	/// <summary>
	/// Swap pattern for the help-export item. The old item is detached first, so a discarded item
	/// can never invoke MnuExportHelpClick.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuExportHelp
	{
	  get { return withEventsField_mnuExportHelp; }
	  set
	  {
		if (withEventsField_mnuExportHelp != null)
		{
		  withEventsField_mnuExportHelp.Click -= MnuExportHelpClick;
		}
		withEventsField_mnuExportHelp = value;
		if (withEventsField_mnuExportHelp != null)
		{
		  withEventsField_mnuExportHelp.Click += MnuExportHelpClick;
		}
	  }
	}
	/// <summary>
	/// Save-state item. It follows the same detach, store, attach order, so at most one stored item
	/// drives MnuSaveStateClick through this property.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuSaveState
	{
	  get { return withEventsField_mnuSaveState; }
	  set
	  {
		if (withEventsField_mnuSaveState != null)
		{
		  withEventsField_mnuSaveState.Click -= MnuSaveStateClick;
		}
		withEventsField_mnuSaveState = value;
		if (withEventsField_mnuSaveState != null)
		{
		  withEventsField_mnuSaveState.Click += MnuSaveStateClick;
		}
	  }
	}
	/// <summary>
	/// Menu version of zoom-to-selection. It has its own handler, separate from the toolbar
	/// drop-down item btnZoomSelected further down, so each can change without affecting the other.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuZoomSelected
	{
	  get { return withEventsField_mnuZoomSelected; }
	  set
	  {
		if (withEventsField_mnuZoomSelected != null)
		{
		  withEventsField_mnuZoomSelected.Click -= MnuZoomSelectedClick;
		}
		withEventsField_mnuZoomSelected = value;
		if (withEventsField_mnuZoomSelected != null)
		{
		  withEventsField_mnuZoomSelected.Click += MnuZoomSelectedClick;
		}
	  }
	}
	/// <summary>
	/// High-resolution export item. Assigning null unhooks MnuExportHiResClick and leaves the
	/// property empty.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuExportHiRes
	{
	  get { return withEventsField_mnuExportHiRes; }
	  set
	  {
		if (withEventsField_mnuExportHiRes != null)
		{
		  withEventsField_mnuExportHiRes.Click -= MnuExportHiResClick;
		}
		withEventsField_mnuExportHiRes = value;
		if (withEventsField_mnuExportHiRes != null)
		{
		  withEventsField_mnuExportHiRes.Click += MnuExportHiResClick;
		}
	  }
	}
	/// <summary>
	/// Frame-rate item. The handler follows whichever item is currently stored in the backing
	/// field.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuCanvasFps
	{
	  get { return withEventsField_mnuCanvasFps; }
	  set
	  {
		if (withEventsField_mnuCanvasFps != null)
		{
		  withEventsField_mnuCanvasFps.Click -= MnuCanvasFpsClick;
		}
		withEventsField_mnuCanvasFps = value;
		if (withEventsField_mnuCanvasFps != null)
		{
		  withEventsField_mnuCanvasFps.Click += MnuCanvasFpsClick;
		}
	  }
	}
	/// <summary>
	/// Unlike the click-only items, this menu wires two drop-down events, and the setter moves both
	/// together so they stay paired on the same item.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDocuments
	{
	  get { return withEventsField_mnuDocuments; }
	  set
	  {
		if (withEventsField_mnuDocuments != null)
		{
		  // Both handlers are removed from the outgoing menu before it is replaced, so a closing
		  // notification can never arrive from a menu that is no longer stored.
		  withEventsField_mnuDocuments.DropDownClosed -= MenuDocumentsDropDownClosed;
		  withEventsField_mnuDocuments.DropDownOpening -= MenuDocumentsDropDownOpening;
		}
		withEventsField_mnuDocuments = value;
		// The same two events are attached to the incoming menu, so each time it opens
		// MenuDocumentsDropDownOpening runs, and each time it closes MenuDocumentsDropDownClosed
		// runs.
		if (withEventsField_mnuDocuments != null)
		{
		  withEventsField_mnuDocuments.DropDownClosed += MenuDocumentsDropDownClosed;
		  withEventsField_mnuDocuments.DropDownOpening += MenuDocumentsDropDownOpening;
		}
	  }
	}
	/// <summary>
	/// Canvas reset item. It uses the click-only swap, so replacing it never leaves
	/// MnuResetCanvasClick attached to both items.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuResetCanvas
	{
	  get { return withEventsField_mnuResetCanvas; }
	  set
	  {
		if (withEventsField_mnuResetCanvas != null)
		{
		  withEventsField_mnuResetCanvas.Click -= MnuResetCanvasClick;
		}
		withEventsField_mnuResetCanvas = value;
		if (withEventsField_mnuResetCanvas != null)
		{
		  withEventsField_mnuResetCanvas.Click += MnuResetCanvasClick;
		}
	  }
	}
	/// <summary>
	/// Settings-folder item. It follows the same unhook-then-hook order as the other click items.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuSettingsFolder
	{
	  get { return withEventsField_mnuSettingsFolder; }
	  set
	  {
		if (withEventsField_mnuSettingsFolder != null)
		{
		  withEventsField_mnuSettingsFolder.Click -= MnuSettingsFolderClick;
		}
		withEventsField_mnuSettingsFolder = value;
		if (withEventsField_mnuSettingsFolder != null)
		{
		  withEventsField_mnuSettingsFolder.Click += MnuSettingsFolderClick;
		}
	  }
	}
	/// <summary>
	/// Preview toggle item. It gets its own subscription, independent of the preview toolbar
	/// buttons declared below.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuTogglePreview
	{
	  get { return withEventsField_mnuTogglePreview; }
	  set
	  {
		if (withEventsField_mnuTogglePreview != null)
		{
		  withEventsField_mnuTogglePreview.Click -= MnuTogglePreviewClick;
		}
		withEventsField_mnuTogglePreview = value;
		if (withEventsField_mnuTogglePreview != null)
		{
		  withEventsField_mnuTogglePreview.Click += MnuTogglePreviewClick;
		}
	  }
	}
	/// <summary>
	/// Enable-selection item. It is wired separately from mnuDisableSelection and
	/// mnuToggleEnableSelection, and each of the three has its own handler.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuEnableSelection
	{
	  get { return withEventsField_mnuEnableSelection; }
	  set
	  {
		if (withEventsField_mnuEnableSelection != null)
		{
		  withEventsField_mnuEnableSelection.Click -= MnuEnableSelectionClick;
		}
		withEventsField_mnuEnableSelection = value;
		if (withEventsField_mnuEnableSelection != null)
		{
		  withEventsField_mnuEnableSelection.Click += MnuEnableSelectionClick;
		}
	  }
	}
	/// <summary>
	/// Disable-selection item. It uses the click-only swap with MnuDisableSelectionClick.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDisableSelection
	{
	  get { return withEventsField_mnuDisableSelection; }
	  set
	  {
		if (withEventsField_mnuDisableSelection != null)
		{
		  withEventsField_mnuDisableSelection.Click -= MnuDisableSelectionClick;
		}
		withEventsField_mnuDisableSelection = value;
		if (withEventsField_mnuDisableSelection != null)
		{
		  withEventsField_mnuDisableSelection.Click += MnuDisableSelectionClick;
		}
	  }
	}
	/// <summary>
	/// Group-selection item. Reassigning it never leaves two items subscribed to
	/// MnuGroupSelectionClick.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuGroupSelection
	{
	  get { return withEventsField_mnuGroupSelection; }
	  set
	  {
		if (withEventsField_mnuGroupSelection != null)
		{
		  withEventsField_mnuGroupSelection.Click -= MnuGroupSelectionClick;
		}
		withEventsField_mnuGroupSelection = value;
		if (withEventsField_mnuGroupSelection != null)
		{
		  withEventsField_mnuGroupSelection.Click += MnuGroupSelectionClick;
		}
	  }
	}
	/// <summary>
	/// Separator-drawing item. It uses the click-only swap with MnuDrawSeparatorsClick.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDrawSeparators
	{
	  get { return withEventsField_mnuDrawSeparators; }
	  set
	  {
		if (withEventsField_mnuDrawSeparators != null)
		{
		  withEventsField_mnuDrawSeparators.Click -= MnuDrawSeparatorsClick;
		}
		withEventsField_mnuDrawSeparators = value;
		if (withEventsField_mnuDrawSeparators != null)
		{
		  withEventsField_mnuDrawSeparators.Click += MnuDrawSeparatorsClick;
		}
	  }
	}
	/// <summary>
	/// Menu entry for preview settings. It uses MnuPreviewSettingsClick, a different handler from
	/// the one the PreviewSettingsButton toolbar button uses.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuPreviewSettings
	{
	  get { return withEventsField_mnuPreviewSettings; }
	  set
	  {
		if (withEventsField_mnuPreviewSettings != null)
		{
		  withEventsField_mnuPreviewSettings.Click -= MnuPreviewSettingsClick;
		}
		withEventsField_mnuPreviewSettings = value;
		if (withEventsField_mnuPreviewSettings != null)
		{
		  withEventsField_mnuPreviewSettings.Click += MnuPreviewSettingsClick;
		}
	  }
	}
	/// <summary>
	/// The zoom combo box wires three events, so a value can be acted on through a key press,
	/// through focus leaving the box, or through picking an entry from the list. All three move
	/// together when the box is replaced.
	/// </summary>
	internal System.Windows.Forms.ToolStripComboBox ZoomComboBox
	{
	  get { return withEventsField_ZoomComboBox; }
	  set
	  {
		if (withEventsField_ZoomComboBox != null)
		{
		  // All three handlers are unhooked from the old box before the field changes, so none of
		  // them can fire from a box that is no longer shown.
		  withEventsField_ZoomComboBox.KeyDown -= cmbZoom_KeyDown;
		  withEventsField_ZoomComboBox.LostFocus -= cmbZoom_LostFocus;
		  withEventsField_ZoomComboBox.SelectedIndexChanged -= cmbZoom_SelectedIndexChanged;
		}
		withEventsField_ZoomComboBox = value;
		if (withEventsField_ZoomComboBox != null)
		{
		  // Hooks the same three cmbZoom handlers onto the new box. Leaving any one of them out
		  // would silently drop that way of committing a zoom value.
		  withEventsField_ZoomComboBox.KeyDown += cmbZoom_KeyDown;
		  withEventsField_ZoomComboBox.LostFocus += cmbZoom_LostFocus;
		  withEventsField_ZoomComboBox.SelectedIndexChanged += cmbZoom_SelectedIndexChanged;
		}
	  }
	}
	/// <summary>
	/// Split button for zoom extents. In WinForms, ButtonClick fires only when the main face is
	/// pressed, and pressing the arrow raises DropDownOpening before the list is shown. The two
	/// handlers therefore cover the two different actions.
	/// </summary>
	internal System.Windows.Forms.ToolStripSplitButton ZoomExtentsButton
	{
	  get { return withEventsField_ZoomExtentsButton; }
	  set
	  {
		// Both split-button handlers are detached as a pair, so the old button keeps neither its
		// face action nor its drop-down preparation.
		if (withEventsField_ZoomExtentsButton != null)
		{
		  withEventsField_ZoomExtentsButton.DropDownOpening -= btnZoomExtents_DropDownOpening;
		  withEventsField_ZoomExtentsButton.ButtonClick -= btnZoomExtents_ButtonClick;
		}
		withEventsField_ZoomExtentsButton = value;
		if (withEventsField_ZoomExtentsButton != null)
		{
		  // DropDownOpening is attached to the new button before ButtonClick. Each event is
		  // independent, so this order has no effect on when either fires.
		  withEventsField_ZoomExtentsButton.DropDownOpening += btnZoomExtents_DropDownOpening;
		  withEventsField_ZoomExtentsButton.ButtonClick += btnZoomExtents_ButtonClick;
		}
	  }
	}
	/// <summary>
	/// The name begins with btn, but the type is a menu item with a Click event. It routes to
	/// btnZoomSelected_Click, not to the MnuZoomSelectedClick used by the main menu item.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem btnZoomSelected
	{
	  get { return withEventsField_btnZoomSelected; }
	  set
	  {
		if (withEventsField_btnZoomSelected != null)
		{
		  withEventsField_btnZoomSelected.Click -= btnZoomSelected_Click;
		}
		withEventsField_btnZoomSelected = value;
		if (withEventsField_btnZoomSelected != null)
		{
		  withEventsField_btnZoomSelected.Click += btnZoomSelected_Click;
		}
	  }
	}
	/// <summary>
	/// Corner-zoom menu item. The upper-left, upper-right, lower-left and lower-right items each
	/// have their own Click handler.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem btnZoomUpperLeft
	{
	  get { return withEventsField_btnZoomUpperLeft; }
	  set
	  {
		if (withEventsField_btnZoomUpperLeft != null)
		{
		  withEventsField_btnZoomUpperLeft.Click -= btnZoomUpperLeft_Click;
		}
		withEventsField_btnZoomUpperLeft = value;
		if (withEventsField_btnZoomUpperLeft != null)
		{
		  withEventsField_btnZoomUpperLeft.Click += btnZoomUpperLeft_Click;
		}
	  }
	}
	/// <summary>
	/// Upper-right corner item. It uses the same detach, store, attach swap.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem btnZoomUpperRight
	{
	  get { return withEventsField_btnZoomUpperRight; }
	  set
	  {
		if (withEventsField_btnZoomUpperRight != null)
		{
		  withEventsField_btnZoomUpperRight.Click -= btnZoomUpperRight_Click;
		}
		withEventsField_btnZoomUpperRight = value;
		if (withEventsField_btnZoomUpperRight != null)
		{
		  withEventsField_btnZoomUpperRight.Click += btnZoomUpperRight_Click;
		}
	  }
	}
	/// <summary>
	/// Lower-left corner item. It uses the same swap, so only the stored item invokes
	/// btnZoomLowerLeft_Click.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem btnZoomLowerLeft
	{
	  get { return withEventsField_btnZoomLowerLeft; }
	  set
	  {
		if (withEventsField_btnZoomLowerLeft != null)
		{
		  withEventsField_btnZoomLowerLeft.Click -= btnZoomLowerLeft_Click;
		}
		withEventsField_btnZoomLowerLeft = value;
		if (withEventsField_btnZoomLowerLeft != null)
		{
		  withEventsField_btnZoomLowerLeft.Click += btnZoomLowerLeft_Click;
		}
	  }
	}
	/// <summary>
	/// Lower-right corner item. Assigning null leaves btnZoomLowerRight_Click unattached.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem btnZoomLowerRight
	{
	  get { return withEventsField_btnZoomLowerRight; }
	  set
	  {
		if (withEventsField_btnZoomLowerRight != null)
		{
		  withEventsField_btnZoomLowerRight.Click -= btnZoomLowerRight_Click;
		}
		withEventsField_btnZoomLowerRight = value;
		if (withEventsField_btnZoomLowerRight != null)
		{
		  withEventsField_btnZoomLowerRight.Click += btnZoomLowerRight_Click;
		}
	  }
	}
	/// <summary>
	/// Toolbar button for preview settings. Its clicks go to btnDocumentPreviewSettings_Click, a
	/// separate handler from the mnuPreviewSettings menu entry.
	/// </summary>
	internal System.Windows.Forms.ToolStripButton PreviewSettingsButton
	{
	  get { return withEventsField_PreviewSettingsButton; }
	  set
	  {
		if (withEventsField_PreviewSettingsButton != null)
		{
		  withEventsField_PreviewSettingsButton.Click -= btnDocumentPreviewSettings_Click;
		}
		withEventsField_PreviewSettingsButton = value;
		if (withEventsField_PreviewSettingsButton != null)
		{
		  withEventsField_PreviewSettingsButton.Click += btnDocumentPreviewSettings_Click;
		}
	  }
	}
	/// <summary>
	/// SDK documentation download item. It uses the click-only swap with MnuDownloadSdkDocsClick.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDownloadSDKDocs
	{
	  get { return withEventsField_mnuDownloadSDKDocs; }
	  set
	  {
		if (withEventsField_mnuDownloadSDKDocs != null)
		{
		  withEventsField_mnuDownloadSDKDocs.Click -= MnuDownloadSdkDocsClick;
		}
		withEventsField_mnuDownloadSDKDocs = value;
		if (withEventsField_mnuDownloadSDKDocs != null)
		{
		  withEventsField_mnuDownloadSDKDocs.Click += MnuDownloadSdkDocsClick;
		}
	  }
	}
	/// <summary>
	/// Mesh-edge drawing item. Its subscription moves with whichever item is stored.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDrawMeshEdges
	{
	  get { return withEventsField_mnuDrawMeshEdges; }
	  set
	  {
		if (withEventsField_mnuDrawMeshEdges != null)
		{
		  withEventsField_mnuDrawMeshEdges.Click -= MnuDrawMeshEdgesClick;
		}
		withEventsField_mnuDrawMeshEdges = value;
		if (withEventsField_mnuDrawMeshEdges != null)
		{
		  withEventsField_mnuDrawMeshEdges.Click += MnuDrawMeshEdgesClick;
		}
	  }
	}
	/// <summary>
	/// User-object folder item. It uses the same ordered unhook and rehook.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuUserObjectFolder
	{
	  get { return withEventsField_mnuUserObjectFolder; }
	  set
	  {
		if (withEventsField_mnuUserObjectFolder != null)
		{
		  withEventsField_mnuUserObjectFolder.Click -= MnuUserObjectFolderClick;
		}
		withEventsField_mnuUserObjectFolder = value;
		if (withEventsField_mnuUserObjectFolder != null)
		{
		  withEventsField_mnuUserObjectFolder.Click += MnuUserObjectFolderClick;
		}
	  }
	}
	/// <summary>
	/// User-object creation item. It uses the same ordered swap with MnuCreateUserObjectClick.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuCreateUserObject
	{
	  get { return withEventsField_mnuCreateUserObject; }
	  set
	  {
		if (withEventsField_mnuCreateUserObject != null)
		{
		  withEventsField_mnuCreateUserObject.Click -= MnuCreateUserObjectClick;
		}
		withEventsField_mnuCreateUserObject = value;
		if (withEventsField_mnuCreateUserObject != null)
		{
		  withEventsField_mnuCreateUserObject.Click += MnuCreateUserObjectClick;
		}
	  }
	}
	/// <summary>
	/// Version-history item. It uses the click-only swap.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuVersionHistory
	{
	  get { return withEventsField_mnuVersionHistory; }
	  set
	  {
		if (withEventsField_mnuVersionHistory != null)
		{
		  withEventsField_mnuVersionHistory.Click -= MnuVersionHistoryClick;
		}
		withEventsField_mnuVersionHistory = value;
		if (withEventsField_mnuVersionHistory != null)
		{
		  withEventsField_mnuVersionHistory.Click += MnuVersionHistoryClick;
		}
	  }
	}
	/// <summary>
	/// A third zoom-to-selection entry, with its own handler MnuRhinoZoomSelectedClick, distinct
	/// from both mnuZoomSelected and btnZoomSelected.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuRhinoZoomSelected
	{
	  get { return withEventsField_mnuRhinoZoomSelected; }
	  set
	  {
		if (withEventsField_mnuRhinoZoomSelected != null)
		{
		  withEventsField_mnuRhinoZoomSelected.Click -= MnuRhinoZoomSelectedClick;
		}
		withEventsField_mnuRhinoZoomSelected = value;
		if (withEventsField_mnuRhinoZoomSelected != null)
		{
		  withEventsField_mnuRhinoZoomSelected.Click += MnuRhinoZoomSelectedClick;
		}
	  }
	}
	/// <summary>
	/// Item for drawing all components. It uses the click-only swap.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDrawAllComponents
	{
	  get { return withEventsField_mnuDrawAllComponents; }
	  set
	  {
		if (withEventsField_mnuDrawAllComponents != null)
		{
		  withEventsField_mnuDrawAllComponents.Click -= MnuDrawAllComponentsClick;
		}
		withEventsField_mnuDrawAllComponents = value;
		if (withEventsField_mnuDrawAllComponents != null)
		{
		  withEventsField_mnuDrawAllComponents.Click += MnuDrawAllComponentsClick;
		}
	  }
	}
	/// <summary>
	/// Paste-in-place item. It is wired independently of mnuPasteInCenter, and each item has its
	/// own handler.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuPasteInPlace
	{
	  get { return withEventsField_mnuPasteInPlace; }
	  set
	  {
		if (withEventsField_mnuPasteInPlace != null)
		{
		  withEventsField_mnuPasteInPlace.Click -= MnuPasteInPlaceClick;
		}
		withEventsField_mnuPasteInPlace = value;
		if (withEventsField_mnuPasteInPlace != null)
		{
		  withEventsField_mnuPasteInPlace.Click += MnuPasteInPlaceClick;
		}
	  }
	}
	/// <summary>
	/// Paste-in-center item. It uses the same detach-before-store order.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuPasteInCenter
	{
	  get { return withEventsField_mnuPasteInCenter; }
	  set
	  {
		if (withEventsField_mnuPasteInCenter != null)
		{
		  withEventsField_mnuPasteInCenter.Click -= MnuPasteInCenterClick;
		}
		withEventsField_mnuPasteInCenter = value;
		if (withEventsField_mnuPasteInCenter != null)
		{
		  withEventsField_mnuPasteInCenter.Click += MnuPasteInCenterClick;
		}
	  }
	}
	/// <summary>
	/// Find item. Replacing it moves MnuFindClick to the new item.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuFind
	{
	  get { return withEventsField_mnuFind; }
	  set
	  {
		if (withEventsField_mnuFind != null)
		{
		  withEventsField_mnuFind.Click -= MnuFindClick;
		}
		withEventsField_mnuFind = value;
		if (withEventsField_mnuFind != null)
		{
		  withEventsField_mnuFind.Click += MnuFindClick;
		}
	  }
	}
	/// <summary>
	/// Folder item whose Click goes to MnuGhaFolderClick. It uses the click-only swap.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuGHAFolder
	{
	  get { return withEventsField_mnuGHAFolder; }
	  set
	  {
		if (withEventsField_mnuGHAFolder != null)
		{
		  withEventsField_mnuGHAFolder.Click -= MnuGhaFolderClick;
		}
		withEventsField_mnuGHAFolder = value;
		if (withEventsField_mnuGHAFolder != null)
		{
		  withEventsField_mnuGHAFolder.Click += MnuGhaFolderClick;
		}
	  }
	}
	/// <summary>
	/// Cluster-selection item. It has its own handler, separate from mnuGroupSelection.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuClusterSelection
	{
	  get { return withEventsField_mnuClusterSelection; }
	  set
	  {
		if (withEventsField_mnuClusterSelection != null)
		{
		  withEventsField_mnuClusterSelection.Click -= MnuClusterSelectionClick;
		}
		withEventsField_mnuClusterSelection = value;
		if (withEventsField_mnuClusterSelection != null)
		{
		  withEventsField_mnuClusterSelection.Click += MnuClusterSelectionClick;
		}
	  }
	}
	/// <summary>
	/// Undo-server item. It uses the click-only swap with MnuUndoServerClick.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuUndoServer
	{
	  get { return withEventsField_mnuUndoServer; }
	  set
	  {
		if (withEventsField_mnuUndoServer != null)
		{
		  withEventsField_mnuUndoServer.Click -= MnuUndoServerClick;
		}
		withEventsField_mnuUndoServer = value;
		if (withEventsField_mnuUndoServer != null)
		{
		  withEventsField_mnuUndoServer.Click += MnuUndoServerClick;
		}
	  }
	}
	/// <summary>
	/// Data-viewer item. It uses the same ordered swap.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDataViewer
	{
	  get { return withEventsField_mnuDataViewer; }
	  set
	  {
		if (withEventsField_mnuDataViewer != null)
		{
		  withEventsField_mnuDataViewer.Click -= MnuDataViewerClick;
		}
		withEventsField_mnuDataViewer = value;
		if (withEventsField_mnuDataViewer != null)
		{
		  withEventsField_mnuDataViewer.Click += MnuDataViewerClick;
		}
	  }
	}
	/// <summary>
	/// Named for preferences, but its Click is bound to MnuSettingsBrowserClick. Any rename or
	/// replacement of that handler must keep both the removal and the addition in step.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuPreferences
	{
	  get { return withEventsField_mnuPreferences; }
	  set
	  {
		if (withEventsField_mnuPreferences != null)
		{
		  withEventsField_mnuPreferences.Click -= MnuSettingsBrowserClick;
		}
		withEventsField_mnuPreferences = value;
		if (withEventsField_mnuPreferences != null)
		{
		  withEventsField_mnuPreferences.Click += MnuSettingsBrowserClick;
		}
	  }
	}
	/// <summary>
	/// Toolbar open button. Unlike the menu items, its type is ToolStripButton, but the swap
	/// pattern is the same.
	/// </summary>
	internal System.Windows.Forms.ToolStripButton OpenButton
	{
	  get { return withEventsField_OpenButton; }
	  set
	  {
		if (withEventsField_OpenButton != null)
		{
		  withEventsField_OpenButton.Click -= OpenButton_Click;
		}
		withEventsField_OpenButton = value;
		if (withEventsField_OpenButton != null)
		{
		  withEventsField_OpenButton.Click += OpenButton_Click;
		}
	  }
	}
	/// <summary>
	/// Toolbar save button. It uses the same ordered swap with SaveButton_Click.
	/// </summary>
	internal System.Windows.Forms.ToolStripButton SaveButton
	{
	  get { return withEventsField_SaveButton; }
	  set
	  {
		if (withEventsField_SaveButton != null)
		{
		  withEventsField_SaveButton.Click -= SaveButton_Click;
		}
		withEventsField_SaveButton = value;
		if (withEventsField_SaveButton != null)
		{
		  withEventsField_SaveButton.Click += SaveButton_Click;
		}
	  }
	}
	/// <summary>
	/// Preview-off toolbar button. It is one of a group of preview buttons, and each has its own
	/// handler.
	/// </summary>
	internal System.Windows.Forms.ToolStripButton PreviewOffButton
	{
	  get { return withEventsField_PreviewOffButton; }
	  set
	  {
		if (withEventsField_PreviewOffButton != null)
		{
		  withEventsField_PreviewOffButton.Click -= PreviewOffButton_Click;
		}
		withEventsField_PreviewOffButton = value;
		if (withEventsField_PreviewOffButton != null)
		{
		  withEventsField_PreviewOffButton.Click += PreviewOffButton_Click;
		}
	  }
	}
	/// <summary>
	/// Wireframe toolbar button. It is distinct from the mnuWireframePreview menu item, which uses
	/// MnuWireframePreviewClick.
	/// </summary>
	internal System.Windows.Forms.ToolStripButton WireframeButton
	{
	  get { return withEventsField_WireframeButton; }
	  set
	  {
		if (withEventsField_WireframeButton != null)
		{
		  withEventsField_WireframeButton.Click -= WireframeButton_Click;
		}
		withEventsField_WireframeButton = value;
		if (withEventsField_WireframeButton != null)
		{
		  withEventsField_WireframeButton.Click += WireframeButton_Click;
		}
	  }
	}
	/// <summary>
	/// Shaded toolbar button. It uses the same ordered swap.
	/// </summary>
	internal System.Windows.Forms.ToolStripButton ShadedButton
	{
	  get { return withEventsField_ShadedButton; }
	  set
	  {
		if (withEventsField_ShadedButton != null)
		{
		  withEventsField_ShadedButton.Click -= ShadedButton_Click;
		}
		withEventsField_ShadedButton = value;
		if (withEventsField_ShadedButton != null)
		{
		  withEventsField_ShadedButton.Click += ShadedButton_Click;
		}
	  }
	}
	/// <summary>
	/// Toolbar button for previewing only the selection. It is wired separately from the
	/// mnuSelectedOnlyPreview menu item.
	/// </summary>
	internal System.Windows.Forms.ToolStripButton SelectedPreviewButton
	{
	  get { return withEventsField_SelectedPreviewButton; }
	  set
	  {
		if (withEventsField_SelectedPreviewButton != null)
		{
		  withEventsField_SelectedPreviewButton.Click -= SelectedPreviewButton_Click;
		}
		withEventsField_SelectedPreviewButton = value;
		if (withEventsField_SelectedPreviewButton != null)
		{
		  withEventsField_SelectedPreviewButton.Click += SelectedPreviewButton_Click;
		}
	  }
	}
	/// <summary>
	/// Named-views split button. Like ZoomExtentsButton, its face click and its drop-down opening
	/// go to two separate handlers, and both are moved as a pair whenever the button is replaced.
	/// </summary>
	internal System.Windows.Forms.ToolStripSplitButton NamedViewsButton
	{
	  get { return withEventsField_NamedViewsButton; }
	  set
	  {
		if (withEventsField_NamedViewsButton != null)
		{
		  withEventsField_NamedViewsButton.DropDownOpening -= NamedViewsButton_DropDownOpening;
		  withEventsField_NamedViewsButton.ButtonClick -= NamedViewsButton_ButtonClick;
		}
		withEventsField_NamedViewsButton = value;
		if (withEventsField_NamedViewsButton != null)
		{
		  withEventsField_NamedViewsButton.DropDownOpening += NamedViewsButton_DropDownOpening;
		  withEventsField_NamedViewsButton.ButtonClick += NamedViewsButton_ButtonClick;
		}
	  }
	}
	/// <summary>
	/// Menu counterpart of the wireframe toolbar button, with its own handler.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuWireframePreview
	{
	  get { return withEventsField_mnuWireframePreview; }
	  set
	  {
		if (withEventsField_mnuWireframePreview != null)
		{
		  withEventsField_mnuWireframePreview.Click -= MnuWireframePreviewClick;
		}
		withEventsField_mnuWireframePreview = value;
		if (withEventsField_mnuWireframePreview != null)
		{
		  withEventsField_mnuWireframePreview.Click += MnuWireframePreviewClick;
		}
	  }
	}
	/// <summary>
	/// Menu counterpart of SelectedPreviewButton. It uses the click-only swap.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuSelectedOnlyPreview
	{
	  get { return withEventsField_mnuSelectedOnlyPreview; }
	  set
	  {
		if (withEventsField_mnuSelectedOnlyPreview != null)
		{
		  withEventsField_mnuSelectedOnlyPreview.Click -= MnuSelectedOnlyPreviewClick;
		}
		withEventsField_mnuSelectedOnlyPreview = value;
		if (withEventsField_mnuSelectedOnlyPreview != null)
		{
		  withEventsField_mnuSelectedOnlyPreview.Click += MnuSelectedOnlyPreviewClick;
		}
	  }
	}
	/// <summary>
	/// Document-folder item. It uses the same detach, store, attach order.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuDocumentFolder
	{
	  get { return withEventsField_mnuDocumentFolder; }
	  set
	  {
		if (withEventsField_mnuDocumentFolder != null)
		{
		  withEventsField_mnuDocumentFolder.Click -= MnuDocumentFolderClick;
		}
		withEventsField_mnuDocumentFolder = value;
		if (withEventsField_mnuDocumentFolder != null)
		{
		  withEventsField_mnuDocumentFolder.Click += MnuDocumentFolderClick;
		}
	  }
	}
	/// <summary>
	/// Sketch toolbar button. Replacing it moves SketchButton_Click to the new button.
	/// </summary>
	internal System.Windows.Forms.ToolStripButton SketchButton
	{
	  get { return withEventsField_SketchButton; }
	  set
	  {
		if (withEventsField_SketchButton != null)
		{
		  withEventsField_SketchButton.Click -= SketchButton_Click;
		}
		withEventsField_SketchButton = value;
		if (withEventsField_SketchButton != null)
		{
		  withEventsField_SketchButton.Click += SketchButton_Click;
		}
	  }
	}
	/// <summary>
	/// Toggle item that sits beside the separate enable and disable selection items. It has its own
	/// MnuToggleEnableSelectionClick handler.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuToggleEnableSelection
	{
	  get { return withEventsField_mnuToggleEnableSelection; }
	  set
	  {
		if (withEventsField_mnuToggleEnableSelection != null)
		{
		  withEventsField_mnuToggleEnableSelection.Click -= MnuToggleEnableSelectionClick;
		}
		withEventsField_mnuToggleEnableSelection = value;
		if (withEventsField_mnuToggleEnableSelection != null)
		{
		  withEventsField_mnuToggleEnableSelection.Click += MnuToggleEnableSelectionClick;
		}
	  }
	}
	/// <summary>
	/// Typed as a menu item despite the btn prefix. It belongs with the other zoom menu items and
	/// routes to btnZoomOnPreview_Click.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem btnZoomOnPreview
	{
	  get { return withEventsField_btnZoomOnPreview; }
	  set
	  {
		if (withEventsField_btnZoomOnPreview != null)
		{
		  withEventsField_btnZoomOnPreview.Click -= btnZoomOnPreview_Click;
		}
		withEventsField_btnZoomOnPreview = value;
		if (withEventsField_btnZoomOnPreview != null)
		{
		  withEventsField_btnZoomOnPreview.Click += btnZoomOnPreview_Click;
		}
	  }
	}
	/// <summary>
	/// Creation item. It uses the same click-only swap, so at most one stored item invokes
	/// MnuCreateClick through this property.
	/// </summary>
	internal System.Windows.Forms.ToolStripMenuItem mnuCreate
	{
	  get { return withEventsField_mnuCreate; }
	  set
	  {
		if (withEventsField_mnuCreate != null)
		{
		  withEventsField_mnuCreate.Click -= MnuCreateClick;
		}
		withEventsField_mnuCreate = value;
		if (withEventsField_mnuCreate != null)
		{
		  withEventsField_mnuCreate.Click += MnuCreateClick;
		}
	  }
	}
  }
}
