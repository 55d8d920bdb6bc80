using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using BlockEdit.Commands;
using Eto.Drawing;
using Eto.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Runtime;
using Rhino.UI;

namespace BlockEdit.UI
{
  /// <summary>
  /// The panel host finds this type by its GUID, which ShowAsPanel and OnPanelClosed also read, so
  /// the attribute value must stay fixed.
  /// </summary>
  [Guid("60eae2f6-30a1-4ee9-bfff-81d4f2dd25d4")]
  public class BlockEditPanel : Scrollable
  {
    uint m_doc_serial_number;
    BlockEditForm m_form;
    /// <summary>
    /// Stored so the static handler is attached only once however many panels are constructed.
    /// </summary>
    static EventHandler<DocumentEventArgs> g_active_document_changed;
    static EventHandler<PanelEventArgs> g_panel_closed;
    bool m_command_event_watchers_enabled;
    UITimer m_timer;
    bool m_ok_button_closed;
    /// <summary>
    /// One panel per document runtime serial number. Construct overwrites any earlier entry for the
    /// same number.
    /// </summary>
    static readonly Dictionary<uint, BlockEditPanel> g_panels = new Dictionary<uint, BlockEditPanel>();
    static bool g_register_panel = true;

    #region Eto dialog content stuff
    Button AddButton { get; set; }
    Button RemoveButton { get; set; }
    Button BasePoint { get; set; }
    TreeView Tree { get; set; }
    Button OkButton { get; set; }
    Button HelpButton { get; set; }
    TableLayout MainLayout { get; set; }
    TableLayout OkHelpLayout { get; set; }
    #endregion

    /// <summary>
    /// The host builds this instance when the registered panel opens. Forms use the internal
    /// constructor instead.
    /// </summary>
    public BlockEditPanel(uint runtimeSerialNumber)
    {
      Construct(runtimeSerialNumber, null);

      // When there is no active block definition, the panel should be 
      // disabled until the panel is closed.  In this case there is no
      // editor.
      var editor = Editor.TryGet(m_doc_serial_number);
      Enabled = editor != null;

      // OnPanelClosed is hooked only once across all hosted panels, and only through this
      // constructor, so form-hosted panels never attach it.
      if (null == g_panel_closed) Panels.Closed += g_panel_closed = OnPanelClosed;
      UpdateInCommandState(runtimeSerialNumber);
    }

    internal BlockEditPanel(uint documentSerialNumber, BlockEditForm form)
    {
      Construct(documentSerialNumber, form);
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      // Only form-owned panels leave the map here. Hosted panels are removed by OnPanelClosed.
      if (null != m_form && g_panels.ContainsKey(m_doc_serial_number))
        g_panels.Remove(m_doc_serial_number);
    }

    void Construct(uint documentSerialNumber, BlockEditForm form)
    {
      m_doc_serial_number = documentSerialNumber;
      m_form = form;
      g_panels[m_doc_serial_number] = this;

      InitializeComponent();

      // The panel cannot be opened unless there is an active block
      // definition so there is no need to call DisableCommandEventWatchers.

      if (Editor.TryGet(m_doc_serial_number) != null)
        EnableCommandEventWatchers();

      // Later panels skip this so the static ActiveDocumentChanged handler is never attached
      // twice.
      if (null != g_active_document_changed) return;

      g_active_document_changed = ActiveDocumentChanged;
      RhinoDoc.ActiveDocumentChanged += g_active_document_changed;
    }

    static BlockEditPanel TryGet(uint documentSerialNumber)
    {
      BlockEditPanel rc;
      g_panels.TryGetValue(documentSerialNumber, out rc);
      return rc;
    }

    static void ActiveDocumentChanged(object sender, DocumentEventArgs e)
    {
      BlockEditPanel panel;
      // A null document maps to 0, which is used as a lookup key.
      uint doc_sn = null == e.Document ? 0 : e.Document.RuntimeSerialNumber;
      if (!g_panels.TryGetValue(doc_sn, out panel) || null == panel)
        return;
      panel.UpdateInCommandState(doc_sn);
    }

    /// <summary>
    /// Show the panel or if the panel doesn't exist, create
    /// and show it.
    /// </summary>
    /// <param name="doc">Active Rhino doc.</param>
    internal static void ShowAsPanel(RhinoDoc doc)
    {
      // Registration happens only on the first call in the process. The static flag is never
      // reset.
      if (g_register_panel)
      {
        Panels.RegisterPanel(BlockEditPlugIn.Instance, typeof(BlockEditPanel), LOC.STR("Block Edit"), null);
        g_register_panel = false;
      }
      var id = typeof(BlockEditPanel).GUID;
      Panels.OpenPanel(id);
      // OpenPanel may have just constructed the panel, so it is looked up afterwards and rebound
      // to the current editor's tree.
      var panel = TryGet(doc.RuntimeSerialNumber);
      if (panel != null)
        panel.AttchToTree(panel.CurrentEditor);
    }

