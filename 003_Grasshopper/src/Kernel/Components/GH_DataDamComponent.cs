/*
 * Buffers data on its way through a document: each input tree is copied unchanged to the output at
 * the same index, but only when the component's own solution is expired with recompute. A call to
 * ExpireSolution without recompute marks a transfer as pending and then, depending on Mode,
 * recomputes at once, restarts a one-shot thread-pool timer, or waits for a click on the canvas
 * button. The timer callback hands control back to the editor thread before recomputing.
 * SolveInstance stops the timer and clears the pending flag. Inputs can be added and removed, and
 * outputs are kept paired with them one-to-one by position, name and nickname.
 */
using System;
using System.Linq;
using System.Threading;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace Grasshopper.Kernel.Components
{
  public class GH_DataDamComponent : GH_Component, IGH_VariableParameterComponent
  {
    /// <summary>
    /// Never waits for a click, Always passes data straight through, and Delay transfers once the
    /// timer runs out. The integer values are written to files by Write.
    /// </summary>
    public enum BufferMode : int
    {
      Never = 0,
      Always = 1,
      Delay = 2
    }

    #region Members
    private BufferMode m_mode;
    /// <summary>
    /// Created lazily by EnsureTimer, stopped by DisableTimer, and released by DestroyTimer when
    /// the document closes, locks or unloads, or when the component is removed.
    /// </summary>
    private System.Threading.Timer m_timer;
    /// <summary>
    /// One second by default, the same default Read uses.
    /// </summary>
    private TimeSpan m_delay = new TimeSpan(0, 0, 1);
    /// <summary>
    /// Set by every ExpireSolution call and cleared by SolveInstance, so it is true while an expiry
    /// has arrived since the last transfer.
    /// </summary>
    private bool m_transferPossible;
    #endregion

    #region Properties
    public BufferMode Mode
    {
      get { return m_mode; }
      set { m_mode = value; }
    }
    public TimeSpan Delay
    {
      get { return m_delay; }
      set { m_delay = value; }
    }
    public bool TransferPossible
    {
      get
      {
        // In Always mode data is never held back, so there is never anything to transfer by hand.
        if (m_mode == BufferMode.Always) return false;
        return m_transferPossible;
      }
    }
    #endregion

    #region Interface
    public GH_DataDamComponent()
      : base("Data Dam", "Dam", "Delay data on its way through the document", "Params", "Util")
    {
      Hidden = true;

      // Keeps output nicknames in step when an input nickname is edited.
      Params.ParameterChanged += new GH_ComponentParamServer.ParameterChangedEventHandler(ParamChanged);
    }
    #endregion

    #region Attributes
    public override void CreateAttributes()
    {
      m_attributes = new GH_DataDamAttributes(this);
    }
    #endregion

    #region Public API
    public override void ExpireSolution(bool recompute)
    {
      m_transferPossible = true; // Set this flag regardless of whether expiration will go ahead immediately.
      // It will be reset by the SolveInstance callback.

      if (recompute)
      {
        // A recompute transfers the data now, so any delayed transfer still counting down is
        // cancelled first.
        DisableTimer();
        base.ExpireSolution(recompute);
        return;
      }

      // Without recompute, the mode decides what happens. Never leaves the old output in place
      // until the button is clicked. Delay restarts the countdown on each call, so data passes
      // only after Delay has gone by without a further call. Always expires at once.
      switch (Mode)
      {
        case BufferMode.Never:
          DestroyTimer(); // Simplest to not have a timer
          break;
        case BufferMode.Delay:
          EnsureTimer(); // Restart the timer.
          break;
        case BufferMode.Always:
          base.ExpireSolution(recompute); // Recompute immediately.
          break;
      }
    }
    public override void RemovedFromDocument(GH_Document document)
    {
      DestroyTimer(); // Abort timer callbacks if this component is no longer part of a document.

      base.RemovedFromDocument(document);
    }
    public override void DocumentContextChanged(GH_Document document, GH_DocumentContext context)
    {
      switch (context)
      {
        case GH_DocumentContext.Close:
        case GH_DocumentContext.Lock:
        case GH_DocumentContext.Unloaded:
          DestroyTimer(); // Abort timer callbacks if we're going to lock up the document.
          break;
      }
      base.DocumentContextChanged(document, context);
    }
    #endregion

    #region Menu
    public override bool AppendMenuItems(ToolStripDropDown menu)
    {
      // oNever holds the item labelled Always and oAlways the item labelled Never; the switch
      // below checks each item according to its label.
      var oNever = Menu_AppendItem(menu, "Always", Menu_AlwaysClicked);
      var oD25 = Menu_AppendItem(menu, "0.25 seconds", Menu_DelayClicked);
      var oD50 = Menu_AppendItem(menu, "0.5 seconds", Menu_DelayClicked);
      var oD100 = Menu_AppendItem(menu, "1.0 seconds", Menu_DelayClicked);
      var oD200 = Menu_AppendItem(menu, "2.0 seconds", Menu_DelayClicked);
      var oD1000 = Menu_AppendItem(menu, "10.0 seconds", Menu_DelayClicked);
      var oAlways = Menu_AppendItem(menu, "Never", Menu_NeverClicked);

      oNever.ToolTipText = "Supply data immediately to the output parameters";
      oD25.ToolTipText = "Buffer data for a quarter of a second";
      oD50.ToolTipText = "Buffer data for half a second";
      oD100.ToolTipText = "Buffer data for one second";
      oD200.ToolTipText = "Buffer data for two seconds";
      oD1000.ToolTipText = "Buffer data for ten seconds";
      oAlways.ToolTipText = "Never automatically supply data to the output parameters";

      switch (Mode)
      {
        case BufferMode.Always:
          oNever.Checked = true;
          break;
        case BufferMode.Never:
          oAlways.Checked = true;
          break;
        case BufferMode.Delay:
          // The delay is compared in ticks (10,000,000 per second), so 2500000 is the 0.25 second
          // item. A delay read from a file that matches none of the five values leaves no item
          // checked.
          if (m_delay.Ticks == 2500000) { oD25.Checked = true; }
          else if (m_delay.Ticks == 5000000) { oD50.Checked = true; }
          else if (m_delay.Ticks == 10000000) { oD100.Checked = true; }
          else if (m_delay.Ticks == 20000000) { oD200.Checked = true; }
          else if (m_delay.Ticks == 100000000) { oD1000.Checked = true; }
          break;
      }

      return false;
    }
    private void Menu_AlwaysClicked(object sender, EventArgs e)
    {
      if (Mode == BufferMode.Always) { return; }
      RecordUndoEvent("Buffer Mode Change");
      Mode = BufferMode.Always;

      // Recomputes right away so data held back under the old mode passes through.
      ExpireSolution(true);
    }
    private void Menu_DelayClicked(object sender, EventArgs e)
    {
      var oItem = sender as ToolStripMenuItem;
      if (oItem == null) { return; }

      TimeSpan delay = TimeSpan.Zero;

      // The delay is taken from the item text. The pattern "0.25 *" matches "0.25 seconds", and
      // "1.0 *" does not match "10.0 seconds" because the second character differs.
      if (StringType.StrLikeBinary(oItem.Text, "0.25 *")) { delay = new TimeSpan(2500000); }
      else if (StringType.StrLikeBinary(oItem.Text, "0.5 *")) { delay = new TimeSpan(5000000); }
      else if (StringType.StrLikeBinary(oItem.Text, "1.0 *")) { delay = new TimeSpan(10000000); }
      else if (StringType.StrLikeBinary(oItem.Text, "2.0 *")) { delay = new TimeSpan(20000000); }
      else if (StringType.StrLikeBinary(oItem.Text, "10.0 *")) { delay = new TimeSpan(100000000); }
      else { return; }

      if (delay.Ticks <= 0) { return; }

      if (Mode == BufferMode.Delay)
      {
        // Choosing the current delay again does nothing and records no undo event.
        if (Delay.Ticks == delay.Ticks) { return; }
      }

      RecordUndoEvent("Buffer Mode Change");
      Mode = BufferMode.Delay;
      Delay = delay;
      ExpireSolution(true);
    }
    private void Menu_NeverClicked(object sender, EventArgs e)
    {
      if (Mode == BufferMode.Never) { return; }
      RecordUndoEvent("Buffer Mode Change");
      // No recompute here: whatever is pending stays held until the button is clicked.
      Mode = BufferMode.Never;
    }
    #endregion

    #region Component
    protected override System.Drawing.Bitmap Icon
    {
      get { return Res_ObjectIcons.Obj_DataBuffer_24x24; }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary|GH_Exposure.dropdown; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{65283518-AD00-49d3-87FB-F76823EBB162}"); }
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Data A", "A", "Data to buffer", GH_ParamAccess.tree);
      pManager[0].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Data A", "A", "Buffered data", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      DisableTimer(); // Deactivate timer, if it was running (since we're here NOW).
      DA.DisableGapLogic(); // Disable gap logic for buffered data.
      m_transferPossible = false; // There is no transfer to be made, since we've just made it.

      // Each input tree goes to the output with the same index, which relies on
      // VariableParameterMaintenance keeping the two lists the same length. An input that yields
      // no tree is skipped, and its output is not set.
      for (int i = 0; i < Params.Input.Count; i++)
      {
        GH_Structure<IGH_Goo> T;
        if (!DA.GetDataTree(i, out T)) { continue; }
        DA.SetDataTree(i, T);
      }
    }
    #endregion

    #region Timer
    private void TimerCallback(object state)
    {
      // The timer is stopped first. This callback runs on a thread-pool thread, so the recompute
      // is invoked on the editor thread; with no editor, or a disposed one, nothing happens and
      // the pending flag stays set.
      DisableTimer();

      // Invoke ExpireSolution on the main window thread.
      if (Instances.DocumentEditor == null) { return; }
      if (Instances.DocumentEditor.IsDisposed) { return; }
      Instances.DocumentEditor.Invoke(new Action(TimerCallbackThreadSafe));
    }
    private void TimerCallbackThreadSafe()
    {
      ExpireSolution(true);
    }

    private void EnsureTimer()
    {
      // A single timer per component is reused across countdowns.
      if (m_timer == null) { m_timer = new System.Threading.Timer(TimerCallback); }

      // Stops any running countdown, then schedules a single shot after Delay; for example, 0.25
      // seconds becomes 250 ms. Each repeated call pushes the shot back again.
      m_timer.Change(Timeout.Infinite, Timeout.Infinite);
      m_timer.Change(Convert.ToInt32(Delay.TotalMilliseconds), Timeout.Infinite);
    }
    private void DisableTimer()
    {
      if (m_timer != null) { m_timer.Change(Timeout.Infinite, Timeout.Infinite); }
    }
    private void DestroyTimer()
    {
      DisableTimer();

      if (m_timer != null)
      {
        // Nulling the field after Dispose lets EnsureTimer create a fresh timer later.
        m_timer.Dispose();
        m_timer = null;
      }
    }
    #endregion

    #region IO
    public override bool Write(GH_IWriter writer)
    {
      // The delay is stored as ticks and the mode as its integer value.
      writer.SetInt64("BufferDelay", Delay.Ticks);
      writer.SetInt32("BufferMode", (int)Mode);
      return base.Write(writer);
    }
    public override bool Read(GH_IReader reader)
    {
      // DEFAULT: 10000000 (1 second)
      long ticks = 10000000;
      // Missing entries keep the defaults of one second and Delay mode; any unrecognised mode
      // number also falls back to Delay.
      reader.TryGetInt64("BufferDelay", ref ticks);
      Delay = new TimeSpan(ticks);

      // DEFAULT: Delay
      int mode = (int)BufferMode.Delay;
      reader.TryGetInt32("BufferMode", ref mode);
      switch ((BufferMode)mode)
      {
      case BufferMode.Always:
        Mode = BufferMode.Always;
        break;
      case BufferMode.Never:
        Mode = BufferMode.Never;
        break;
      default:
        Mode = BufferMode.Delay;
        break;
      }

      return base.Read(reader);
    }
    #endregion

    #region Parameter Processing
    private void ParamChanged(object sender, GH_ParamServerEventArgs e)
    {
      // Only input nicknames drive output nicknames; events from the output side are ignored.
      if (e.ParameterSide == GH_ParameterSide.Output) { return; }

      if (e.OriginalArguments.Type == GH_ObjectEventType.NickName ||
          e.OriginalArguments.Type == GH_ObjectEventType.NickNameAccepted)
      {
        MatchNickNames();
      }
    }
    #endregion

    #region IGH_VariableParameterComponent
    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      // Inputs can be inserted at any position, but outputs cannot be inserted directly;
      // CreateParameter adds the matching output itself.
      return side == GH_ParameterSide.Input;
    }
    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Output) { return false; }
      // At least one input always remains.
      if (Params.Input.Count <= 1) { return false; }
      return true;
    }
    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      // An output is registered at the same index as the new input so the positions stay paired.
      // The returned input has an empty nickname, which VariableParameterMaintenance replaces with
      // an unused letter.
      var dummy = new Param_GenericObject();
      Params.RegisterOutputParam(dummy, index);

      return new Param_GenericObject { NickName = string.Empty };
    }
    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      // Only inputs can be removed, so the index names an input, and the output at that index is
      // removed with it.
      Params.UnregisterOutputParameter(Params.Output[index]);
      return true;
    }
    public void VariableParameterMaintenance()
    {
      // Ensure input parameters match our preferences
      for (int i = 0; i < Params.Input.Count; i++)
      {
        var p = Params.Input[i];
        // An empty nickname gets a letter that no other input uses yet, and the name follows it as
        // "Data A", "Data B" and so on.
        if (p.NickName == string.Empty) { p.NickName = GH_ComponentParamServer.InventUniqueNickname("ABCDEFGHIJKLMNOPQRSTUVWXYZ", Params.Input); }
        p.Name = string.Format("Data {0}", p.NickName);
        p.Description = "Data to buffer";
        // Every input is forced to tree access and made optional, whatever the user set.
        p.Access = GH_ParamAccess.tree;
        p.Optional = true;
      }

      // If we have changed the number or order of input parameters, repair the output matching
      if (Params.Output.Count != Params.Input.Count)
      {
        // When the counts differ, outputs are added or removed at the end until they match.
        RepairParameterMatching();
      }

      // Second pass ensures output parameters match our input
      for (int i = 0; i < Params.Input.Count; i++)
      {
        Params.Output[i].Name = Params.Input[i].Name;
        Params.Output[i].NickName = Params.Input[i].NickName;
        Params.Output[i].Description = "Buffered data";
        Params.Output[i].MutableNickName = false;
      }
    }
    private void RepairParameterMatching()
    {
      if (Params.Output.Count == Params.Input.Count) { return; }

      while (true)
      {
        if (Params.Output.Count == Params.Input.Count) { break; }

        if (Params.Output.Count < Params.Input.Count)
        {
          // Add output.
          Params.RegisterOutputParam(new Param_GenericObject());
        }
        else
        {
          // Surplus outputs are removed from the end; with 2 inputs and 4 outputs, the last two
          // go.
          Params.UnregisterOutputParameter(Params.Output[Params.Output.Count - 1]);
        }
      }

      // Maintenance runs again now that the counts match; the nested call finds equal counts and
      // does not come back here, so the recursion stops after one level.
      VariableParameterMaintenance();
    }
    private void MatchNickNames()
    {
      for (int i = 0; i < Params.Input.Count; i++)
      {
        if (i >= Params.Output.Count) { break; } // Should never happen, but tread carefully.

        Params.Output[i].NickName = Params.Input[i].NickName;
        // The name is rebuilt from the nickname, so nickname B gives "Data B".
        Params.Output[i].Name = string.Format("Data {0}", Params.Output[i].NickName);
      }
    }
    #endregion
  }
}
