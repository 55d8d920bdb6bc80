using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.Windows.Forms;
using Grasshopper.GUI;
using System.Drawing;
using Grasshopper.GUI.Canvas;
using GH_IO.Serialization;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Attributes;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// GH_ActiveObject describes the most basic "active" object in the system. All important
  /// base functionality is exposed through this class. An "active" object is in fact
  /// an object that has solution functionality, such as Components and subClasses.
  /// </summary>
  public abstract class GH_ActiveObject : GH_DocumentObject, IGH_ActiveObject
  {
    #region Runtime Message Container classes and structures

    /// <summary>
    /// Implements properties and fields which describes a single warning or error.
    /// </summary>
    private class Message
    {
      private GH_RuntimeMessageLevel m_level;
      private string m_text;

      public Message(string text, GH_RuntimeMessageLevel level)
      {
        m_text = text;
        m_level = level;
      }

      public GH_RuntimeMessageLevel Level
      {
        get { return m_level; }
      }
      public string Text
      {
        get { return m_text; }
      }
    }

    #endregion

    #region Fields

    private bool m_locked;
    private GH_SolutionPhase m_phase;
    private readonly List<Message> m_messages = new List<Message>();
    private bool m_mutableName = true;

    #endregion

    #region Constructors

    /// <summary>
    /// Construct an active object with the specified client.
    /// </summary>
    /// <param name="Tag">Instance Description.</param>
    protected GH_ActiveObject(IGH_InstanceDescription Tag) : base(Tag)
    {
    }
    /// <summary>
    /// Construct an active object with a specified name, description, 
    /// category and subcategory.
    /// </summary>
    protected GH_ActiveObject(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory)
      : this(new GH_InstanceDescription(sName, sAbbreviation, sDescription, sCategory, sSubCategory))
    {
    }

    #endregion

    #region DocumentObject Overrides

    public abstract bool IsDataProvider { get; }

    public abstract bool DependsOn(IGH_ActiveObject PotentialSource);

    /// <summary>
    /// Expires the object's solution by clearing out its data and expiring any 
    /// existing solution on the object's Owner.
    /// </summary>
    public override void ExpireSolution(bool recompute)
    {
      GH_Document doc = OnPingDocument();
      // While the document is processing, clearing data now would disturb the running solution.
      // Instead, the expiry is scheduled with a delay of 1 and carried out in the callback.
      if (recompute && doc != null && doc.SolutionState == GH_ProcessStep.Process)
      {
        doc.ScheduleSolution(1, new GH_Document.GH_ScheduleDelegate(ExpireSolutionCallback));
      }
      else
      {
        ClearData();
        ExpireDownStreamObjects();
        base.ExpireSolution(recompute);
      }
    }
    private void ExpireSolutionCallback(GH_Document doc)
    {
      ClearData();
      ExpireDownStreamObjects();
      // The callback passes false, so the call takes the direct branch and can never schedule
      // itself again.
      this.ExpireSolution(false);
    }

    protected virtual void ExpireDownStreamObjects()
    {
    }

    public virtual bool SDKCompliancy(int exeVersion, int exeServiceRelease)
    {
      return true;
    }
    #endregion

    #region IGH_ActiveObject Implementation

    /// <summary>
    /// Provide a Phase flag. This is used by the solver to determine which components 
    /// need to be solved, by propagating phase information.
    /// </summary>
    public GH_SolutionPhase Phase
    {
      get { return m_phase; }
      set { m_phase = value; }
    }

    /// <summary>
    /// Direct a component to clear its runtime collected data in preparation for calling
    /// CollectData(). The component phase is set to Blank. DO NOT OVERRIDE THIS METHOD UNLESS YOU HAVE TO!
    /// Always call the base method to make sure the component is cleared properly.
    /// </summary>
    public virtual void ClearData()
    {
      ClearRuntimeMessages();
      Phase = GH_SolutionPhase.Blank;
    }

    public virtual void CollectData()
    {
      Phase = GH_SolutionPhase.Collected;
    }

    public virtual void ComputeData()
    {
      Phase = GH_SolutionPhase.Computed;
    }

    public virtual void RegisterRemoteIDs(GH_GuidTable id_list)
    {
    }

    public virtual bool Locked
    {
      get
      {
        return m_locked;
      }
      set
      {
        // Setting the same value is a no-op. Otherwise every assignment would reset the phase to
        // Blank and raise an Enabled event.
        if (m_locked == value) return;
        m_locked = value;

        this.Phase = GH_SolutionPhase.Blank;
        this.OnObjectChanged(GH_ObjectEventType.Enabled);
      }
    }

    public virtual void ClearRuntimeMessages()
    {
      m_messages.Clear();
    }
    public virtual void AddRuntimeMessage(GH_RuntimeMessageLevel level, string text)
    {
      // Empty or whitespace text and the Blank level are dropped, so Blank never appears as a
      // stored message level.
      if (string.IsNullOrWhiteSpace(text)) return;
      if (level == GH_RuntimeMessageLevel.Blank) return;
      // Three raw numeric levels are folded onto named levels before the duplicate check, so one
      // text sent at both forms is stored only once.
      if (level == (GH_RuntimeMessageLevel)1) level = GH_RuntimeMessageLevel.Warning;
      if (level == (GH_RuntimeMessageLevel)2) level = GH_RuntimeMessageLevel.Error;
      if (level == (GH_RuntimeMessageLevel)4) level = GH_RuntimeMessageLevel.Remark;

      // A message counts as a duplicate only when both its level and its text match, using ordinal
      // comparison. The same text may still be stored once at each level. The scan is linear in
      // the message count.
      foreach (Message msg in m_messages)
      {
        if (msg.Level != level) continue;
        if (msg.Text.Equals(text, StringComparison.Ordinal)) return;
      }

      m_messages.Add(new Message(text, level));
    }
    public virtual IList<string> RuntimeMessages(GH_RuntimeMessageLevel level)
    {
      // The list is sized for every message and then trimmed to the number that match the
      // requested level.
      List<string> strs = new List<string>(m_messages.Count);
      foreach (Message msg in m_messages)
        if (msg.Level == level)
          strs.Add(msg.Text);
      strs.TrimExcess();
      return strs;
    }

    public virtual GH_RuntimeMessageLevel RuntimeMessageLevel
    {
      get
      {
        GH_RuntimeMessageLevel level = GH_RuntimeMessageLevel.Blank;

        // This relies on the enum ordering levels by severity. The early return at Error assumes
        // that no level ranks above it.
        foreach (Message msg in m_messages)
          if (msg.Level > level)
          {
            level = msg.Level;
            if (level == GH_RuntimeMessageLevel.Error)
              return level;
          }

        // With no messages this stays Blank.
        return level;
      }
    }
    public virtual TimeSpan ProcessorTime
    {
      get
      {
        return TimeSpan.Zero;
      }
    }

    /// <summary>
    /// When true, the Nickname of this object can be changed.
    /// </summary>
    public bool MutableNickName
    {
      get { return m_mutableName; }
      set { m_mutableName = value; }
    }

    #endregion

    #region UI Methods

    /// <summary>
    /// When true, this object's UI layout will allow an Icon to be used if one is available.
    /// </summary>
    public virtual bool IconCapableUI
    {
      get { return true; }
    }

    /// <summary>
    /// Adds menu items to a specific dropdown menu.
    /// This method should only be called by classes derived from GH_ActiveObject.
    /// </summary>
    /// <param name="menu">Dropdown list for which to add menu items.</param>
    public override bool AppendMenuItems(ToolStripDropDown menu)
    {
      bool showIcon = IconCapableUI;
      // Objects that are not top level, such as parameters nested in a component, always get the
      // plain name item without an icon.
      if (!Attributes.IsTopLevel)
        showIcon = false;

      if (showIcon) Menu_AppendObjectNameEx(menu);
      else Menu_AppendObjectName(menu);

      if (this is IGH_PreviewObject)
      {
        IGH_PreviewObject rt = (IGH_PreviewObject)this;
        if (rt.IsPreviewCapable && Attributes.IsTopLevel)
          Menu_AppendPreviewItem(menu);
      }

      // Only components and floating parameters get the Enabled item. Parameters of any other kind
      // never show it.
      bool topLevel = false;
      if (this is IGH_Component)
        topLevel = true;
      if (this is IGH_Param && ((IGH_Param)this).Kind == GH_ParamKind.floating)
        topLevel = true;
      if (topLevel)
        Menu_AppendEnableItem(menu);

      if (this is IGH_BakeAwareObject)
        Menu_AppendBakeItem(menu);

      Menu_AppendRuntimeMessages(menu);
      AppendAdditionalMenuItems(menu);
      Menu_AppendSeparator(menu);
      Menu_AppendPublish(menu);
      Menu_AppendObjectHelp(menu);
      return true;
    }
    /// <summary>
    /// Adds additional non-default Exposure Properties to the context menu of this object.
    /// </summary>
    public virtual void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      //Implement physical code in inheriting classes.
    }

    /// <summary>
    /// Appends menu items for runtime messages (warnings and errors) to the supplied menu.
    /// If the object contains no runtime messages nothing is appended to the menu.
    /// </summary>
    /// <param name="menu">Target menu.</param>
    protected void Menu_AppendRuntimeMessages(ToolStripDropDown menu)
    {
      // Blank means no messages are stored, so neither separators nor submenus are added.
      if (this.RuntimeMessageLevel == GH_RuntimeMessageLevel.Blank) return;

      Menu_AppendSeparator(menu);
      var rmk = RuntimeMessages(GH_RuntimeMessageLevel.Remark);
      var wrn = RuntimeMessages(GH_RuntimeMessageLevel.Warning);
      var err = RuntimeMessages(GH_RuntimeMessageLevel.Error);

      int count = 0;

      count = 0;
      if (rmk.Count > 0)
      {
        var tlm = Menu_AppendItem(menu, "Runtime remarks", null, Grasshopper.Resources.Res_ContextMenu.RemarkSymbol_20x20);
        foreach (var msg in rmk)
        {
          count++;
          // Each submenu holds at most 15 messages. For example, 20 warnings give items 1 to 15
          // followed by one disabled note.
          if (count > 15)
          {
            var further = Menu_AppendItem(tlm.DropDown, "Further remarks not shown...");
            further.Enabled = false;
            break;
          }
          // The clipboard receives the item's Text, so the copied string includes the "n. "
          // numbering prefix.
          var tsi = Menu_AppendItem(tlm.DropDown, string.Format("{0}. {1}", count, msg), Menu_MessageItemClicked);
          tsi.ToolTipText = "Click to copy remark text to clipboard.";
        }
      }

      count = 0;
      if (wrn.Count > 0)
      {
        var tlm = Menu_AppendItem(menu, "Runtime warnings", null, Grasshopper.Resources.Res_ContextMenu.WarningSymbol_20x20);
        foreach (var msg in wrn)
        {
          count++;
          if (count > 15)
          {
            var further = Menu_AppendItem(tlm.DropDown, "Further warnings not shown...");
            further.Enabled = false;
            break;
          }
          var tsi = Menu_AppendItem(tlm.DropDown, string.Format("{0}. {1}", count, msg), Menu_MessageItemClicked);
          tsi.ToolTipText = "Click to copy warning text to clipboard.";
        }
      }

      count = 0;
      if (err.Count > 0)
      {
        var tlm = Menu_AppendItem(menu, "Runtime errors", null, Grasshopper.Resources.Res_ContextMenu.ErrorSymbol_20x20);
        foreach (var msg in err)
        {
          count++;
          if (count > 15)
          {
            var further = Menu_AppendItem(tlm.DropDown, "Further errors not shown...");
            further.Enabled = false;
            break;
          }
          var tsi = Menu_AppendItem(tlm.DropDown, string.Format("{0}. {1}", count, msg), Menu_MessageItemClicked);
          tsi.ToolTipText = "Click to copy error text to clipboard.";
        }
      }

      Menu_AppendSeparator(menu);
    }
    private void Menu_MessageItemClicked(object sender, EventArgs e)
    {
      // Clipboard failures are deliberately swallowed so that a click can never throw out of the
      // menu.
      try
      {
        var tlm = (ToolStripMenuItem)sender;
        Eto.Forms.Clipboard clip = new Eto.Forms.Clipboard();
        clip.Text = tlm.Text;
      }
      catch (Exception)
      { }
    }

    /// <summary>
    /// This method has been replaced by Menu_AppendRuntimeMessages().
    /// </summary>
    [Obsolete("This method has been replaced by Menu_AppendRuntimeMessages()"), EditorBrowsable(EditorBrowsableState.Never)]
    protected void Menu_AppendWarningsAndErrors(ToolStripDropDown menu)
    {
      this.Menu_AppendRuntimeMessages(menu);
    }

    /// <summary>
    /// Appends the enable menu item to the supplied dropdown list.
    /// </summary>
    /// <param name="menu">Dropdown list for which to add menu items.</param>
    protected void Menu_AppendEnableItem(ToolStripDropDown menu)
    {
      if (Locked)
      {
        var tsi = Menu_AppendItem(menu, "Enabled", Menu_EnabledItemClicked, Grasshopper.Resources.Res_MainMenu.Object_Enabled_Off_20x20);
        // On macOS the check state is set as well as the icon.
        if (Rhino.Runtime.HostUtils.RunningOnOSX)
          tsi.Checked = false;
      }
      else
      {
        var tsi = Menu_AppendItem(menu, "Enabled", Menu_EnabledItemClicked, Grasshopper.Resources.Res_MainMenu.Object_Enabled_On_20x20);
        if (Rhino.Runtime.HostUtils.RunningOnOSX)
          tsi.Checked = true;
      }
    }
    /// <summary>
    /// Respond to the Enabled menu item.
    /// </summary>
    /// <param name="sender">Sender of the EventHandler.</param>
    /// <param name="e">Empty argument.</param>
    private void Menu_EnabledItemClicked(object sender, EventArgs e)
    {
      // The undo record is written before the flag flips, so it captures the prior enabled state.
      GH_Document doc = this.OnPingDocument();
      if (doc != null)
        doc.UndoUtil.RecordEnabledEvent("Enabled", this);

      // The Locked setter itself resets the phase to Blank and raises an Enabled event before the
      // solution is expired.
      Locked = !Locked;

      this.OnObjectChanged(GH_ObjectEventType.Enabled);
      this.ExpireSolution(true);
    }
    /// <summary>
    /// Appends the preview menu item to the supplied dropdown list.
    /// </summary>
    /// <param name="menu">Dropdown list for which to add menu items.</param>
    protected void Menu_AppendPreviewItem(ToolStripDropDown menu)
    {
      if (!(this is IGH_PreviewObject))
        return;

      IGH_PreviewObject obj = (IGH_PreviewObject)this;
      Menu_AppendItem(menu, "Preview", Menu_PreviewItemClicked, Grasshopper.Resources.Res_MainMenu.Object_Preview_On_20x20, true, !obj.Hidden);
    }
    /// <summary>
    /// Respond to the Preview menu item.
    /// </summary>
    /// <param name="sender">Sender of the EventHandler.</param>
    /// <param name="e">Empty argument.</param>
    private void Menu_PreviewItemClicked(object sender, EventArgs e)
    {
      // Menu_AppendPreviewItem only adds this handler for IGH_PreviewObject instances, so this
      // branch only asserts and returns.
      if (!(this is IGH_PreviewObject))
      {
        //Trace this, this should be a bug.
        Tracing.Assert(new Guid("{F68F0422-F7DE-42f3-8556-B01774D69A6C}"), "Preview flags cannot be assigned to objects that do not implement Kernel.IGH_PreviewObject");
        return;
      }

      // As with Enabled, the undo record is taken before the Hidden flag is toggled.
      GH_Document doc = this.OnPingDocument();
      if (doc != null)
        doc.UndoUtil.RecordPreviewEvent("Preview", this);


      var obj = (IGH_PreviewObject)this;
      obj.Hidden = !obj.Hidden;
      this.OnObjectChanged(GH_ObjectEventType.Preview);
      // Only the preview is expired; the solution is not recomputed. RedrawAll then repaints the
      // canvas and the viewports.
      this.ExpirePreview(false);

      Instances.RedrawAll();
    }
    /// <summary>
    /// Appends a menu item which can Bake this object.
    /// </summary>
    /// <param name="menu">Target menu.</param>
    protected void Menu_AppendBakeItem(ToolStripDropDown menu)
    {
      Menu_AppendItem(menu, "Bake…", Menu_BakeItemClick, Grasshopper.Resources.Res_MainMenu.Bake_20x20);
    }
    /// <summary>
    /// Respond to the bake item.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    private void Menu_BakeItemClick(object sender, EventArgs e)
    {
      // Baking runs as a host script command, so it is refused while any other command is active.
      if (Command.InCommand())
      {
        MessageBox.Show("We're sorry but Baking is only possible" + Environment.NewLine + "when no other Commands are running.", "Bake failure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      // The target object is handed over through a static field that the bake command reads. It
      // must be set before the script runs.
      Grasshopper.Plugin.Commands.BakeObject = this;
      RhinoApp.RunScript("-_GrasshopperBake", false);
    }

    #endregion

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      bool rc = base.Write(writer);

      // Only non-default values are written. Read resets each flag to its default first, so a
      // missing key means the default.
      if (this is IGH_PreviewObject)
        if (((IGH_PreviewObject)this).Hidden)
          writer.SetBoolean("Hidden", true);

      if (!MutableNickName)
        writer.SetBoolean("Mutable", false);

      if (this.Locked)
        writer.SetBoolean("Locked", true);

      return rc;
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      bool rc = base.Read(reader);

      if (this is IGH_PreviewObject)
      {
        bool hidden = false;
        // "Hidden" takes precedence. Only when it is absent is the inverted "Preview" key used;
        // with neither key, Hidden is reset to false.
        if (reader.TryGetBoolean("Hidden", ref hidden))
          ((IGH_PreviewObject)this).Hidden = hidden;
        else
        {
          bool show = true;
          reader.TryGetBoolean("Preview", ref show);
          ((IGH_PreviewObject)this).Hidden = !show;
        }
      }

      // The field is reset first because TryGetBoolean leaves the ref value untouched when the key
      // is missing.
      m_mutableName = true;
      reader.TryGetBoolean("Mutable", ref m_mutableName);

      m_locked = false;
      // "Locked" takes precedence over "Enabled", which is stored inverted. Writing the field
      // directly skips the setter's phase reset and event.
      if (reader.ItemExists("Locked"))
        m_locked = reader.GetBoolean("Locked");
      else if (reader.ItemExists("Enabled"))
        m_locked = !reader.GetBoolean("Enabled");

      return rc;
    }
  }
}