    internal static void ClosePanel()
    {
      Panels.ClosePanel(typeof(BlockEditPanel));
    }

    static void OnPanelClosed(object sender, PanelEventArgs e)
    {
      if (e.PanelId != typeof(BlockEditPanel).GUID) return;
      // Zero carries no document, so there is no panel to clean up.
      if (e.DocumentSerialNumber == 0) return;
      BlockEditPanel panel;
      if (!g_panels.TryGetValue(e.DocumentSerialNumber, out panel) || null == panel)
        return;

      // PanelClosed runs before the entry is removed, so the editor is released while the map
      // still holds the panel.
      panel.PanelClosed();
      g_panels.Remove(e.DocumentSerialNumber);

      // The prompt is cleared only when no command owns it.
      if (!Rhino.Commands.Command.InCommand())
        RhinoApp.SetCommandPrompt(String.Empty);
    }

    /// <summary>
    /// Do what needs to be done to remove this panel from the screen and
    /// remove editing of the block.
    /// </summary>
    internal void PanelClosed()
    {
      // When a form hosts the panel, the form's Closing and Closed handlers talk to the editor, so
      // this would notify it twice.
      if (null != m_form)
        return; // handle Form

      DisableCommandEventWatchers();
      Editor ed = Editor.TryGet(m_doc_serial_number);
      if (ed == null)
        return;
      // Closing is sent before Closed, the same order the form's events use.
      ed.BlockEditFormClosing(OkButtonClosed);
      ed.BlockEditFormClosed(OkButtonClosed);
      AttchToTree(null);
      EnableControls(false);
    }

    /// <summary>
    /// Test whether pressing the OK button is currently allowed.
    /// </summary>
    /// <returns>
    /// True if pressing the OK button is currently allowed, meaning that
    /// the panel is in the correct document and there is no running
    /// command.
    /// </returns>
    public bool OkayToDoButton()
    {
      // Ctrl-Z can cause this to change active doc serial number while
      // window is open.  Test so that, if the user is switching to a
      // different document, he will not be warned to terminate command.

      uint doc_serial_number = RhinoDoc.ActiveDoc == null ? 0 : RhinoDoc.ActiveDoc.RuntimeSerialNumber;
      // A different active document returns false with no message.
      if (doc_serial_number != m_doc_serial_number) return false;
      if (!Rhino.Commands.Command.InCommand()) return true;

      Editor.DisplayMessage(Rhino.UI.LOC.STR("You must cancel currently running command first.\n", this));
      return false;
    }

    #region Command Events ============================================
    Editor CurrentEditor
    {
      get { return Editor.TryGet(m_doc_serial_number); }
    }

    /// <summary>
    /// Enable watching of beginning and ending of commands.  This
    /// is used to enable/disable the controls.
    /// </summary>
    public void EnableCommandEventWatchers()
    {
      // The flag keeps repeated calls from adding the same handlers twice, which would leave them
      // attached after a single Disable.
      if (m_command_event_watchers_enabled) return;
      m_command_event_watchers_enabled = true;
      Rhino.Commands.Command.BeginCommand += CommandBeginCommand;
      Rhino.Commands.Command.EndCommand += CommandEndCommand;
      RhinoApp.Idle += RhinoAppIdle;
      StartMacIdleTimer();
    }

    /// <summary>
    /// Disable watching of beginning and ending of commands
    /// </summary>
    public void DisableCommandEventWatchers()
    {
      if (!m_command_event_watchers_enabled) return;
      m_command_event_watchers_enabled = false;
      Rhino.Commands.Command.BeginCommand -= CommandBeginCommand;
      Rhino.Commands.Command.EndCommand -= CommandEndCommand;
      RhinoApp.Idle -= RhinoAppIdle;
      StopMacIdleTimer();
    }

    void RhinoAppIdle(object sender, EventArgs e)
    {
      // Zero means the active document is resolved inside UpdateInCommandState.
      UpdateInCommandState(0);
    }

    /// <summary>
    /// Mac Rhino does not trigger command begin/start commands when
    /// panel commands issue commands, so we need to do something
    /// to determine when a command is running even when it starts
    /// in a panel.  It could be a macro, calling a macro, calling
    /// _MoveUVN use of drag and draw all of which would be realistic
    /// ways to use this panel.  A timer every second, yuck, but works.
    /// Also an idle timer is not enough because there could be
    /// a 500 millisecond wait for a drag and drop action.
    /// </summary>
    void StartMacIdleTimer()
    {
      // Windows raises the command events directly, so no polling timer is needed there.
      if (HostUtils.RunningOnWindows) return;
      if (null != m_timer) return;

      // Interval is in seconds, so this polls once a second.
      m_timer = new UITimer { Interval = 1.0 };
      m_timer.Elapsed += (sender, e) => UpdateInCommandState(0);
      m_timer.Start();
    }

