/*
 * Holds file path strings. Paths are set through OpenFileDialog menu items, and both getter
 * prompts simply cancel. With Synchronize on, OnVolatileDataCollected creates one file watcher for
 * each non-blank path. Any file event disposes all watchers, expires this parameter and asks the
 * document for a new solution, which collects data again and so rebuilds the watchers. The file
 * filter and the Synchronize flag are stored through Write and Read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using Rhino.Geometry;
using Rhino.DocObjects;

using Grasshopper.Getters;
using GH_IO.Serialization;

namespace Grasshopper.Kernel.Parameters
{
  public class Param_FilePath : GH_PersistentParam<GH_String>
  {
    #region Members
    /// <summary>
    /// Watchers owned by this parameter; they are disposed and cleared before each rebuild and when
    /// a file event fires.
    /// </summary>
    private List<GH_FileWatcher> m_watchers = new List<GH_FileWatcher>();
    #endregion

    #region Constructors
    public Param_FilePath()
      : base(new GH_InstanceDescription("File Path", "Path", "Contains a collection of file paths", "Params", "Primitive"))
    {
      this.FileFilter = "All files|*.*";
    }
    #endregion

    #region Methods
    protected override GH_String InstantiateT()
    {
      return new GH_String();
    }
    protected override GH_String PreferredCast(object data)
    {
      // Only strings are wrapped; every other object yields null here.
      if (data is string)
        return new GH_String(data as string);

      return null;
    }
    protected override GH_GetterResult Prompt_Singular(ref GH_String value)
    {
      // There is no interactive pick for paths; the custom menu items below open file dialogs
      // instead.
      return GH_GetterResult.cancel;
    }
    protected override GH_GetterResult Prompt_Plural(ref List<GH_String> value)
    {
      return GH_GetterResult.cancel;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Passed unchanged to OpenFileDialog.Filter, in "description|pattern" pairs.
    /// </summary>
    public string FileFilter { get; set; }
    /// <summary>
    /// Default filter restored by Read when the file has no "FileFilter" key.
    /// </summary>
    public static string AllFilesFilter
    {
      get { return "All Files|*.*"; }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
    }
    protected override Bitmap Icon
    {
      get { return Resources.Res_ObjectIcons.Param_Path_24x24; }
    }
    #endregion

    #region Menu
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);

      // Checked state mirrors ExpireOnFileEvent.
      ToolStripMenuItem item = GH_DocumentObject.Menu_AppendItem(menu, "Synchronize", Menu_SynchronizeClicked, Resources.Res_ContextMenu.Modifier_Synchronize_16x16, true, this.ExpireOnFileEvent);
      item.ToolTipText = "When checked, data inside this parameter is kept up-to-date with the file on the disk";
      GH_DocumentObject.Menu_MoveItem(item, new string[] { "Simplify", "Graft" });
    }
    private void Menu_SynchronizeClicked(object sender, EventArgs e)
    {
      RecordUndoEvent("Synchronize Files");
      // Existing watchers are not touched here; they are only rebuilt in OnVolatileDataCollected
      // or removed by a file event.
      this.ExpireOnFileEvent = !this.ExpireOnFileEvent;

      if (this.Attributes != null)
      {
        // The layout is expired so the Synchronize state tag appears or disappears on the canvas.
        this.Attributes.GetTopLevel.ExpireLayout();
        Instances.InvalidateCanvas();
      }
    }
    protected override ToolStripMenuItem Menu_CustomSingleValueItem()
    {
      return new ToolStripMenuItem("Set One File Path", null, Menu_SingleItemClicked);
    }
    protected override ToolStripMenuItem Menu_CustomMultiValueItem()
    {
      return new ToolStripMenuItem("Set Multiple File Paths", null, Menu_MultipleItemClicked);
    }

    private void Menu_SingleItemClicked(object sender, EventArgs e)
    {
      var dialog = new System.Windows.Forms.OpenFileDialog();
      dialog.Multiselect = false;
      dialog.Filter = this.FileFilter;
      var result = dialog.ShowDialog(Instances.DocumentEditor);

      // A cancelled dialog leaves the persistent data untouched and records no undo event.
      if (result != DialogResult.OK)
        return;

      // Recorded before Clear so undo can restore the previous paths.
      RecordPersistentDataEvent("Set File Path");
      this.PersistentData.Clear();
      this.PersistentData.Append(new GH_String(dialog.FileName));

      OnObjectChanged(GH_ObjectEventType.PersistentData);

      this.ExpireSolution(true);
    }
    private void Menu_MultipleItemClicked(object sender, EventArgs e)
    {
      var dialog = new System.Windows.Forms.OpenFileDialog();
      dialog.Multiselect = true;
      dialog.Filter = this.FileFilter;
      var result = dialog.ShowDialog(Instances.DocumentEditor);

      if (result != DialogResult.OK)
        return;

      RecordPersistentDataEvent("Set Multiple File Paths");
      this.PersistentData.Clear();
      // One GH_String is added per selected file, in the order the dialog returns them.
      foreach (string f in dialog.FileNames)
        this.PersistentData.Append(new GH_String(f));

      OnObjectChanged(GH_ObjectEventType.PersistentData);

      this.ExpireSolution(true);
    }
    #endregion

    #region Filewatcher

    public override GH_StateTagList StateTags
    {
      get
      {
        GH_StateTagList states = base.StateTags;
        // Shows the Synchronize tag while file watching is enabled.
        if (this.ExpireOnFileEvent) states.Add(new GH_StateTag_Synchronize());
        return states;
      }
    }

    public bool ExpireOnFileEvent
    {
      get;
      set;
    }
    private void DestroyFileWatchers()
    {
      foreach (GH_FileWatcher watcher in m_watchers)
        watcher.Dispose();
      m_watchers.Clear();
    }
    protected override void OnVolatileDataCollected()
    {
      // Old watchers are disposed before the data is collected again, so paths dropped from the
      // data stop triggering solutions.
      DestroyFileWatchers();
      base.OnVolatileDataCollected();

      if (this.ExpireOnFileEvent)
      {
        foreach (GH_String str in m_data.AllData(true))
        {
          // Null, empty or whitespace paths get no watcher.
          if (!string.IsNullOrWhiteSpace(str.Value))
          {
            var watcher = GH_FileWatcher.CreateFileWatcher(str.Value, GH_FileWatcherEvents.All, FileEventHandler);
            m_watchers.Add(watcher);
          }
        }
      }
    }
    private void FileEventHandler(string filename)
    {
      // All watchers are disposed first; the next collection recreates them for the current paths.
      DestroyFileWatchers();

      ExpireSolution(false);

      // Outside a document there is nothing to solve, so the parameter is only expired.
      GH_Document doc = this.OnPingDocument();
      if (doc != null)
        doc.NewSolution(false);
    }

    #endregion

    public override Guid ComponentGuid
    {
      get { return new Guid("{06953BDA-1D37-4d58-9B38-4B3C74E54C8F}"); }
    }

    public override bool Write(GH_IWriter writer)
    {
      // Both values are written before the base data.
      writer.SetBoolean("ExpireOnFileEvent", this.ExpireOnFileEvent);
      writer.SetString("FileFilter", this.FileFilter);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // Defaults apply whenever the matching key is absent from the file.
      this.FileFilter = AllFilesFilter;
      this.ExpireOnFileEvent = false;

      if (reader.ItemExists("ExpireOnFileEvent"))
        this.ExpireOnFileEvent = reader.GetBoolean("ExpireOnFileEvent");
      if (reader.ItemExists("FileFilter"))
        this.FileFilter = reader.GetString("FileFilter");

      return base.Read(reader);
    }
  }
}
