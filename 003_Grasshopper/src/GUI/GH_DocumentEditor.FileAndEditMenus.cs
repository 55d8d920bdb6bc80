/*
 * Handles keyboard routing, window folding, and the File and Edit menus of the Grasshopper
 * document editor. A key pressed while the form is folded, hidden or minimized goes to Rhino.
 * Otherwise Alt+arrows nudge the selection, Space toggles the radial menu, navigation keys move
 * the canvas, and other keys are tried against the menu shortcuts loaded from the shortcut XML,
 * with leftover letters and digits forwarded to Rhino. Each menu's opening handler sets item state
 * and text from Canvas.Document, and its closing handler re-enables everything. Click handlers act
 * on the canvas document, report through SetStatusBarEvent, and refresh the MDI menu and title
 * after saves.
 */
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Canvas.Interaction;
using Grasshopper.GUI.MRU;
using Grasshopper.GUI.Script;
using Grasshopper.Kernel;
using Grasshopper.Plugin;
using static Grasshopper.Utility;
using GH_IO.Serialization;
using Microsoft.Win32;
using Rhino;
using Rhino.Runtime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.Security.Permissions;
using Rhino.NodeInCode;
using WinFormsKeys = System.Windows.Forms.Keys;

using Rhino.Runtime.InteropWrappers;

namespace Grasshopper.GUI
{
  public partial class GH_DocumentEditor : Form
  {
    #region state
    internal void LoadCustomMenuShortcuts()
    {
      // Any exception, including a missing file or malformed XML, is caught and ignored, so a
      // failed load leaves the current shortcuts in place.
      try
      {
        var sr = System.IO.File.ReadAllText(ShortCutXmlPath);
        if (sr == null)
          return;
        // The file text is parsed as a loose chunk named "Shortcuts", whose children are the
        // "Item" chunks read below.
        var chunk = new GH_LooseChunk("Shortcuts");
        chunk.Deserialize_Xml(sr);
        // Load the list into the GH_MenuShortcut structure                
        var shortcuts = new List<GH_MenuShortcut>();
        // The int.MaxValue bound is never reached in practice: the loop stops at the first index
        // with no Item chunk. Items must therefore be numbered contiguously from 0, and an item
        // after a gap is never read.
        for (int i = 0; i<int.MaxValue; i++)
        {
          GH_IReader itemchunk = chunk.FindChunk("Item", i);
          if (itemchunk == null) break;
          var sH = new GH_MenuShortcut();
          // An item that GH_MenuShortcut.Read rejects is skipped, and the rest are still loaded.
          if (sH.Read(itemchunk))
            shortcuts.Add(sH);
        }
        // If no item could be read, SetMenuShortCuts is not called and the existing shortcuts are
        // kept.
        if (shortcuts.Count == 0)
          return;
        SetMenuShortCuts(shortcuts);
      }
      catch (Exception)
      {
      }
    }
    #endregion state

    #region members
    /// <summary>
    /// Collapse the Grasshopper Document Window.
    /// </summary>
    public void CollapseForm()
    {
      // Returning early when the form is already collapsed stops m_expandedheight from being
      // overwritten with the collapsed height.
      if (m_collapsed) return;
      // Stores the height to restore on expand, with a floor of 200. For example, a 150-pixel form
      // expands back to 200.
      m_expandedheight = Math.Max(Height, 200);
      // The collapsed height is the non-client frame, Height minus ClientRectangle.Height. For
      // example, 600 − 570 = 30 leaves only the title bar. It is measured only while
      // m_collapsedHeight is negative, so the first collapse caches it.
      if (m_collapsedHeight < 0) m_collapsedHeight = Height - ClientRectangle.Height;
      Height = m_collapsedHeight;
      m_collapsed = true;
      // The event fires after m_collapsed changes, so handlers reading Collapsed see the new
      // state.
      if (EditorFoldStateChanged != null) EditorFoldStateChanged(this, new EventArgs());
    }
    /// <summary>
    /// Expands the Grasshopper Document Window.
    /// </summary>
    public void ExpandForm()
    {
      if (!m_collapsed) return;
      // Restores the height saved by the last CollapseForm.
      Height = m_expandedheight;
      m_collapsed = false;
      if (EditorFoldStateChanged != null) EditorFoldStateChanged(this, new EventArgs());
    }
    /// <summary>
    /// Collapses or expands the form.
    /// </summary>
    public void ToggleForm()
    {
      if (m_collapsed)
        ExpandForm();
      else
        CollapseForm();
    }
    public bool Collapsed { get { return m_collapsed; } }

    /// <summary>
    /// Occurs when the form is Collapsed or Expanded
    /// </summary>
    public event EditorFoldStateChangedEventHandler EditorFoldStateChanged;

    #endregion

    #region routing