    void StopMacIdleTimer()
    {
      if (null == m_timer) return;
      m_timer.Stop();
      m_timer.Dispose();
      m_timer = null;
    }

    void CommandBeginCommand(object sender, CommandEventArgs e)
    {
      UpdateInCommandState(e.DocumentRuntimeSerialNumber);
    }

    void CommandEndCommand(object sender, CommandEventArgs e)
    {
      bool enable = false;
      bool editing = IsEditing();
      if (e.DocumentRuntimeSerialNumber == m_doc_serial_number && editing)
      {
        var ids = Rhino.Commands.Command.GetCommandStack();
        // At EndCommand the ending command is still on the stack. Fewer than two entries means
        // nothing else keeps running after it.
        enable = null == ids || ids.Length < 2;
      }
      EnableControls(enable);
    }

    /// <summary>
    /// Should disable all the Eto UI controls in the editor when
    /// inside a running command and enable it when no command is
    /// running.  But it wont happen if there is an error in the
    /// command.
    /// </summary>
    /// <param name="documentSerialNumber">Zero means to use current document.</param>
    void UpdateInCommandState(uint documentSerialNumber)
    {
      // Zero is the sentinel passed from idle and timer callbacks.
      if (documentSerialNumber < 1) // Mac Rhino 5.2 only
      {
        var active_doc = RhinoDoc.ActiveDoc;
        documentSerialNumber = active_doc == null ? 0 : active_doc.RuntimeSerialNumber;
      }
      bool enable = false;
      if (documentSerialNumber == m_doc_serial_number && IsEditing())
        enable = !InCommandOtherThanBlockEdit();
      EnableControls(enable);
    }

    bool IsEditing()
    {
      var editor = Editor.TryGet(m_doc_serial_number);
      return null != editor && editor.InPlaceEditIsRunning;
    }

    static bool InCommandOtherThanBlockEdit()
    {
      var ids = Rhino.Commands.Command.GetCommandStack();
      // Only the innermost running command is compared.
      return null != ids && ids.Length > 0 && ids[ids.Length - 1] != typeof (BlockEditCommand).GUID;
    }

    /// <summary>
    /// Enable or disable all the controls.
    /// </summary>
    void EnableControls(bool enable)
    {
      Enabled = enable;
      Control[] controls =
      {
        AddButton, RemoveButton, BasePoint, Tree, OkButton, HelpButton
      };
      foreach (var control in controls)
        if (null != control)
          control.Enabled = enable;
      // The owning form is disabled along with the panel.
      if (null != m_form)
        m_form.Enabled = enable;
    }
    #endregion

    #region Controls handlers

    bool m_suspend_tree_selection_changed;
    /// <summary>
    /// When the user selects a different item in the tree, we need to
    /// update the drawing.
    /// </summary>
    void TreeSelectionChanged(object sender, EventArgs e)
    {
      // SetEditItem can raise SelectionChanged again through this panel. The flag stops that
      // re-entry.
      if (m_suspend_tree_selection_changed)
        return;
      var editor = CurrentEditor;
      if (editor == null)
        return;
      if (!editor.InPlaceEditIsRunning)
        return;

      // Every path below must clear this flag: SelectNothing clears it and the normal path clears
      // it at the end.
      m_suspend_tree_selection_changed = true;
      var item = Tree.SelectedItem as EditItem;
      if (item == null)
      {
        SelectNothing(editor);
        return;
      }

      Guid new_focus_id;
      switch (editor.Collection.SetEditItem(item.Id, false, true, this, out new_focus_id))
      {
        case EditItemCollection.SetEditItemReturnCode.ChangedPrviousNestedListUpdated:
        case EditItemCollection.SetEditItemReturnCode.SelectedItemWasDeleted:
          SelectItem(editor, new_focus_id); // set focus to whatever was made active by previous call
          break;

        // Clearing to Guid.Empty first and then selecting the item again reloads it under its new
        // kind.
        case EditItemCollection.SetEditItemReturnCode.ChangedFromLinkedToEmbedded:
          editor.Collection.SetEditItem(Guid.Empty, true, false, this, out new_focus_id);
          editor.Collection.SetEditItem(item.Id, false, true, this, out new_focus_id);
          break;

        case EditItemCollection.SetEditItemReturnCode.Success:
          break;
      }
      if (editor.Doc != null)
        editor.Doc.Views.Redraw();
      m_suspend_tree_selection_changed = false;
    }

