/*
 * Handles the document editor's main-menu, document-switcher, status-bar and toolbar events,
 * turning clicks into calls on the canvas's current document, the document server and the host
 * application's command line. Nearly every handler first checks Canvas.IsDocument or a null
 * Document and returns early, so the menus do nothing without a loaded document. Drop-down opening
 * handlers compute Enabled and Checked states and rebuild dynamic submenus from live data (saved
 * states, tutorial files, open documents), and the matching closed handlers undo the menu-specific
 * state. Status messages are stored in m_statusbar_message and redrawn by a self-rescheduling
 * timer until they expire, while canvas events funnel into shared refresh helpers for the title,
 * document menu, zoom box and toolbar.
 */
#pragma warning disable 109

#region << ScriptForm Usings >>

using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper;
using Grasshopper.Plugin;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using System.Collections.Generic;
using Grasshopper.Kernel.Components;

#endregion

namespace Grasshopper.GUI
{
    /// <summary>
    /// The Grasshopper main form class that implements the form for Grasshopper's document editor.
    /// </summary>
    public partial class GH_DocumentEditor : System.Windows.Forms.Form
    {
        #region Main menu event handlers

        #region Canvas menu

        /// <summary>
        /// Measures redraw speed by panning the view through 100 frames and timing them. Each frame
        /// offsets the saved origin by a point on a spiral: arg sweeps five full turns (10π over
        /// the run), while amp rises from 0 to 100 pixels and back. At i = 50, ang = π/2, amp = (1
        /// + 1) × 50 = 100 and arg = 5π, so the view sits at (Tx, Ty − 100).
        /// </summary>
        private void MnuCanvasFpsClick(object sender, EventArgs e)
        {
            // The viewport built from the current one is the fixed centre for every frame's offset
            // and is passed to Set after the loop to put the view back where it started.
            GH_Viewport viewport = new GH_Viewport(this.Canvas.Viewport);
            Stopwatch time = new Stopwatch();
            time.Start();
            for (int i = 1; i <= 100; i++)
            {
                double ang = Math.PI * ((double)i / 100.0);
                double arg = 10.0 * ang;
                double amp = (-Math.Cos(ang * 2.0) + 1.0) * 50.0;
                double px = viewport.Tx + amp * Math.Sin(arg);
                double py = viewport.Ty + amp * Math.Cos(arg);
                // Convert.ToInt32 rounds each offset to a whole pixel before it is assigned.
                this.Canvas.Viewport.Tx = Convert.ToInt32(px);
                this.Canvas.Viewport.Ty = Convert.ToInt32(py);
                // Every iteration forces a redraw, so the stopwatch spans all 100 redraws plus the
                // trigonometry.
                Instances.RedrawCanvas();
            }
            time.Stop();
            this.Canvas.Viewport.Set(viewport);
            Instances.RedrawCanvas();
            // Frames per second is 100 divided by the elapsed time; 2.5 seconds gives 40, and the
            // {0:0} format rounds to a whole number.
            System.Windows.Forms.MessageBox.Show(string.Format("Canvas redraw: {0:0} frames/second", 100.0 / time.Elapsed.TotalSeconds), "Canvas fps test");
        }

        #endregion

        #region Arrange menu

        /// <summary>
        /// Passes the Arrange menu to EnableAllDropDownItems once it closes, after the opening
        /// handler has disabled items for the current state.
        /// </summary>
        private void MnuArrangeDropDownClosed(object sender, EventArgs e)
        {
            GH_DocumentEditor.EnableAllDropDownItems(mnuArrange);
        }

        /// <summary>
        /// The four ordering items are enabled only when some but not all objects are selected: 3
        /// of 10 selected enables them, while 0 of 10 or 10 of 10 disables them. Align is disabled
        /// on every opening.
        /// </summary>
        private void MnuArrangeDropDownOpening(object sender, EventArgs e)
        {
            bool selected = false;
            if (this.Canvas.IsDocument && this.Canvas.Document.SelectedCount > 0 && this.Canvas.Document.SelectedCount < this.Canvas.Document.ObjectCount)
            {
                selected = true;
            }
            mnuBringToFront.Enabled = selected;
            mnuPutToBack.Enabled = selected;
            mnuMoveForwards.Enabled = selected;
            mnuMoveBackwards.Enabled = selected;
            mnuAlignSelection.Enabled = false;
        }

        /// <summary>
        /// The four ordering handlers differ only in the GH_Arrange value passed to
        /// ArrangeSelection.
        /// </summary>
        private void MnuBringToFrontClick(object sender, EventArgs e)
        {
            this.ArrangeSelection(Kernel.GH_Arrange.MoveToFront);
        }

        private void MnuPutToBackClick(object sender, EventArgs e)
        {
            this.ArrangeSelection(Kernel.GH_Arrange.MoveToBack);
        }

        private void MnuMoveForwardsClick(object sender, EventArgs e)
        {
            this.ArrangeSelection(Kernel.GH_Arrange.MoveForwards);
        }