    /// <summary>
    /// Routes a key through a fixed priority of stages. Each stage that acts returns, so at most
    /// one stage handles a key. Keys that no stage matches leave e.Handled false.
    /// </summary>
    private void EditorKeyDown(object sender, KeyEventArgs e)
    {
      // When the editor cannot be seen, every key is handed to Rhino and consumed here, so no
      // later stage runs.
      if (m_collapsed || !this.Visible || this.WindowState==FormWindowState.Minimized)
      {
        GH_PluginUtil.SendKeyCodeToRhino(e.KeyValue);
        e.Handled = true;
        return;
      }

      // When a text box inside the editor has focus, every key is left to it. This keeps typing in
      // a text field from triggering nudges, shortcuts or forwarding.
      bool lettersonly = false;
      if (this.ContainsFocus)
      {
        var ac = this.ActiveControl;
        if (ac != null && ac is TextBoxBase) lettersonly = true;
      }

      if (lettersonly)
        return;

      const bool allowShortcutKeys = true;

      if (allowShortcutKeys)
      {
        #region Nudge
        // ModifierKeys must equal Alt exactly, so Alt+Shift+Left is not a nudge.
        if (System.Windows.Forms.Control.ModifierKeys == WinFormsKeys.Alt)
        {
          Size translation = Size.Empty;
          var direction = string.Empty;

          var doc = this.Canvas.Document;

          // Keys other than the four arrows leave translation empty, which skips the nudge and
          // lets the key fall through to later stages.
          switch (e.KeyCode)
          {
            case WinFormsKeys.Left:
              {
                translation = new Size(-1, 0);
                direction = "Left";
                break;
              }
            case WinFormsKeys.Up:
              {
                translation = new Size(0, -1);
                direction = "Up";
                break;
              }
            case WinFormsKeys.Right:
              {
                translation = new Size(1, 0);
                direction = "Right";
                break;
              }
            case WinFormsKeys.Down:
              {
                translation = new Size(0, 1);
                direction = "Down";
                break;
              }
          }

          // When an arrow is pressed and a document exists, the key stops here even with nothing
          // selected. e.Handled is set only when objects actually move.
          if (!translation.IsEmpty && doc != null)
          {
            if (doc.SelectedCount > 0)
            {
              // Avoid flooding the Undo queue. If we've nudged the same
              // Document Objects in the same direction as last time don't
              // record a new undo event.
              string undoName = doc.UndoServer.FirstUndoName;
              var desiredundo = string.Format("Nudge {0}", direction);

              // For example, pressing Alt+Left three times records one "Nudge Left" event, while a
              // following Alt+Up records "Nudge Up". The name comparison ignores case.
              if (undoName == null || !undoName.Equals(desiredundo, StringComparison.OrdinalIgnoreCase))
              {
                // The event is recorded before TranslateObjects, so it holds the selected objects'
                // state from before this one-unit move.
                doc.UndoUtil.RecordPivotEvent(desiredundo, doc.SelectedObjects());
              }
              e.Handled = true;
              doc.TranslateObjects(translation, true);

              Canvas.Invalidate();
            }
            return;
          }
        }
        #endregion

        #region Radial menu
        // Space works as a toggle. An active radial menu is dismissed. Otherwise a new one opens,
        // but only when the cursor is inside the canvas client area. A Space press outside the
        // canvas falls through to the later stages.
        if (e.KeyCode == WinFormsKeys.Space && Canvas.ModifiersEnabled)
        {
          if (Canvas.ActiveInteraction != null && Canvas.ActiveInteraction is GH_RadialMenuInteraction)
          {
            Canvas.ActiveInteraction = null;
            e.Handled = true;
            return;
          }

          var location = Canvas.PointToClient(Cursor.Position);
          if (Canvas.ClientRectangle.Contains(location))
          {
            Instances.CursorServer.ResetCursor(Canvas);
            // The radial menu interaction is built from a mouse event synthesized at the cursor
            // position, with no buttons pressed.
            var argsFile = new GH_CanvasMouseEvent(Canvas.Viewport, new MouseEventArgs(MouseButtons.None, 0, location.X, location.Y, 0));
            Canvas.ActiveInteraction = new GH_RadialMenuInteraction(Canvas, argsFile);
            Canvas.Invalidate();
            e.Handled = true;
            return;
          }
        }
        #endregion
      }

      // These compare the full KeyData, modifiers included, so only the exact combination stored
      // on GH_Canvas triggers a move. The key is not marked handled.
      if (e.KeyData == GH_Canvas.NavigationPanLeft) { Canvas.Navigate(GH_CanvasNavigation.PanLeft); return; }
      if (e.KeyData == GH_Canvas.NavigationPanRight) { Canvas.Navigate(GH_CanvasNavigation.PanRight); return; }
      if (e.KeyData == GH_Canvas.NavigationPanUp) { Canvas.Navigate(GH_CanvasNavigation.PanUp); return; }
      if (e.KeyData == GH_Canvas.NavigationPanDown) { Canvas.Navigate(GH_CanvasNavigation.PanDown); return; }
      if (e.KeyData == GH_Canvas.NavigationZoomIn) { Canvas.Navigate(GH_CanvasNavigation.ZoomIn); return; }
      if (e.KeyData == GH_Canvas.NavigationZoomOut) { Canvas.Navigate(GH_CanvasNavigation.ZoomOut); return; }

      // A true result from GenerateShortcutCommand ends routing for this key.
      if (GH_MenuShortCutWrapper.GenerateShortcutCommand(e.KeyData, MainMenu)) return;

      // Ignore WinForms alt key.
      if (e.KeyCode == WinFormsKeys.Menu || e.KeyCode == WinFormsKeys.Alt || e.KeyValue == 18) return;

      // Send alphabet keys to Rhino
      if (e.KeyCode >= WinFormsKeys.A && e.KeyCode <= WinFormsKeys.Z)
      {
        // KeyCode strips the modifiers, so Shift+A, or any other letter combination not claimed by
        // a shortcut, is forwarded here too.
        GH_PluginUtil.SendKeyCodeToRhino(e.KeyValue);
        e.Handled = true;
        return;
      }

      // Send number keys to Rhino
      if (e.KeyCode >= WinFormsKeys.D0 && e.KeyCode <= WinFormsKeys.D9)
      {
        // Only the top-row digits D0–D9 fall in this range, so numeric keypad keys are not
        // forwarded.
        GH_PluginUtil.SendKeyCodeToRhino(e.KeyValue);
        e.Handled = true;
        return;
      }
    }