    /// <summary>
    /// Remove reference to selected file and update UI accordingly
    /// </summary>
    void SelectNothing(Editor editor)
    {
      Guid id;
      editor.Collection.SetEditItem(Guid.Empty, false, false, this, out id);
      var edit_item = new EditItem(editor.DocSerialNumber);
      bool redraw = false;
      if (edit_item.Edit(ref redraw) && null != editor.Doc)
        editor.Doc.Views.Redraw();
      // This clears the suspend flag set by TreeSelectionChanged, which returns right after
      // calling here.
      m_suspend_tree_selection_changed = false;
    }

    void SelectItem(Editor editor, Guid id)
    {
      // The id may name an item that no longer exists. In that case the selection is cleared.
      var item = editor.Collection.ItemFromUuid(id);
      if (item == null)
      {
        SelectNothing(editor);
      }
      else
      {
        Guid dummy;
        editor.Collection.SetEditItem(id, false, true, this, out dummy);
      }
    }

    /// <summary>
    /// Close the Block Edit dialog, and recompute any parent objects
    /// that reference items that may have changed.
    /// </summary>
    void OnOkButtonClicked(object sender, EventArgs e)
    {
      if (!OkayToDoButton())
        return;
      if (m_form != null)
        m_form.Visible = false;  // Makes it look more responsive
      var editor = CurrentEditor;
      // Changes are applied before closing, because close handlers read OkButtonClosed to decide
      // how editing ends.
      if (editor != null)
        editor.ApplyInPlaceEditItemChanges(false);
      // Must be set before PanelClosed or Close, which pass it to the editor.
      m_ok_button_closed = true;
      if (m_form == null)
        PanelClosed();
      else
        m_form.Close(); // Calls PanelClosed
      if (editor != null && editor.Doc != null)
        editor.Doc.Views.Redraw();
    }
    #endregion

    public bool OkButtonClosed { get { return m_ok_button_closed; } }

    #region Eto dialog content stuff
    void InitializeComponent()
    {
      MinimumSize = new Size(200, 300);

      CreaetEditButtons();
      CreaetTree();
      CreaetStandardButtons();

      MainLayout = new TableLayout
      {
        Padding = new Padding(10),
        Spacing = new Size(5, 5),
        Rows =
        {
          new TableRow(AddButton),
          new TableRow(RemoveButton),
          new TableRow(BasePoint),
          new TableRow(Tree) {ScaleHeight = true},
          HostUtils.RunningOnWindows ? OkHelpLayout : new TableRow(OkButton)
        }
      };
      Content = MainLayout;
    }

    void CreaetEditButtons()
    {
      AddButton = new Button { Text = LOC.STR("Add Object...") };
      AddButton.Click += delegate {
        Editor editor = CurrentEditor;
        if (editor != null)
          CurrentEditor.RunCommand(CommandToRun.AddObject);
      };

      RemoveButton = new Button { Text = LOC.STR("Remove Object...") };
      RemoveButton.Click += delegate {
        Editor editor = CurrentEditor;
        if (editor != null)
          editor.RunCommand(CommandToRun.RemoveObject);
      };

      BasePoint = new Button { Text = LOC.STR("Set Base Point...") };
      BasePoint.Click += delegate {
        Editor editor = CurrentEditor;
        if (editor != null)
          editor.RunCommand(CommandToRun.BasePoint);
      };
    }

    void CreaetTree()
    {
      var editor = CurrentEditor;
      Tree = new TreeView { LabelEdit = true };
      Tree.SelectionChanged += TreeSelectionChanged;
      AttchToTree(editor);
    }

    void AttchToTree(Editor editor)
    {
      if (editor != null)
        EnableCommandEventWatchers();
      Tree.DataStore = editor == null ? null : editor.Collection;
      // SelectItem updates the editor's active item. The tree selection is set separately after
      // it.
      if (editor != null)
        SelectItem(editor, editor.Collection.RootItem.Id);
      Tree.SelectedItem = editor == null ? null : editor.Collection.RootItem;
    }

    void CreaetStandardButtons()
    {
      // On non-Windows platforms the same button is labelled Apply.
      OkButton = new Button { Text = HostUtils.RunningOnWindows ? LOC.STR("OK") : LOC.STR("Apply") };
      OkButton.Click += OnOkButtonClicked;

      if (!HostUtils.RunningOnWindows)
        return;

      HelpButton = new Button { Text = LOC.STR("Help") };
      HelpButton.Click += delegate { BlockEditCommand.DoHelp(); };

      OkHelpLayout = TableLayout.Horizontal(null, OkButton, HelpButton);
      OkHelpLayout.Spacing = new Size(5, 0);
    }
    #endregion
  }
}