        private void MnuMoveBackwardsClick(object sender, EventArgs e)
        {
            this.ArrangeSelection(Kernel.GH_Arrange.MoveBackwards);
        }

        /// <summary>
        /// Reorders the selected objects in the given direction and redraws. Returns without change
        /// when there is no document, the selection count is zero, or SelectedObjects yields null
        /// or an empty list.
        /// </summary>
        private void ArrangeSelection(Kernel.GH_Arrange direction)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.SelectedCount == 0)
                return;

            List<Kernel.IGH_DocumentObject> objs = this.Canvas.Document.SelectedObjects();
            if (objs == null)
                return;
            if (objs.Count == 0)
                return;

            this.Canvas.Document.ArrangeObjects(objs, direction);
            Instances.RedrawCanvas();
        }

        #endregion

        #region Solution menu

        /// <summary>
        /// Passes the Solution menu to EnableAllDropDownItems once it closes.
        /// </summary>
        private void MnuSolutionDropDownClosed(object sender, EventArgs e)
        {
            GH_DocumentEditor.EnableAllDropDownItems(mnuSolution);
        }

        /// <summary>
        /// Both state submenus are cleared before anything else, so each opening rebuilds them from
        /// the state server instead of appending duplicates.
        /// </summary>
        private void MnuSolutionDropDownOpening(object sender, EventArgs e)
        {
            mnuRestoreState.DropDownItems.Clear();
            mnuDeleteState.DropDownItems.Clear();

            // loaded gates document-wide items; selected additionally needs at least one selected
            // object and gates the bake, preview and enable items.
            bool loaded = this.Canvas.IsDocument;
            bool selected = loaded && this.Canvas.Document.SelectedCount > 0;

            mnuClear.Enabled = loaded;
            mnuRecompute.Enabled = loaded;

            // The checkbox shows the inverse of the static EnableSolutions flag, and the icon
            // shows a lock when solutions are disabled.
            mnuDisableSolver.Checked = !Kernel.GH_Document.EnableSolutions;
            if (Kernel.GH_Document.EnableSolutions)
                mnuDisableSolver.Image = Resources.Res_GUI.Unlocked_20x20;
            else
                mnuDisableSolver.Image = Resources.Res_GUI.Locked_20x20;

            mnuClearIgnoreList.Enabled = (loaded && (this.Canvas.Document.IgnoredCount > 0));

            // Upgrade starts disabled with an explanatory tooltip and is switched on only when the
            // component server reports an upgrader for the document's objects.
            mnuUpgradeComponents.Enabled = false;
            mnuUpgradeComponents.ToolTipText = "There are no upgradable components in the current file";
            if (loaded && Instances.ComponentServer.IsUpgrader(this.Canvas.Document.Objects))
            {
                mnuUpgradeComponents.Enabled = true;
                mnuUpgradeComponents.ToolTipText = "Replace legacy components with their most recent reincarnations";
            }

            // Saving a state needs at least one object, while Restore is enabled for any loaded
            // document and then disabled again below when no states exist.
            mnuSaveState.Enabled = loaded && this.Canvas.Document.ObjectCount > 0;
            mnuRestoreState.Enabled = loaded;

            mnuBakeSelected.Enabled = selected;
            mnuPreviewOn.Enabled = selected;
            mnuPreviewOff.Enabled = selected;
            mnuTogglePreview.Enabled = selected;
            mnuEnableSelection.Enabled = selected;
            mnuDisableSelection.Enabled = selected;
            mnuToggleEnableSelection.Enabled = selected;

            mnuPreviewMeshSettings.Enabled = loaded;
            mnuPreviewSettings.Enabled = loaded;
            mnuNoPreview.Enabled = loaded;
            mnuNoPreview.Checked = (loaded && this.Canvas.Document.PreviewMode == Kernel.GH_PreviewMode.Disabled);
            mnuWireframePreview.Enabled = loaded;
            mnuWireframePreview.Checked = (loaded && this.Canvas.Document.PreviewMode == Kernel.GH_PreviewMode.Wireframe);
            mnuShadedPreview.Enabled = loaded;
            mnuShadedPreview.Checked = (loaded && this.Canvas.Document.PreviewMode == Kernel.GH_PreviewMode.Shaded);
            mnuSelectedOnlyPreview.Enabled = loaded;
            mnuSelectedOnlyPreview.Checked = (loaded && this.Canvas.Document.PreviewFilter == Kernel.GH_PreviewFilter.Selected);

            if (loaded)
            {
                Kernel.GH_StateServer states = this.Canvas.Document.StateServer;
                if (states.Count == 0)
                {
                    mnuRestoreState.Enabled = false;
                    mnuDeleteState.Enabled = false;
                }
                else
                {
                    ToolStripMenuItem item = null;
                    // Each saved state gets two items, one in Restore and one in Delete, both
                    // tagged with the state's index; three states give six items. The click
                    // handlers read the index back from Tag.
                    for (int i = 0; i <= states.Count - 1; i++)
                    {
                        item = new ToolStripMenuItem(states[i].Name, Resources.Res_MainMenu.SolutionState_20x20);
                        item.Tag = i;
                        item.ImageScaling = ToolStripItemImageScaling.None;
                        item.Click += RestoreStateItemClicked;
                        mnuRestoreState.DropDownItems.Add(item);

                        item = new ToolStripMenuItem(states[i].Name, Resources.Res_MainMenu.Delete_20x20);
                        item.Tag = i;
                        item.ImageScaling = ToolStripItemImageScaling.None;
                        item.Click += DeleteStateItemClicked;
                        mnuDeleteState.DropDownItems.Add(item);
                    }
                }
            }
            else
            {
                mnuDeleteState.Enabled = false;
            }
        }

        /// <summary>
        /// Expires the document's solution and every attribute's layout, then invalidates the
        /// canvas. It checks Document for null rather than IsDocument.
        /// </summary>
        private void mnuClear_Click(object sender, EventArgs e)
        {
            GH_Document doc = this.Canvas.Document;
            if (doc == null) return;

            doc.ExpireSolution();
            foreach (Kernel.IGH_Attributes att in doc.Attributes)
                att.ExpireLayout();

            this.Canvas.Invalidate();
        }

        /// <summary>
        /// Perform a recompute on the current document.
        /// </summary>
        public void PerformRecompute()
        {
            if (!this.Canvas.IsDocument)
                return;

            if (Kernel.GH_Document.EnableSolutions)
                this.Canvas.Document.NewSolution(true);
            else
            {
                // The field is written directly instead of the EnableSolutions property used
                // elsewhere in this file.
                Kernel.GH_Document.m_enableSolutions = true;
                this.Canvas.Document.NewSolution(true);
                Kernel.GH_Document.m_enableSolutions = false;

                this.Canvas.Refresh();
            }
        }

        private void MnuRecomputeClick(object sender, EventArgs e)
        {
            PerformRecompute();
        }

        private void MnuDisableSolverClick(object sender, EventArgs e)
        {
            // EnableSolutions is static on GH_Document, so toggling it affects every document, not
            // just the one on the canvas.
            Kernel.GH_Document.EnableSolutions = !Kernel.GH_Document.EnableSolutions;
        }

        private void MnuClearIgnoreListClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            this.Canvas.Document.ClearIgnoreList();
        }

        /// <summary>
        /// Upgrades legacy components chosen by the user. A modified document first raises a
        /// warning: OK triggers Save and aborts if the document is still modified afterwards, which
        /// covers a cancelled or failed save; Ignore continues without saving; any other result
        /// aborts.
        /// </summary>
        private void MnuUpgradeComponentsClick(object sender, EventArgs e)
        {
            Kernel.GH_Document doc = this.Canvas.Document as Kernel.GH_Document;
            if (doc == null)
                return;

            if (doc.IsModified)
            {
                GH_UpgradeUndoWarningDialog warningDialog = new GH_UpgradeUndoWarningDialog();
                GH_WindowsFormUtil.CenterFormOnCursor(warningDialog, true);
                switch (warningDialog.ShowDialog(this))
                {
                    case System.Windows.Forms.DialogResult.OK:
                        mnuSaveDocument.PerformClick();
                        if (doc.IsModified)
                            return;
                        break;

                    case System.Windows.Forms.DialogResult.Ignore:
                        // Do nothing, just continue
                        break;

                    default:
                        return;
                }
            }

            // The upgrade dialog lists upgraders for the current document, and only the ones left
            // in its Upgraders list after OK are applied.
            GH_UpgradeComponentForm upgradeForm = new GH_UpgradeComponentForm();
            GH_WindowsFormUtil.CenterFormOnCursor(upgradeForm, true);
            upgradeForm.UpgradePanel.Document = this.Canvas.Document;
            if (upgradeForm.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                return;

            List<Kernel.IGH_UpgradeObject> upgraders = upgradeForm.UpgradePanel.Upgraders;
            if (upgraders.Count == 0)
                return;

            // Each object is matched to an upgrader by ComponentGuid and skipped unless that
            // upgrader is among the chosen ones. Every new object is expired without recomputing,
            // so the whole document is solved once by the NewSolution call after the loop.
            for (int i = 0; i <= doc.ObjectCount - 1; i++)
            {
                Grasshopper.Kernel.IGH_DocumentObject old_obj = doc.Objects[i];

                Grasshopper.Kernel.IGH_UpgradeObject upgrader = Grasshopper.Instances.ComponentServer.FindUpgrader(old_obj.ComponentGuid);
                if (upgrader == null)
                    continue;
                if (!upgraders.Contains(upgrader))
                    continue;

                Grasshopper.Kernel.IGH_DocumentObject pNewObj = upgrader.Upgrade(old_obj, doc);
                pNewObj.ExpireSolution(false);
            }

            doc.NewSolution(false);
            // Marks the document modified after all replacements.
            doc.Modified();
        }

        /// <summary>
        /// Adds a state captured from the current document to the state server.
        /// </summary>
        private void MnuSaveStateClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            this.Canvas.Document.StateServer.NewStateFromDocument();
        }

        /// <summary>
        /// The index comes from the item's Tag and is checked against the current state count, so
        /// it must lie in [0, Count) or the click does nothing.
        /// </summary>
        private void RestoreStateItemClicked(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            int idx = (int)item.Tag;

            if (idx < 0)
                return;
            if (idx >= this.Canvas.Document.StateServer.Count)
                return;

            // RestoreState reports successes and failures through the two counters, and only
            // failures are shown, as an error in the status bar; bad = 2 shows "2 objects could
            // not be restored".
            int good = 0, bad = 0;
            this.Canvas.Document.StateServer.RestoreState(idx, ref good, ref bad);
            if (bad > 0)
                SetStatusBarEvent(new Kernel.GH_RuntimeMessage(string.Format("{0} objects could not be restored", bad), Kernel.GH_RuntimeMessageLevel.Error, "State server"));
        }

        /// <summary>
        /// Removes the state whose index was stored in the item's Tag when the menu was built.
        /// </summary>
        private void DeleteStateItemClicked(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            this.Canvas.Document.StateServer.RemoveState((int)item.Tag);
        }

        /// <summary>
        /// Baking requires a document, a non-empty selection and no running host command; a running
        /// command produces a status-bar error instead.
        /// </summary>
        private void MnuBakeSelectedClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.SelectedCount == 0)
                return;
            if (Rhino.Commands.Command.InCommand())
            {
                SetStatusBarEvent(new GH_RuntimeMessage("Cannot bake while a command is running", GH_RuntimeMessageLevel.Error, null));
                return;
            }

            // The document is handed to the bake command through the static
            // Plugin.Commands.BakeDocument before the command is run, and the false argument runs
            // the script without echoing it.
            Plugin.Commands.BakeDocument = this.Canvas.Document;
            Rhino.RhinoApp.RunScript("-_GrasshopperBake", false);
        }

        /// <summary>
        /// The three preview handlers share the same guards and only redraw, whereas the enable
        /// handlers below also start a new solution.
        /// </summary>
        private void MnuPreviewOnClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.SelectedCount == 0)
                return;

            this.Canvas.Document.SetPreviewFlags(true);
            Instances.RedrawAll();
        }

        private void MnuPreviewOffClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.SelectedCount == 0)
                return;

            this.Canvas.Document.SetPreviewFlags(false);
            Instances.RedrawAll();
        }

        private void MnuTogglePreviewClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.SelectedCount == 0)
                return;

            this.Canvas.Document.TogglePreviewFlags();
            Instances.RedrawAll();
        }

        private void MnuEnableSelectionClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.SelectedCount == 0)
                return;

            // Changing enabled flags changes what gets computed, so a non-forced solution follows
            // each of these three handlers.
            this.Canvas.Document.SetEnabledFlags(true);
            this.Canvas.Document.NewSolution(false);
        }

        private void MnuDisableSelectionClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.SelectedCount == 0)
                return;

            this.Canvas.Document.SetEnabledFlags(false);
            this.Canvas.Document.NewSolution(false);
        }

        private void MnuToggleEnableSelectionClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.SelectedCount == 0)
                return;

            this.Canvas.Document.ToggleEnabledFlags();
            this.Canvas.Document.NewSolution(false);
        }

        /// <summary>
        /// Opens the document's preview settings only when a document is loaded.
        /// </summary>
        private void MnuPreviewSettingsClick(object sender, EventArgs e)
        {
            if (this.Canvas.IsDocument)
                this.Canvas.Document.ShowPreviewSettings();
        }

        /// <summary>
        /// Each preview-mode handler sets one GH_PreviewMode and redraws all views.
        /// </summary>
        private void MnuNoPreviewClick(object sender, EventArgs e)
        {
            if (this.Canvas.IsDocument)
            {
                this.Canvas.Document.PreviewMode = Kernel.GH_PreviewMode.Disabled;
                Instances.RedrawAll();
            }
        }

        private void MnuWireframePreviewClick(object sender, EventArgs e)
        {
            if (this.Canvas.IsDocument)
            {
                this.Canvas.Document.PreviewMode = Kernel.GH_PreviewMode.Wireframe;
                Instances.RedrawAll();
            }
        }

        private void MnuShadedPreviewClick(object sender, EventArgs e)
        {
            if (this.Canvas.IsDocument)
            {
                this.Canvas.Document.PreviewMode = Kernel.GH_PreviewMode.Shaded;
                Instances.RedrawAll();
            }
        }

        /// <summary>
        /// Flips the filter between None and Selected. Any other filter value is left unchanged,
        /// but the redraw still happens.
        /// </summary>
        private void MnuSelectedOnlyPreviewClick(object sender, EventArgs e)
        {
            if (this.Canvas.IsDocument)
            {
                switch (this.Canvas.Document.PreviewFilter)
                {
                    case Kernel.GH_PreviewFilter.None:
                        this.Canvas.Document.PreviewFilter = Kernel.GH_PreviewFilter.Selected;
                        break;
                    case Kernel.GH_PreviewFilter.Selected:
                        this.Canvas.Document.PreviewFilter = Kernel.GH_PreviewFilter.None;
                        break;

                }
                Instances.RedrawAll();
            }
        }

        /// <summary>
        /// Each mesh-quality handler returns early if the document already uses that type, so
        /// re-picking the current option skips the toolbar refresh and redraw.
        /// </summary>
        private void MnuDisablePreviewMeshingClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.PreviewMeshType == Kernel.GH_PreviewMesh.None)
                return;

            this.Canvas.Document.PreviewMeshType = Kernel.GH_PreviewMesh.None;
            FixCanvasToolbarState();
            Instances.RedrawAll();
        }

        private void MnuLowQualityMeshingClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.PreviewMeshType == Kernel.GH_PreviewMesh.LowQuality)
                return;

            this.Canvas.Document.PreviewMeshType = Kernel.GH_PreviewMesh.LowQuality;
            FixCanvasToolbarState();
            Instances.RedrawAll();
        }

        private void MnuHighQualityMeshingClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.PreviewMeshType == Kernel.GH_PreviewMesh.HighQuality)
                return;

            this.Canvas.Document.PreviewMeshType = Kernel.GH_PreviewMesh.HighQuality;
            FixCanvasToolbarState();
            Instances.RedrawAll();
        }

        private void MnuDocumentMeshQualityClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.PreviewMeshType == Kernel.GH_PreviewMesh.Document)
                return;

            this.Canvas.Document.PreviewMeshType = Kernel.GH_PreviewMesh.Document;
            FixCanvasToolbarState();
            Instances.RedrawAll();
        }

        /// <summary>
        /// Switching to custom meshing when the document has no custom parameters yet opens the
        /// editor through PerformClick instead of redrawing, so the user sets values before they
        /// are used.
        /// </summary>
        private void MnuCustomMeshQualityClick(object sender, EventArgs e)
        {
            if (!this.Canvas.IsDocument)
                return;
            if (this.Canvas.Document.PreviewMeshType == Kernel.GH_PreviewMesh.Custom)
                return;

            this.Canvas.Document.PreviewMeshType = Kernel.GH_PreviewMesh.Custom;
            FixCanvasToolbarState();

            if (this.Canvas.Document.PreviewCustomMeshParameters == null)
                mnuEditCustomMeshQuality.PerformClick();
            else
                Instances.RedrawAll();
        }

        /// <summary>
        /// Edits the document's custom meshing parameters, starting from DefaultMeshingParameters
        /// when none are set.
        /// </summary>
        private void MnuEditCustomMeshQualityClick(object sender, EventArgs e)
        {
            GH_Document doc = this.Canvas.Document;
            if (doc == null)
                return;

            Rhino.Geometry.MeshingParameters rhinoMesh = doc.PreviewCustomMeshParameters;
            if (rhinoMesh == null)
                rhinoMesh = GH_Document.DefaultMeshingParameters();

            // The dialog receives the value from DuplicateMesherSettings rather than the
            // document's own object, and the document's parameters are replaced only when the
            // dialog is accepted.
            GH_MeshingParameters GHMesh = new GH_MeshingParameters(rhinoMesh);
            rhinoMesh = GHMesh.DuplicateMesherSettings().Value;

            GH_MeshingParameterDialog meshDialog = new GH_MeshingParameterDialog();
            meshDialog.MeshingParameters.Parameters = rhinoMesh;
            GH_EtoUtil.CenterFormOnCursor(meshDialog, true);
            // The dialog is shown modally over the Eto document editor. On acceptance the existing
            // preview meshes are destroyed so they are rebuilt with the new settings, then all
            // views are redrawn.
            if (meshDialog.ShowModal(Instances.EtoDocumentEditor))
            {
                doc.PreviewCustomMeshParameters = rhinoMesh;
                doc.DestroyPreviewMeshes();
                Instances.RedrawAll();
            }
        }

        #endregion

        #region Help menu event handlers

        /// <summary>
        /// Rebuilds the tutorial submenu on every opening and hides it entirely when the folder
        /// list is null or empty.
        /// </summary>
        private void mnuHelp_DropDownOpening(object sender, EventArgs e)
        {
            mnuTutorialFiles.DropDownItems.Clear();

            var filenames = Folders.TutorialFiles;
            if (filenames == null || filenames.Length == 0)
            {
                mnuTutorialFiles.Enabled = false;
                mnuTutorialFiles.Visible = false;
            }
            else
            {
                mnuTutorialFiles.Enabled = true;
                mnuTutorialFiles.Visible = true;

                foreach (string filename in filenames)
                {
                    // Each item shows the file name without extension and keeps the full path in
                    // Tag for the click handler.
                    var item = new ToolStripMenuItem(Path.GetFileNameWithoutExtension(filename));
                    item.Tag = filename;
                    item.Click += Menu_OpenTutorialFile;
                    mnuTutorialFiles.DropDownItems.Add(item);
                }
            }

            // Version history is enabled only when the path is non-blank and the file exists.
            var vh = Folders.VersionHistoryFile;
            if (String.IsNullOrWhiteSpace(vh))
                mnuVersionHistory.Enabled = false;
            else if (File.Exists(vh))
                mnuVersionHistory.Enabled = true;
            else
                mnuVersionHistory.Enabled = false;

            // This item is hidden on every opening of the Help menu.
            mnuNingCode.Visible = false;
        }

        /// <summary>
        /// Opens the tutorial whose path is stored in the clicked item's Tag, ignoring senders that
        /// are not menu items or have no string Tag.
        /// </summary>
        private void Menu_OpenTutorialFile(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item == null)
                return;
            var filename = item.Tag as String;
            if (filename == null)
                return;
            this.ScriptAccess_OpenDocument(filename);
        }

        /// <summary>
        /// Any exception from Process.Start is swallowed, so failing to open the page has no
        /// visible effect.
        /// </summary>
        private void MnuGrasshopperGroupClick(object sender, EventArgs e)
        {
            try
            {
                Process.Start("http://www.vendor.example/go/grasshopper_mac_forum");
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Both help commands run as host command-line scripts without echo.
        /// </summary>
        private void MnuExportHelpClick(object sender, EventArgs e)
        {
            Rhino.RhinoApp.RunScript("! _GrasshopperExportHelp", false);
        }

        private void MnuDownloadSdkDocsClick(object sender, EventArgs e)
        {
            Rhino.RhinoApp.RunScript("! _GrasshopperGetSDKDocumentation", false);
        }

        /// <summary>
        /// Shows the about banner modally, centred on screen, with library icons off and assembly
        /// information added.
        /// </summary>
        private void AboutToolStripMenuItemClick(object sender, EventArgs e)
        {
            GH_Banner d = new GH_Banner();
            d.ShowLibraryIcons = false;
            d.ShowEasterEggs = true;
            d.AddAllAssemblyInfo();
            GH_WindowsFormUtil.CenterFormOnScreen(d, true);
            d.ShowDialog(this);
        }

        /// <summary>
        /// The version history window is modeless and owned by the document editor.
        /// </summary>
        private void MnuVersionHistoryClick(object sender, EventArgs e)
        {
            GH_VersionHistoryForm f = new GH_VersionHistoryForm();
            GH_WindowsFormUtil.CenterFormOnScreen(f, true);
            f.Show(Instances.DocumentEditor);
        }

        /// <summary>
        /// Shows the form modeless, centred on the editor and registered with FormShepard.
        /// </summary>
        private void mnuNingCode_Click(object sender, EventArgs e)
        {
            GH_NingCodeForm closet = new GH_NingCodeForm();
            GH_WindowsFormUtil.CenterFormOnEditor(closet, true);
            FormShepard.RegisterForm(closet);
            closet.Show();
        }

        #endregion

        #endregion

        #region MDI menu

        private void MenuDocumentsDropDownClosed(object sender, EventArgs e)
        {
            // The rows are disposed, here and on opening, so that Mono does not finalize their
            // double buffers after the display is closed.
            while (mnuDocuments.DropDownItems.Count > 0) mnuDocuments.DropDownItems[0].Dispose();
            // One placeholder item is added back after the rows are disposed, so the menu is not
            // left empty between openings.
            mnuDocuments.DropDownItems.Add("blank");
        }

        /// <summary>
        /// Rebuilds the document switcher with one hosted GH_DocumentMdiItem per document in server
        /// order, with the image and check margins turned off so the rows fill the width.
        /// </summary>
        private void MenuDocumentsDropDownOpening(object sender, EventArgs e)
        {
            var x = mnuDocuments.DropDown as ToolStripDropDownMenu;
            if (x != null) { x.ShowImageMargin = false; x.ShowCheckMargin = false; }

            while (mnuDocuments.DropDownItems.Count > 0) mnuDocuments.DropDownItems[0].Dispose();
            // The canvas's document preview is updated before the rows are built.
            this.Canvas.UpdateDocumentPreview();
            for (int i = 0; i <= Instances.DocumentServer.DocumentCount - 1; i++)
            {
                GH_DocumentMdiItem item = new GH_DocumentMdiItem();
                item.BackColor = SystemColors.Window;
                item.Document = Instances.DocumentServer[i];
                item.Dock = DockStyle.Top;
                // Each row is sized to its desired height and width, and that width is also passed
                // to Menu_AppendCustomItem.
                item.Height = item.DesiredHeight;
                item.Width = item.DesiredWidth;
                item.MouseClick += this.MenuDocumentMdiItemClicked;
                GH_DocumentObject.Menu_AppendCustomItem(mnuDocuments.DropDown, item, null, true, item.Width, false);
            }
        }

        /// <summary>
        /// A click in a row's close area removes that document and keeps the menu open; a click
        /// anywhere else closes the menu and switches the canvas to the row's document.
        /// </summary>
        private void MenuDocumentMdiItemClicked(object sender, MouseEventArgs e)
        {
            GH_DocumentMdiItem item = sender as GH_DocumentMdiItem;
            if (item == null)
                return;
            if (item.Document == null)
                return;

            if (item.CloseArea.Contains(e.Location))
            {
                // When the last document is removed the menu closes. Otherwise rows whose
                // documents are no longer on the server are hidden rather than rebuilt, which
                // keeps the open drop-down in place.
                Instances.DocumentServer.SafeRemoveDocument(item.Document);
                if (Instances.DocumentServer.DocumentCount == 0)
                {
                    mnuDocuments.DropDown.Close();
                    return;
                }

                foreach (ToolStripItem subItem in mnuDocuments.DropDownItems)
                {
                    if (!subItem.Visible) continue;

                    var hosted = subItem as ToolStripControlHost;
                    if (hosted == null) continue;

                    var subDocItem = hosted.Control as GH_DocumentMdiItem;
                    if (subDocItem == null) continue;

                    if (!Instances.DocumentServer.Contains(subDocItem.Document))
                    {
                        hosted.Visible = false;
                    }
                }

            }
            else
            {
                mnuDocuments.DropDown.Close();
                // The switched-to document gets a non-forced solution once the canvas holds it.
                this.Canvas.Document = item.Document;
                if (this.Canvas.IsDocument)
                    this.Canvas.Document.NewSolution(false);
            }
        }

        #endregion

        #region StatusBar

        /// <summary>
        /// Assigning a timer unhooks EventTimerExpired from the previous timer and hooks it to the
        /// new one, so exactly the current timer drives status updates; assigning null only
        /// unhooks.
        /// </summary>
        private System.Windows.Forms.Timer m_statusbar_timer
        {
            get { return withEventsField_m_statusbar_timer; }
            set
            {
                if (withEventsField_m_statusbar_timer != null)
                {
                    withEventsField_m_statusbar_timer.Tick -= EventTimerExpired;
                }
                withEventsField_m_statusbar_timer = value;
                if (withEventsField_m_statusbar_timer != null)
                {
                    withEventsField_m_statusbar_timer.Tick += EventTimerExpired;
                }
            }
        }

        /// <summary>
        /// Adds an event to the statusbar.
        /// </summary>
        /// <param name="event">Event to show, use null to clear the current event.</param>
        public void SetStatusBarEvent(Grasshopper.Kernel.GH_RuntimeMessage @event)
        {
            // The running timer is stopped before anything else, so a pending tick cannot redraw
            // the message being replaced.
            m_statusbar_timer.Stop();
            if (@event == null)
            {
                ClearStatusBar();
            }
            else
            {
                m_statusbar_message = @event;
                // A 1 ms interval makes the tick handler draw the new message almost at once on
                // the UI thread, and that handler then chooses its own refresh interval.
                m_statusbar_timer.Interval = 1;
                m_statusbar_timer.Start();
            }
        }

        /// <summary>
        /// Clears the statusbar after a message.
        /// </summary>
        public void ClearStatusBar()
        {
            // Stopping the timer first prevents a later tick from writing over the cleared label.
            m_statusbar_timer.Stop();
            m_statusbar_message = null;
            lblMessage.Image = null;
            lblMessage.Text = "…";
            this.StatusBar.Refresh();
        }

        /// <summary>
        /// Redraws the stored message with its age and reschedules itself. The age in seconds is
        /// rounded by Convert.ToInt32, so 59.6 s counts as 60.
        /// </summary>
        private void EventTimerExpired(object sender, EventArgs e)
        {
            m_statusbar_timer.Stop();

            Grasshopper.Kernel.GH_RuntimeMessage message = m_statusbar_message;
            if (message == null)
            {
                ClearStatusBar();
                return;
            }

            TimeSpan span = DateTime.Now - message.Event;
            int secs = Convert.ToInt32(span.TotalSeconds);
            int interval = -1;

            // Up to 60 s the exact age is shown and refreshed every second; from 61 to 300 s it is
            // rounded to tens and refreshed every 10 s; beyond 300 s the message is cleared.
            if (secs <= 60)
            {
                interval = 1000;
            }
            else if (secs <= 300)
            {
                interval = 10000;
                // Convert.ToInt32 rounds halves to even: 137 s gives 13.7, then 14, then 140,
                // while 125 s gives 12.5, then 12, then 120.
                secs = 10 * Convert.ToInt32(secs / 10.0);
            }
            else
            {
                ClearStatusBar();
                return;
            }

            try
            {
                lblMessage.Text = string.Format("{0} ({1} seconds ago)", message.Message, secs);
            }
            catch (Exception)
            {
                lblMessage.Image = null;
                lblMessage.Text = string.Empty;
                this.StatusBar.Invalidate();
                return;
            }

            // The icon follows the message level: warning, error, or the info icon for any other
            // level.
            switch (message.Type)
            {
                case GH_RuntimeMessageLevel.Warning:
                    lblMessage.Image = Grasshopper.Resources.Res_SignalIcons.Warning_16x16;
                    break;
                case GH_RuntimeMessageLevel.Error:
                    lblMessage.Image = Grasshopper.Resources.Res_SignalIcons.Error_16x16;
                    break;
                default:
                    lblMessage.Image = Grasshopper.Resources.Res_SignalIcons.Info_16x16;
                    break;
            }

            this.StatusBar.Invalidate();

            // The timer is restarted only after the label and icon have been updated, using the
            // interval chosen above.
            m_statusbar_timer.Interval = interval;
            m_statusbar_timer.Start();
        }

        /// <summary>
        /// Clicking the message clears it through the same path as a null event.
        /// </summary>
        private void lblMessage_Click(object sender, EventArgs e)
        {
            this.SetStatusBarEvent(null);
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// The title shows the current document's display name, or a fixed placeholder when no
        /// document is loaded.
        /// </summary>
        private void UpdateTitleText()
        {
            if (!this.Canvas.IsDocument)
            {
                this.Text = "Grasshopper - No document…";
                return;
            }

            this.Text = "Grasshopper - " + this.Canvas.Document.DisplayName;
        }

        /// <summary>
        /// The document-switcher menu shows the current document's display name and is hidden when
        /// no document is loaded.
        /// </summary>
        private void UpdateMDI_Menu()
        {
            if (this.Canvas.IsDocument)
            {
                mnuDocuments.Text = this.Canvas.Document.DisplayName;
                mnuDocuments.Visible = true;
            }
            else
            {
                mnuDocuments.Text = string.Empty;
                mnuDocuments.Visible = false;
            }
        }

        #endregion

        #region Canvas event hooks

        /// <summary>
        /// Event handler for capturing Grasshopper's document settings changed events.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event meta data.</param>
        private void CanvasDocumentSettingsChanged(Kernel.GH_Document sender, Kernel.GH_DocSettingsEventArgs e)
        {
            FixCanvasToolbarState();
        }

        /// <summary>
        /// A document switch refreshes the zoom box, switcher menu, title and toolbar, then redraws
        /// all views.
        /// </summary>
        private void CanvasDocumentChanged(Grasshopper.GUI.Canvas.GH_Canvas sender, GH_CanvasDocumentChangedEventArgs e)
        {
            SetZoomGUI_From_Canvas();
            UpdateMDI_Menu();
            UpdateTitleText();
            FixCanvasToolbarState();
            Instances.RedrawAll();
        }

        /// <summary>
        /// Changes to the modified state only need the title refreshed.
        /// </summary>
        private void Canvas_DocumentModifiedChanged(GH_Document sender, GH_DocModifiedEventArgs e)
        {
            UpdateTitleText();
        }

        private void Canvas_ViewportChanged(object sender, GH_CanvasViewportChangedEventArgs e)
        {
            SetZoomGUI_From_Canvas();
        }

        private void Canvas_ModifiersChanged(object sender, EventArgs e)
        {
            FixCanvasToolbarState();
        }

        #endregion

        #region Toolbar and GUI event handling

        /// <summary>
        /// The toolbar buttons go through the menu items' PerformClick, so they share the menu
        /// handlers' logic.
        /// </summary>
        private void OpenButton_Click(object sender, System.EventArgs e)
        {
            mnuOpenDocument.PerformClick();
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            mnuSaveDocument.PerformClick();
        }

        /// <summary>
        /// Enter applies the typed zoom to the canvas, and Escape or Cancel resets the box to the
        /// canvas zoom; only these keys are marked handled.
        /// </summary>
        private void cmbZoom_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    this.SetCanvasZoom_From_GUI();
                    e.Handled = true;
                    break;
                case Keys.Cancel:
                case Keys.Escape:
                    this.SetZoomGUI_From_Canvas();
                    e.Handled = true;
                    break;
                default:
                    e.Handled = false;
                    break;
            }
        }

        /// <summary>
        /// Leaving the box or picking a preset also applies its value to the canvas.
        /// </summary>
        private void cmbZoom_LostFocus(object sender, EventArgs e)
        {
            this.SetCanvasZoom_From_GUI();
        }

        private void cmbZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetCanvasZoom_From_GUI();
        }

        #endregion
    }
}