    private void DocumentEditorVisibleChanged(object sender, EventArgs e)
    {
      // Refreshes the MDI menu each time the editor is shown or hidden.
      UpdateMDI_Menu();
    }
    #endregion

    #region File
    /// <summary>
    /// Recurses into nested drop-downs, so items at every depth end up enabled.
    /// DisableAllDropDownItems below touches only the direct children.
    /// </summary>
    private static void EnableAllDropDownItems(ToolStripDropDownItem topLevelItem)
    {
      foreach (ToolStripItem subItem in topLevelItem.DropDownItems)
      {
        subItem.Enabled = true;
        var subItem2 = subItem as ToolStripDropDownItem;
        if (subItem2 != null)
          EnableAllDropDownItems(subItem2);
      }
    }
    private static void DisableAllDropDownItems(ToolStripDropDownItem topLevelItem)
    {
      foreach (ToolStripItem subItem in topLevelItem.DropDownItems)
        subItem.Enabled = false;
    }
    /// <summary>
    /// Closing the menu re-enables every item, so keyboard shortcuts keep working even for items
    /// that the opening handler disabled; the ribbon layout submenu is dropped and rebuilt on the
    /// next opening. The recent files list is disposed here and on its own opening, so that Mono
    /// does not finalize its double-buffered timelines after the display is closed.
    /// </summary>
    private void MnuFileDropDownClosed(object sender, EventArgs e)
    {
      EnableAllDropDownItems(mnuFile);
      mnuRibbonLayout.DropDownItems.Clear();
      while (MRUMenu.Items.Count > 0) MRUMenu.Items[0].Dispose();
    }
    /// <summary>
    /// Runs every time the File menu opens, so item states always match the canvas document at that
    /// moment. Because closing re-enables everything, each Click handler still checks its own
    /// preconditions.
    /// </summary>
    private void MnuFileDropDownOpening(object sender, EventArgs e)
    {
      bool hasdoc = Canvas.IsDocument;
      bool hasowner = hasdoc && Canvas.Document.Owner != null;

      // A document with an owner is being edited inside another document. In that case, Save
      // returns to the owner instead of writing a file, and Save Copy is unavailable.
      if (hasowner)
      {
        // The doubled ampersand shows as a single "&". A lone "&" would mark the next letter as a
        // mnemonic.
        mnuSaveDocument.Text = "Save && Return";
        mnuSaveDocument.ToolTipText = "Save this cluster and return to the original document";
        mnuSaveDocument.Enabled = true;
        mnuSaveDocumentAs.Enabled = true;
        mnuSaveCopy.Enabled = false;
      }
      else
      {
        mnuSaveDocument.Text = "Save Document";
        mnuSaveDocument.ToolTipText = "Save the current document";
        mnuSaveDocument.Enabled = Canvas.IsDocument;
        // For a standalone document, Save As and Save Copy are enabled only when the document
        // already has a file path.
        mnuSaveDocumentAs.Enabled = Canvas.IsDocument && Canvas.Document.IsFilePathDefined;
        mnuSaveCopy.Enabled = Canvas.IsDocument && Canvas.Document.IsFilePathDefined;
      }

      // Both image exports need at least one object on the canvas.
      mnuExportQuick.Enabled = Canvas.IsDocument && Canvas.Document.ObjectCount > 0;
      mnuExportHiRes.Enabled = Canvas.IsDocument && Canvas.Document.ObjectCount > 0;

      mnuDocumentFolder.Enabled = Canvas.IsDocument && Canvas.Document.IsFilePathDefined;

      mnuClose.Enabled = Canvas.IsDocument;

      if (Instances.MruServer.RecordCount == 0)
      {
        mnuRecentFiles.Enabled = false;
      }
      else
      {
        // Adds a placeholder entry so the Recent Files submenu has an item. Its contents are
        // replaced when the submenu itself opens.
        mnuRecentFiles.DropDownItems.Add("[MRU PlaceHolder]");
      }

      // The ribbon layout submenu is rebuilt on every opening and cleared again when the menu
      // closes.
      mnuRibbonLayout.DropDown = Ribbon.CreateRibbonLayoutMenu();

      // User Object menu
      if ((Canvas.IsDocument) && (Canvas.Document.SelectedCount == 1))
      {
        // Matches MnuCreateUserObjectClick, which acts only when exactly one object is selected.
        mnuCreateUserObject.Enabled = true;
        mnuCreateUserObject.ToolTipText = "Convert the selected object into a User Object.";
      }
      else
      {
        mnuCreateUserObject.Enabled = false;
        mnuCreateUserObject.ToolTipText = "This function is only available if a single object is selected.";
      }

      mnuDocumentProperties.Enabled = Canvas.IsDocument;

      if (Canvas.IsDocument)
        mnuClose.Text = string.Format("Close {0}", Canvas.Document.DisplayName);
      else
        mnuClose.Text = "Close";

      // Enabled depends on the record count, while Visible depends on
      // GH_MRU_Server.VisibleRecords. The entry is therefore hidden whenever VisibleRecords is 0,
      // even if records exist.
      mnuRecentFiles.Enabled = Instances.MruServer.RecordCount > 0;
      mnuRecentFiles.Visible = GH_MRU_Server.VisibleRecords > 0;

      // The folder is checked on every opening, so the item becomes enabled once the folder has
      // been created.
      if (Directory.Exists(Folders.DefaultUserObjectFolder))
      {
        mnuUserObjectFolder.Enabled = true;
        mnuUserObjectFolder.ToolTipText = "Open the folder that contains all the User Object Files.";
      }
      else
      {
        mnuUserObjectFolder.Enabled = false;
        mnuUserObjectFolder.ToolTipText = "This folder is created on demand. It does not exist yet.";
      }

    }
    private void MnuNewDocumentClick(object sender, EventArgs e)
    {
      ScriptAccess_NewDocument();
    }
    private void MnuOpenDocumentClick(object sender, EventArgs e)
    {
      GH_DocumentIO io = new GH_DocumentIO();
      string path = io.OpenDocumentDialog(null, "Open…");
      // The chosen path goes to ScriptAccess_OpenDocument, the same entry point used when a recent
      // file is picked.
      ScriptAccess_OpenDocument(path);
    }

