/*
 * Menu handlers for the document editor's Edit, View and Display menus, each acting on the
 * document shown in Canvas. Edit commands move objects through the system clipboard with
 * GH_DocumentIO, merge pasted content into the canvas document and record every change on its undo
 * stack. The m_pasteoffset field links Cut and Paste: Cut resets it and each later Paste adds to
 * it, so repeated pastes step across the canvas. View and Display drop-downs rebuild their checks,
 * enabled states and dynamic items (named views, widgets, the plane size box) on every opening,
 * and the click handlers toggle CentralSettings and redraw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Rhino.Display;
using Rhino.Geometry;
using Point = System.Drawing.Point;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using Grasshopper.GUI.Gradient;
using GH_IO;


namespace Grasshopper.GUI
{
  public partial class GH_DocumentEditor : Form
  {
    private void MnuCutClick(object sender, EventArgs e)
    {
      // When PromptFirstResponder returns true the handler stops at once, and the same guard
      // starts Paste, Delete and Select All.
      if (MacHelpers.PromptFirstResponder(MacHelpers.selCut))
        return;

      GH_Document document = Canvas.Document;
      if (document == null)
        return;

      if (document.SelectedCount == 0)
        return;

      GH_DocumentIO docIO = new GH_DocumentIO(document);
      // Objects are removed only after the copy succeeds, so a failed copy never loses the
      // selection.
      bool allOK = docIO.Copy(GH_ClipboardType.System, true);
      if (!allOK)
        return;

      // The undo record is built before RemoveSelection, while the selected objects are still in
      // the document.
      document.UndoUtil.RecordRemoveObjectEvent("Cut", document.SelectedObjects());
      document.RemoveSelection(true);

      // The offset is set to minus the configured step so the next Paste, which adds the step
      // once, lands the objects where they were cut. With the default (10,10) this gives
      // (-10,-10), then (0,0) on the first paste and (10,10) on the second.
      m_pasteoffset = Instances.Settings.GetValue("Canvas:PasteOffset", new Size(10, 10));
      m_pasteoffset.Width *= -1;
      m_pasteoffset.Height *= -1;

      GH_Tooltip.Clear();
    }
    private void MnuPasteClick(object sender, EventArgs e)
    {
      if (MacHelpers.PromptFirstResponder(MacHelpers.selPaste))
        return;
      
      // No document is passed in, so Paste fills docIO.Document with a separate temporary document
      // holding only the clipboard content.
      GH_DocumentIO docIO = new GH_DocumentIO();
      bool allOK = docIO.Paste(GH_ClipboardType.System);

      if (!allOK)
        return;

      // An empty clipboard result changes nothing and creates no canvas document.
      if (docIO.Document.ObjectCount == 0)
        return;

      // A canvas without a document gets a new one from the document server, so pasting always has
      // a target.
      if (!Canvas.IsDocument)
        Canvas.Document = Instances.DocumentServer.AddNewDocument();
      GH_Document document = Canvas.Document;

      // The offset keeps growing with each paste until the next Cut resets it, so successive
      // pastes of the same content are staggered rather than stacked.
      m_pasteoffset += Instances.Settings.GetValue("Canvas:PasteOffset", new Size(10, 10));

      docIO.Document.TranslateObjects(m_pasteoffset, false);

      // Pasted objects are selected inside the temporary document, and the target is deselected
      // below, so after the merge only the pasted objects are selected.
      docIO.Document.SelectAll();
      docIO.Document.ExpireSolution();
      docIO.Document.MutateAllIds();

      // The object set is taken from the temporary document so the undo record names exactly the
      // pasted objects rather than the whole merged document.
      IEnumerable<IGH_DocumentObject> objs = docIO.Document.Objects;

      document.DeselectAll();
      document.MergeDocument(docIO.Document);
      document.UndoUtil.RecordAddObjectEvent("Paste", objs);
      document.NewSolution(false);
    }
    private void MnuPasteInPlaceClick(object sender, EventArgs e)
    {
      // Same sequence as MnuPasteClick but with no translation, so objects keep the coordinates
      // they had when copied; m_pasteoffset is neither read nor changed here.
      GH_DocumentIO docIO = new GH_DocumentIO();
      bool allOK = docIO.Paste(GH_ClipboardType.System);

      if (!allOK)
        return;

      if (docIO.Document.ObjectCount == 0)
        return;

      if (!Canvas.IsDocument)
        Canvas.Document = Instances.DocumentServer.AddNewDocument();
      GH_Document document = Canvas.Document;

      docIO.Document.SelectAll();
      docIO.Document.ExpireSolution();
      docIO.Document.MutateAllIds();

      IEnumerable<IGH_DocumentObject> objs = docIO.Document.Objects;

      document.DeselectAll();
      document.MergeDocument(docIO.Document);
      document.UndoUtil.RecordAddObjectEvent("Paste", objs);
      document.NewSolution(false);

    }
    private void MnuPasteInCenterClick(object sender, EventArgs e)
    {
      GH_DocumentIO docIO = new GH_DocumentIO();
      bool allOK = docIO.Paste(GH_ClipboardType.System);

      if (!allOK)
        return;

      if (docIO.Document.ObjectCount == 0)
        return;

      if (!Canvas.IsDocument)
        Canvas.Document = Instances.DocumentServer.AddNewDocument();
      GH_Document document = Canvas.Document;

      // The pasted content is moved so its bounding box centre meets the centre of the visible
      // canvas region. With a box at (100,50) sized 200x100 the centre is (200,100); with a
      // visible region at (0,0) sized 800x600 the centre is (400,300), giving a delta of
      // (200,200).
      RectangleF box = docIO.Document.BoundingBox(false);
      RectangleF canvas = Canvas.Viewport.VisibleRegion;

      PointF objCen = new PointF(
        box.X + (0.5f * box.Width),
        box.Y + (0.5f * box.Height));
      PointF canCen = new PointF(
        canvas.X + (0.5f * canvas.Width),
        canvas.Y + (0.5f * canvas.Height));

      // Convert.ToInt32 rounds each float to the nearest integer, with halves going to the even
      // value, because TranslateObjects takes a whole-pixel Size.
      Size delta = new Size(
        Convert.ToInt32(canCen.X - objCen.X),
        Convert.ToInt32(canCen.Y - objCen.Y));

      docIO.Document.TranslateObjects(delta, false);

      docIO.Document.SelectAll();
      docIO.Document.ExpireSolution();
      docIO.Document.MutateAllIds();

      IEnumerable<IGH_DocumentObject> objs = docIO.Document.Objects;

      document.DeselectAll();
      document.MergeDocument(docIO.Document);
      document.UndoUtil.RecordAddObjectEvent("Paste", objs);
      document.NewSolution(false);
    }

    private void MnuDeleteClick(object sender, EventArgs e)
    {
      if (MacHelpers.PromptFirstResponder(MacHelpers.selDelete))
        return;
      
      // While a control on the canvas has focus the handler does nothing and leaves the document
      // untouched.
      if (Canvas.HasControlWithFocus)
        return;

      GH_Document document = Canvas.Document;
      if (document == null)
        return;

      if (document.SelectedCount == 0)
        return;

      // As in Cut, the undo record is taken before the objects are removed; Delete does not touch
      // the clipboard or m_pasteoffset.
      document.UndoUtil.RecordRemoveObjectEvent("Delete", document.SelectedObjects());
      document.RemoveSelection(true);

      GH_Tooltip.Clear();
    }
    private void MnuSelectAllClick(object sender, EventArgs e)
    {
      if (MacHelpers.PromptFirstResponder(MacHelpers.selSelectAll))
        return;
      
      GH_Document document = Canvas.Document;
      if (document == null)
        return;

      document.SelectAll();
      Instances.RedrawAll();
    }
    private void MnuDeselectAllClick(object sender, EventArgs e)
    {
      GH_Document document = Canvas.Document;
      if (document == null)
        return;

      document.DeselectAll();
      Instances.RedrawAll();
    }
    private void MnuInvertClick(object sender, EventArgs e)
    {
      GH_Document document = Canvas.Document;
      if (document == null)
        return;

      document.InvertSelection();
      Instances.RedrawAll();
    }
    private void MnuGroupSelectionClick(object sender, EventArgs e)
    {
      GH_Document document = Canvas.Document;
      if (document == null)
        return;

      // The group starts with an empty nickname and the skin's group background colour, and
      // collects the instance ids of all selected objects.
      GH_Group group = new GH_Group();
      group.NickName = string.Empty;
      group.Colour = GH_Skin.group_back;
      foreach (IGH_DocumentObject item in document.Objects)
        if (item.Attributes.Selected)
          group.AddObject(item.InstanceGuid);

      // With nothing selected no empty group is added to the document.
      if (group.ObjectIDs.Count == 0)
        return;

      // The undo event is recorded only when AddObject reports success.
      if (document.AddObject(group, false, 0))
        document.UndoUtil.RecordAddObjectEvent("Group", group);

      Instances.RedrawCanvas();
    }
    private void mnuUngroupSelection_Click(object sender, EventArgs e)
    {
      GH_Document document = Canvas.Document;
      if (document == null)
        return;

      // Ungrouping removes selected objects from the groups that hold them; the groups themselves
      // stay in the document, even when emptied.
      List<IGH_DocumentObject> selection = document.SelectedObjects();
      if (selection.Count == 0)
        return;

      // Groups are found by comparing each object's ComponentGuid with GH_Group.GroupID before
      // casting.
      List<GH_Group> _groups = new List<GH_Group>();
      foreach (IGH_DocumentObject obj in document.Objects)
        if (obj.ComponentGuid == GH_Group.GroupID)
          _groups.Add((GH_Group)obj);

      if (_groups.Count == 0) return;

      GH_UndoRecord urec = new GH_UndoRecord("Ungroup");

      foreach (GH_Group grp in _groups)
      {
        // hit makes sure each group is snapshotted once, on its first matching object and before
        // any id is removed, so undo restores its full membership.
        bool hit = false;
        foreach (IGH_DocumentObject obj in selection)
          if (grp.ObjectIDs.Contains(obj.InstanceGuid))
          {
            if (!hit)
            {
              hit = true;
              urec.AddAction(new GH_GenericObjectAction(grp));
            }

            grp.ObjectIDs.Remove(obj.InstanceGuid);
            // After removing an id, the group's layout and caches are expired so its outline is
            // recomputed around the remaining members.
            grp.Attributes.ExpireLayout();
            grp.ExpireCaches();
          }
      }
      // All group changes share one undo record, so a single undo reverts the whole ungroup.
      document.UndoServer.PushUndoRecord(urec);
      Instances.RedrawCanvas();
    }

    private void MnuClusterSelectionClick(object sender, EventArgs e)
    {
      GH_Document document = Canvas.Document;
      if (document == null)
        return;

      if (document.SelectedCount == 0)
        return;

      // A concave selection topology is refused, and no cluster is built.
      if (document.SelectionTopology == GH_SelectionTopology.Concave)
        return;

      GH_Cluster cluster = new GH_Cluster();
      cluster.CreateFromSelection(document, true, true, true);
      document.NewSolution(false);
    }

    private void MnuGrowSelectionClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      // The three Grow handlers differ only in the first two flags passed to ExpandSelection, all
      // with true as the third.
      Canvas.Document.ExpandSelection(true, true, true);
      Instances.RedrawAll();
    }
    private void MnuGrowUpstreamClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      Canvas.Document.ExpandSelection(true, false, true);
      Instances.RedrawAll();
    }
    private void MnuGrowDownstreamClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      Canvas.Document.ExpandSelection(false, true, true);
      Instances.RedrawAll();
    }

    private void MnuShiftUpstreamClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      // The Shift handlers pass false as the third flag, unlike the Grow handlers, and then zoom
      // to the resulting selection through the Zoom Selected menu item.
      Canvas.Document.ExpandSelection(true, false, false);
      Instances.RedrawAll();

      mnuZoomSelected.PerformClick();
    }
    private void MnuShiftDownstreamClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      Canvas.Document.ExpandSelection(false, true, false);
      Instances.RedrawAll();

      mnuZoomSelected.PerformClick();
    }

    private void MnuFindClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      Canvas.ShowSearchDialog(false);
    }
    private void MnuCreateClick(object sender, EventArgs e)
    {
      // The search box opens at the centre of the canvas control, converted to screen coordinates;
      // an 800x600 canvas gives client point (400,300).
      Point cursor = new Point(System.Convert.ToInt32(0.5 * Canvas.Width), System.Convert.ToInt32(0.5 * Canvas.Height));
      Canvas.ShowComponentSearchBox(Canvas.PointToScreen(cursor));
    }
    
    private void ShowRibbonSettingChanged()
    {
      Ribbon.Visible = CentralSettings.RibbonVisible;
      // The splitter is only useful beside the ribbon, so its visibility follows the ribbon's.
      CanvasSplitter.Visible = Ribbon.Visible;
    }

    private void MnuViewDropDownClosed(object sender, EventArgs e)
    {
      EnableAllDropDownItems(mnuView);
    }
    private void MnuViewDropDownOpening(object sender, EventArgs e)
    {
      // Reset Canvas is offered only while canvas graphics are marked invalid.
      mnuResetCanvas.Visible = !Canvas.ValidGraphics;

      mnuObjectBrowser.Visible = false;
      mnuRemoteControlPanel.Checked = Instances.IsRemotePanelVisible;
      mnuCategoryPanels.Checked = Ribbon.Visible;
      mnuShowCanvasToolbar.Checked = CanvasToolbar.Visible;

      mnuStoreCurrentView.Enabled = Canvas.IsDocument;
      mnuRestoreView.Enabled = Canvas.IsDocument && Canvas.Document.Properties.ViewList.Count > 0;

      //Build restore named view menu.
      mnuRestoreView.DropDownItems.Clear();
      // Named view items are cleared and rebuilt on each opening so the list matches the
      // document's current ViewList; each item's Tag holds its view for NamedViewItemClick.
      GH_Document doc = Canvas.Document;
      if (doc != null)
      {
        if (doc.Properties.ViewList.Count == 0)
        {
          mnuRestoreView.Enabled = false;
        }
        else
        {
          ToolStripItem item = null;
          foreach (GH_NamedView view in Canvas.Document.Properties.ViewList)
          {
            item = mnuRestoreView.DropDownItems.Add(view.Name, Res_MainMenu.NamedView_20x20, NamedViewItemClick);
            item.ImageScaling = ToolStripItemImageScaling.None;
            item.Tag = view;
          }
        }
      }

      // Zoom and focus commands need a document, with a selection for the zoom-selected items and
      // at least one object for the others.
      mnuZoomSelected.Enabled = Canvas.IsDocument && Canvas.Document.SelectedCount > 0;
      mnuZoomExtents.Enabled = Canvas.IsDocument && Canvas.Document.ObjectCount > 0;
      mnuFocusLowerLeft.Enabled = Canvas.IsDocument && Canvas.Document.ObjectCount > 0;
      mnuFocusLowerRight.Enabled = Canvas.IsDocument && Canvas.Document.ObjectCount > 0;
      mnuFocusUpperLeft.Enabled = Canvas.IsDocument && Canvas.Document.ObjectCount > 0;
      mnuFocusUpperRight.Enabled = Canvas.IsDocument && Canvas.Document.ObjectCount > 0;
      mnuZoomSelected.Enabled = Canvas.IsDocument && Canvas.Document.SelectedCount > 0;
      mnuRhinoZoomSelected.Enabled = Canvas.IsDocument && Canvas.Document.SelectedCount > 0;
      mnuDrawSeparators.Checked = CentralSettings.RibbonSeparators;
      mnuDrawAllComponents.Checked = CentralSettings.RibbonShowObscure;
      mnuDocumentInfo.Enabled = Canvas.IsDocument;
    }

    private void NamedViewItemClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      // The sender and its Tag are checked in turn, so a click from any item lacking a
      // GH_NamedView tag is ignored.
      ToolStripItem item = sender as ToolStripItem;
      if (item == null) return;
      if (item.Tag == null) return;

      GH_NamedView view = item.Tag as GH_NamedView;
      if (view == null) return;

      view.SetToViewport(Canvas, 300);
      Instances.RedrawCanvas();
    }
    private void MnuResetCanvasClick(object sender, EventArgs e)
    {
      // With valid graphics there is nothing to reset and no dialog is shown.
      if (Canvas.ValidGraphics) return;

      DialogResult rc = MessageBox.Show("The canvas redraw is currently disabled due to" + Environment.NewLine +
                                        "an exception that was thrown earlier. If you wish" + Environment.NewLine +
                                        "to reset the Canvas validity state, you risk further" + Environment.NewLine +
                                        "exceptions. You should save all relevant data before" + Environment.NewLine +
                                        "resetting the canvas." + Environment.NewLine + Environment.NewLine +
                                        "Do you wish to reset the Canvas Redraw state now?",
                                        "Reset Canvas", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

      // Only Yes resets the state; No and Cancel both leave redraw disabled.
      if (rc == DialogResult.Yes)
      {
        Canvas.ValidGraphics = true;
        Canvas.Refresh();
      }
    }
    private void MnuRemoteControlPanelClick(object sender, EventArgs e)
    {
      if (Instances.IsRemotePanelVisible)
        Instances.HideRemotePanel();
      else
        Instances.ShowRemotePanel();

      // After toggling the remote panel, Select is called on this form.
      Select();
    }
    private void MnuCategoryPanelsClick(object sender, EventArgs e)
    {
      CentralSettings.RibbonVisible = !CentralSettings.RibbonVisible;
    }
    private void MnuShowCanvasToolbarClick(object sender, EventArgs e)
    {
      CanvasToolbar.Visible = !CanvasToolbar.Visible;
    }

    private void MnuDataViewerClick(object sender, EventArgs e)
    {
      // The viewer is modeless and owned by the Eto document editor, so several viewers can be
      // open at once.
      GH_ParamViewerForm viewer = new GH_ParamViewerForm();
      GH_EtoUtil.CenterFormOnCursor(viewer, true);

      viewer.Canvas = Canvas;
      viewer.Owner = Instances.EtoDocumentEditor;
      viewer.Show();
    }
    private void MnuDrawSeparatorsClick(object sender, EventArgs e)
    {
      // Ribbon layout depends on this setting, so the ribbon is laid out again before refreshing.
      CentralSettings.RibbonSeparators = !CentralSettings.RibbonSeparators;
      Instances.DocumentEditor.Ribbon.LayoutRibbon();
      Instances.DocumentEditor.Ribbon.Refresh();
    }
    private void MnuDrawAllComponentsClick(object sender, EventArgs e)
    {
      CentralSettings.RibbonShowObscure = !CentralSettings.RibbonShowObscure;
      Instances.DocumentEditor.Ribbon.LayoutRibbon();
      Instances.DocumentEditor.Ribbon.Refresh();
    }
    private void MnuStoreCurrentViewClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument) return;

      //Create new named view.
      GH_NamedView view = new GH_NamedView();
      // The view is captured from the current viewport before the editor opens, so it starts as
      // the present canvas view.
      view.LoadFromViewport(Canvas.Viewport, GH_NamedViewType.target);

      //Create new editor.
      GH_NamedViewEditor ed = new GH_NamedViewEditor();
      ed.LoadNamedView(view);
      // While the editor is open, each change it reports is applied to the canvas at once through
      // NamedViewEditorNamedViewChanged.
      ed.NamedViewChanged += new GH_NamedViewEditor.NamedViewChangedEventHandler(NamedViewEditorNamedViewChanged);
      GH_EtoUtil.CenterFormOnCursor(ed, true);

      //Open editor.
      if (ed.ShowModal(Instances.EtoDocumentEditor))
        Canvas.Document.Properties.ViewList.Add(view);

      // Removing with a new delegate works because delegates to the same method on the same target
      // compare equal.
      ed.NamedViewChanged -= new GH_NamedViewEditor.NamedViewChangedEventHandler(NamedViewEditorNamedViewChanged);
    }
    private void NamedViewEditorNamedViewChanged(GH_NamedViewEditor sender, GH_NamedView view)
    {
      view.SetToViewport(Canvas, 500);
    }

    private void ZoomBox(RectangleF box)
    {
      // The canvas box grows by 5 units per side and the screen rectangle shrinks by 5 pixels per
      // side, leaving a margin. A box at (0,0) sized 100x50 becomes (-5,-5) sized 110x60; an
      // 800x600 screen port becomes (5,5) sized 790x590.
      Rectangle scrBox = Canvas.Viewport.ScreenPort;

      box.Inflate(5.0f, 5.0f);
      scrBox.Inflate(-5, -5);

      GH_NamedView view = new GH_NamedView(scrBox, box);
      view.SetToViewport(Canvas, 250);
    }
    private void MnuZoomSelectedClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      if (Canvas.Document.SelectedCount == 0)
        return;

      // BoundingBox(true) is passed here and BoundingBox(false) by Zoom Extents, both fed through
      // ZoomBox.
      ZoomBox(Canvas.Document.BoundingBox(true));
    }


    private void MnuZoomExtentsClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      if (Canvas.Document.ObjectCount == 0)
        return;

      ZoomBox(Canvas.Document.BoundingBox(false));
    }

    private void FocusPoint(Point controlPoint, PointF canvasPoint)
    {
      GH_NamedView view = new GH_NamedView(Canvas.Viewport, controlPoint, canvasPoint);
      view.SetToViewport(Canvas, 250);
    }

    private void MnuFocusUpperLeftClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      if (Canvas.Document.ObjectCount == 0)
        return;

      // Each focus handler pairs a corner of the screen port, inset by 20 pixels, with the same
      // corner of the document bounding box. An 800x600 screen port becomes (20,20) sized 760x560,
      // whose Right and Bottom are 780 and 580.
      Rectangle scrBox = Canvas.Viewport.ScreenPort;
      scrBox.Inflate(-20, -20);

      RectangleF canvasBox = Canvas.Document.BoundingBox(false);

      FocusPoint(new Point(scrBox.Left, scrBox.Top),
                 new PointF(canvasBox.Left, canvasBox.Top));
    }
    private void MnuFocusUpperRightClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      if (Canvas.Document.ObjectCount == 0)
        return;

      Rectangle scrBox = Canvas.Viewport.ScreenPort;
      scrBox.Inflate(-20, -20);

      RectangleF canvasBox = Canvas.Document.BoundingBox(false);

      FocusPoint(new Point(scrBox.Right, scrBox.Top),
                 new PointF(canvasBox.Right, canvasBox.Top));
    }
    private void MnuFocusLowerLeftClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      if (Canvas.Document.ObjectCount == 0)
        return;

      Rectangle scrBox = Canvas.Viewport.ScreenPort;
      scrBox.Inflate(-20, -20);

      RectangleF canvasBox = Canvas.Document.BoundingBox(false);

      FocusPoint(new Point(scrBox.Left, scrBox.Bottom),
                 new PointF(canvasBox.Left, canvasBox.Bottom));
    }
    private void MnuFocusLowerRightClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      if (Canvas.Document.ObjectCount == 0)
        return;

      Rectangle scrBox = Canvas.Viewport.ScreenPort;
      scrBox.Inflate(-20, -20);

      RectangleF canvasBox = Canvas.Document.BoundingBox(false);

      FocusPoint(new Point(scrBox.Right, scrBox.Bottom),
                 new PointF(canvasBox.Right, canvasBox.Bottom));
    }
    private void MnuRhinoZoomSelectedClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      List<IGH_DocumentObject> objs = Canvas.Document.SelectedObjects();
      if (objs == null)
        return;

      if (objs.Count == 0)
        return;

      // The Rhino zoom box is the union of valid clipping boxes of selected objects that implement
      // IGH_PreviewObject; others add nothing.
      BoundingBox bbox = BoundingBox.Empty;
      foreach (var obj in objs)
      {
        IGH_PreviewObject prev = obj as IGH_PreviewObject;
        if (prev != null)
        {
          BoundingBox clip = prev.ClippingBox;
          if (clip.IsValid)
            bbox.Union(clip);
        }
      }

      // If no selected object gave a valid box, no Rhino viewport is changed.
      if (!bbox.IsValid)
        return;

      // ModifierKeys is compared for equality, so Shift alone or Control alone zooms every Rhino
      // view, while both together, or neither, zoom only the active view.
      if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
        foreach (var view in Instances.ActiveRhinoDoc.Views)
          view.ActiveViewport.ZoomBoundingBox(bbox);
      else
      {
        Instances.ActiveRhinoDoc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(bbox);
      }
    }
    private void mnuDocumentInfo_Click(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument)
        return;

      // The document writes its description into the writer, and the resulting text fills a
      // modeless log form owned by this editor.
      GH_DebugDescriptionWriter writer = new GH_DebugDescriptionWriter();
      Canvas.Document.AppendToDebugLog(writer);

      GH_DebugLogForm form = new GH_DebugLogForm();
      GH_WindowsFormUtil.CenterFormOnCursor(form,true);
      form.LogBox.Text = writer.CreateLog();
      form.Show(this);
    }

    private void MnuDisplayDropDownClosed(object sender, EventArgs e)
    {
      // The plane size text box disables the menu itself while it has the focus.
      mnuDisplay.DropDown.Enabled = true;
      // Disposing a ToolStripItem removes it from its owner's collection, so removing item 0
      // repeatedly empties the list and the loop ends.
      EnableAllDropDownItems(mnuDisplay);
      // The plane size text box is disposed here and on the menu's opening, so that Mono neither
      // paints one taken out of its menu nor finalizes one after the display is closed.
      while (mnuPlaneRadius.DropDown.Items.Count > 0) mnuPlaneRadius.DropDown.Items[0].Dispose();
    }
    private void MnuDisplayDropDownOpening(object sender, EventArgs e)
    {
      mnuDrawIcons.Checked = CentralSettings.CanvasObjectIcons;
      mnuDrawFancyWires.Checked = CentralSettings.CanvasFancyWires;

      while (mnuPlaneRadius.DropDown.Items.Count > 0) mnuPlaneRadius.DropDown.Items[0].Dispose();
      // The box shows the diameter, twice the stored radius: a radius of 5 is shown as 10.
      // MenuPlaneRadiusKeyDown halves the typed value back.
      GH_DocumentObject.Menu_AppendTextItem(mnuPlaneRadius.DropDown, GH_Format.FormatDouble(CentralSettings.PreviewPlaneRadius * 2.0), MenuPlaneRadiusKeyDown, null, true);

      mnuDrawMeshEdges.Checked = CentralSettings.PreviewMeshEdges;
      mnuFullNames.Checked = CentralSettings.CanvasFullNames;
      mnuGumballs.Checked = CentralSettings.PreviewGumballs;

      // Any point style other than Simple and ControlPoint, X included, gets the X image.
      switch (CentralSettings.PreviewPointStyle)
      {
        case PointStyle.Simple:
          mnuPreviewPointFlavour.ImageScaling = ToolStripItemImageScaling.None;
          mnuPreviewPointFlavour.Image = Res_MainMenu.PointStyleSimplePoint_20x20;
          break;
        case PointStyle.ControlPoint:
          mnuPreviewPointFlavour.ImageScaling = ToolStripItemImageScaling.None;
          mnuPreviewPointFlavour.Image = Res_MainMenu.PointStyleControlPoint_20x20;
          break;
        default:
          mnuPreviewPointFlavour.ImageScaling = ToolStripItemImageScaling.None;
          mnuPreviewPointFlavour.Image = Res_MainMenu.PointStyleX_20x20;
          break;
      }

    }

    private void MnuDrawIconsClick(object sender, EventArgs e)
    {
      // Icon drawing changes object sizes, so every layout is expired before the redraw; without a
      // document only the setting changes.
      CentralSettings.CanvasObjectIcons = !CentralSettings.CanvasObjectIcons;
      if (Canvas.IsDocument)
      {
        foreach (IGH_DocumentObject obj in Canvas.Document.Objects)
          obj.Attributes.ExpireLayout();

        Instances.RedrawCanvas();
      }
    }
    private void MnuDrawFancyWiresClick(object sender, EventArgs e)
    {
      CentralSettings.CanvasFancyWires = !CentralSettings.CanvasFancyWires;
      Instances.RedrawCanvas();
    }
    private void MnuPreviewPointFlavourDropDownOpening(object sender, EventArgs e)
    {
      // Exactly one of the three items is checked when the style is one of these values.
      mnuPointStyleSimple.Checked = CentralSettings.PreviewPointStyle == PointStyle.Simple;
      mnuPointStyleCircle.Checked = CentralSettings.PreviewPointStyle == PointStyle.ControlPoint;
      mnuPointStyleX.Checked = CentralSettings.PreviewPointStyle == PointStyle.X;
    }

    private void MnuPointStyleSimpleClick(object sender, EventArgs e)
    {
      CentralSettings.PreviewPointStyle = PointStyle.Simple;
      Instances.RedrawAll();
    }
    private void MnuPointStyleCircleClick(object sender, EventArgs e)
    {
      CentralSettings.PreviewPointStyle = PointStyle.ControlPoint;
      Instances.RedrawAll();
    }
    private void MnuPointStyleXClick(object sender, EventArgs e)
    {
      CentralSettings.PreviewPointStyle = PointStyle.X;
      Instances.RedrawAll();
    }
    private void MenuPlaneRadiusKeyDown(GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
    {
      // Only Return applies the value; other keys are left to the text box.
      switch (e.KeyCode)
      {
        case Keys.Return:
          double rad = 0.0;
          // Text that does not convert leaves the radius unchanged. Typing 8 stores a radius of 4,
          // and only Rhino's views are redrawn, since the plane preview is drawn there.
          if (GH_Convert.ToDouble(sender.Text, ref rad, GH_Conversion.Both))
          {
            CentralSettings.PreviewPlaneRadius = rad * 0.5;
            Instances.ActiveRhinoDoc.Views.Redraw();
          }
          break;
      }
    }
    private void MnuDrawMeshEdgesClick(object sender, EventArgs e)
    {
      CentralSettings.PreviewMeshEdges = !CentralSettings.PreviewMeshEdges;
      Instances.RedrawAll();
    }
    private void mnuGumballs_Click(object sender, EventArgs e)
    {
      CentralSettings.PreviewGumballs = !CentralSettings.PreviewGumballs;
      Instances.RedrawAll();
    }
    private void MnuFullNamesClick(object sender, EventArgs e)
    {
      CentralSettings.CanvasFullNames = !CentralSettings.CanvasFullNames;

      GH_Document doc = Canvas.Document;
      if (doc != null)
      {
        // Existing names in the document are converted to match the new setting, not only those of
        // objects added later.
        if (CentralSettings.CanvasFullNames == true)
          doc.ConvertNickNamesToFullNames();
        else
          doc.ConvertFullNamesToNickNames();

        Canvas.Invalidate();
      }
    }

    private void MnuWidgetsDropDownOpening(object sender, EventArgs e)
    {
      // Widget items are rebuilt on each opening, so their checks reflect each widget's current
      // Visible state; each Tag holds its widget.
      mnuWidgets.DropDownItems.Clear();

      foreach (Widgets.IGH_Widget widget in Canvas.Widgets)
      {
        ToolStripMenuItem item = new ToolStripMenuItem(widget.Name);
        item.Click += new EventHandler(WidgetMenuClick);
        item.Image = widget.Icon_24x24;
        item.ImageScaling = ToolStripItemImageScaling.None;
        item.ToolTipText = widget.Description;
        item.Tag = widget;

        item.Checked = widget.Visible;

        mnuWidgets.DropDownItems.Add(item);
      }
    }

    private void WidgetMenuClick(object sender, EventArgs e)
    {
      ToolStripMenuItem _item = (ToolStripMenuItem)sender;
      Widgets.IGH_Widget wid = (Widgets.IGH_Widget)_item.Tag;
      // The click toggles the widget from its Tag; the check mark updates when the menu is next
      // opened.
      wid.Visible = !wid.Visible;

      Instances.RedrawCanvas();
    }
  }
}
