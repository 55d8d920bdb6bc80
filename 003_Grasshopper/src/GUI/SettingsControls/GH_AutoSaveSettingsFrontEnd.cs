/*
 * Keeps the static GH_AutoSaveSettings flags and a set of checkboxes in step in both directions,
 * and reports on and cleans up the *.gh recovery files in the auto-save folder. When the panel
 * loads, it starts a folder watcher and listens for documents being added to or removed from the
 * document server. It then refreshes the recovery labels, copies every current setting into its
 * checkbox and only after that subscribes to the settings change events. Each checkbox handler
 * writes its state back to the matching setting. UnLoad reverses every subscription and disposes
 * the watcher. The delete buttons do not refresh the labels themselves; the counts change when the
 * folder watcher or a document event reports the change.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using Grasshopper.Kernel;

#endregion

namespace Grasshopper.GUI.SettingsControls
{
  public class GH_AutoSaveSettingsFrontEnd : Eto.Forms.Panel
  {
    #region Data Members

    /// <summary>
    /// Exists only while the panel is loaded: created in the Load handler and deactivated, disposed
    /// and set to null in the UnLoad handler, so a later Load builds a fresh watcher.
    /// </summary>
    GH_FileWatcher m_fileWatcher;

    #endregion

    private Eto.Forms.CheckBox withEventsField_checkEnable;

    /// <summary>
    /// Every control property below follows this pattern: the setter unhooks the handler from the
    /// old control before storing and hooking the new one. Reassigning a control therefore never
    /// leaves an old control wired or subscribes a handler twice.
    /// </summary>
    internal Eto.Forms.CheckBox checkEnable
    {
      get { return withEventsField_checkEnable; }
      set
      {
        if (withEventsField_checkEnable != null)
        {
          withEventsField_checkEnable.CheckedChanged -= checkEnable_CheckedChanged;
        }

        withEventsField_checkEnable = value;
        if (withEventsField_checkEnable != null)
        {
          withEventsField_checkEnable.CheckedChanged += checkEnable_CheckedChanged;
        }
      }
    }

    private Eto.Forms.CheckBox withEventsField_checkDocumentUnload;

    internal Eto.Forms.CheckBox checkDocumentUnload
    {
      get { return withEventsField_checkDocumentUnload; }
      set
      {
        if (withEventsField_checkDocumentUnload != null)
        {
          withEventsField_checkDocumentUnload.CheckedChanged -= checkDocumentUnload_CheckedChanged;
        }

        withEventsField_checkDocumentUnload = value;
        if (withEventsField_checkDocumentUnload != null)
        {
          withEventsField_checkDocumentUnload.CheckedChanged += checkDocumentUnload_CheckedChanged;
        }
      }
    }

    internal GH_HorizontalSeparator GH_HorizontalSeparator1;
    private Eto.Forms.CheckBox withEventsField_checkObjectAdded;

    internal Eto.Forms.CheckBox checkObjectAdded
    {
      get { return withEventsField_checkObjectAdded; }
      set
      {
        if (withEventsField_checkObjectAdded != null)
        {
          withEventsField_checkObjectAdded.CheckedChanged -= checkObjectAdded_CheckedChanged;
        }

        withEventsField_checkObjectAdded = value;
        if (withEventsField_checkObjectAdded != null)
        {
          withEventsField_checkObjectAdded.CheckedChanged += checkObjectAdded_CheckedChanged;
        }
      }
    }

    private Eto.Forms.CheckBox withEventsField_checkObjectDeleted;

    internal Eto.Forms.CheckBox checkObjectDeleted
    {
      get { return withEventsField_checkObjectDeleted; }
      set
      {
        if (withEventsField_checkObjectDeleted != null)
        {
          withEventsField_checkObjectDeleted.CheckedChanged -= checkObjectDeleted_CheckedChanged;
        }

        withEventsField_checkObjectDeleted = value;
        if (withEventsField_checkObjectDeleted != null)
        {
          withEventsField_checkObjectDeleted.CheckedChanged += checkObjectDeleted_CheckedChanged;
        }
      }
    }

    private Eto.Forms.CheckBox withEventsField_checkDataMapping;

    internal Eto.Forms.CheckBox checkDataMapping
    {
      get { return withEventsField_checkDataMapping; }
      set
      {
        if (withEventsField_checkDataMapping != null)
        {
          withEventsField_checkDataMapping.CheckedChanged -= checkDataMapping_CheckedChanged;
        }

        withEventsField_checkDataMapping = value;
        if (withEventsField_checkDataMapping != null)
        {
          withEventsField_checkDataMapping.CheckedChanged += checkDataMapping_CheckedChanged;
        }
      }
    }

    private Eto.Forms.CheckBox withEventsField_checkConnector;

    internal Eto.Forms.CheckBox checkConnector
    {
      get { return withEventsField_checkConnector; }
      set
      {
        if (withEventsField_checkConnector != null)
        {
          withEventsField_checkConnector.CheckedChanged -= checkConnector_CheckedChanged;
        }

        withEventsField_checkConnector = value;
        if (withEventsField_checkConnector != null)
        {
          withEventsField_checkConnector.CheckedChanged += checkConnector_CheckedChanged;
        }
      }
    }

    private Eto.Forms.CheckBox withEventsField_checkObjectChanged;

    internal Eto.Forms.CheckBox checkObjectChanged
    {
      get { return withEventsField_checkObjectChanged; }
      set
      {
        if (withEventsField_checkObjectChanged != null)
        {
          withEventsField_checkObjectChanged.CheckedChanged -= checkObjectChanged_CheckedChanged;
        }

        withEventsField_checkObjectChanged = value;
        if (withEventsField_checkObjectChanged != null)
        {
          withEventsField_checkObjectChanged.CheckedChanged += checkObjectChanged_CheckedChanged;
        }
      }
    }

    internal GH_HorizontalSeparator GH_HorizontalSeparator2;
    internal Eto.Forms.Label lblAllAutoSaveFiles;
    private Eto.Forms.Button withEventsField_btnDeleteRecoveryFiles;

    /// <summary>
    /// Same pattern as the checkbox properties, but wired to Click.
    /// </summary>
    internal Eto.Forms.Button btnDeleteRecoveryFiles
    {
      get { return withEventsField_btnDeleteRecoveryFiles; }
      set
      {
        if (withEventsField_btnDeleteRecoveryFiles != null)
        {
          withEventsField_btnDeleteRecoveryFiles.Click -= btnDeleteRecoveryFiles_Click;
        }

        withEventsField_btnDeleteRecoveryFiles = value;
        if (withEventsField_btnDeleteRecoveryFiles != null)
        {
          withEventsField_btnDeleteRecoveryFiles.Click += btnDeleteRecoveryFiles_Click;
        }
      }
    }

    internal Eto.Forms.Label lblUnassociatedFiles;
    private Eto.Forms.Button withEventsField_btnDeleteUnassociatedFiles;

    internal Eto.Forms.Button btnDeleteUnassociatedFiles
    {
      get { return withEventsField_btnDeleteUnassociatedFiles; }
      set
      {
        if (withEventsField_btnDeleteUnassociatedFiles != null)
        {
          withEventsField_btnDeleteUnassociatedFiles.Click -= btnDeleteUnassociatedFiles_Click;
        }

        withEventsField_btnDeleteUnassociatedFiles = value;
        if (withEventsField_btnDeleteUnassociatedFiles != null)
        {
          withEventsField_btnDeleteUnassociatedFiles.Click += btnDeleteUnassociatedFiles_Click;
        }
      }
    }

    private Eto.Forms.Button withEventsField_btnShowRecoveryFolder;

    internal Eto.Forms.Button btnShowRecoveryFolder
    {
      get { return withEventsField_btnShowRecoveryFolder; }
      set
      {
        if (withEventsField_btnShowRecoveryFolder != null)
        {
          withEventsField_btnShowRecoveryFolder.Click -= btnShowRecoveryFolder_Click;
        }

        withEventsField_btnShowRecoveryFolder = value;
        if (withEventsField_btnShowRecoveryFolder != null)
        {
          withEventsField_btnShowRecoveryFolder.Click += btnShowRecoveryFolder_Click;
        }
      }
    }

    internal Eto.Forms.Label lblRecoveryFolder;

    /// <summary>
    /// InitializeComponent assigns the controls through the properties above, which is what
    /// attaches their handlers. Settings and document server subscriptions are left to Load, so
    /// those events reference the panel only while it is loaded.
    /// </summary>
    public GH_AutoSaveSettingsFrontEnd()
    {
      UnLoad += GH_AutoSaveSettingsFrontEnd_HandleDestroyed;
      Load += GH_AutoSaveSettingsFrontEnd_Load;

      InitializeComponent();
    }

    void GH_AutoSaveSettingsFrontEnd_Load(object sender, EventArgs e)
    {
      // Watches only *.gh files for all event kinds. FolderChanged receives the file name but
      // ignores it and recounts the whole folder.
      m_fileWatcher = GH_FileWatcher.CreateDirectoryWatcher(Folders.AutoSaveFolder, "*.gh", GH_FileWatcherEvents.All, FolderChanged);

      Instances.DocumentServer.DocumentAdded += DocumentServerChanged;
      Instances.DocumentServer.DocumentRemoved += DocumentServerChanged;

      UpdateRecoveryInformation();

      // Copies each current setting into its checkbox so the panel starts in sync before any
      // change event has fired.
      EnableAutoSaveChanged();
      SaveOnDocumentUnloadChanged();
      SaveOnObjectAddedChanged();
      SaveOnObjectRemovedChanged();
      SaveOnObjectChangeChanged();
      SaveOnDataFlatteningChanged();
      SaveOnWireEventChanged();

      // Subscribed after the initial copy so that later changes made elsewhere reach the
      // checkboxes.
      GH_AutoSaveSettings.EnableAutoSaveChanged += EnableAutoSaveChanged;
      GH_AutoSaveSettings.SaveOnDocumentUnloadChanged += SaveOnDocumentUnloadChanged;
      GH_AutoSaveSettings.SaveOnObjectAddedChanged += SaveOnObjectAddedChanged;
      GH_AutoSaveSettings.SaveOnObjectRemovedChanged += SaveOnObjectRemovedChanged;
      GH_AutoSaveSettings.SaveOnObjectChangeChanged += SaveOnObjectChangeChanged;
      GH_AutoSaveSettings.SaveOnDataFlatteningChanged += SaveOnDataFlatteningChanged;
      GH_AutoSaveSettings.SaveOnWireEventChanged += SaveOnWireEventChanged;
    }

    /// <summary>
    /// Hooked to UnLoad in the constructor. It reverses everything the Load handler set up. The
    /// null check covers an UnLoad that comes without a matching Load, or a second UnLoad.
    /// </summary>
    void GH_AutoSaveSettingsFrontEnd_HandleDestroyed(object sender, EventArgs e)
    {
      if (m_fileWatcher != null)
      {
        m_fileWatcher.Active = false;
        m_fileWatcher.Dispose();
        m_fileWatcher = null;
      }

      Instances.DocumentServer.DocumentAdded -= DocumentServerChanged;
      Instances.DocumentServer.DocumentRemoved -= DocumentServerChanged;

      GH_AutoSaveSettings.EnableAutoSaveChanged -= EnableAutoSaveChanged;
      GH_AutoSaveSettings.SaveOnDocumentUnloadChanged -= SaveOnDocumentUnloadChanged;
      GH_AutoSaveSettings.SaveOnObjectAddedChanged -= SaveOnObjectAddedChanged;
      GH_AutoSaveSettings.SaveOnObjectRemovedChanged -= SaveOnObjectRemovedChanged;
      GH_AutoSaveSettings.SaveOnObjectChangeChanged -= SaveOnObjectChangeChanged;
      GH_AutoSaveSettings.SaveOnDataFlatteningChanged -= SaveOnDataFlatteningChanged;
      GH_AutoSaveSettings.SaveOnWireEventChanged -= SaveOnWireEventChanged;
    }

    /// <summary>
    /// These seven parameterless methods are the settings-to-checkbox direction. Each one is both
    /// called once at Load and registered as the handler for the matching GH_AutoSaveSettings
    /// event.
    /// </summary>
    void EnableAutoSaveChanged()
    {
      checkEnable.Checked = GH_AutoSaveSettings.EnableAutoSave;
    }

    void SaveOnDocumentUnloadChanged()
    {
      checkDocumentUnload.Checked = GH_AutoSaveSettings.SaveOnDocumentUnload;
    }

    void SaveOnObjectAddedChanged()
    {
      checkObjectAdded.Checked = GH_AutoSaveSettings.SaveOnObjectAdded;
    }

    void SaveOnObjectRemovedChanged()
    {
      checkObjectDeleted.Checked = GH_AutoSaveSettings.SaveOnObjectRemoved;
    }

    void SaveOnObjectChangeChanged()
    {
      checkObjectChanged.Checked = GH_AutoSaveSettings.SaveOnObjectChange;
    }

    void SaveOnDataFlatteningChanged()
    {
      checkDataMapping.Checked = GH_AutoSaveSettings.SaveOnDataFlattening;
    }

    void SaveOnWireEventChanged()
    {
      checkConnector.Checked = GH_AutoSaveSettings.SaveOnWireEvent;
    }

    /// <summary>
    /// The checkbox-to-settings direction. Checked is a nullable bool, so an indeterminate state is
    /// stored as false.
    /// </summary>
    void checkEnable_CheckedChanged(object sender, EventArgs e)
    {
      GH_AutoSaveSettings.EnableAutoSave = checkEnable.Checked ?? false;
    }

    void checkDocumentUnload_CheckedChanged(object sender, EventArgs e)
    {
      GH_AutoSaveSettings.SaveOnDocumentUnload = checkDocumentUnload.Checked ?? false;
    }

    void checkObjectAdded_CheckedChanged(object sender, EventArgs e)
    {
      GH_AutoSaveSettings.SaveOnObjectAdded = checkObjectAdded.Checked ?? false;
    }

    void checkObjectDeleted_CheckedChanged(object sender, EventArgs e)
    {
      GH_AutoSaveSettings.SaveOnObjectRemoved = checkObjectDeleted.Checked ?? false;
    }

    void checkObjectChanged_CheckedChanged(object sender, EventArgs e)
    {
      GH_AutoSaveSettings.SaveOnObjectChange = checkObjectChanged.Checked ?? false;
    }

    void checkConnector_CheckedChanged(object sender, EventArgs e)
    {
      GH_AutoSaveSettings.SaveOnWireEvent = checkConnector.Checked ?? false;
    }

    void checkDataMapping_CheckedChanged(object sender, EventArgs e)
    {
      GH_AutoSaveSettings.SaveOnDataFlattening = checkDataMapping.Checked ?? false;
    }

    /// <summary>
    /// Adding or removing a document changes which recovery files count as associated, so the
    /// labels are recounted even though the folder itself did not change.
    /// </summary>
    void DocumentServerChanged(GH_DocumentServer sender, GH_Document doc)
    {
      UpdateRecoveryInformation();
    }

    void FolderChanged(string filename)
    {
      UpdateRecoveryInformation();
    }

    /// <summary>
    /// Counts every *.gh file in the auto-save folder. A file counts as associated when
    /// IndexOfAutoSave returns 0 or more, and a lookup that throws also counts as associated. For
    /// example, 5 files with two matched and one throwing give count_all 5 and count_unused 2. Any
    /// failure outside the per-file loop, such as an unreadable folder, switches to the fallback
    /// state in the catch block.
    /// </summary>
    void UpdateRecoveryInformation()
    {
      try
      {
        var files = System.IO.Directory.GetFiles(Folders.AutoSaveFolder, "*.gh");
        if (files == null)
        {
          files = new string[] { };
        }

        int count_all = files.Length;
        int count_unused = count_all;
        // Runs for indices 0 to count_all - 1, so an empty folder skips the loop and leaves
        // count_unused at 0.
        for (int i = 0; i <= count_all - 1; i++)
        {
          try
          {
            int index = Instances.DocumentServer.IndexOfAutoSave(files[i]);
            if (index >= 0)
            {
              count_unused -= 1;
            }
          }
          catch (Exception)
          {
            // Treating a failed lookup as associated matches btnDeleteUnassociatedFiles_Click,
            // which also leaves such files in place. The unassociated count therefore equals what
            // that button would try to delete.
            count_unused -= 1;
          }
        }

        lblRecoveryFolder.Text = Folders.AutoSaveFolder;
        // Picks the wording by count: 0 gives "No recovery files", 1 gives the singular, and 3
        // gives "3 recovery files".
        switch (count_all)
        {
          case 0:
            lblAllAutoSaveFiles.Text = "No recovery files";
            break;
          case 1:
            lblAllAutoSaveFiles.Text = "1 recovery file";
            break;
          default:
            lblAllAutoSaveFiles.Text = string.Format("{0} recovery files", count_all);
            break;
        }

        switch (count_unused)
        {
          case 0:
            lblUnassociatedFiles.Text = "No unassociated files";
            break;
          case 1:
            lblUnassociatedFiles.Text = "1 unassociated file";
            break;
          default:
            lblUnassociatedFiles.Text = string.Format("{0} unassociated files", count_unused);
            break;
        }

        // Each Delete button is enabled only when its count is above zero. With 4 files that are
        // all associated, only the first Delete stays enabled.
        btnShowRecoveryFolder.Enabled = true;
        btnDeleteRecoveryFiles.Enabled = count_all > 0;
        btnDeleteUnassociatedFiles.Enabled = count_unused > 0;
      }
      catch (Exception)
      {
        // Fallback when the folder cannot be listed: the labels are cleared or show zero counts,
        // and all three buttons are disabled, including Show.
        lblRecoveryFolder.Text = string.Empty;
        lblAllAutoSaveFiles.Text = "No recovery files";
        lblUnassociatedFiles.Text = "No unassociated files";

        btnShowRecoveryFolder.Enabled = false;
        btnDeleteRecoveryFiles.Enabled = false;
        btnDeleteUnassociatedFiles.Enabled = false;
      }
    }

    void btnShowRecoveryFolder_Click(object sender, EventArgs e)
    {
      Folders.ShowFolderInExplorer(Folders.AutoSaveFolder);
    }

    /// <summary>
    /// Deletes every *.gh file in the folder, including those tied to loaded documents. The inner
    /// catch lets one file that cannot be deleted be skipped without stopping the rest. The outer
    /// catch covers a failure to list the folder.
    /// </summary>
    void btnDeleteRecoveryFiles_Click(object sender, EventArgs e)
    {
      try
      {
        var files = System.IO.Directory.GetFiles(Folders.AutoSaveFolder, "*.gh");
        if (files == null)
        {
          return;
        }

        foreach (var file in files)
        {
          try { System.IO.File.Delete(file); }
          catch (Exception) { }
        }
      }
      catch (Exception)
      { }
    }

    /// <summary>
    /// Deletes only the files for which IndexOfAutoSave returns a negative index, the same rule the
    /// unassociated count uses. A file whose lookup or deletion throws is skipped.
    /// </summary>
    void btnDeleteUnassociatedFiles_Click(object sender, EventArgs e)
    {
      try
      {
        var files = System.IO.Directory.GetFiles(Folders.AutoSaveFolder, "*.gh");
        if (files == null)
        {
          return;
        }

        foreach (var file in files)
        {
          try
          {
            int index = Instances.DocumentServer.IndexOfAutoSave(file);
            if (index < 0)
            {
              System.IO.File.Delete(file);
            }
          }
          catch (Exception) { }
        }
      }
      catch (Exception)
      { }
    }

    /// <summary>
    /// Assigning through the properties wires the handlers. The folder and count label texts are
    /// placeholders that UpdateRecoveryInformation replaces at Load. The separators are set up with
    /// WinForms docking and sizes and are converted with ToEto for the layout. The layout stacks
    /// the enable checkbox, a separator, the six trigger checkboxes indented by 20 pixels, a second
    /// separator, and a three-row table pairing each label with its button. Only the folder label's
    /// cell is set to scale with the panel's width.
    /// </summary>
    private void InitializeComponent()
    {
      this.checkEnable = new Eto.Forms.CheckBox();
      this.checkDocumentUnload = new Eto.Forms.CheckBox();
      this.GH_HorizontalSeparator1 = new Grasshopper.GUI.GH_HorizontalSeparator();
      this.checkObjectAdded = new Eto.Forms.CheckBox();
      this.checkObjectDeleted = new Eto.Forms.CheckBox();
      this.checkDataMapping = new Eto.Forms.CheckBox();
      this.checkConnector = new Eto.Forms.CheckBox();
      this.checkObjectChanged = new Eto.Forms.CheckBox();
      this.btnDeleteRecoveryFiles = new Eto.Forms.Button();
      this.btnDeleteUnassociatedFiles = new Eto.Forms.Button();
      this.btnShowRecoveryFolder = new Eto.Forms.Button();
      this.GH_HorizontalSeparator2 = new Grasshopper.GUI.GH_HorizontalSeparator();
      this.lblRecoveryFolder = new Eto.Forms.Label();
      this.lblUnassociatedFiles = new Eto.Forms.Label();
      this.lblAllAutoSaveFiles = new Eto.Forms.Label();

      this.checkEnable.Text = "Enable AutoSave";
      this.checkEnable.ToolTip = "If checked, Grasshopper will periodically save the current document";

      this.checkDocumentUnload.Text = "On document unload event";
      this.checkDocumentUnload.ToolTip = "Trigger the AutoSave logic when a document is unloaded from the canvas";

      // 
      // GH_HorizontalSeparator1
      // 
      this.GH_HorizontalSeparator1.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      this.GH_HorizontalSeparator1.Dock = System.Windows.Forms.DockStyle.Top;
      this.GH_HorizontalSeparator1.Location = new System.Drawing.Point(0, 22);
      this.GH_HorizontalSeparator1.Name = "GH_HorizontalSeparator1";
      this.GH_HorizontalSeparator1.Size = new System.Drawing.Size(364, 10);
      this.GH_HorizontalSeparator1.TabIndex = 2;

      this.checkObjectAdded.Text = "On object added event";
      this.checkObjectAdded.ToolTip = "Trigger the AutoSave logic when a new object is added to the document";

      this.checkObjectDeleted.Text = "On object deleted event";
      this.checkObjectDeleted.ToolTip = "Trigger the AutoSave logic when an existing object is deleted from the document";

      this.checkDataMapping.Text = "On data mapping event";
      this.checkDataMapping.ToolTip = "Trigger the AutoSave logic when the data post-process (Flatten, Graft, Inverse etc.) setting is changed";

      this.checkConnector.Text = "On wire event";
      this.checkConnector.ToolTip = "Trigger the AutoSave logic when a new wire is made or when an existing wire is destroyed";

      this.checkObjectChanged.Text = "On object changed event";
      this.checkObjectChanged.ToolTip = "Trigger the AutoSave logic when an existing object is changed in some non-standard way";

      this.btnDeleteRecoveryFiles.Text = "Delete";
      this.btnDeleteRecoveryFiles.ToolTip = "Delete all recovery files. Just don't come crying to me afterwards.";

      this.btnDeleteUnassociatedFiles.Text = "Delete";
      this.btnDeleteUnassociatedFiles.ToolTip = "Delete all recovery files that are not associated " + Environment.NewLine + "with any of the currently loaded documents.";

      this.btnShowRecoveryFolder.Text = "Show";
      this.btnShowRecoveryFolder.ToolTip = "Open the AutoSave folder in Windows Explorer.";

      // 
      // GH_HorizontalSeparator2
      // 
      this.GH_HorizontalSeparator2.DisplayMode = GH_SeparatorDisplay.EtchedFading;
      this.GH_HorizontalSeparator2.Dock = System.Windows.Forms.DockStyle.Top;
      this.GH_HorizontalSeparator2.Location = new System.Drawing.Point(0, 164);
      this.GH_HorizontalSeparator2.Name = "GH_HorizontalSeparator2";
      this.GH_HorizontalSeparator2.Size = new System.Drawing.Size(364, 10);
      this.GH_HorizontalSeparator2.TabIndex = 10;

      this.lblRecoveryFolder.Text = "C:/blahblah/";
      this.lblRecoveryFolder.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.lblRecoveryFolder.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;

      this.lblUnassociatedFiles.Text = "X unassociated files";
      this.lblUnassociatedFiles.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.lblUnassociatedFiles.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;

      this.lblAllAutoSaveFiles.Text = "X recovery files";
      this.lblAllAutoSaveFiles.TextAlignment = Eto.Forms.TextAlignment.Right;
      this.lblAllAutoSaveFiles.VerticalAlignment = Eto.Forms.VerticalAlignment.Center;

      this.Content = new Eto.Forms.StackLayout()
      {
        Spacing = 2,
        HorizontalContentAlignment = Eto.Forms.HorizontalAlignment.Stretch,
        Items =
        {
          this.checkEnable,
          GH_HorizontalSeparator1.ToEto(),
          new Eto.Forms.StackLayout()
          {
            Padding = new Eto.Drawing.Padding(20, 0, 0, 0),
            Spacing = 5,
            Items = { this.checkDocumentUnload, this.checkObjectAdded, this.checkObjectDeleted, this.checkObjectChanged, this.checkConnector, this.checkDataMapping }
          },
          GH_HorizontalSeparator2.ToEto(),
          new Eto.Forms.TableLayout()
          {
            Spacing = new Eto.Drawing.Size(2, 2),
            Rows =
            {
              new Eto.Forms.TableRow(
                new Eto.Forms.TableCell(this.lblRecoveryFolder, true),
                this.btnShowRecoveryFolder),
              new Eto.Forms.TableRow(
                this.lblAllAutoSaveFiles,
                this.btnDeleteRecoveryFiles),
              new Eto.Forms.TableRow(
                this.lblUnassociatedFiles,
                this.btnDeleteUnassociatedFiles)
            }
          }
        }
      };
    }
  }
}