    /// <summary>
    /// For an owned document, nothing is written to disk here. The owner is told the document
    /// changed, the owning document is promoted, and this document is removed from the server. A
    /// standalone document is saved to its file instead.
    /// </summary>
    private void MnuSaveDocumentClick(object sender, EventArgs e)
    {
      GH_Document document = Canvas.Document;
      if (document == null) return;

      IGH_DocumentOwner owner = document.Owner;
      if (owner != null)
      {
        owner.DocumentModified(document);

        GH_Document owningdoc = owner.OwnerDocument();
        if (owningdoc != null)
          Instances.DocumentServer.PromoteDocument(owningdoc);
        Instances.DocumentServer.RemoveDocument(document);
      }
      else
      {
        // The preview is refreshed before GH_DocumentIO is created, so the save sees the current
        // preview.
        Canvas.UpdateDocumentPreview();
        GH_DocumentIO io = new GH_DocumentIO(document);
        if (io.Save())
        {
          // Auto-save files are destroyed only after a successful save, so they remain if the save
          // fails.
          io.Document.DestroyAutoSaveFiles();
          SetStatusBarEvent(new GH_RuntimeMessage("Save successfully completed…", GH_RuntimeMessageLevel.Remark, "Editor"));
        }
        else SetStatusBarEvent(new GH_RuntimeMessage("Save failed!", GH_RuntimeMessageLevel.Error, "Editor"));
      }

      // The MDI menu and title are updated on both paths, since an owned document has just been
      // removed and a saved one may have a new state.
      UpdateMDI_Menu();
      UpdateTitleText();
    }
    private void MnuSaveDocumentAsClick(object sender, EventArgs e)
    {
      // Needed because closing the File menu re-enables this item, so it can run by shortcut with
      // no document.
      if (!Canvas.IsDocument) return;
      GH_Document document = Canvas.Document;

      IGH_DocumentOwner owner = document.Owner;
      // An owned document is detached first: its owner is told it closed and Owner is cleared.
      // This happens before SaveAs runs and is not undone if the save fails or is cancelled.
      if (owner != null)
      {
        owner.DocumentClosed(document);
        document.Owner = null;
      }
      Canvas.UpdateDocumentPreview();

      GH_DocumentIO io = new GH_DocumentIO(document);
      if (io.SaveAs())
      {
        io.Document.DestroyAutoSaveFiles();
        SetStatusBarEvent(new GH_RuntimeMessage("Save As successfully completed…", GH_RuntimeMessageLevel.Remark, "Editor"));
      }
      else SetStatusBarEvent(new GH_RuntimeMessage("Save As command failed!", GH_RuntimeMessageLevel.Error, "Editor"));

      UpdateMDI_Menu();
      UpdateTitleText();
    }
    /// <summary>
    /// Writes a backup through SaveBackup. Unlike Save and Save As, it leaves auto-save files, the
    /// MDI menu and the title untouched.
    /// </summary>
    private void MnuSaveCopyClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument) return;
      Canvas.UpdateDocumentPreview();

