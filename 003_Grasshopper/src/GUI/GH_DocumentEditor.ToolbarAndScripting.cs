/*
 * Keeps the document editor's canvas toolbar in step with the active document and exposes document
 * commands to scripts. Zoom text typed into the combo box becomes a centred named view applied to
 * the canvas, and the box is then reformatted from the canvas. Most toolbar buttons forward to a
 * matching menu item through PerformClick, so both share one handler. FixCanvasToolbarState
 * derives the enabled state, checked state and icons from Canvas.Document and
 * Canvas.ModifiersEnabled. The ScriptAccess_ methods open, save and close documents through
 * Instances.DocumentServer, prompting on the Rhino command line where no path is given.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Grasshopper.Plugin;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;

using Grasshopper.Resources;
using Grasshopper.GUI.Canvas.Interaction;
using Rhino.Input.Custom;
using Rhino.Input;
using Rhino.Display;
using Rhino.Geometry;

namespace Grasshopper.GUI
{
    public partial class GH_DocumentEditor : Form
    {
        #region members + properties

#pragma warning disable 1591
        #region Toolbar items
#pragma warning restore 1591
        #endregion
        #endregion
        #region event handlers

        /// <summary>
        /// Reads the zoom combo box as a percentage and applies it to the canvas. For example, "150
        /// %" becomes "150", which parses to 150 and then 1.5; "2" gives 0.02 and is raised to
        /// 0.05; "9000%" gives 90 and is capped at 50.
        /// </summary>
        private void SetCanvasZoom_From_GUI()
        {
            string str = ZoomComboBox.Text;
            str = str.Replace("%", string.Empty);
            str = str.Replace(" ", string.Empty);

            // TryParse uses the current culture. Any text it cannot read restores the box from the
            // canvas, so no invalid entry is left showing.
            float newzoom = float.NaN;
            if (!float.TryParse(str, out newzoom) | float.IsNaN(newzoom))
            {
                SetZoomGUI_From_Canvas();
                return;
            }

            newzoom *= 0.01f;
            newzoom = Math.Max(newzoom, 0.05f);
            newzoom = Math.Min(newzoom, 50f);

            // An unchanged zoom returns here, so the box keeps its text as typed (for example
            // "150" without the percent sign) and is not reformatted.
            if (Canvas.Viewport.Zoom == newzoom) return;

            // A centred view on the current midpoint changes only the zoom and keeps the same spot
            // in the middle of the window.
            GH_NamedView view = new GH_NamedView(
                string.Empty,
                Canvas.Viewport.MidPoint,
                newzoom,
                GH_NamedViewType.center);

            view.SetToViewport(Canvas);

            // The zoom and target read back from the viewport are stored in the document
            // properties, so the document records the view that was actually applied.
            if (Canvas.IsDocument)
            {
                Canvas.Document.Properties.ZoomFactor = Canvas.Viewport.Zoom;
                Canvas.Document.Properties.ViewTarget = Canvas.Viewport.Target;
            }

            SetZoomGUI_From_Canvas();
        }

        /// <summary>
        /// Writes the canvas zoom into the combo box as a whole percentage. For example, 1.234
        /// becomes 123.4 and shows as "123%". It can be called after the box is torn down, so a
        /// null or disposed box is ignored.
        /// </summary>
        private void SetZoomGUI_From_Canvas()
        {
            if (ZoomComboBox == null) return;
            if (ZoomComboBox.IsDisposed) return;

            double z = Canvas.Viewport.Zoom * 100f;

            string str = string.Format("{0:0}%", z);
            // Matching text returns early, which skips the assignment and the control refresh.
            if (str == ZoomComboBox.Text) return;

            ZoomComboBox.Text = str;
            ZoomComboBox.Control.Refresh();
        }

        /// <summary>
        /// Rebuilds the named views list each time it opens, so it reflects views added or removed
        /// since the last opening. Clearing first prevents duplicates.
        /// </summary>
        private void NamedViewsButton_DropDownOpening(object sender, EventArgs e)
        {
            NamedViewsButton.DropDown.Items.Clear();
            if (mnuDocuments.DropDown is ToolStripDropDownMenu)
            {
                ToolStripDropDownMenu docDD = (ToolStripDropDownMenu)NamedViewsButton.DropDown;
                docDD.ShowImageMargin = false;
            }

            if (!Canvas.IsDocument) return;
            if (Canvas.Document.Properties.ViewList.Count == 0) return;

            // Each stored view gets its own menu item holding the canvas, the document and the
            // view. The item is sized to 200 by 22 to match the width passed to
            // Menu_AppendCustomItem.
            foreach (GH_NamedView view in Canvas.Document.Properties.ViewList)
            {
                GH_NamedViewMenuItem ctrl = new GH_NamedViewMenuItem();
                ctrl.Canvas = Canvas;
                ctrl.Document = Canvas.Document;
                ctrl.View = view;
                ctrl.BackColor = SystemColors.Window;
                ctrl.Height = 22;
                ctrl.Width = 200;
                GH_DocumentObject.Menu_AppendCustomItem(NamedViewsButton.DropDown, ctrl, null, true, 200, false);
            }
        }

        /// <summary>
        /// The main part of the split button stores the current view rather than opening the list.
        /// </summary>
        private void NamedViewsButton_ButtonClick(object sender, EventArgs e)
        {
            mnuStoreCurrentView.PerformClick();
        }

        /// <summary>
        /// Enables the zoom sub-items just before the list shows. The selection count is read only
        /// when the document has objects, so an empty or missing document disables everything that
        /// depends on a selection.
        /// </summary>
        private void btnZoomExtents_DropDownOpening(object sender, EventArgs e)
        {
            bool docHasObjects = false;
            if (Canvas.IsDocument) docHasObjects = Canvas.Document.ObjectCount > 0;

            bool currentHasSelections = false;
            if (docHasObjects) currentHasSelections = Canvas.Document.SelectedCount > 0;

            btnZoomSelected.Enabled = currentHasSelections;
            btnZoomLowerLeft.Enabled = docHasObjects;
            btnZoomLowerRight.Enabled = docHasObjects;
            btnZoomUpperLeft.Enabled = docHasObjects;
            btnZoomUpperRight.Enabled = docHasObjects;

            btnZoomOnPreview.Enabled = currentHasSelections;
        }

        /// <summary>
        /// This and the following small handlers forward to the menu item with the same action, so
        /// toolbar and menu behave the same.
        /// </summary>
        private void btnZoomExtents_ButtonClick(object sender, EventArgs e)
        {
            mnuZoomExtents.PerformClick();
        }

        private void btnZoomSelected_Click(object sender, EventArgs e)
        {
            mnuZoomSelected.PerformClick();
        }

        private void btnZoomUpperLeft_Click(object sender, EventArgs e)
        {
            mnuFocusUpperLeft.PerformClick();
        }

        private void btnZoomUpperRight_Click(object sender, EventArgs e)
        {
            mnuFocusUpperRight.PerformClick();
        }

        private void btnZoomLowerLeft_Click(object sender, EventArgs e)
        {
            mnuFocusLowerLeft.PerformClick();
        }

        private void btnZoomLowerRight_Click(object sender, EventArgs e)
        {
            mnuFocusLowerRight.PerformClick();
        }

        private void btnZoomOnPreview_Click(object sender, EventArgs e)
        {
            mnuRhinoZoomSelected.PerformClick();
        }

        /// <summary>
        /// A document is created first when none is shown, so the sketch interaction always has a
        /// document to draw into.
        /// </summary>
        private void SketchButton_Click(object sender, EventArgs e)
        {
            if (!Canvas.IsDocument) ScriptAccess_NewDocument();
            Canvas.ActiveInteraction = new GH_SketchInteraction(Canvas);
        }

        /// <summary>
        /// Clicking the already checked mode button does nothing. Checked itself is not changed
        /// here; FixCanvasToolbarState sets it from the document's PreviewMode.
        /// </summary>
        private void PreviewOffButton_Click(object sender, EventArgs e)
        {
            if (PreviewOffButton.Checked) return;
            if (!Canvas.IsDocument) return;
            if (Canvas.Document.PreviewMode == GH_PreviewMode.Disabled) return;

            // Redraws every view so the new preview mode shows at once. The wireframe and shaded
            // handlers below follow the same pattern.
            Canvas.Document.PreviewMode = GH_PreviewMode.Disabled;
            Instances.RedrawAll();
        }

        private void WireframeButton_Click(object sender, EventArgs e)
        {
            if (WireframeButton.Checked) return;
            if (!Canvas.IsDocument) return;
            if (Canvas.Document.PreviewMode == GH_PreviewMode.Wireframe) return;

            Canvas.Document.PreviewMode = GH_PreviewMode.Wireframe;
            Instances.RedrawAll();
        }

        private void ShadedButton_Click(object sender, EventArgs e)
        {
            if (ShadedButton.Checked) return;
            if (!Canvas.IsDocument) return;
            if (Canvas.Document.PreviewMode == GH_PreviewMode.Shaded) return;

            Canvas.Document.PreviewMode = GH_PreviewMode.Shaded;
            Instances.RedrawAll();
        }

        /// <summary>
        /// Toggles only between None and Selected. A filter value other than these two is left as
        /// is, yet the views are still redrawn.
        /// </summary>
        private void SelectedPreviewButton_Click(object sender, EventArgs e)
        {
            if (Canvas.IsDocument)
            {
                switch (Canvas.Document.PreviewFilter)
                {
                    case GH_PreviewFilter.None:
                        Canvas.Document.PreviewFilter = GH_PreviewFilter.Selected;
                        break;

                    case GH_PreviewFilter.Selected:
                        Canvas.Document.PreviewFilter = GH_PreviewFilter.None;
                        break;
                }

                Instances.RedrawAll();
            }
        }

        /// <summary>
        /// Mesh edge display is a global setting in CentralSettings, not a property of one
        /// document, so it changes for every document.
        /// </summary>
        private void PreviewMeshEdgesButton_Click(object sender, EventArgs e)
        {
            CentralSettings.PreviewMeshEdges = !CentralSettings.PreviewMeshEdges;
            Instances.RedrawAll();
        }

        private void btnDocumentPreviewSettings_Click(object sender, EventArgs e)
        {
            mnuPreviewSettings.PerformClick();
        }

        /// <summary>
        /// Sets the check marks right before the list appears, so exactly one mesh quality item is
        /// checked when a document is shown and none otherwise. The bump option is global and is
        /// always read from CentralSettings.
        /// </summary>
        private void PreviewMeshButton_DropDownOpening(object sender, EventArgs e)
        {
            if (Canvas.IsDocument)
            {
                PreviewNoMeshingButton.Checked = Canvas.Document.PreviewMeshType == GH_PreviewMesh.None;
                PreviewLowQualityButton.Checked = Canvas.Document.PreviewMeshType == GH_PreviewMesh.LowQuality;
                PreviewHighQualityButton.Checked = Canvas.Document.PreviewMeshType == GH_PreviewMesh.HighQuality;
                PreviewDocumentQualityButton.Checked = Canvas.Document.PreviewMeshType == GH_PreviewMesh.Document;
                PreviewCustomQualityButton.Checked = Canvas.Document.PreviewMeshType == GH_PreviewMesh.Custom;
            }
            else
            {
                PreviewNoMeshingButton.Checked = false;
                PreviewLowQualityButton.Checked = false;
                PreviewHighQualityButton.Checked = false;
                PreviewDocumentQualityButton.Checked = false;
                PreviewCustomQualityButton.Checked = false;
            }

            BumpPreviewButton.Checked = CentralSettings.PreviewBumpZBuffer;
        }

        private void PreviewNoMeshingButton_Click(object sender, EventArgs e)
        {
            mnuDisablePreviewMeshing.PerformClick();
        }

        private void PreviewLowQualityButton_Click(object sender, EventArgs e)
        {
            mnuLowQualityMeshing.PerformClick();
        }

        private void PreviewHighQualityButton_Click(object sender, EventArgs e)
        {
            mnuHighQualityMeshing.PerformClick();
        }

        private void PreviewDocumentQualityButton_Click(object sender, EventArgs e)
        {
            mnuDocumentMeshQuality.PerformClick();
        }

        private void PreviewCustomQualityButton_Click(object sender, EventArgs e)
        {
            mnuCustomMeshQuality.PerformClick();
        }

        private void EditCustomQualityButton_Click(object sender, EventArgs e)
        {
            mnuEditCustomMeshQuality.PerformClick();
        }

        /// <summary>
        /// Flips the global bump setting without a redraw; the change shows at the next redraw.
        /// </summary>
        private void BumpPreviewButton_Click(object sender, EventArgs e)
        {
            CentralSettings.PreviewBumpZBuffer = !CentralSettings.PreviewBumpZBuffer;
        }

        #endregion

        #region UI State and Canvas Events

        /// <summary>
        /// Fix the items in the Canvas Toolbar based on Interaction State.
        /// Handy for example if something is about to become possible.
        /// </summary>
        public void FixCanvasToolbarState()
        {
            // Every document-dependent item below keys off this null check. Open, Sketch and
            // Preview Settings also require Canvas.ModifiersEnabled.
            GH_Document doc = Canvas.Document;
            bool canvas_has_document = doc != null;

            OpenButton.Enabled = Canvas.ModifiersEnabled;
            SaveButton.Enabled = canvas_has_document;

            ZoomExtentsButton.Enabled = canvas_has_document;
            NamedViewsButton.Enabled = canvas_has_document;

            PreviewSettingsButton.Enabled = canvas_has_document && Canvas.ModifiersEnabled;

            btnZoomLowerLeft.Enabled = canvas_has_document;
            btnZoomLowerRight.Enabled = canvas_has_document;
            btnZoomUpperLeft.Enabled = canvas_has_document;
            btnZoomUpperRight.Enabled = canvas_has_document;

            SketchButton.Enabled = Canvas.ModifiersEnabled;

            SelectedPreviewButton.Enabled = canvas_has_document;
            PreviewOffButton.Enabled = canvas_has_document;
            WireframeButton.Enabled = canvas_has_document;
            ShadedButton.Enabled = canvas_has_document;

            // Check marks mirror the document's filter and mode. Without a document they are all
            // cleared, so the toolbar shows no stale state from a closed document.
            if (canvas_has_document)
            {
                SelectedPreviewButton.Checked = (doc.PreviewFilter == GH_PreviewFilter.Selected);
                PreviewOffButton.Checked = (doc.PreviewMode == GH_PreviewMode.Disabled);
                WireframeButton.Checked = (doc.PreviewMode == GH_PreviewMode.Wireframe);
                ShadedButton.Checked = (doc.PreviewMode == GH_PreviewMode.Shaded);
            }
            else
            {
                SelectedPreviewButton.Checked = false;
                PreviewOffButton.Checked = false;
                WireframeButton.Checked = false;
                ShadedButton.Checked = false;
            }

            PreviewMeshButton.Enabled = canvas_has_document;
            // The mesh button icon shows the document's current mesh quality. Without a document
            // it falls back to the "none" icon.
            if (canvas_has_document)
            {
                switch (Canvas.Document.PreviewMeshType)
                {
                    case GH_PreviewMesh.None:
                        PreviewMeshButton.Image = Res_CanvasToolbar.Preview_PreviewMeshNone_24x24;
                        break;

                    case GH_PreviewMesh.LowQuality:
                        PreviewMeshButton.Image = Res_CanvasToolbar.Preview_PreviewMeshCoarse_24x24;
                        break;

                    case GH_PreviewMesh.HighQuality:
                        PreviewMeshButton.Image = Res_CanvasToolbar.Preview_PreviewMeshSmooth_24x24;
                        break;

                    case GH_PreviewMesh.Document:
                        PreviewMeshButton.Image = Res_CanvasToolbar.Preview_PreviewMeshDocument_24x24;
                        break;

                    case GH_PreviewMesh.Custom:
                        PreviewMeshButton.Image = Res_CanvasToolbar.Preview_PreviewMeshCustom_24x24;
                        break;
                }
            }
            else
            {
                PreviewMeshButton.Image = Res_CanvasToolbar.Preview_PreviewMeshNone_24x24;
            }
        }

        #endregion
        #region SCRIPTING SUPPORT

        public bool ScriptAccess_IsDocument()
        {
            return Canvas.IsDocument;
        }

        /// <summary>
        /// Without a document this reports false rather than failing.
        /// </summary>
        public bool ScriptAccess_IsDocumentModified()
        {
            if (!Canvas.IsDocument) return false;
            return Canvas.Document.IsModified;
        }

        /// <summary>
        /// Always returns true. The new document from the server becomes the canvas document.
        /// </summary>
        public bool ScriptAccess_NewDocument()
        {
            Canvas.Document = Instances.DocumentServer.AddNewDocument();
            return true;
        }

        /// <summary>
        /// Asks on the Rhino command line for a path. The Browse option opens a file dialog
        /// instead, and any other result, such as a cancel, returns false before any file access.
        /// </summary>
        public bool ScriptAccess_OpenDocument()
        {
            GetString gs = new GetString();
            gs.SetCommandPrompt("Grasshopper file");
            gs.AddOption("Browse");
            String filename = null;

            switch (gs.GetLiteralString())
            {
                case GetResult.String:
                    filename = gs.StringResult();
                    break;

                case GetResult.Option:
                    GH_DocumentIO docIO = new GH_DocumentIO();
                    filename = docIO.OpenDocumentDialog(null, "Open…");
                    break;

                default:
                    return false;
            }

            // The existence check is wrapped because an invalid path string may throw. Both a
            // missing file and an exception return false, and only the missing file writes a
            // message.
            try
            {
                if (!File.Exists(filename))
                {
                    Rhino.RhinoApp.WriteLine("{0} is not a valid file path.", filename);
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return ScriptAccess_OpenDocument(filename);
        }

        /// <summary>
        /// Opens a file after first offering recovery from a matching autosave file. Null, empty or
        /// missing paths return false before the editor is touched.
        /// </summary>
        public bool ScriptAccess_OpenDocument(string filename)
        {
            try
            {
                if (string.IsNullOrEmpty(filename)) return false;
                if (!File.Exists(filename)) return false;

                // Hide the editor while the file is located and any recovery prompt is shown. It
                // is shown again before each return below.
                Commands.ShowGrasshopperEditor(false);

                // Recovery is offered only when the file is not already open in the document
                // server. An open file goes straight to AddDocument below.
                int openfileIndex = Instances.DocumentServer.IndexOf(filename);
                if (openfileIndex < 0)
                {
                    // The autosave file name is derived from the document path and looked for in
                    // the autosave folder.
                    string autosavefile = GH_Document.AutoSaveFileName(filename);
                    autosavefile = string.Format("{0}{1}", Folders.AutoSaveFolder, autosavefile);
                    if (File.Exists(autosavefile))
                    {
                        GH_AutoSaveLastChanceForm luc = new GH_AutoSaveLastChanceForm();
                        GH_EtoUtil.CenterFormOnEditor(luc, true);
                        // Only a confirmed dialog acts on RecoveryAction. Closing it any other way
                        // falls through to opening the original file.
                        if (luc.ShowModal())
                        {
                            switch (luc.RecoveryAction)
                            {
                                case GH_FileRecoveryAction.None:
                                case GH_FileRecoveryAction.DeleteRecoveryFile:

                                    // Builds a path in the autosave folder from the document's
                                    // base name and the autosave file's extension. When it differs
                                    // from the autosave path, any file already there is deleted
                                    // before the move.
                                    var filenamecleanup = Path.Combine(Path.GetDirectoryName(autosavefile), string.Format("{0}{1}", Path.GetFileNameWithoutExtension(filename), Path.GetExtension(autosavefile)));
                                    if (autosavefile != filenamecleanup)
                                    {
                                        if (File.Exists(filenamecleanup))
                                            File.Delete(filenamecleanup);
                                        File.Move(autosavefile, filenamecleanup);
                                    }
                                    File.Delete(autosavefile);

                                    break;

                                // Loads the autosave contents but gives the document the original
                                // path, so the recent-files list and later saves use that path.
                                // Marking it modified flags that the content differs from the file
                                // on disk.
                                case GH_FileRecoveryAction.OpenRecoveryFile:

                                    GH_DocumentIO doc3 = new GH_DocumentIO();
                                    doc3.Open(autosavefile);
                                    if (doc3.Document != null)
                                    {
                                        Instances.MruServer.AppendRecentFileRecord(DateTime.Now, filename);

                                        doc3.Document.FilePath = filename;
                                        Instances.DocumentServer.AddDocument(doc3.Document);
                                        this.Canvas.Document = doc3.Document;
                                        doc3.Document.Modified();
                                        doc3.Document.NewSolution(true);
                                        this.Canvas.Select();
                                        Commands.ShowGrasshopperEditor(true);
                                        return true;
                                    }
                                    // If the autosave file could not be read, execution falls
                                    // through to open the original file instead.
                                    break;

                                case GH_FileRecoveryAction.SaveRecoveryFile:
                                    GH_DocumentIO autoSaveDoc = new GH_DocumentIO();
                                    autoSaveDoc.Open(autosavefile);
                                    if (autoSaveDoc.Document != null)
                                    {
                                        // Writes the recovered content beside the original as
                                        // "<name>_autosave<ext>"; for example, C:\a\b.gh becomes
                                        // C:\a\b_autosave.gh. A failed save shows the editor and
                                        // returns false, while a successful one goes on to open
                                        // the original.
                                        autoSaveDoc.Document.FilePath = Path.Combine(Path.GetDirectoryName(filename), string.Format("{0}_autosave{1}", Path.GetFileNameWithoutExtension(filename), Path.GetExtension(filename)));
                                        if (!autoSaveDoc.SaveAs())
                                        {
                                            Commands.ShowGrasshopperEditor(true);
                                            return false;
                                        }
                                    }
                                    break;
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                // Recovery errors are only logged, so the original file is still opened below.
                Rhino.Runtime.HostUtils.DebugString(e.ToString());
                //Doesn't matter if this fails
            }

            // Reached after every path that did not return above. The editor is shown again, and
            // the document server receives the path.
            Commands.ShowGrasshopperEditor(true);
            Instances.DocumentServer.AddDocument(filename, true);
            this.Canvas.Select();
            return true;
        }

        /// <summary>
        /// Saves the canvas document to its current FilePath. Only a successful save removes its
        /// autosave files and refreshes the window menu.
        /// </summary>
        public bool ScriptAccess_SaveDocument()
        {
            if (!Canvas.IsDocument) return false;

            GH_DocumentIO docIO = new GH_DocumentIO(Canvas.Document);
            if (docIO.Save())
            {
                docIO.Document.DestroyAutoSaveFiles();
                this.UpdateMDI_Menu();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Follows the same prompt pattern as opening. Browse opens a save dialog, and an empty
        /// result from either route returns false.
        /// </summary>
        public bool ScriptAccess_SaveDocumentAs()
        {
            GetString gs = new GetString();
            gs.SetCommandPrompt("Grasshopper file path");
            gs.AddOption("Browse");
            String filename = null;

            switch (gs.GetLiteralString())
            {
                case GetResult.String:
                    filename = gs.StringResult();
                    break;

                case GetResult.Option:
                    GH_DocumentIO docIO = new GH_DocumentIO();
                    filename = docIO.SaveDocumentDialog(null, "Save…");
                    break;

                default:
                    return false;
            }

            if (String.IsNullOrEmpty(filename)) return false;
            return ScriptAccess_SaveDocumentAs(filename);
        }

        public bool ScriptAccess_SaveDocumentAs(string path)
        {
            if (!Canvas.IsDocument) return false;
            // A null path becomes an empty string, so FilePath is never set to null.
            if (String.IsNullOrEmpty(path)) path = String.Empty;

            Canvas.Document.FilePath = path;
            return ScriptAccess_SaveDocument();
        }

        /// <summary>
        /// Keeps a reference before removal, because the canvas may show a different document
        /// afterwards. The autosave files of the closed document are destroyed, and whatever
        /// document the canvas then shows is recomputed.
        /// </summary>
        public bool ScriptAccess_CloseDocument()
        {
            if (!Canvas.IsDocument) return false;

            GH_Document doc = Canvas.Document;
            Instances.DocumentServer.RemoveDocument(doc);
            this.Canvas.Invalidate();
            doc.DestroyAutoSaveFiles();
            if (Canvas.IsDocument) Canvas.Document.NewSolution(false);
            return true;
        }

        public bool ScriptAccess_CloseAllDocuments()
        {
            // The canvas is detached before the documents are removed, so it does not go on
            // showing a removed document.
            Canvas.Document = null;
            Instances.DocumentServer.RemoveAllDocuments();
            return true;
        }
        #endregion

        // overrides
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            // The finally block lets base.Dispose run even when disposing the components throws.
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