      GH_DocumentIO io = new GH_DocumentIO(Canvas.Document);
      if (io.SaveBackup())
      {
        SetStatusBarEvent(new GH_RuntimeMessage("Backup successfully saved…", GH_RuntimeMessageLevel.Remark, "Editor"));
      }
      else SetStatusBarEvent(new GH_RuntimeMessage("Backup was not saved!", GH_RuntimeMessageLevel.Error, "Editor"));
    }
    private void mnuExportQuick_Click(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument) return;

      try
      {
        // Renders the canvas in export mode into a bitmap. A null result ends the export silently.
        Bitmap thumb = Canvas.GetCanvasScreenBuffer(GH_CanvasMode.Export);
        if (thumb == null)
          return;

        var editor = new GH_QuickImageEditor();
        editor.CanvasImage = thumb;
        GH_EtoUtil.CenterFormOnCursor(editor, true);
        editor.ShowModal(Instances.EtoDocumentEditor);

        // The editor's reference is cleared before the bitmap is disposed, so the editor never
        // holds a disposed image.
        editor.CanvasImage = null;
        thumb.Dispose();
      }
      catch (Exception ex)
      {
        // Any failure is shown in the status bar with the exception message.
        SetStatusBarEvent(new GH_RuntimeMessage("Quick image export failed: " + ex.Message, GH_RuntimeMessageLevel.Error, null));
      }
    }
    private void MnuExportHiResClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument) return;
      try
      {
        // Checked again here because the menu item can be reached by shortcut after the menu
        // re-enables it.
        if (Canvas.Document.ObjectCount == 0)
        {
          System.Windows.Forms.MessageBox.Show(
            "You must have at least a single object before you can export a Hi-Res image", "Hi-Res export failure",
            System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Information);
          return;
        }

        var form = new GH_HiResExportForm();
        GH_EtoUtil.CenterFormOnCursor(form, true);
        // A cancelled dialog ends the export. Settings are stored only once the dialog is
        // confirmed.
        if (!form.ShowModal()) return;

        form.StorePersistentSettings();
        string folder = System.IO.Path.GetDirectoryName(form.FilePath);
        // GetDirectoryName returns an empty string for a bare name such as "image.png". That ends
        // the export without any message.
        if (string.IsNullOrEmpty(folder)) return;
        if (!Directory.Exists(folder))
        {
          DialogResult result = System.Windows.Forms.MessageBox.Show(
            "Hi-Res output folder doesn't exist, do you want me to create it?", "Hi-Res output problem",
            System.Windows.Forms.MessageBoxButtons.YesNoCancel,
            System.Windows.Forms.MessageBoxIcon.Question);

          // Only Yes creates the folder. No and Cancel both end the export.
          switch (result)
          {
            case System.Windows.Forms.DialogResult.Yes:
              Directory.CreateDirectory(folder);
              break;
            default:
              return;
          }
        }

        GH_Canvas.GH_ImageSettings settings = new GH_Canvas.GH_ImageSettings(form.FilePath);
        settings.BackColour = form.CanvasColor;
        settings.Zoom = form.ZoomFactor;

        // The area rendered is the bounding box of the document's objects, converted to a pixel
        // rectangle.
        Rectangle bounds = GH_Convert.ToRectangle(Canvas.Document.BoundingBox(false));

        Size imageSize = new Size();
        // Renders the area as tiles, returning their file paths. The total image size comes back
        // through imageSize.
        List<string> tiles = Canvas.GenerateHiResImage(bounds, settings, ref imageSize);

        if (tiles == null) return;
        if (tiles.Count == 0) return; // NBD. Just include this to handle user cancel.

        for (int i = 0; i < tiles.Count; i++)
          RhinoApp.WriteLine("Image tile saved: " + tiles[i]);

        // FileName and Extension are joined with no separator added, then combined with the
        // settings folder.
        string singlepath = System.IO.Path.Combine(settings.Folder,
          settings.FileName + settings.Extension);

        if (tiles.Count == 1)
        {
          // An existing target is deleted before the move. When there is none, the target folder
          // is created before the move.
          if (System.IO.File.Exists(singlepath))
            System.IO.File.Delete(singlepath);
          else
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(singlepath));

          System.IO.File.Move(tiles[0], singlepath);
        }
        else
        {
          // With several tiles, an external stitcher merges them. Its single argument is
          // pipe-separated: target path, full width, full height, tile width, tile height, then
          // the tile folder. For a 5000×3000 image it reads "path|5000|3000|tile width|tile
          // height|tile folder".
          string args = singlepath +
                  string.Format("|{0}|{1}|{2}|{3}", imageSize.Width, imageSize.Height,
                    GH_Canvas.GH_ImageSettings.TileSize.Width, GH_Canvas.GH_ImageSettings.TileSize.Height);

          args += string.Format("|{0}", System.IO.Path.GetDirectoryName(tiles[0]));

          string imagestitcher = Folders.ImageStitcherApplication;
          // Without the stitcher, the user is told to merge the tiles by hand and the tile folder
          // is opened.
          if (!System.IO.File.Exists(imagestitcher))
          {

            // Show the information.                
            System.Windows.Forms.MessageBox.Show(
              "We're terribly sorry but it seems the" + Environment.NewLine +
              "image stitcher application is not" + Environment.NewLine +
              "where it was supposed to be." + Environment.NewLine +
              Environment.NewLine +
              "Without it, it is not possible to automatically" + Environment.NewLine +
              "combine the image tiles. You'll have to do so" + Environment.NewLine +
              "manually.",
              "Image Stitcher is missing!",
              MessageBoxButtons.OK,
              MessageBoxIcon.Information);

            // Show the folder at least.
            try { Process.Start(System.IO.Path.GetDirectoryName(tiles[0])); }
            catch (Exception) { }
            return;
          }

          try
          {
            // The stitcher runs as a separate process without being awaited, and failure to start
            // it is ignored.
            Process.Start(imagestitcher, args);
          }
          catch (Exception)
          {
          }
        }
      }
      catch (Exception ex)
      {
        // Unlike the quick export, failures here go to the Rhino command line rather than the
        // status bar.
        RhinoApp.WriteLine(string.Format("An error occured during Hi-Res export: {0}", ex.Message));
      }
    }
    private void MnuCreateUserObjectClick(object sender, EventArgs e)
    {
      // Rechecked because the item can run by shortcut with any selection.
      if (!Canvas.IsDocument) return;

      var selection = Canvas.Document.SelectedObjects();
      if (selection.Count != 1) return;

      GH_ComponentServer.NewUserObject(selection[0]);
    }
    #region MRU
    /// <summary>
    /// Rebuilds the Recent Files drop-down on each opening. The previous items are disposed, the
    /// menu is fixed at 250×450 with no margins, and a GH_TimeLine is hosted as its only item. With
    /// no records, the menu is left empty.
    /// </summary>
    private void MnuRecentFilesDropDownOpening(object sender, EventArgs e)
    {
      while (MRUMenu.Items.Count > 0) MRUMenu.Items[0].Dispose();

      MRUMenu.AutoSize = false;
      MRUMenu.Width = 250;
      MRUMenu.Height = 450;
      MRUMenu.AutoClose = true;
      MRUMenu.Padding = new System.Windows.Forms.Padding(0);
      MRUMenu.Margin = new System.Windows.Forms.Padding(0);
      MRUMenu.Renderer = null;
      MRUMenu.ShowCheckMargin = false;
      MRUMenu.ShowImageMargin = false;

      if (Instances.MruServer.RecordCount == 0)
        return;

      var browser = new GH_TimeLine();
      // On macOS the timeline background is transparent, and elsewhere it uses the system window
      // colour.
      browser.BackColor = HostUtils.RunningOnOSX ? Color.Transparent : SystemColors.Window;
      browser.BorderStyle = System.Windows.Forms.BorderStyle.None;
      browser.Margin = new System.Windows.Forms.Padding(0);
      browser.SetupTimeline();
      browser.Width = 250;
      if (HostUtils.RunningOnOSX)
        browser.Height = 450;
      // Picking a file in the timeline routes to MruBrowserFilePicked.
      browser.FileSelected += MruBrowserFilePicked;
      // Mono sizes a drop-down from its items' preferred sizes, which for a panel is its minimum.
      browser.MinimumSize = new Size(250, 450);

      Grasshopper.Kernel.GH_DocumentObject.Menu_AppendCustomItem(MRUMenu, browser);
      // Menu_AppendCustomItem is relied on to add the timeline host as the first item, which is
      // why index 0 is cast without a check. The items were disposed just above.
      ToolStripControlHost item = (ToolStripControlHost)MRUMenu.Items[0];
      // The host item is sized to the menu's display rectangle so the timeline fills the
      // drop-down.
      item.AutoSize = false;
      item.Width = MRUMenu.DisplayRectangle.Width;
      item.Height = MRUMenu.DisplayRectangle.Height;
    }

    /// <summary>
    /// Both menu levels are hidden and closed, and pending work and messages are processed, before
    /// the document is opened. The menus are gone from the screen before loading starts.
    /// </summary>
    private void MruBrowserFilePicked(GH_TimeLine sender, string path)
    {
      mnuRecentFiles.HideDropDown();
      mnuRecentFiles.DropDown.Close();
      mnuFile.HideDropDown();
      mnuFile.DropDown.Close();
      RhinoApp.Wait();
      Application.DoEvents();
      ScriptAccess_OpenDocument(path);
    }
    #endregion
    /// <summary>
    /// Reveals the document file in the system file viewer: Finder on macOS, or Explorer with
    /// "/select," to highlight it. If that throws, the second block opens just the containing
    /// folder, and failures there are ignored.
    /// </summary>
    private void MnuDocumentFolderClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument) return;
      if (!Canvas.Document.IsFilePathDefined) return;

      try
      {
        if (HostUtils.RunningOnOSX)
          MonoMac.AppKit.NSWorkspace.SharedWorkspace.ActivateFileViewer(
            new MonoMac.Foundation.NSUrl[] { MonoMac.Foundation.NSUrl.FromFilename(Canvas.Document.FilePath) }
          );
        else
          Process.Start("explorer.exe", "/select,\"" + Canvas.Document.FilePath + "\"");
        return;
      }
      catch (Exception)
      {
      }

      // Failed to highlight the file... just show the directory.
      try
      {
        if (HostUtils.RunningOnOSX)
          Process.Start(Path.GetDirectoryName(Canvas.Document.FilePath));
        else
          Process.Start("explorer.exe", "\"" + Path.GetDirectoryName(Canvas.Document.FilePath) + "\"");
      }
      catch (Exception) { /* Then there's just nothing to do for us here. */ }
    }

    #endregion File
    #region Folders
    private void MnuSettingsFolderClick(object sender, EventArgs e)
    {
      // Each folder item hands a known folder path to Folders.ShowFolderInExplorer.
      Folders.ShowFolderInExplorer(Folders.SettingsFolder);
    }
    private void MnuUserObjectFolderClick(object sender, EventArgs e)
    {
      Folders.ShowFolderInExplorer(Folders.DefaultUserObjectFolder);
    }
    private void MnuGhaFolderClick(object sender, EventArgs e)
    {
      Folders.ShowFolderInExplorer(Folders.DefaultAssemblyFolder);
    }
    private void MnuAutoSaveFolderClick(object sender, EventArgs e)
    {
      Folders.ShowFolderInExplorer(Folders.AutoSaveFolder);
    }
    private void MnuDocumentPropertiesClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument) return;
      // Shows the properties UI of the current document.
      Canvas.Document.Properties.DisplayProperties();
    }
    private void MnuCloseClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument) return;
      // Removes the current canvas document through the document server's SafeRemoveDocument.
      Instances.DocumentServer.SafeRemoveDocument(Canvas.Document);
    }
    private void MnuSettingsBrowserClick(object sender, EventArgs e)
    {
      // Only one settings window exists at a time. A second click while one is open does nothing.
      if (m_settingsGUI != null) return;
      m_settingsGUI = new GH_SettingsGUI();
      m_settingsGUI.Owner = Instances.EtoDocumentEditor;
      GH_EtoUtil.CenterFormOnCursor(m_settingsGUI, true);
      m_settingsGUI.Show();
      // Clearing the field on Closed lets the next click create a fresh window.
      m_settingsGUI.Closed +=SettingsGUIClosed;
    }
    private void SettingsGUIClosed(object sender, EventArgs e)
    {
      m_settingsGUI = null;
    }
    #endregion
    #region Edit
    private void MnuEditDropDownClosed(object sender, EventArgs e)
    {
      // Re-enables every Edit item, nested ones included, so shortcuts keep working after the menu
      // closes.
      EnableAllDropDownItems(mnuEdit);
    }
    /// <summary>
    /// Sets Edit item states each time the menu opens. Undo and Redo show the name of the first
    /// pending event, such as "Undo Nudge Left" after an Alt+Left nudge.
    /// </summary>
    private void MnuEditDropDownOpening(object sender, EventArgs e)
    {
      bool hasdoc = Canvas.IsDocument;
      bool hasselection = hasdoc && Canvas.Document.SelectedCount > 0;

      // Handle Undo/Redo menus
      if (hasdoc && Canvas.Document.UndoServer.UndoCount > 0)
      {
        mnuUndo.Enabled = true;
        mnuUndo.Text = "Undo " + Canvas.Document.UndoServer.FirstUndoName;
      }
      else
      {
        mnuUndo.Enabled = false;
        mnuUndo.Text = "Undo";
      }
      if (hasdoc && Canvas.Document.UndoServer.RedoCount > 0)
      {
        mnuRedo.Enabled = true;
        mnuRedo.Text = "Redo " + Canvas.Document.UndoServer.FirstRedoName;
      }
      else
      {
        mnuRedo.Enabled = false;
        mnuRedo.Text = "Redo";
      }

      // Handle Undo Server
      if (m_undoBrowser != null)
      {
        // A disposed browser reference is dropped, and a hidden one is closed and dropped. The
        // Undo Server item is then checked only while a visible browser exists.
        if (m_undoBrowser.IsDisposed) m_undoBrowser = null;
        else if (!m_undoBrowser.Visible)
        {
          m_undoBrowser.Hide();
          m_undoBrowser.Close();
          m_undoBrowser = null;
        }
      }
      if (m_undoBrowser == null)
      {
        mnuUndoServer.Checked = false;
      }
      else
      {
        mnuUndoServer.Checked = true;
      }

      // Cut Copy Delete items
      mnuCut.Enabled = hasselection;
      mnuCopy.Enabled = hasselection;
      mnuDelete.Enabled = hasselection;

      // Selection items
      mnuSelectAll.Enabled = hasdoc;
      mnuDeselectAll.Enabled = hasselection;
      mnuInvertSelection.Enabled = hasdoc && Canvas.Document.ObjectCount > 0;

      // Object (un)grouping
      mnuGroupSelection.Enabled = hasselection;
      mnuUngroupSelection.Enabled = hasselection;

      // Object selection clusters
      if (hasselection)
      {
        // Only a Convex selection can become a cluster. None and Concave disable the item with a
        // tooltip explaining why.
        switch (Canvas.Document.SelectionTopology)
        {
          case GH_SelectionTopology.None:
            mnuClusterSelection.Enabled = false;
            mnuClusterSelection.ToolTipText = "At least a single selected object is required for a cluster.";
            break;
          case GH_SelectionTopology.Convex:
            mnuClusterSelection.Enabled = true;
            mnuClusterSelection.ToolTipText = "Create a cluster from the current selection.";
            break;
          case GH_SelectionTopology.Concave:
            mnuClusterSelection.Enabled = false;
            mnuClusterSelection.ToolTipText = "The selection is interrupted and cannot be turned into a cluster." + Environment.NewLine +
                                              "An interrupted selection means that unselected objects are sandwiched" + Environment.NewLine +
                                              "in-between selected objects.";
            break;
        }
      }
      else
      {
        mnuClusterSelection.Enabled = false;
        mnuClusterSelection.ToolTipText = "At least a single selected object is required for a cluster.";
      }

      // Selection Grow Methods
      mnuGrowSelection.Enabled = hasselection;
      mnuGrowDownstream.Enabled = hasselection;
      mnuGrowUpstream.Enabled = hasselection;
      mnuShiftDownstream.Enabled = hasselection;
      mnuShiftUpstream.Enabled = hasselection;

      // Search
      mnuFind.Enabled = hasdoc;
    }
    private void MnuUndoClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument) return;
      // Refresh repaints the canvas at once, so the undone state shows without waiting for the
      // next paint.
      Canvas.Document.Undo();
      Canvas.Refresh();
    }
    private void MnuRedoClick(object sender, EventArgs e)
    {
      if (!Canvas.IsDocument) return;
      Canvas.Document.Redo();
      Canvas.Refresh();
    }
    private void MnuUndoServerClick(object sender, EventArgs e)
    {
      // The same stale-reference cleanup as in the Edit menu opening. If a visible browser already
      // exists, the click leaves it as it is.
      if (m_undoBrowser != null)
      {
        if (m_undoBrowser.IsDisposed) m_undoBrowser = null;
        else if (!m_undoBrowser.Visible)
        {
          m_undoBrowser.Hide();
          m_undoBrowser.Close();
          m_undoBrowser = null;
        }
      }
      if (m_undoBrowser == null)
      {
        m_undoBrowser = new GH_UndoServerBrowser();
        m_undoBrowser.Canvas = Canvas;
        // The browser is shown owned by the editor and is registered with FormShepard.
        m_undoBrowser.Show(this);
        FormShepard.RegisterForm(m_undoBrowser);
      }
    }
    private void MnuCopyClick(object sender, EventArgs e)
    {
      // When PromptFirstResponder returns true, the copy is left to it and the canvas selection is
      // not copied.
      if (MacHelpers.PromptFirstResponder(MacHelpers.selCopy))
        return;

      if (!Canvas.IsDocument) return;
      if (Canvas.Document.SelectedCount == 0) return;

      GH_DocumentIO io = new GH_DocumentIO(Canvas.Document);
      // Copies the selected objects to the system clipboard. The paste offset is then reset to
      // zero, so the next paste of this copy starts unshifted.
      io.Copy(GH_ClipboardType.System, true);
      m_pasteoffset = new Size(0, 0);
    }
    #endregion
  }
}
