/*
 * Runs a component's solve and forwards document, menu, preview, bake and file operations to its
 * input and output parameters. Subclasses register parameters through the nested managers during
 * construction. SolveInstance is then called once per matched set of items, lists or trees.
 * ComputeData builds a GH_StructureIterator over the inputs and picks one of four loops by the
 * inputs' access kinds. The iterator steps branch and item indices, sets the output path from a
 * principal input and pads outputs left unset. CollectData must move the phase past Blank before
 * ComputeData will run.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

using Grasshopper.Kernel;
using Grasshopper.GUI;
using Grasshopper.GUI.HTML;
using Grasshopper.GUI.Base;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI.Ribbon;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Undo.Actions;
using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using GH_IO;
using GH_IO.Serialization;

using Rhino.Geometry;
using Rhino.Display;
using Rhino;
using Rhino.DocObjects;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Defines the base class for components.
  /// </summary>
  public abstract class GH_Component : GH_ActiveObject, IGH_Component, IGH_RenderAwareObject, IGH_ActiveObject, IGH_PreviewObject, IGH_BakeAwareObject, IGH_DocumentObject, IGH_InstanceDescription, GH_ISerializable
  {
    /// <summary>
    /// Holds the iterator's current output target: the branch path, the item index within it, one
    /// grafted flag per output, and the path recorded when the principal input first reached its
    /// last branch. Later passes that stay on that branch are given offset paths instead of reusing
    /// it.
    /// </summary>
    internal class PathIndex
    {
      /// <summary>
      /// Starts as {-1}. When no principal input exists, UpdateOutputPath derives each new path
      /// from this previous value with Increment(-1).
      /// </summary>
      private GH_Path m_path = new GH_Path(-1);
      /// <summary>
      /// Null until the principal input first reaches its last branch. UpdateOutputPath then stores
      /// that branch's path here.
      /// </summary>
      private GH_Path m_collision = null;
      /// <summary>
      /// Number of extra passes that have landed on the collision path. It is used as the increment
      /// amount when their substitute paths are built.
      /// </summary>
      private int m_offset = 0;
      private int m_index = 0;
      /// <summary>
      /// One flag per output, allocated lazily by ResetGraftedFlags and cleared on every path
      /// change. It becomes true once SetDataList has grafted that output, after which SetData and
      /// ParameterTargetPath append Index to the path for it.
      /// </summary>
      public bool[] Grafted;

      public PathIndex()
      {
      }

      public int Index { get { return m_index; } set { m_index = value; } }
      public GH_Path Path { get { return m_path; } set { m_path = value; } }
      public bool Collides(GH_Path path)
      {
        // With no collision recorded, the first visit to the last branch is never treated as a
        // repeat.
        if (m_collision == null) return false;
        else return m_collision == path;
      }
      public GH_Path Collision { get { return m_collision; } set { m_collision = value; } }
      public int CollisionOffset { get { return m_offset; } set { m_offset = value; } }
    }

    #region member variables

    /// <summary>
    /// Owns the Input and Output lists. It is created in both constructors before anything
    /// registers parameters, and readonly so managers and iterators always reach the same server.
    /// </summary>
    private readonly GH_ComponentParamServer m_paramServer;
    private string m_message;
    private bool m_hidden;
    /// <summary>
    /// Chooses how item-access inputs advance in a mixed-access solve. LongestList is the starting
    /// value and the one value Write leaves out of the file.
    /// </summary>
    private GH_DataComparison m_dataComparison = GH_DataComparison.LongestList;
    /// <summary>
    /// Time measured around the last ComputeData. ProcessorTime adds the inputs' own times on top.
    /// </summary>
    private TimeSpan m_timeSpan = TimeSpan.Zero;
    /// <summary>
    /// -1 means no solve has run since ClearData or since ComputeData started. 0 means the solve
    /// stopped for missing required data, and positive values count SolveInstance calls.
    /// InstanceDescription turns these values into text.
    /// </summary>
    private int m_runCount = -1;
    /// <summary>
    /// Cached union of preview boxes. Empty marks it stale, and both ClearData and ComputeData
    /// reset it so the next ClippingBox read recomputes it.
    /// </summary>
    private BoundingBox m_clippingBox = BoundingBox.Empty;

    #endregion

    #region abstract methods

    /// <summary>
    /// Called once from PostConstructor. The order of additions fixes the input indices later
    /// passed to GetData, GetDataList and GetDataTree.
    /// </summary>
    protected abstract void RegisterInputParams(GH_InputParamManager pManager);
    protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
    /// <summary>
    /// Called by the solve loops with the GH_StructureIterator as DA, once per pass. Exceptions are
    /// caught by the caller and turned into an error message.
    /// </summary>
    protected abstract void SolveInstance(IGH_DataAccess DA);

    #endregion

    #region constructors

    /// <summary>
    /// Unlike the other constructor, this one neither calls PostConstructor nor assigns an instance
    /// guid, so no attributes or parameters are set up here.
    /// </summary>
    protected internal GH_Component()
      : base(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
    {
      m_paramServer = new GH_ComponentParamServer(this);
      // -1 means no principal input has been chosen, and the iterator then picks one itself.
      PrincipalParameterIndex = -1;
    }

    protected GH_Component(string name, string nickname, string description, string category, string subCategory)
      : base(new GH_InstanceDescription(name, nickname, description, category, subCategory))
    {
      m_paramServer = new GH_ComponentParamServer(this);
      PrincipalParameterIndex = -1;
      // An empty guid makes InConstructor report true while PostConstructor runs. A real guid is
      // assigned straight after.
      NewInstanceGuid(Guid.Empty);
      PostConstructor();
      NewInstanceGuid();
    }

    protected virtual void PostConstructor()
    {
      // Attributes must exist before registration, because FixUpParameter links each new
      // parameter's attributes to the owner's attributes.
      CreateAttributes();
      RegisterInputParams(new GH_InputParamManager(this));
      RegisterOutputParams(new GH_OutputParamManager(this));
      // The param server is notified once, after both sides are registered, rather than once per
      // parameter.
      Params.OnParametersChanged();
    }

    /// <summary> Gets whether the component is still being constructed. </summary>
    public bool InConstructor
    {
      [DebuggerStepThrough]
      get { return InstanceGuid == Guid.Empty; }
    }

    [DebuggerStepThrough]
    public override void CreateAttributes()
    {
      m_attributes = new GH_ComponentAttributes(this);
    }

    /// <summary>
    /// Parses code as an expression and, through reflection, replaces the persistent data of the
    /// input at paramIndex with the single resulting value. It returns false when parsing yields
    /// nothing or a null variant, and when the Script_ methods are missing or throw. It also
    /// returns false when Script_AddPersistentData returns null or false. Every exception is
    /// swallowed.
    /// </summary>
    protected bool AssignInitCodeToInputParameter(int paramIndex, string code)
    {
      try
      {
        GH_Variant variant = GH_Convert.ParseExpression(code, false);
        if (variant == null) { return false; }
        if (variant.Type == GH_VariantType.@null) { return false; }

        IGH_Param param = Params.Input[paramIndex];
        Type type = param.GetType();
        // Clearing runs before the add, so a failed add still leaves the parameter's persistent
        // data cleared.
        type.InvokeMember("Script_ClearPersistentData", BindingFlags.InvokeMethod, null, param, null);
        // The value is wrapped as goo and passed as a one-item List<object>. The returned object
        // is read as a bool success flag.
        object result = type.InvokeMember("Script_AddPersistentData", BindingFlags.InvokeMethod, null, param, new object[] { new List<object>(new object[] { variant.ToGoo() }) });
        if (result == null) { return false; }
        if (result is bool) { return (bool)result; }
      }
      catch (Exception)
      {
      }
      return false;
    }

    #endregion

    #region parameters and messages

    public GH_ComponentParamServer Params
    {
      [DebuggerStepThrough]
      get { return m_paramServer; }
    }

    public override void IsolateObject()
    {
      // Isolation is passed to every parameter on both sides.
      foreach (IGH_Param param in Params)
      {
        param.IsolateObject();
      }
    }

    public sealed override void ClearRuntimeMessages()
    {
      base.ClearRuntimeMessages();
    }

    /// <summary>
    /// Reports the most severe level across the component and all its parameters. It relies on the
    /// enum ordering in which a larger value is more severe.
    /// </summary>
    public sealed override GH_RuntimeMessageLevel RuntimeMessageLevel
    {
      [DebuggerStepThrough]
      get
      {
        GH_RuntimeMessageLevel level = base.RuntimeMessageLevel;
        // Error ends the search, so the parameter scan is skipped when the component itself
        // already has one.
        if (level == GH_RuntimeMessageLevel.Error) { return level; }

        foreach (IGH_Param param in Params)
        {
          GH_RuntimeMessageLevel paramLevel = param.RuntimeMessageLevel;
          if (paramLevel > level)
          {
            level = paramLevel;
            // Stops scanning as soon as any parameter reports Error.
            if (level == GH_RuntimeMessageLevel.Error) { return level; }
          }
        }
        return level;
      }
    }

    /// <summary>
    /// The component's own messages come first, then each parameter's messages in Params order.
    /// </summary>
    public override IList<string> RuntimeMessages(GH_RuntimeMessageLevel level)
    {
      List<string> messages = new List<string>(base.RuntimeMessages(level));
      foreach (IGH_Param param in Params)
      {
        messages.AddRange(param.RuntimeMessages(level));
      }
      // Drops the spare capacity left by AddRange growth before the list is returned.
      messages.TrimExcess();
      return messages;
    }

    /// <summary>
    /// Builds three lines: run count, warnings and errors. For example, RunCount 12 with one
    /// warning and no errors gives 'This component ran 12 times.', 'One runtime warning.' and '0
    /// runtime errors.'.
    /// </summary>
    public override string InstanceDescription
    {
      get
      {
        int errors = RuntimeMessages(GH_RuntimeMessageLevel.Error).Count;
        int warnings = RuntimeMessages(GH_RuntimeMessageLevel.Warning).Count;
        StringBuilder text = new StringBuilder();

        // RunCount 0 is the missing-data case set by ComputeData. Negative values, which means -1
        // after ClearData or early in a solve, fall to the default branch and read as inactive.
        switch (RunCount)
        {
          case 0: text.AppendLine("This component did not run because it lacked required data."); break;
          case 1: text.AppendLine("This component ran once."); break;
          case 2: text.AppendLine("This component ran twice."); break;
          case 3: text.AppendLine("This component ran thrice."); break;
          case 4: text.AppendLine("This component ran four times."); break;
          case 5: text.AppendLine("This component ran five times."); break;
          case 6: text.AppendLine("This component ran six times."); break;
          case 7: text.AppendLine("This component ran seven times."); break;
          case 8: text.AppendLine("This component ran eight times."); break;
          case 9: text.AppendLine("This component ran nine times."); break;
          case 10: text.AppendLine("This component ran ten times."); break;
          default:
            // Counts above ten are printed as digits, for example 'ran 25 times'.
            if (RunCount < 0) { text.AppendLine("This component is currently inactive."); }
            else { text.AppendLine(string.Format("This component ran {0} times.", RunCount)); }
            break;
        }

        switch (warnings)
        {
          case 1: text.AppendLine("One runtime warning."); break;
          case 2: text.AppendLine("Two runtime warnings."); break;
          case 3: text.AppendLine("Three runtime warnings."); break;
          case 4: text.AppendLine("Four runtime warnings."); break;
          case 5: text.AppendLine("Five runtime warnings."); break;
          case 6: text.AppendLine("Six runtime warnings."); break;
          case 7: text.AppendLine("Seven runtime warnings."); break;
          case 8: text.AppendLine("Eight runtime warnings."); break;
          case 9: text.AppendLine("Nine runtime warnings."); break;
          case 10: text.AppendLine("Ten runtime warnings."); break;
          // Zero and counts above ten both land here, so 0 gives '0 runtime warnings.'.
          default: text.AppendLine(string.Format("{0} runtime warnings.", warnings)); break;
        }

        switch (errors)
        {
          case 1: text.AppendLine("One runtime error."); break;
          case 2: text.AppendLine("Two runtime errors."); break;
          case 3: text.AppendLine("Three runtime errors."); break;
          case 4: text.AppendLine("Four runtime errors."); break;
          case 5: text.AppendLine("Five runtime errors."); break;
          case 6: text.AppendLine("Six runtime errors."); break;
          case 7: text.AppendLine("Seven runtime errors."); break;
          case 8: text.AppendLine("Eight runtime errors."); break;
          case 9: text.AppendLine("Nine runtime errors."); break;
          case 10: text.AppendLine("Ten runtime errors."); break;
          default: text.AppendLine(string.Format("{0} runtime errors.", errors)); break;
        }

        return text.ToString();
      }
    }

    /// <summary>
    /// Sealed to false for every component.
    /// </summary>
    public sealed override bool IsDataProvider
    {
      get { return false; }
    }

    /// <summary>
    /// A component depends on a source when any of its inputs does. Outputs are not consulted.
    /// </summary>
    public sealed override bool DependsOn(IGH_ActiveObject potentialSource)
    {
      foreach (IGH_Param param in Params.Input)
      {
        if (param.DependsOn(potentialSource)) { return true; }
      }
      return false;
    }

    #endregion

    #region document events

    /// <summary>
    /// Each document lifecycle event runs the base handler first and is then passed to every input
    /// and output.
    /// </summary>
    public override void AddedToDocument(GH_Document document)
    {
      base.AddedToDocument(document);
      foreach (IGH_Param param in Params) { param.AddedToDocument(document); }
    }

    public override void RemovedFromDocument(GH_Document document)
    {
      base.RemovedFromDocument(document);
      foreach (IGH_Param param in Params) { param.RemovedFromDocument(document); }
    }

    public override void MovedBetweenDocuments(GH_Document oldDocument, GH_Document newDocument)
    {
      base.MovedBetweenDocuments(oldDocument, newDocument);
      foreach (IGH_Param param in Params) { param.MovedBetweenDocuments(oldDocument, newDocument); }
    }

    public override void DocumentContextChanged(GH_Document document, GH_DocumentContext context)
    {
      base.DocumentContextChanged(document, context);
      foreach (IGH_Param param in Params) { param.DocumentContextChanged(document, context); }
    }

    public override void RegisterRemoteIDs(GH_GuidTable table)
    {
      // Only inputs take part. Outputs and the base class are not called.
      foreach (IGH_Param param in Params.Input) { param.RegisterRemoteIDs(table); }
    }

    public string Message
    {
      get { return m_message; }
      set { m_message = value; }
    }

    #endregion

    #region menus

    /// <summary>
    /// Builds the context menu in this order: a checked item naming the matching mode when it is
    /// not LongestList, then subclass items, then variable-parameter entries. When cascade menus
    /// are enabled, one submenu per input and output follows, filled by that parameter's own menu
    /// builder.
    /// </summary>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      Menu_AppendSeparator(menu);
      // Only the active non-default mode is listed, so with LongestList neither item appears.
      if (m_dataComparison == GH_DataComparison.ShortestList)
      {
        Menu_AppendItem(menu, "Shortest list", Menu_ToggleComparison, Grasshopper.Resources.Res_ContextMenu.Match_ShortestList_16x16, true, true);
        Menu_AppendSeparator(menu);
      }
      if (m_dataComparison == GH_DataComparison.CrossReference)
      {
        Menu_AppendItem(menu, "Cross reference", Menu_ToggleComparison, Grasshopper.Resources.Res_ContextMenu.Match_CrossReference_16x16, true, true);
        Menu_AppendSeparator(menu);
      }

      // Subclass items come before the parameter manager entries and the cascades.
      AppendAdditionalComponentMenuItems(menu);
      ParamManager_AppendToMenu(menu);

      // Cascades are built only when the global setting is on.
      if (CentralSettings.ComponentCascadeMenus)
      {
        if (Params.Input.Count > 0)
        {
          Menu_AppendSeparator(menu);
          foreach (IGH_Param param in Params.Input)
          {
            // The submenu label carries the parameter's nickname, for example 'Input: A'. The
            // parameter fills the item's dropdown itself.
            ToolStripMenuItem item = Menu_AppendItem(menu, string.Format("Input: {0}", param.NickName), null);
            param.AppendMenuItems(item.DropDown);
          }
        }
        if (Params.Output.Count > 0)
        {
          Menu_AppendSeparator(menu);
          foreach (IGH_Param param in Params.Output)
          {
            ToolStripMenuItem item = Menu_AppendItem(menu, string.Format("Output: {0}", param.NickName), null);
            param.AppendMenuItems(item.DropDown);
          }
        }
      }
    }

    /// <summary>
    /// Adds manager entries for components implementing IGH_VarParamComponent, one per side the
    /// component reports as variable. Components implementing IGH_VariableParameterComponent get
    /// the zoom-interface notice entry instead.
    /// </summary>
    private void ParamManager_AppendToMenu(ToolStripDropDown menu)
    {
      if (this is IGH_VarParamComponent)
      {
        Menu_AppendSeparator(menu);
        IGH_VarParamComponent varComponent = (IGH_VarParamComponent)this;
        if (varComponent.IsInputVariable)
        {
          Menu_AppendItem(menu, "Input Manager…", ParamManager_Input_Clicked, Grasshopper.Resources.Res_ContextMenu.Variable_Params_Input_16x16);
        }
        if (varComponent.IsOutputVariable)
        {
          Menu_AppendItem(menu, "Output Manager…", ParamManager_Output_Clicked, Grasshopper.Resources.Res_ContextMenu.Variable_Params_Output_16x16);
        }
        Menu_AppendSeparator(menu);
      }

      if (this is IGH_VariableParameterComponent)
      {
        // This counter is shared with ParamManager_ZUI_Clicked. Values 0 and 1 still show the
        // entry, and 2 hides it permanently.
        int shown = Instances.Settings.GetValue("VariableParameterZuiMessage", 0);
        if (shown < 2)
        {
          Menu_AppendSeparator(menu);
          Menu_AppendItem(menu, "Variable Parameters", ParamManager_ZUI_Clicked);
          Menu_AppendSeparator(menu);
        }
      }
    }

    private void ParamManager_Input_Clicked(object sender, EventArgs e)
    {
      ParamManager_Generic(GH_VarParamSide.Input);
    }

    private void ParamManager_Output_Clicked(object sender, EventArgs e)
    {
      ParamManager_Generic(GH_VarParamSide.Output);
    }

    /// <summary>
    /// Runs the variable-parameter dialog for one side and rebuilds that side from its result. Each
    /// existing parameter becomes a proxy. After OK, parameters without a live proxy are isolated
    /// and dropped, and blank proxies become new parameters built by ConstructVariable. The side is
    /// then refilled in proxy order with nicknames taken from the proxies. Any other dialog result
    /// leaves everything untouched.
    /// </summary>
    private void ParamManager_Generic(GH_VarParamSide side)
    {
      // Auto-save is triggered before any change, so the state before the dialog is kept.
      TriggerAutoSave();

      List<IGH_Param> parameters = null;
      // The Clear and AddRange at the end act on the list taken here.
      if (side == GH_VarParamSide.Input) { parameters = Params.Input; }
      else { parameters = Params.Output; }

      IGH_VarParamComponent varComponent = (IGH_VarParamComponent)this;
      GH_VariableParameterManager manager = new GH_VariableParameterManager();
      manager.Component = varComponent;
      manager.Side = side;
      manager.ClearParameters();

      for (int i = 0; i <= parameters.Count - 1; i++)
      {
        GH_VarParamEventArgs args = new GH_VarParamEventArgs(parameters[i], side, i);
        // The component decides, per parameter, whether the dialog may treat it as variable.
        bool variable = varComponent.IsVariableParam(args);
        manager.AddProxy(parameters[i], variable, parameters[i].MutableNickName);
      }

      varComponent.ManagerConstructed(side, manager);
      GH_WindowsFormUtil.CenterFormOnCursor(manager, true);
      if (manager.ShowDialog(Instances.DocumentEditor) != DialogResult.OK) { return; }

      List<IGH_Param> newParameters = new List<IGH_Param>();
      List<IGH_Param> removedParameters = new List<IGH_Param>();
      List<GH_VariableParamProxy> proxies = manager.Proxies;

      // A parameter survives only if some proxy not marked Deleted carries its instance guid.
      // Otherwise it is isolated and collected as removed.
      for (int i = 0; i <= parameters.Count - 1; i++)
      {
        bool removed = true;
        for (int j = 0; j <= proxies.Count - 1; j++)
        {
          if (proxies[j].Deleted) { continue; }
          if (parameters[i].InstanceGuid == proxies[j].ID) { removed = false; break; }
        }
        if (removed)
        {
          parameters[i].IsolateObject();
          removedParameters.Add(parameters[i]);
        }
      }

      for (int j = 0; j <= proxies.Count - 1; j++)
      {
        if (proxies[j].Deleted) { continue; }
        // A blank id marks a row added in the dialog, so the component is asked to build a fresh
        // parameter. A null result is skipped and that row produces nothing.
        if (proxies[j].BlankID)
        {
          // The proxy position j is passed as the index the new parameter will take.
          GH_VarParamEventArgs args = new GH_VarParamEventArgs(null, side, j);
          IGH_Param param = varComponent.ConstructVariable(args);
          if (param != null)
          {
            param.NickName = proxies[j].NickName;
            newParameters.Add(param);
          }
        }
        else
        {
          // Existing rows are matched back to their parameter by guid and renamed from the proxy.
          for (int i = 0; i <= parameters.Count - 1; i++)
          {
            if (parameters[i].InstanceGuid == proxies[j].ID)
            {
              parameters[i].NickName = proxies[j].NickName;
              newParameters.Add(parameters[i]);
              break;
            }
          }
        }
      }

      // Replacing the contents in proxy order applies reordering, removal and additions in one
      // step.
      parameters.Clear();
      parameters.AddRange(newParameters);
      Params.OnParametersChanged();
      varComponent.ParametersModified(side);
      // Notification order is the param server first, then the component, then a full solution
      // expiry.
      ExpireSolution(true);
    }

    /// <summary>
    /// Shows the notice at most twice, advancing the shared counter from 0 to 1 to 2. It then moves
    /// the active canvas to a named view centred on this component.
    /// </summary>
    private void ParamManager_ZUI_Clicked(object sender, EventArgs e)
    {
      GH_MessageMustReadWindow window = new GH_MessageMustReadWindow();
      window.Delay = 10;
      window.Title = "Variable Parameter ZUI";
      window.Content = "This component exposes the new Variable Parameter ZUI (Zoomable User Interface). You need to zoom in on the component until the additional interface elements appear on screen." + Environment.NewLine + Environment.NewLine;

      switch (Instances.Settings.GetValue("VariableParameterZuiMessage", 0))
      {
        case 0:
          window.Content += "This message will be shown one more time, then you're on your own.";
          Instances.Settings.SetValue("VariableParameterZuiMessage", 1);
          break;
        case 1:
          window.Content += "This message will not be shown again.";
          Instances.Settings.SetValue("VariableParameterZuiMessage", 2);
          break;
        // With the counter already at 2, nothing is shown and the view does not move.
        default:
          return;
      }

      GH_WindowsFormUtil.CenterFormOnCursor(window, true);
      window.ShowDialog(Instances.DocumentEditor);

      GH_Canvas canvas = Instances.ActiveCanvas;
      if (canvas != null)
      {
        RectangleF bounds = this.Attributes.Bounds;
        // Centre of the attribute bounds: bounds at (100, 40) sized 80 by 60 give (140, 70).
        PointF center = new PointF(bounds.X + 0.5f * bounds.Width, bounds.Top + 0.5f * bounds.Height);
        GH_NamedView view = new GH_NamedView("zui_zoom", center, 10f, GH_NamedViewType.center);
        view.SetToViewport(canvas, 1200);
      }
    }

    protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
    }

    /// <summary>
    /// Handles the mode items added by AppendAdditionalMenuItems, choosing the mode from the item's
    /// text. Unrecognised text asserts and then falls back to ShortestList.
    /// </summary>
    private void Menu_ToggleComparison(object sender, EventArgs e)
    {
      if (!(sender is ToolStripMenuItem))
      {
        Tracing.Assert(new Guid("{45D19D52-C96E-484a-955E-37E4D35CE889}"), "Event triggered by unknown control class");
      }

      GH_DataComparison comparison = GH_DataComparison.ShortestList;
      ToolStripMenuItem item = (ToolStripMenuItem)sender;
      switch (item.Text)
      {
        case "Shortest list": comparison = GH_DataComparison.ShortestList; break;
        case "Longest list": comparison = GH_DataComparison.LongestList; break;
        case "Cross reference": comparison = GH_DataComparison.CrossReference; break;
        default:
          Tracing.Assert(new Guid("{E7048418-9D35-418e-8FDC-9A43B4A90924}"), "Event raised by unknown comparison type menu item.");
          break;
      }

      // Choosing the active mode does nothing: no auto-save, no undo record and no expiry.
      if (comparison == m_dataComparison) { return; }

      TriggerAutoSave(GH_AutoSaveTrigger.data_matching_event);
      GH_Document doc = OnPingDocument();
      if (doc != null)
      {
        // The undo action is recorded before the field changes, so it captures the previous mode.
        doc.UndoUtil.RecordEvent("Data Matching", new GH_DataMatchingAction(this));
      }
      m_dataComparison = comparison;
      // The mode changes how passes pair up items, so the whole solution is expired and
      // recomputed.
      ExpireSolution(true);
    }

    #endregion

    #region help

    /// <summary>
    /// The page comes from GenerateDefaultHTML. Overriding HelpDescription changes only its opening
    /// text.
    /// </summary>
    protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter formatter = GenerateDefaultHTML();
      return formatter.HtmlFormat();
    }

    /// <summary>
    /// Defaults to Description. The text is placed ahead of the parameter listing.
    /// </summary>
    protected virtual string HelpDescription
    {
      get { return Description; }
    }

    protected GH_HtmlFormatter GenerateDefaultHTML()
    {
      // Layout is the description, two breaks and a rule, then the parameter sections.
      string text = HelpDescription + "<BR><BR><HR>" + Environment.NewLine;
      text += GenerateParameterHelp();
      return new GH_HtmlFormatter(this, Name, text);
    }

    /// <summary>
    /// Produces one HTML definition list per side. A side without parameters contributes nothing,
    /// so a component with no parameters gets an empty string.
    /// </summary>
    protected string GenerateParameterHelp()
    {
      string text = string.Empty;
      if (Params.Input.Count > 0)
      {
        text = text + "Input parameters: <BR>" + Environment.NewLine;
        text = text + "<dl>" + Environment.NewLine;
        foreach (IGH_Param param in Params.Input) { text += GenerateParameterHelp(param); }
        text = text + "</dl> <BR> <BR>" + Environment.NewLine;
      }
      if (Params.Output.Count > 0)
      {
        text = text + "Output parameters: <BR>" + Environment.NewLine;
        text = text + "<dl>" + Environment.NewLine;
        foreach (IGH_Param param in Params.Output) { text += GenerateParameterHelp(param); }
        text = text + "</dl> <BR> <BR>" + Environment.NewLine;
      }
      return text;
    }

    protected string GenerateParameterHelp(IGH_Param param)
    {
      // Each entry is one dt/dd pair: nickname in bold, type name in italics, then the
      // description.
      return "  <dt><b> " + param.NickName + " </b><i> (" + param.TypeName + ") </i></dt>" + Environment.NewLine + "  <dd> " + param.Description + " </dd>" + Environment.NewLine;
    }

    #endregion

    #region solution

    /// <summary>
    /// Setting a different value raises a DataMatching change event. Unlike the context menu, it
    /// records no undo and does not expire the solution itself.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public GH_DataComparison DataComparison
    {
      [DebuggerStepThrough]
      get { return m_dataComparison; }
      set
      {
        if (m_dataComparison == value) { return; }
        m_dataComparison = value;
        OnObjectChanged(GH_ObjectEventType.DataMatching);
      }
    }

    /// <summary>
    /// Only ComputeData, the solve loops and ClearData change the backing field.
    /// </summary>
    public int RunCount
    {
      get { return m_runCount; }
    }

    /// <summary>
    /// Index of the input whose structure decides output paths. The iterator ignores values outside
    /// the input range and then chooses its own principal input.
    /// </summary>
    public int PrincipalParameterIndex { get; set; }

    int IGH_Component.MasterParameterIndex
    {
      get { return PrincipalParameterIndex; }
      set { PrincipalParameterIndex = value; }
    }

    /// <summary>
    /// True only for 0 through Input.Count - 1, so with three inputs the value 3 is invalid.
    /// </summary>
    public bool IsValidPrincipalParameterIndex
    {
      get
      {
        if (PrincipalParameterIndex < 0) { return false; }
        if (PrincipalParameterIndex >= Params.Input.Count) { return false; }
        return true;
      }
    }

    bool IGH_Component.IsValidMasterParameterIndex
    {
      get { return IsValidPrincipalParameterIndex; }
    }

    /// <summary>
    /// Locking is passed to every parameter. Unlocking also expires each input, while outputs are
    /// left alone.
    /// </summary>
    public override bool Locked
    {
      [DebuggerStepThrough]
      get { return base.Locked; }
      set
      {
        base.Locked = value;
        foreach (IGH_Param param in Params) { param.Locked = value; }
        if (!Locked)
        {
          foreach (IGH_Param param in Params.Input) { param.ExpireSolution(false); }
        }
      }
    }

    /// <summary>
    /// Sum of this component's last solve time and each input's own processor time. Outputs are not
    /// counted.
    /// </summary>
    public override TimeSpan ProcessorTime
    {
      [DebuggerStepThrough]
      get
      {
        TimeSpan time = m_timeSpan;
        foreach (IGH_Param param in Params.Input) { time += param.ProcessorTime; }
        return time;
      }
    }

    /// <summary>
    /// Expiry of this component reaches downstream objects only through its output parameters.
    /// </summary>
    protected override void ExpireDownStreamObjects()
    {
      foreach (IGH_Param param in Params.Output) { param.ExpireSolution(false); }
    }

    /// <summary>
    /// Resets the solve results in this order: cached box, run count to -1 and timing, then base
    /// data and each output's data. Inputs keep their data.
    /// </summary>
    public override void ClearData()
    {
      m_clippingBox = BoundingBox.Empty;
      m_runCount = -1;
      m_timeSpan = TimeSpan.Zero;
      base.ClearData();
      foreach (IGH_Param param in Params.Output) { param.ClearData(); }
    }

    /// <summary>
    /// First half of the solve. A locked component marks itself and all parameters Collected
    /// without pulling data. Collecting means the call came back round while this component was
    /// collecting, so the data stream loops back on itself. Computed or Failed returns immediately.
    /// Blank and any phase not listed, such as Collected, go on to collect.
    /// </summary>
    public override void CollectData()
    {
      if (Locked)
      {
        Phase = GH_SolutionPhase.Collected;
        foreach (IGH_Param param in Params) { param.Phase = GH_SolutionPhase.Collected; }
        return;
      }

      switch (Phase)
      {
        case GH_SolutionPhase.Blank:
          break;
        case GH_SolutionPhase.Collecting:
          base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Recursive data stream found, this component depends on itself");
          return;
        case GH_SolutionPhase.Computed:
        case GH_SolutionPhase.Failed:
          return;
      }

      // The phase stays Collecting while inputs pull data, so a cyclic call back into this method
      // hits the Collecting case above.
      Phase = GH_SolutionPhase.Collecting;
      foreach (IGH_Param param in Params.Input) { param.CollectData(); }
      Phase = GH_SolutionPhase.Collected;
    }

    /// <summary>
    /// Second half of the solve. After the phase checks it marks outputs Computed, runs
    /// BeforeSolveInstance and builds an iterator. No inputs means one SolveInstance call, and
    /// all-tree inputs also mean one call. Only tree and list inputs mean one call per branch step,
    /// and any item input means one call per matched item. Timing, box reset and output
    /// post-processing run in finally, and exceptions from either hook become error messages.
    /// </summary>
    public override void ComputeData()
    {
      // Any negative value becomes -1, for example -5 becomes -1, which Write then treats as
      // unset.
      if (PrincipalParameterIndex < 0) { PrincipalParameterIndex = -1; }

      if (Locked)
      {
        Phase = GH_SolutionPhase.Computed;
        foreach (IGH_Param param in Params) { param.Phase = GH_SolutionPhase.Computed; }
        return;
      }

      // Blank here means CollectData did not run first, Collecting means a cycle, and Computed or
      // Failed mean this pass already ran. Only Collected, or a phase not listed, proceeds.
      switch (Phase)
      {
        case GH_SolutionPhase.Blank:
          Tracing.Assert(new Guid("{4EC42CAC-BA64-4f3f-BE52-0CAC950F40F6}"), "Computation can start only after collection has completed.");
          return;
        case GH_SolutionPhase.Collecting:
          base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Recursive data stream found, this component depends on itself");
          return;
        case GH_SolutionPhase.Computed:
        case GH_SolutionPhase.Failed:
          return;
      }

      Phase = GH_SolutionPhase.Computing;
      Stopwatch watch = new Stopwatch();
      watch.Start();

      // Outputs are flagged Computed before any SolveInstance call runs.
      foreach (IGH_Param param in Params.Output) { param.Phase = GH_SolutionPhase.Computed; }

      try
      {
        BeforeSolveInstance();
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Before Solution exception:" + ex.Message);
      }

      // The iterator is built after BeforeSolveInstance, so parameter changes made in that hook
      // are what it reads.
      GH_StructureIterator iterator = new GH_StructureIterator(this);
      m_runCount = -1;

      try
      {
        bool missingData = false;
        // A required input with empty data stops the solve before SolveInstance: RunCount becomes
        // 0 and the phase Computed. Optional inputs are skipped by this check.
        foreach (IGH_Param param in Params.Input)
        {
          if (param.Optional) { continue; }
          if (param.VolatileData.IsEmpty)
          {
            Phase = GH_SolutionPhase.Computed;
            m_runCount = 0;
            missingData = true;
            break;
          }
        }

        if (!missingData)
        {
          // A component without inputs still runs once.
          if (Params.Input.Count == 0)
          {
            try
            {
              // RunCount is set before the call, so it reads 1 even when SolveInstance throws.
              m_runCount = 1;
              SolveInstance(iterator);
              Phase = GH_SolutionPhase.Computed;
            }
            catch (Exception ex)
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + ex.Message);
              Phase = GH_SolutionPhase.Failed;
            }
          }
          else if (Params.OnlyTreeParameters)
          {
            Solution_Compute_TreeOnlyAccess(iterator);
            Phase = GH_SolutionPhase.Computed;
          }
          else if (Params.OnlyTreeAndListParameters)
          {
            Solution_Compute_TreeAndListAccess(iterator);
            Phase = GH_SolutionPhase.Computed;
          }
          else
          {
            Solution_Compute_MixedAccess(iterator);
            Phase = GH_SolutionPhase.Computed;
          }
        }
      }
      finally
      {
        watch.Stop();
        m_timeSpan = watch.Elapsed;
        m_clippingBox = BoundingBox.Empty;
        // Outputs are post-processed only when the phase ends as Computed, which includes the
        // missing-data case.
        if (Phase == GH_SolutionPhase.Computed)
        {
          foreach (IGH_Param param in Params.Output)
          {
            IGH_ParamWithPostProcess postProcess = param as IGH_ParamWithPostProcess;
            if (postProcess != null) { postProcess.PostProcessData(); }
          }
        }
      }

      // Runs after the solve block returns, however the loop ended.
      try
      {
        AfterSolveInstance();
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "After Solution exception:" + ex.Message);
      }
    }

    /// <summary>
    /// All inputs are trees, so SolveInstance sees whole structures in a single call and RunCount
    /// is 1. EnsureAssignments then pads outputs the call left unset, but it is skipped after an
    /// exception.
    /// </summary>
    private void Solution_Compute_TreeOnlyAccess(GH_StructureIterator it)
    {
      m_runCount = 1;
      it.ResetAssignedFlags();
      try
      {
        SolveInstance(it);
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + ex.Message);
        Phase = GH_SolutionPhase.Failed;
        return;
      }
      it.EnsureAssignments();
    }

    private void Solution_Compute_TreeAndListAccess(GH_StructureIterator it)
    {
      // Counts one pass per branch step.
      m_runCount = 0;
      while (true)
      {
        // The Escape key is polled before each pass. Pressing it asks the document to abort and
        // clears this component's data, which resets RunCount to -1.
        if (GH_Document.IsEscapeKeyDown())
        {
          GH_Document doc = OnPingDocument();
          if (doc != null) { doc.RequestAbortSolution(); }
          ClearData();
          return;
        }

        it.ResetAssignedFlags();
        try
        {
          // Incremented before the call, so a pass that throws is still counted.
          m_runCount++;
          SolveInstance(it);
          // AbortComponentSolution ends the loop before EnsureAssignments, so that pass's unset
          // outputs stay unpadded.
          if (it.AbortSolution) { break; }
        }
        catch (Exception ex)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + ex.Message);
          Phase = GH_SolutionPhase.Failed;
          break;
        }

        it.EnsureAssignments();
        // List and tree inputs move by whole branches, and the loop ends when no input can
        // advance. Inputs with 3 and 1 branches give 3 passes, reusing the second input's single
        // branch each time.
        if (!it.IncrementBranchIndices()) { break; }
        it.IncrementIteration();
      }
    }

    /// <summary>
    /// Nested loop for components with at least one item input. Items advance within the current
    /// branches by the DataComparison rule, and when that reports done the branches advance and
    /// items restart at 0. Document abort requests and the Escape key are checked every pass and
    /// clear the component's data.
    /// </summary>
    private void Solution_Compute_MixedAccess(GH_StructureIterator it)
    {
      m_runCount = 0;
      while (true)
      {
        // A document-wide abort, such as one raised by another component's Escape handling, stops
        // this loop before the next call.
        if (it.Document.AbortRequested)
        {
          ClearData();
          return;
        }
        if (GH_Document.IsEscapeKeyDown())
        {
          GH_Document doc = OnPingDocument();
          if (doc != null) { doc.RequestAbortSolution(); }
          ClearData();
          return;
        }

        it.ResetAssignedFlags();
        try
        {
          m_runCount++;
          SolveInstance(it);
          if (it.AbortSolution) { break; }
        }
        catch (Exception ex)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + ex.Message);
          Phase = GH_SolutionPhase.Failed;
          break;
        }

        // Checked again after the call, so a request raised during SolveInstance takes effect
        // before outputs are padded.
        if (it.Document.AbortRequested)
        {
          ClearData();
          return;
        }

        it.EnsureAssignments();
        // Item stepping comes first, and only when it reports done do the branches step.
        // IncrementIteration is called only when another pass will run.
        if (it.IncrementItemIndices()) { it.IncrementIteration(); }
        else if (it.IncrementBranchIndices()) { it.IncrementIteration(); }
        else { break; }
      }
    }

    /// <summary>
    /// Called once per ComputeData, before the iterator is built and before any SolveInstance. It
    /// is not called for locked components or when the phase checks return early.
    /// </summary>
    protected virtual void BeforeSolveInstance()
    {
    }

    /// <summary>
    /// Called once per ComputeData, after the solve loop and output post-processing, whatever the
    /// loop's outcome.
    /// </summary>
    protected virtual void AfterSolveInstance()
    {
    }

    [DebuggerStepThrough]
    protected static double DocumentTolerance()
    {
      // Read from the active Rhino document at call time.
      return Instances.ActiveRhinoDoc.ModelAbsoluteTolerance;
    }

    [DebuggerStepThrough]
    protected static double DocumentAngleTolerance()
    {
      // Angle tolerance in radians, also taken from the active Rhino document.
      return Instances.ActiveRhinoDoc.ModelAngleToleranceRadians;
    }

    #endregion

    #region preview, baking and rendering

    public bool Hidden
    {
      [DebuggerStepThrough]
      get { return m_hidden; }
      set
      {
        // Plain flag; setting it raises no event here.
        if (m_hidden == value) { return; }
        m_hidden = value;
      }
    }

    /// <summary>
    /// True if any parameter, input or output, is a preview object that can preview.
    /// </summary>
    public virtual bool IsPreviewCapable
    {
      get
      {
        foreach (IGH_Param param in Params)
        {
          if (param is IGH_PreviewObject)
          {
            IGH_PreviewObject preview = (IGH_PreviewObject)param;
            if (preview.IsPreviewCapable) { return true; }
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Returns the cached box while it is valid. Otherwise it unions the boxes of preview-capable,
    /// visible parameters that have no sources. If none contributes, the box stays Empty and is
    /// recomputed on the next call.
    /// </summary>
    public virtual BoundingBox ClippingBox
    {
      get
      {
        if (m_clippingBox.IsValid) { return m_clippingBox; }

        m_clippingBox = BoundingBox.Empty;
        foreach (IGH_Param param in Params)
        {
          // Parameters with one or more sources are left out of the union.
          if (param.SourceCount > 0) { continue; }
          IGH_PreviewObject preview = param as IGH_PreviewObject;
          if (preview == null) { continue; }
          if (preview.Hidden) { continue; }
          if (!preview.IsPreviewCapable) { continue; }
          m_clippingBox.Union(preview.ClippingBox);
        }
        return m_clippingBox;
      }
    }

    /// <summary>
    /// Skips inputs with sources, hidden parameters and parameters that cannot preview. Outputs
    /// draw whatever their own source count.
    /// </summary>
    public virtual void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      foreach (IGH_Param param in Params)
      {
        if (param.Kind == GH_ParamKind.input && param.SourceCount > 0) { continue; }
        if (param is IGH_PreviewObject)
        {
          IGH_PreviewObject preview = (IGH_PreviewObject)param;
          if (preview.Hidden) { continue; }
          if (!preview.IsPreviewCapable) { continue; }
          preview.DrawViewportMeshes(args);
        }
      }
    }

    /// <summary>
    /// Applies the same filtering as DrawViewportMeshes, for wires.
    /// </summary>
    public virtual void DrawViewportWires(IGH_PreviewArgs args)
    {
      foreach (IGH_Param param in Params)
      {
        if (param.Kind == GH_ParamKind.input && param.SourceCount > 0) { continue; }
        if (param is IGH_PreviewObject)
        {
          IGH_PreviewObject preview = (IGH_PreviewObject)param;
          if (preview.Hidden) { continue; }
          if (!preview.IsPreviewCapable) { continue; }
          preview.DrawViewportWires(args);
        }
      }
    }

    /// <summary>
    /// Only outputs are checked here, matching BakeGeometry, which bakes only outputs.
    /// </summary>
    public virtual bool IsBakeCapable
    {
      get
      {
        foreach (IGH_Param param in Params.Output)
        {
          if (param is IGH_BakeAwareObject)
          {
            IGH_BakeAwareObject bake = (IGH_BakeAwareObject)param;
            if (bake.IsBakeCapable) { return true; }
          }
        }
        return false;
      }
    }

    public virtual void BakeGeometry(RhinoDoc doc, List<Guid> obj_ids)
    {
      // Passes null attributes, leaving attribute choice to each output parameter.
      BakeGeometry(doc, null, obj_ids);
    }

    /// <summary>
    /// Bakes each bake-aware output, skipping outputs that are preview objects set to Hidden.
    /// Inputs are never baked. Each parameter receives obj_ids directly.
    /// </summary>
    public virtual void BakeGeometry(RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      foreach (IGH_Param param in Params.Output)
      {
        if (param is IGH_PreviewObject)
        {
          IGH_PreviewObject preview = (IGH_PreviewObject)param;
          if (preview.Hidden) { continue; }
        }
        if (param is IGH_BakeAwareObject)
        {
          IGH_BakeAwareObject bake = (IGH_BakeAwareObject)param;
          bake.BakeGeometry(doc, att, obj_ids);
        }
      }
    }

    /// <summary>
    /// Skips wired inputs, as the draw methods do. A render-aware parameter that is not a preview
    /// object is not checked for Hidden or preview capability, so it always contributes.
    /// </summary>
    public virtual void AppendRenderGeometry(GH_RenderArgs args)
    {
      foreach (IGH_Param param in Params)
      {
        if (param.Kind == GH_ParamKind.input && param.SourceCount > 0) { continue; }
        IGH_RenderAwareObject render = param as IGH_RenderAwareObject;
        if (render == null) { continue; }
        IGH_PreviewObject preview = param as IGH_PreviewObject;
        if (preview != null)
        {
          if (preview.Hidden) { continue; }
          if (!preview.IsPreviewCapable) { continue; }
        }
        render.AppendRenderGeometry(args);
      }
    }

    #endregion

    #region serialization

    /// <summary>
    /// Writes base data, then PrincipalIndex only when set, then DataComparison only when it is not
    /// LongestList, then the parameters. The result is true only when both base and parameter
    /// writes succeed. The &amp;= still runs the parameter write after a base failure.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      bool rc = base.Write(writer);
      if (PrincipalParameterIndex >= 0)
      {
        writer.SetInt32("PrincipalIndex", PrincipalParameterIndex);
      }

      switch (m_dataComparison)
      {
        case GH_DataComparison.ShortestList:
          writer.SetString("DataComparison", "shortest_list");
          break;
        case GH_DataComparison.LongestList:
          break;
        case GH_DataComparison.CrossReference:
          writer.SetString("DataComparison", "cross_reference");
          break;
        default:
                    // An unlisted enum value is reported and written as longest_list, which Read
                    // maps back to LongestList.
                    writer.AddMessage("Component data comparison is an unknown format. Component will not serialize correctly", GH_Message_Type.error);
          writer.SetString("DataComparison", "longest_list");
          break;
      }

      rc &= Params.Write(writer);
      return rc;
    }

    /// <summary>
    /// Mirrors Write. The defaults -1 and LongestList are restored before reading, so a missing
    /// item never leaves a setting from an earlier state.
    /// </summary>
    public override bool Read(GH_IReader reader)
    {
      bool rc = base.Read(reader);

      PrincipalParameterIndex = -1;
      if (reader.ItemExists("PrincipalIndex"))
      {
        PrincipalParameterIndex = reader.GetInt32("PrincipalIndex");
      }

      m_dataComparison = GH_DataComparison.LongestList;
      if (reader.ItemExists("DataComparison"))
      {
        // Comparison ignores case, so 'Cross_Reference' and 'cross_reference' both map to
        // CrossReference.
        switch (reader.GetString("DataComparison").ToUpperInvariant())
        {
          case "SHORTEST_LIST":
            m_dataComparison = GH_DataComparison.ShortestList;
            break;
          case "LONGEST_LIST":
            break;
          case "CROSS_REFERENCE":
            m_dataComparison = GH_DataComparison.CrossReference;
            break;
          default:
                        reader.AddMessage("Component data comparison is an unknown format. Component will not deserialize correctly", GH_Message_Type.error);
            m_dataComparison = GH_DataComparison.LongestList;
            break;
        }
      }

      // As in Write, the parameter read runs even after a base failure, and both must succeed.
      rc &= Params.Read(reader);
      return rc;
    }

    #endregion

    #region parameter managers

    /// <summary>
    /// Base for the managers handed to RegisterInputParams and RegisterOutputParams. It holds the
    /// owner and the shared preparation logic, while subclasses route additions to Params.Input or
    /// Params.Output.
    /// </summary>
    protected abstract class GH_ParamManager
    {
      internal GH_Component m_owner;

      public abstract int ParamCount { get; }
      public abstract IGH_Param this[int index] { get; }
      /// <summary>
      /// The indexer and get_Param throw ArgumentOutOfRangeException from the list for a bad index.
      /// HideParameter ignores such an index instead.
      /// </summary>
      public abstract IGH_Param get_Param(int index);
      public abstract void HideParameter(int index);

      internal GH_ParamManager(GH_Component component)
      {
        m_owner = component;
      }

      /// <summary>
      /// Prepares a parameter before it joins a list: links its attributes when it has none, sets
      /// Name, and fills NickName and Description from the name when they are blank. Name 'Radius'
      /// with nickName '' and description null gives NickName 'Radius' and Description 'Radius'.
      /// </summary>
      protected void FixUpParameter(IGH_Param param, string name, string nickName, string description)
      {
        if (param == null)
        {
          Tracing.Assert(new Guid("{976FD532-DAF5-4a39-8E8F-221583D6C9AF}"), "param is a null reference.");
        }
        // Existing attributes are kept, so a parameter that already has attributes is not relinked
        // to the owner.
        if (param.Attributes == null)
        {
          param.Attributes = new GH_LinkedParamAttributes(param, m_owner.Attributes);
        }

        param.Name = name;
        if (string.IsNullOrEmpty(nickName)) { nickName = name; }
        param.NickName = nickName;

        if (description == null) { description = string.Empty; }
        if (description.Length == 0) { description = name; }
        param.Description = description;
      }
    }

    /// <summary>
    /// Adds inputs during RegisterInputParams. Every Add method returns the new parameter's index
    /// in Params.Input, which is the index to pass to GetData and its siblings.
    /// </summary>
    protected class GH_InputParamManager : GH_ParamManager
    {
      internal GH_InputParamManager(GH_Component owner) : base(owner)
      {
      }

      public override int ParamCount
      {
        // Count() here is the LINQ extension and gives the same value as the list's Count.
        get { return m_owner.Params.Input.Count(); }
      }

      public override IGH_Param this[int index]
      {
        get { return m_owner.Params.Input[index]; }
      }

      public override IGH_Param get_Param(int index)
      {
        return this[index];
      }

      public override void HideParameter(int index)
      {
        // Out-of-range indices do nothing, and a parameter that is not a preview object is left
        // unchanged.
        if (index < 0) { return; }
        if (index >= m_owner.Params.Input.Count) { return; }
        IGH_Param param = this[index];
        if (param is IGH_PreviewObject) { ((IGH_PreviewObject)param).Hidden = true; }
      }

      #region obsolete registration

      /// <summary>
      /// Kept for older callers and hidden from editors. Each of these either forwards to or
      /// repeats an Add method but returns no index.
      /// </summary>
      [Obsolete("This method has been replaced with AddParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void RegisterParam(IGH_Param param)
      {
        // Adds the parameter without FixUpParameter, so its name and attributes stay as the caller
        // set them.
        m_owner.Params.Input.Add(param);
      }
      [Obsolete("This method has been replaced with AddParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void RegisterParam(IGH_Param new_param, string name, string nickname, string description)
      {
        // This overload always uses item access.
        AddParameter(new_param, name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void RegisterParam(IGH_Param new_param, string name, string nickname, string description, GH_ParamAccess access)
      {
        // FixUpParameter and access come first, then AddParameter(IGH_Param) adds it without
        // further preparation.
        FixUpParameter(new_param, name, nickname, description);
        new_param.Access = access;
        AddParameter(new_param);
      }

      [Obsolete("This method has been replaced with AddPointParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PointParam(string name, string nickname, string description)
      {
        AddPointParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddPointParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PointParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        AddPointParameter(name, nickname, description, access, null);
      }
      [Obsolete("This method has been replaced with AddPointParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PointParam(string name, string nickname, string description, Point3d @default)
      {
        AddPointParameter(name, nickname, description, GH_ParamAccess.item, new Point3d[] { @default });
      }
      [Obsolete("This method has been replaced with AddPointParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PointParam(string name, string nickname, string description, Point3d @default, GH_ParamAccess access)
      {
        AddPointParameter(name, nickname, description, access, new Point3d[] { @default });
      }
      [Obsolete("This method has been replaced with AddPointParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PointParam(string name, string nickname, string description, IEnumerable<Point3d> @default, GH_ParamAccess access)
      {
        Param_Point param = new Param_Point();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        // A null sequence adds no persistent data.
        if (@default != null) { param.SetPersistentData(@default.ToArray()); }
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddVectorParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_VectorParam(string name, string nickname, string description)
      {
        AddVectorParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddVectorParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_VectorParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Vector param = new Param_Vector();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddVectorParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_VectorParam(string name, string nickname, string description, Vector3d @default)
      {
        AddVectorParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddVectorParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_VectorParam(string name, string nickname, string description, Vector3d @default, GH_ParamAccess access)
      {
        Param_Vector param = new Param_Vector();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Vector(@default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddFieldParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_FieldParam(string name, string nickname, string description)
      {
        AddFieldParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddFieldParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_FieldParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Field param = new Param_Field();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddMatrixParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_MatrixParam(string name, string nickname, string description)
      {
        AddMatrixParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddMatrixParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_MatrixParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Matrix param = new Param_Matrix();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddPlaneParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PlaneParam(string name, string nickname, string description)
      {
        AddPlaneParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddPlaneParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PlaneParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Plane param = new Param_Plane();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddPlaneParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PlaneParam(string name, string nickname, string description, Plane @default)
      {
        AddPlaneParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddPlaneParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PlaneParam(string name, string nickname, string description, Plane @default, GH_ParamAccess access)
      {
        Param_Plane param = new Param_Plane();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Plane(@default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddBoxParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BoxParam(string name, string nickname, string description)
      {
        AddBoxParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddBoxParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BoxParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Box param = new Param_Box();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddBoxParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BoxParam(string name, string nickname, string description, Box @default)
      {
        AddBoxParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddBoxParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BoxParam(string name, string nickname, string description, Box Default, GH_ParamAccess access)
      {
        Param_Box param = new Param_Box();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Box(Default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddLineParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_LineParam(string name, string nickname, string description)
      {
        AddLineParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddLineParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_LineParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Line param = new Param_Line();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddLineParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_LineParam(string name, string nickname, string description, Line @default)
      {
        AddLineParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddLineParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_LineParam(string name, string nickname, string description, Line @default, GH_ParamAccess access)
      {
        Param_Line param = new Param_Line();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Line(@default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddCircleParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_CircleParam(string name, string nickname, string description)
      {
        AddCircleParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddCircleParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_CircleParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Circle param = new Param_Circle();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddCircleParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_CircleParam(string name, string nickname, string description, Circle @default)
      {
        AddCircleParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddCircleParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_CircleParam(string name, string nickname, string description, Circle @default, GH_ParamAccess access)
      {
        Param_Circle param = new Param_Circle();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Circle(@default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddRectangleParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_RectangleParam(string name, string nickname, string description)
      {
        AddRectangleParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddRectangleParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_RectangleParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Rectangle param = new Param_Rectangle();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddRectangleParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_RectangleParam(string name, string nickname, string description, Rectangle3d @default)
      {
        AddRectangleParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddRectangleParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_RectangleParam(string name, string nickname, string description, Rectangle3d @default, GH_ParamAccess access)
      {
        Param_Rectangle param = new Param_Rectangle();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Rectangle(@default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddArcParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ArcParam(string name, string nickname, string description)
      {
        AddArcParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddArcParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ArcParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Arc param = new Param_Arc();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddArcParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ArcParam(string name, string nickname, string description, Arc @default)
      {
        AddArcParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddArcParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ArcParam(string name, string nickname, string description, Arc @default, GH_ParamAccess access)
      {
        Param_Arc param = new Param_Arc();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Arc(@default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddCurveParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_CurveParam(string name, string nickname, string description)
      {
        AddCurveParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddCurveParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_CurveParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Curve param = new Param_Curve();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddSurfaceParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_SurfaceParam(string name, string nickname, string description)
      {
        AddSurfaceParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddSurfaceParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_SurfaceParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Surface param = new Param_Surface();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddBrepParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BRepParam(string name, string nickname, string description)
      {
        AddBrepParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddBrepParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BRepParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Brep param = new Param_Brep();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddMeshParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_MeshParam(string name, string nickname, string description)
      {
        AddMeshParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddMeshParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_MeshParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Mesh param = new Param_Mesh();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddMeshFaceParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_MeshFaceParam(string name, string nickname, string description)
      {
        AddMeshFaceParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddMeshFaceParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_MeshFaceParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_MeshFace param = new Param_MeshFace();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddGeometryParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_GeometryParam(string name, string nickname, string description)
      {
        AddGeometryParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddGeometryParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_GeometryParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Geometry param = new Param_Geometry();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddGroupParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_GroupParam(string name, string nickname, string description)
      {
        AddGroupParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddGroupParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_GroupParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Group param = new Param_Group();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddBooleanParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BooleanParam(string name, string nickname, string description)
      {
        AddBooleanParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddBooleanParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BooleanParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Boolean param = new Param_Boolean();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddBooleanParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BooleanParam(string name, string nickname, string description, bool @default)
      {
        AddBooleanParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddBooleanParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_BooleanParam(string name, string nickname, string description, bool @default, GH_ParamAccess access)
      {
        Param_Boolean param = new Param_Boolean();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Boolean(@default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddIntervalParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_IntervalParam(string name, string nickname, string description)
      {
        AddIntervalParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddIntervalParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_IntervalParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Interval param = new Param_Interval();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddIntervalParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_IntervalParam(string name, string nickname, string description, Interval @default)
      {
        AddIntervalParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddIntervalParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_IntervalParam(string name, string nickname, string description, Interval @default, GH_ParamAccess access)
      {
        Param_Interval param = new Param_Interval();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Interval(@default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddInterval2DParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_2DIntervalParam(string name, string nickname, string description)
      {
        AddInterval2DParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddInterval2DParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_2DIntervalParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Interval2D param = new Param_Interval2D();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddTransformParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_TransformParam(string name, string nickname, string description)
      {
        AddTransformParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddTransformParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_TransformParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Transform param = new Param_Transform();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddIntegerParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_IntegerParam(string name, string nickname, string description)
      {
        AddIntegerParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddIntegerParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_IntegerParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Integer param = new Param_Integer();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddIntegerParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_IntegerParam(string name, string nickname, string description, int @default)
      {
        AddIntegerParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddIntegerParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_IntegerParam(string name, string nickname, string description, int @default, GH_ParamAccess access)
      {
        Param_Integer param = new Param_Integer();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default });
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddNumberParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_DoubleParam(string name, string nickname, string description)
      {
        AddNumberParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddNumberParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_DoubleParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Number param = new Param_Number();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddNumberParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_DoubleParam(string name, string nickname, string description, double @default)
      {
        AddNumberParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddNumberParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_DoubleParam(string name, string nickname, string description, double @default, GH_ParamAccess access)
      {
        Param_Number param = new Param_Number();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default });
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddComplexNumberParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ComplexParam(string name, string nickname, string description)
      {
        AddComplexNumberParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddComplexNumberParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ComplexParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Complex param = new Param_Complex();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddComplexNumberParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ComplexParam(string name, string nickname, string description, GH_ComplexNumber @default)
      {
        AddComplexNumberParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddComplexNumberParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ComplexParam(string name, string nickname, string description, GH_ComplexNumber Default, GH_ParamAccess access)
      {
        Param_Complex param = new Param_Complex();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(Default);
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddTextParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_StringParam(string name, string nickname, string description)
      {
        AddTextParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddTextParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_StringParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_String param = new Param_String();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddTextParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_StringParam(string name, string nickname, string description, string @default)
      {
        AddTextParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddTextParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_StringParam(string name, string nickname, string description, string @default, GH_ParamAccess access)
      {
        Param_String param = new Param_String();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default });
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddScriptVariableParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ScriptParam(string name, string nickname, string description, bool bIsList = false)
      {
        Param_ScriptVariable param = new Param_ScriptVariable();
        FixUpParameter(param, name, nickname, description);
        // Without bIsList, Access stays at Param_ScriptVariable's own starting value.
        if (bIsList) { param.Access = GH_ParamAccess.list; }
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddColourParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ColourParam(string name, string nickname, string description)
      {
        AddColourParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddColourParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ColourParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Colour param = new Param_Colour();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }
      [Obsolete("This method has been replaced with AddColourParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ColourParam(string name, string nickname, string description, Color @default)
      {
        AddColourParameter(name, nickname, description, GH_ParamAccess.item, @default);
      }
      [Obsolete("This method has been replaced with AddColourParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_ColourParam(string name, string nickname, string description, Color @default, GH_ParamAccess access)
      {
        Param_Colour param = new Param_Colour();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Colour(@default));
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddPathParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PathParam(string name, string nickname, string description)
      {
        AddPathParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddPathParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_PathParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_StructurePath param = new Param_StructurePath();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      [Obsolete("This method has been replaced with AddGenericParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_GenericParam(string name, string nickname, string description)
      {
        AddGenericParameter(name, nickname, description, GH_ParamAccess.item);
      }
      [Obsolete("This method has been replaced with AddGenericParameter()")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Register_GenericParam(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_GenericObject param = new Param_GenericObject();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        AddParameter(param);
      }

      #endregion

      #region Add methods

      /// <summary>
      /// Appends the parameter and returns its index, so the third input added returns 2. This
      /// overload does no preparation.
      /// </summary>
      public int AddParameter(IGH_Param param)
      {
        m_owner.Params.Input.Add(param);
        return m_owner.Params.Input.Count - 1;
      }
      public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
      {
        // FixUpParameter runs before Access is set and before the parameter joins the list.
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        // Null default, so no persistent data is set.
        return AddPointParameter(name, nickname, description, access, null);
      }
      public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, Point3d @default)
      {
        // A single point is wrapped in a one-element array and routed through the sequence
        // overload.
        return AddPointParameter(name, nickname, description, access, new Point3d[] { @default });
      }
      public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<Point3d> @default)
      {
        Param_Point param = new Param_Point();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        // Only a non-null sequence becomes persistent data; its points are copied into an array
        // first.
        if (@default != null) { param.SetPersistentData(@default.ToArray()); }
        return AddParameter(param);
      }

      public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Vector param = new Param_Vector();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d @default)
      {
        Param_Vector param = new Param_Vector();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Vector(@default));
        return AddParameter(param);
      }

      public int AddFieldParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Field param = new Param_Field();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddMatrixParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Matrix param = new Param_Matrix();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddTransformParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Transform param = new Param_Transform();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Plane param = new Param_Plane();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default)
      {
        Param_Plane param = new Param_Plane();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Plane(@default));
        return AddParameter(param);
      }

      public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Box param = new Param_Box();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access, Box @default)
      {
        Param_Box param = new Param_Box();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Box(@default));
        return AddParameter(param);
      }

      public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Line param = new Param_Line();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access, Line @default)
      {
        Param_Line param = new Param_Line();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Line(@default));
        return AddParameter(param);
      }

      public int AddCircleParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Circle param = new Param_Circle();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddCircleParameter(string name, string nickname, string description, GH_ParamAccess access, Circle @default)
      {
        Param_Circle param = new Param_Circle();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Circle(@default));
        return AddParameter(param);
      }

      public int AddRectangleParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Rectangle param = new Param_Rectangle();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddRectangleParameter(string name, string nickname, string description, GH_ParamAccess access, Rectangle3d @default)
      {
        Param_Rectangle param = new Param_Rectangle();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Rectangle(@default));
        return AddParameter(param);
      }

      public int AddArcParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Arc param = new Param_Arc();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddArcParameter(string name, string nickname, string description, GH_ParamAccess access, Arc @default)
      {
        Param_Arc param = new Param_Arc();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Arc(@default));
        return AddParameter(param);
      }

      public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Curve param = new Param_Curve();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddSurfaceParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Surface param = new Param_Surface();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Brep param = new Param_Brep();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Mesh param = new Param_Mesh();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddMeshFaceParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_MeshFace param = new Param_MeshFace();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Geometry param = new Param_Geometry();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddGroupParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Group param = new Param_Group();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Boolean param = new Param_Boolean();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default)
      {
        Param_Boolean param = new Param_Boolean();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Boolean(@default));
        return AddParameter(param);
      }
      public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<bool> @default)
      {
        Param_Boolean param = new Param_Boolean();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default.ToArray() });
        return AddParameter(param);
      }

      public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Integer param = new Param_Integer();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default)
      {
        Param_Integer param = new Param_Integer();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default });
        return AddParameter(param);
      }
      public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<int> @default)
      {
        Param_Integer param = new Param_Integer();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default.ToArray() });
        return AddParameter(param);
      }

      public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Number param = new Param_Number();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default)
      {
        Param_Number param = new Param_Number();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default });
        return AddParameter(param);
      }
      public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<double> @default)
      {
        Param_Number param = new Param_Number();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default.ToArray() });
        return AddParameter(param);
      }

      public int AddAngleParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Number param = new Param_Number();
        // AngleParameter is set before FixUpParameter, and all three angle overloads set it, so
        // each produces an angle-flagged number input.
        param.AngleParameter = true;
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddAngleParameter(string name, string nickname, string description, GH_ParamAccess access, double @default)
      {
        Param_Number param = new Param_Number();
        param.AngleParameter = true;
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default });
        return AddParameter(param);
      }
      public int AddAngleParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<double> @default)
      {
        Param_Number param = new Param_Number();
        param.AngleParameter = true;
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default.ToArray() });
        return AddParameter(param);
      }

      public int AddComplexNumberParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Complex param = new Param_Complex();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddComplexNumberParameter(string name, string nickname, string description, GH_ParamAccess access, GH_ComplexNumber @default)
      {
        Param_Complex param = new Param_Complex();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(@default);
        return AddParameter(param);
      }

      public int AddTimeParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Time param = new Param_Time();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddTimeParameter(string name, string nickname, string description, GH_ParamAccess access, DateTime @default)
      {
        Param_Time param = new Param_Time();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default });
        return AddParameter(param);
      }

      public int AddCultureParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Culture param = new Param_Culture();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddCultureParameter(string name, string nickname, string description, GH_ParamAccess access, CultureInfo @default)
      {
        Param_Culture param = new Param_Culture();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        // A null culture leaves the parameter without persistent data.
        if (@default != null) { param.SetPersistentData(new object[] { @default }); }
        return AddParameter(param);
      }

      public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Colour param = new Param_Colour();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access, Color @default)
      {
        Param_Colour param = new Param_Colour();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default });
        return AddParameter(param);
      }
      public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<Color> @default)
      {
        Param_Colour param = new Param_Colour();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default.ToArray() });
        return AddParameter(param);
      }

      public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_String param = new Param_String();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string @default)
      {
        Param_String param = new Param_String();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default });
        return AddParameter(param);
      }
      public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<string> @default)
      {
        Param_String param = new Param_String();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        // ToArray<object>() makes each string its own element of the persistent-data array, so
        // {"a","b"} gives two values.
        param.SetPersistentData(@default.ToArray<object>());
        return AddParameter(param);
      }

      public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Interval param = new Param_Interval();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }
      public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access, Interval @default)
      {
        Param_Interval param = new Param_Interval();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new GH_Interval(@default));
        return AddParameter(param);
      }
      public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<Interval> @default)
      {
        Param_Interval param = new Param_Interval();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        param.SetPersistentData(new object[] { @default.ToArray() });
        return AddParameter(param);
      }

      public int AddInterval2DParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_Interval2D param = new Param_Interval2D();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddScriptVariableParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_ScriptVariable param = new Param_ScriptVariable();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddPathParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_StructurePath param = new Param_StructurePath();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access)
      {
        Param_GenericObject param = new Param_GenericObject();
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      #endregion
    }

    /// <summary>
    /// Adds outputs during RegisterOutputParams. Register methods return nothing, while Add methods
    /// return the index in Params.Output that SetData, SetDataList and SetDataTree take.
    /// </summary>
    protected class GH_OutputParamManager : GH_ParamManager
    {
      internal GH_OutputParamManager(GH_Component owner) : base(owner)
      {
      }

      public override int ParamCount
      {
        get { return m_owner.Params.Output.Count(); }
      }

      public override IGH_Param this[int index]
      {
        get { return m_owner.Params.Output[index]; }
      }

      public override IGH_Param get_Param(int index)
      {
        return this[index];
      }

      public override void HideParameter(int index)
      {
        // Uses the same range guard as the input manager, so bad indices do nothing.
        if (index < 0) { return; }
        if (index >= m_owner.Params.Output.Count) { return; }
        IGH_Param param = this[index];
        if (param is IGH_PreviewObject) { ((IGH_PreviewObject)param).Hidden = true; }
      }

      #region registration

      /// <summary>
      /// Adds without FixUpParameter and without touching access.
      /// </summary>
      public void RegisterParam(IGH_Param param)
      {
        m_owner.Params.Output.Add(param);
      }
      /// <summary>
      /// Sets access but still skips FixUpParameter.
      /// </summary>
      public void RegisterParam(IGH_Param param, GH_ParamAccess access)
      {
        param.Access = access;
        m_owner.Params.Output.Add(param);
      }
      public void RegisterParam(IGH_Param param, string name, string nickname, string description)
      {
        FixUpParameter(param, name, nickname, description);
        RegisterParam(param);
      }
      public void RegisterParam(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
      {
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        RegisterParam(param);
      }

      /// <summary>
      /// Without an access argument the parameter keeps its default access.
      /// </summary>
      private void RegisterNew(IGH_Param param, string name, string nickname, string description)
      {
        FixUpParameter(param, name, nickname, description);
        RegisterParam(param);
      }
      private void RegisterNew(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
      {
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        RegisterParam(param);
      }

      /// <summary>
      /// Each wrapper builds a fresh parameter per call, so two calls never share an instance.
      /// </summary>
      public void Register_PointParam(string name, string nickname, string description) { RegisterNew(new Param_Point(), name, nickname, description); }
      public void Register_PointParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Point(), name, nickname, description, access); }
      public void Register_VectorParam(string name, string nickname, string description) { RegisterNew(new Param_Vector(), name, nickname, description); }
      public void Register_VectorParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Vector(), name, nickname, description, access); }
      public void Register_FieldParam(string name, string nickname, string description) { RegisterNew(new Param_Field(), name, nickname, description); }
      public void Register_FieldParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Field(), name, nickname, description, access); }
      public void Register_MatrixParam(string name, string nickname, string description) { RegisterNew(new Param_Matrix(), name, nickname, description); }
      public void Register_MatrixParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Matrix(), name, nickname, description, access); }
      public void Register_PlaneParam(string name, string nickname, string description) { RegisterNew(new Param_Plane(), name, nickname, description); }
      public void Register_PlaneParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Plane(), name, nickname, description, access); }
      public void Register_LineParam(string name, string nickname, string description) { RegisterNew(new Param_Line(), name, nickname, description); }
      public void Register_LineParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Line(), name, nickname, description, access); }
      public void Register_CircleParam(string name, string nickname, string description) { RegisterNew(new Param_Circle(), name, nickname, description); }
      public void Register_CircleParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Circle(), name, nickname, description, access); }
      public void Register_RectangleParam(string name, string nickname, string description) { RegisterNew(new Param_Rectangle(), name, nickname, description); }
      public void Register_RectangleParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Rectangle(), name, nickname, description, access); }
      public void Register_ArcParam(string name, string nickname, string description) { RegisterNew(new Param_Arc(), name, nickname, description); }
      public void Register_ArcParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Arc(), name, nickname, description, access); }
      public void Register_CurveParam(string name, string nickname, string description) { RegisterNew(new Param_Curve(), name, nickname, description); }
      public void Register_CurveParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Curve(), name, nickname, description, access); }
      public void Register_SurfaceParam(string name, string nickname, string description) { RegisterNew(new Param_Surface(), name, nickname, description); }
      public void Register_SurfaceParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Surface(), name, nickname, description, access); }
      public void Register_BRepParam(string name, string nickname, string description) { RegisterNew(new Param_Brep(), name, nickname, description); }
      public void Register_BRepParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Brep(), name, nickname, description, access); }
      public void Register_MeshParam(string name, string nickname, string description) { RegisterNew(new Param_Mesh(), name, nickname, description); }
      public void Register_MeshParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Mesh(), name, nickname, description, access); }
      public void Register_MeshFaceParam(string name, string nickname, string description) { RegisterNew(new Param_MeshFace(), name, nickname, description); }
      public void Register_MeshFaceParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_MeshFace(), name, nickname, description, access); }
      public void Register_BoxParam(string name, string nickname, string description) { RegisterNew(new Param_Box(), name, nickname, description); }
      public void Register_BoxParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Box(), name, nickname, description, access); }
      public void Register_GeometryParam(string name, string nickname, string description) { RegisterNew(new Param_Geometry(), name, nickname, description); }
      public void Register_GeometryParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Geometry(), name, nickname, description, access); }
      public void Register_GroupParam(string name, string nickname, string description) { RegisterNew(new Param_Group(), name, nickname, description); }
      public void Register_GroupParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Group(), name, nickname, description, access); }
      public void Register_IntervalParam(string name, string nickname, string description) { RegisterNew(new Param_Interval(), name, nickname, description); }
      public void Register_IntervalParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Interval(), name, nickname, description, access); }
      public void Register_TransformParam(string name, string nickname, string description) { RegisterNew(new Param_Transform(), name, nickname, description); }
      public void Register_TransformParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Transform(), name, nickname, description, access); }
      public void Register_2DIntervalParam(string name, string nickname, string description) { RegisterNew(new Param_Interval2D(), name, nickname, description); }
      public void Register_2DIntervalParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Interval2D(), name, nickname, description, access); }
      public void Register_BooleanParam(string name, string nickname, string description) { RegisterNew(new Param_Boolean(), name, nickname, description); }
      public void Register_BooleanParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Boolean(), name, nickname, description, access); }
      public void Register_IntegerParam(string name, string nickname, string description) { RegisterNew(new Param_Integer(), name, nickname, description); }
      public void Register_IntegerParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Integer(), name, nickname, description, access); }
      public void Register_DoubleParam(string name, string nickname, string description) { RegisterNew(new Param_Number(), name, nickname, description); }
      public void Register_DoubleParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Number(), name, nickname, description, access); }
      public void Register_ComplexParam(string name, string nickname, string description) { RegisterNew(new Param_Complex(), name, nickname, description); }
      public void Register_ComplexParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Complex(), name, nickname, description, access); }
      public void Register_StringParam(string name, string nickname, string description) { RegisterNew(new Param_String(), name, nickname, description); }
      public void Register_StringParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_String(), name, nickname, description, access); }
      public void Register_ColourParam(string name, string nickname, string description) { RegisterNew(new Param_Colour(), name, nickname, description); }
      public void Register_ColourParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_Colour(), name, nickname, description, access); }
      public void Register_PathParam(string name, string nickname, string description) { RegisterNew(new Param_StructurePath(), name, nickname, description); }
      public void Register_PathParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_StructurePath(), name, nickname, description, access); }
      public void Register_GenericParam(string name, string nickname, string description) { RegisterNew(new Param_GenericObject(), name, nickname, description); }
      public void Register_GenericParam(string name, string nickname, string description, GH_ParamAccess access) { RegisterNew(new Param_GenericObject(), name, nickname, description, access); }

      #endregion

      #region Add methods

      /// <summary>
      /// Returns the index of the output just appended, for example 0 for the first output.
      /// </summary>
      public int AddParameter(IGH_Param param)
      {
        m_owner.Params.Output.Add(param);
        return m_owner.Params.Output.Count - 1;
      }
      public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
      {
        FixUpParameter(param, name, nickname, description);
        param.Access = access;
        return AddParameter(param);
      }

      /// <summary>
      /// Unlike the input side, none of these takes a default value.
      /// </summary>
      public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Point(), name, nickname, description, access); }
      public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Vector(), name, nickname, description, access); }
      public int AddFieldParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Field(), name, nickname, description, access); }
      public int AddMatrixParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Matrix(), name, nickname, description, access); }
      public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Plane(), name, nickname, description, access); }
      public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Line(), name, nickname, description, access); }
      public int AddCircleParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Circle(), name, nickname, description, access); }
      public int AddRectangleParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Rectangle(), name, nickname, description, access); }
      public int AddArcParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Arc(), name, nickname, description, access); }
      public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Curve(), name, nickname, description, access); }
      public int AddSurfaceParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Surface(), name, nickname, description, access); }
      public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Brep(), name, nickname, description, access); }
      public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Mesh(), name, nickname, description, access); }
      public int AddMeshFaceParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_MeshFace(), name, nickname, description, access); }
      public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Box(), name, nickname, description, access); }
      public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Geometry(), name, nickname, description, access); }
      public int AddGroupParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Group(), name, nickname, description, access); }
      public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Interval(), name, nickname, description, access); }
      public int AddInterval2DParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Interval2D(), name, nickname, description, access); }
      public int AddTransformParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Transform(), name, nickname, description, access); }
      public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Boolean(), name, nickname, description, access); }
      public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Integer(), name, nickname, description, access); }
      public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Number(), name, nickname, description, access); }
      public int AddComplexNumberParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Complex(), name, nickname, description, access); }
      public int AddTimeParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Time(), name, nickname, description, access); }
      public int AddCultureParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Culture(), name, nickname, description, access); }
      public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_String(), name, nickname, description, access); }
      public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_Colour(), name, nickname, description, access); }
      public int AddPathParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_StructurePath(), name, nickname, description, access); }
      public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) { return AddParameter(new Param_GenericObject(), name, nickname, description, access); }

      #endregion
    }

    #endregion

    /// <summary>
    /// Provides a structure iterator for component inputs
    /// </summary>
    internal class GH_StructureIterator : IGH_DataAccess
    {
      #region member variables

      /// <summary>
      /// Set by AbortComponentSolution. The solve loops read it through AbortSolution after each
      /// SolveInstance call.
      /// </summary>
      private bool m_abort = false;
      private GH_Component m_component = null;
      /// <summary>
      /// Captured once in the constructor from OnPingDocument.
      /// </summary>
      private GH_Document m_document = null;

      /// <summary>
      /// Pass counter, advanced by the solve loops only when another pass will follow. Nothing in
      /// the iterator's path or index logic reads it.
      /// </summary>
      private int m_iteration = 0;

      private int m_inputCount = 0;
      /// <summary>
      /// References to each input's volatile data taken in the constructor, indexed like
      /// Params.Input.
      /// </summary>
      private IGH_Structure[] m_inputData = null;
      /// <summary>
      /// Access kind per input, read once. It decides which getter may be used and how that input's
      /// indices advance.
      /// </summary>
      private GH_ParamAccess[] m_inputAccess = null;

      private int m_outputCount = 0;
      private IGH_Structure[] m_outputData = null;
      private GH_ParamAccess[] m_outputAccess = null;
      /// <summary>
      /// Per-output flag for the current pass. Set methods mark it, ResetAssignedFlags clears it
      /// before each call, and EnsureAssignments pads outputs still marked false.
      /// </summary>
      private bool[] m_outputAssigned = null;

      /// <summary>
      /// Current branch of each input, kept in step with m_listIndex by UpdateListPointer. It is
      /// null when the branch index is past the last branch.
      /// </summary>
      private IList[] m_list = null;
      /// <summary>
      /// Item count of the current branch, 0 for a null or missing branch. It bounds item stepping.
      /// </summary>
      private int[] m_listLength = null;
      /// <summary>
      /// Position inside the current branch for item-access inputs. It resets to 0 whenever
      /// branches move.
      /// </summary>
      private int[] m_itemIndex = null;
      /// <summary>
      /// Branch position per input. Tree inputs stay at 0 except during cross-reference stepping,
      /// which also pins them to 0.
      /// </summary>
      private int[] m_listIndex = null;
      private PathIndex m_target = new PathIndex();

      /// <summary>
      /// True when no input has item access, including when there are no inputs. Output paths then
      /// never get an item index appended.
      /// </summary>
      private bool m_allLists = true;

      #endregion

      #region constructor

      /// <summary>
      /// Records the owner's parameter counts, access kinds and volatile data references. It then
      /// points each input at its first branch, sets m_allLists and computes the first output path.
      /// A null parent throws ArgumentNullException.
      /// </summary>
      internal GH_StructureIterator(GH_Component parent)
      {
        if (parent == null) { throw new ArgumentNullException("parent"); }

        m_component = parent;
        m_document = parent.OnPingDocument();

        // Counts are fixed here. Parameters added later are seen only where Params is read
        // directly, as in the Input and Output helpers, SetDataList's bound and the getters' type
        // lookup.
        m_inputCount = m_component.Params.Input.Count;
        m_outputCount = m_component.Params.Output.Count;

        if (m_inputCount == 0)
        {
          m_list = new IList[0];
          m_listLength = new int[0];
          m_inputData = new IGH_Structure[0];
          m_inputAccess = new GH_ParamAccess[0];
          m_itemIndex = new int[0];
          m_listIndex = new int[0];
        }
        else
        {
          m_list = new IList[m_inputCount];
          m_listLength = new int[m_inputCount];
          m_inputData = new IGH_Structure[m_inputCount];
          m_inputAccess = new GH_ParamAccess[m_inputCount];
          m_itemIndex = new int[m_inputCount];
          m_listIndex = new int[m_inputCount];
        }

        if (m_outputCount == 0)
        {
          m_outputData = new IGH_Structure[0];
          m_outputAccess = new GH_ParamAccess[0];
          m_outputAssigned = new bool[0];
        }
        else
        {
          m_outputData = new IGH_Structure[m_outputCount];
          m_outputAccess = new GH_ParamAccess[m_outputCount];
          m_outputAssigned = new bool[m_outputCount];
        }

        for (int i = 0; i <= m_inputCount - 1; i++)
        {
          IGH_Param param = Input(i);

          m_inputAccess[i] = param.Access;
          m_inputData[i] = param.VolatileData;

          // Loads branch 0 of input i, since m_listIndex starts as zeros.
          UpdateListPointer(i);
        }

        for (int i = 0; i <= m_outputCount - 1; i++)
        {
          IGH_Param param = Output(i);

          m_outputAccess[i] = param.Access;
          m_outputData[i] = param.VolatileData;
          m_outputAssigned[i] = false;
        }

        // Any item-access input makes this false. Inputs that are only list or tree leave it true.
        m_allLists = true;
        for (int i = 0; i <= m_inputCount - 1; i++)
        {
          if (m_inputAccess[i] == GH_ParamAccess.item) { m_allLists = false; break; }
        }

        // Grafted flags must exist before UpdateOutputPath, which clears them again.
        // ResetAssignedFlags prepares the first pass.
        ResetGraftedFlags();
        ResetAssignedFlags();
        UpdateOutputPath();
      }

      #endregion

      #region public variables

      /// <summary> Gets the owner component for the iterator. </summary>
      internal IGH_Component Component
      {
        get { return m_component; }
      }

      /// <summary> Gets the owner Grasshopper document. </summary>
      internal GH_Document Document
      {
        get { return m_document; }
      }

      #endregion

      #region helper functions

      private IGH_Param Input(int index)
      {
        return m_component.Params.Input[index];
      }
      private IGH_Param Output(int index)
      {
        return m_component.Params.Output[index];
      }
      /// <summary>
      /// Converts one input value to T. A value already of type T is returned directly. Otherwise
      /// it is treated as goo and tried with CastTo&lt;T&gt;. If T is itself a goo type, CastFrom
      /// is tried next, into a new T when the destination is null or into the existing destination.
      /// </summary>
      static bool CastData<T>(object @in, ref T @out)
      {
        //Fast path
        if (@in is T)
        {
          @out = (T)@in;
          return true;
        }

        // A value that is neither T nor goo makes this cast throw InvalidCastException, which the
        // solve loop turns into a solution error.
        IGH_Goo actual = (IGH_Goo)@in;

        //Cast to T
        if (actual.CastTo<T>(out @out))
          return true;

        //Cast from actual to T (though this won't be able to set all potential input parameter data
        if (typeof(IGH_Goo).IsAssignableFrom(typeof(T)))
        {
          // A null destination leaves nothing to fill, so a new T is created with Activator. That
          // throws if T has no parameterless constructor.
          if (@out == null)
          {
            var temp = (IGH_Goo)Activator.CreateInstance(typeof(T));

            if (temp.CastFrom(actual))
            {
              @out = (T)temp;
              return true;
            }
          }
          else if (((IGH_Goo)@out).CastFrom(actual))
            return true;
        }

        return false;
      }

      #endregion

      #region Iteration Logic

      /// <summary>
      /// Sets the next pass's output path from the principal input's current branch, then resets
      /// the item index to 0 and clears the grafted flags. Without a principal input, or with an
      /// empty one, the path comes from the previous one through Increment(-1). On the principal
      /// input's last branch, the first visit records the path as the collision. Each later pass
      /// there raises CollisionOffset by one and increments the path by it, so passes driven by
      /// longer inputs still get distinct paths.
      /// </summary>
      private void UpdateOutputPath()
      {
        int iP = PrincipalParameter();
        GH_Path path = null;

        if (iP < 0) { path = m_target.Path.Increment(-1); }
        else
        {
          IGH_Structure struc = m_inputData[iP];
          int ilist = m_listIndex[iP];

          if (struc.PathCount == 0) { path = m_target.Path.Increment(-1); }
          else if (ilist == struc.PathCount - 1)
          {
            // We're about to reach the last branch, collisions are about to happen.
            path = struc.Path(ilist);
            // Example: a principal input with branches {0} and {1} and another list input with
            // four branches. Pass 2 records {1} with offset 0, and passes 3 and 4 stay on {1} and
            // get offsets 1 and 2 through Increment(-1, offset).
            if (m_target.Collision == null)
            {
              m_target.Collision = path;
              m_target.CollisionOffset = 0;
            }
            else if (m_target.Collides(path))
            {
              m_target.CollisionOffset++;
              path = path.Increment(-1, m_target.CollisionOffset);
            }
          }
          else { path = struc.Path(ilist); }
        }

        // The item index restarts at 0 on every path change, so the first SetData of a branch
        // writes item 0.
        m_target.Path = path;
        m_target.Index = 0;

        ResetGraftedFlags();
      }

      /// <summary>
      /// Cached principal index, -1 until resolved. Once a non-negative value is found it is reused
      /// for the iterator's life.
      /// </summary>
      private int m_principalIndex = -1;

      /// <summary>
      /// Identify the principal parameter.
      /// Returns -1 if no valid parameter could be found.
      /// </summary>
      private int PrincipalParameter()
      {
        if (m_principalIndex >= 0) { return m_principalIndex; }

        m_principalIndex = m_component.PrincipalParameterIndex;

        // The component's explicit choice wins when it is a valid input index.
        if (m_principalIndex >= 0 && m_principalIndex < m_inputCount) { return m_principalIndex; }

        m_principalIndex = -1;

        if (m_inputCount == 0) { return -1; }
        // A single input is the principal by default.
        if (m_inputCount == 1) { m_principalIndex = 0; return m_principalIndex; }

        // With two or more inputs, MostComplexParameter always returns an index in range, so -1 is
        // reached only with no inputs.
        m_principalIndex = MostComplexParameter();
        if (m_principalIndex >= 0) { return m_principalIndex; }

        return -1;
      }

      /// <summary>
      /// Scores each input by path depth and returns the first input with the highest score. Tree
      /// inputs score -1, and empty inputs or inputs holding only the single path {0} score -2.
      /// Otherwise the score is the longest path's length, less one for list inputs. An item input
      /// with paths {0;1} and {0;2} scores 2, and a list input with {0;1;2} also scores 2, so the
      /// tie goes to the lower index.
      /// </summary>
      private int MostComplexParameter()
      {
        if (m_inputCount == 0) { return -1; }
        if (m_inputCount == 1) { return 0; }

        int[] maxI = new int[m_inputCount];

        for (int i = 0; i <= m_inputCount - 1; i++)
        {
          IGH_Structure cns = m_inputData[i];

          if (m_inputAccess[i] == GH_ParamAccess.tree) { maxI[i] = -1; continue; }
          if (cns.PathCount == 0) { maxI[i] = -2; continue; }
          if (cns.PathCount == 1)
          {
            // A structure holding only {0} counts as having no structure, the same as an empty
            // one.
            if (cns.Path(0).Length == 1 && cns.Path(0)[0] == 0) { maxI[i] = -2; continue; }
          }

          int i_longest = cns.LongestPathIndex();
          // A negative answer from LongestPathIndex is also scored as no structure.
          if (i_longest < 0) { maxI[i] = -2; continue; }

          int validIndices = cns.Path(i_longest).Length;
          if (m_inputAccess[i] == GH_ParamAccess.list)
            maxI[i] = Math.Max(validIndices - 1, 0);
          else
            maxI[i] = validIndices;
        }

        int idx_final = 0;
        // Starting at int.MinValue means the first input wins unless a later one scores strictly
        // higher.
        int maximum = int.MinValue;
        for (int i = 0; i <= m_inputCount - 1; i++)
        {
          if (maxI[i] > maximum)
          {
            maximum = maxI[i];
            idx_final = i;
          }
        }

        return idx_final;
      }

      /// <summary>
      /// Increment branch indices after one iteration.
      /// Return true if any index (other than item) was incremented.
      /// </summary>
      public bool IncrementBranchIndices()
      {
        bool incremented = false;

        for (int i = 0; i < m_inputCount; i++)
        {
          // Tree inputs have no branch cursor to move.
          if (m_inputAccess[i] == GH_ParamAccess.tree) { continue; }

          // An input already on its last branch stays there and keeps supplying that branch.
          // Inputs with 3 and 1 branches yield (0,0), (1,0), (2,0).
          if (m_listIndex[i] < m_inputData[i].PathCount - 1)
          {
            m_listIndex[i]++;
            UpdateListPointer(i);
            incremented = true;
          }
        }

        // The output path is updated even when nothing moved, so the final call also resets the
        // item index and grafted flags.
        UpdateOutputPath();

        // Item indices restart at 0 for every input after any branch step.
        for (int i = 0; i < m_inputCount; i++) m_itemIndex[i] = 0;

        return incremented;
      }

      /// <summary>
      /// Increment global index after one iteration.
      /// Return true if requested data matching algorithm was satisfied.
      /// </summary>
      public bool IncrementItemIndices()
      {
        // The index advances first, so the next pass's SetData targets the next item slot.
        m_target.Index++;
        switch (m_component.DataComparison)
        {
          case GH_DataComparison.ShortestList:
            return IncrementItemIndices_ShortestList();
          case GH_DataComparison.LongestList:
            return IncrementItemIndices_LongestList();
          case GH_DataComparison.CrossReference:
            return IncrementItemIndices_CrossReference(0);
        }
        // An unlisted mode ends item iteration after the first pass of each branch.
        return false;
      }

      /// <summary>
      /// Stops as soon as any item input runs out. With item inputs of lengths 3 and 1, the first
      /// step moves the first input to 1 but the second overflows, so one pass runs.
      /// </summary>
      private bool IncrementItemIndices_ShortestList()
      {
        int increments = 0;
        int overflows = 0;

        IncrementItemIndices_All(ref increments, ref overflows);

        if (increments == 0) return false;
        return overflows == 0;
      }
      /// <summary>
      /// Continues while any item input still advances, with the others clamped at their last item.
      /// Lengths 3 and 1 give passes (0,0), (1,0), (2,0), and the next step advances nothing.
      /// </summary>
      private bool IncrementItemIndices_LongestList()
      {
        int increments = 0;
        int overflows = 0;

        IncrementItemIndices_All(ref increments, ref overflows);

        return increments > 0;
      }
      /// <summary>
      /// Steps every item input by one, counting which advanced and which overflowed. An
      /// overflowing input is clamped to its last item, which is -1 for an empty branch. Non-item
      /// inputs are set to 0.
      /// </summary>
      private void IncrementItemIndices_All(ref int Increments, ref int Overflows)
      {
        Increments = 0;
        Overflows = 0;

        for (int i = 0; i < m_inputCount; i++)
        {
          if (m_inputAccess[i] == GH_ParamAccess.item)
          {
            m_itemIndex[i]++;
            if (m_itemIndex[i] >= m_listLength[i])
            {
              m_itemIndex[i] = m_listLength[i] - 1;
              Overflows++;
            }
            else
            {
              Increments++;
            }
          }
          else
          {
            m_itemIndex[i] = 0;
          }
        }
      }
      /// <summary>
      /// Odometer stepping across inputs in index order, with input 0 turning fastest. An item
      /// input wraps to 0 and carries into the next input, a list input moves to its next branch
      /// and carries when past the last, and a tree input always carries. Returns false when the
      /// carry passes the last input. Item inputs of lengths 2 and 3 yield (0,0), (1,0), (0,1),
      /// (1,1), (0,2), (1,2).
      /// </summary>
      private bool IncrementItemIndices_CrossReference(int layer)
      {
        if (layer >= m_inputCount) return false;

        if (m_inputAccess[layer] == GH_ParamAccess.item)
        {
          m_itemIndex[layer]++;
          if (m_itemIndex[layer] >= m_listLength[layer])
          {
            m_itemIndex[layer] = 0;
            return IncrementItemIndices_CrossReference(layer + 1);
          }
        }

        if (m_inputAccess[layer] == GH_ParamAccess.list)
        {
          m_listIndex[layer]++;
          m_itemIndex[layer] = 0;
          // A list input past its last branch is reset to branch 0 only when the carry succeeds.
          // On a final false it keeps the out-of-range index, and UpdateListPointer is not called.
          if (m_listIndex[layer] >= m_inputData[layer].PathCount)
          {
            bool cascaded = IncrementItemIndices_CrossReference(layer + 1);
            if (cascaded)
            {
              m_listIndex[layer] = 0;
              UpdateListPointer(layer);
            }

            return cascaded;
          }
          UpdateListPointer(layer);
        }

        // Tree inputs are pinned to branch 0 and pass the carry straight on.
        if (m_inputAccess[layer] == GH_ParamAccess.tree)
        {
          m_itemIndex[layer] = 0;
          m_listIndex[layer] = 0;
          UpdateListPointer(layer);
          return IncrementItemIndices_CrossReference(layer + 1);
        }

        return true;
      }
      /// <summary>
      /// Refreshes m_list and m_listLength for one input from its branch index. An index past the
      /// end gives null and 0.
      /// </summary>
      private void UpdateListPointer(int index)
      {
        int lIndex = m_listIndex[index];
        IGH_Structure s = m_inputData[index];

        if (lIndex > s.PathCount - 1)
        {
          m_list[index] = null;
          m_listLength[index] = 0;
        }
        else
        {
          m_list[index] = m_inputData[index].Branch(m_listIndex[index]);
          if (m_list[index] == null)
          {
            m_listLength[index] = 0;
          }
          else
          {
            m_listLength[index] = m_list[index].Count;
          }
        }
      }

      /// <summary> Gets the iteration count. </summary>
      public int Iteration { get { return m_iteration; } }

      /// <summary> Increments the iteration count by one. </summary>
      public void IncrementIteration()
      {
        m_iteration++;
      }

      #endregion

      #region public Data interaction methods

      /// <summary>
      /// Disable Gap logic for all output parameters at the same time.
      /// Warning: Disabling Gap logic when a data type is not supported
      ///          will put Grasshopper in an indeterminate state.
      /// </summary>
      public void DisableGapLogic()
      {
        // Marks every output as assigned for the current pass, so EnsureAssignments adds nothing
        // to them. ResetAssignedFlags undoes this before the next pass.
        for (int i = 0; i < m_outputAssigned.Count(); i++) { m_outputAssigned[i] = true; }
      }

      /// <summary>
      /// Disable Gap logic for one single output parameter.
      /// Warning: Disabling Gap logic when a data type is not supported
      ///          will put Grasshopper in an indeterminate state.
      /// </summary>
      /// <param name="index">The index of the output parameter to disable Gap logic for.</param>
      public void DisableGapLogic(int index)
      {
        // Lasts only until the next ResetAssignedFlags. index must be a valid output index, or the
        // array access throws IndexOutOfRangeException.
        m_outputAssigned[index] = true;
      }

      /// <summary>
      /// Gets target path for an output parameter based on input parameter iteration status.
      /// If input parameters are all lists (All matching applies) then this just
      /// an incrementing path.
      /// </summary>
      public GH_Path ParameterTargetPath(int index)
      {
        if (index < 0) { throw new IndexOutOfRangeException(string.Format("Output parameter Index [{0}] too low for Component {1}.", index, m_component.Name)); }
        if (index >= m_outputCount) { throw new IndexOutOfRangeException(string.Format("Output parameter Index [{0}] too high for Component {1}.", index, m_component.Name)); }

        // With no item inputs, a new copy of the unchanged target path is returned.
        if (m_allLists) return new GH_Path(m_target.Path);

        // For a grafted output the item index becomes an extra path level, so path {0} with index
        // 3 gives {0;3}.
        if (m_target.Grafted[index]) { return m_target.Path.AppendElement(m_target.Index); }
        else { return new GH_Path(m_target.Path); }
      }

      /// <summary>
      /// Gets target index for an output parameter based on input parameter iteration status.
      /// If input parameters are all lists (All matching applies) then this is just an incrementing
      /// index.
      /// </summary>
      public int ParameterTargetIndex(int index)
      {
        if (index < 0) { throw new IndexOutOfRangeException(string.Format("Output parameter Index [{0}] too low for Component {1}.", index, m_component.Name)); }
        if (index >= m_outputCount) { throw new IndexOutOfRangeException(string.Format("Output parameter Index [{0}] too high for Component {1}.", index, m_component.Name)); }

        // The argument is checked against the output count. The value returned is the current
        // target item index, shared by all outputs.
        return m_target.Index;
      }

      /// <summary>
      /// Aborts the entire component solution.
      /// </summary>
      public void AbortComponentSolution()
      {
        // The solve loops check this only after SolveInstance returns, so the current pass
        // completes, but EnsureAssignments is skipped.
        m_abort = true;
      }
      /// <summary>
      /// Gets whether the entire component solution has been aborted.
      /// </summary>
      internal bool AbortSolution { get { return m_abort; } }

      #endregion

      #region GetData methods

      /// <summary>
      /// Retrieves data from the input parameter at the specified position based around the current
      /// iteration status controls.
      /// </summary>
      /// <typeparam name="T">The type of storage sought for the input.</typeparam>
      /// <param name="name">The name of the input parameter.</param>
      /// <param name="destination">A reference to a storage object for the data.</param>
      /// <returns>
      /// True if the operation succeeded. False if the operation failed in which case destination
      /// will remain unchanged.
      /// The most probable cause for this is an invalid cast.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">When index is smaller
      /// than zero or larger than the number of parameters can be thrown.
      /// </exception>
      /// <exception cref="InvalidOperationException">When the input parameter
      /// is not set to GH_ParamAccess.item.
      /// </exception>
      public bool GetData<T>(string name, ref T destination)
      {
        // Resolves the name to an index and defers to the index overload, so the same checks
        // apply.
        int index = m_component.Params.IndexOfInputParam(name);
        return GetData<T>(index, ref destination);
      }

      /// <summary>
      /// Retrieves data from the input parameter at the specified position based around the current
      /// iteration status controls.
      /// </summary>
      /// <typeparam name="T">The type of storage sought for the input.</typeparam>
      /// <param name="index">The index of the input parameter to retrieve data for.</param>
      /// <param name="destination">A reference to a storage object for the data.</param>
      /// <returns>
      /// True if the operation succeeded. False if the operation failed in which case destination
      /// will remain unchanged.
      /// The most probable cause for this is an invalid cast.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">When index is smaller
      /// than zero or larger than the number of parameters can be thrown.
      /// </exception>
      /// <exception cref="InvalidOperationException">When the input parameter
      /// is not set to GH_ParamAccess.item.
      /// </exception>
      public bool GetData<T>(int index, ref T destination)
      {
        if (index < 0) { throw new IndexOutOfRangeException(string.Format("Input parameter index [{0}] too low for Component {1}.", index, m_component.Name)); }
        if (index >= m_inputCount) { throw new IndexOutOfRangeException(string.Format("Input parameter index [{0}] too high for Component {1}.", index, m_component.Name)); }
        // Access must be item, because list and tree inputs have their own getters.
        if (m_inputAccess[index] != GH_ParamAccess.item) { throw new InvalidOperationException("GetData() can only be called on a parameter with access set to GH_ParamAccess.item"); }

        System.Collections.IList list = m_list[index];
        // A null or empty branch returns false without touching destination or adding a message.
        if (list == null) { return false; }
        if (list.Count == 0) { return false; }

        // Current item of this input as left by item stepping. A length-2 input under LongestList
        // stays clamped at 1 once it overflows.
        int i = m_itemIndex[index];
        if (i < 0 | i >= list.Count) { Tracing.Assert(new System.Guid("{F428F6F1-56FD-4686-B110-41A6C6742900}"), "Data index is out of bounds: " + i); return false; }

        object item = list[i];
        // Null entries also return false quietly; only a failed cast produces a message.
        if (item == null) { return false; }

        if (CastData<T>(item, ref destination))
          return true;

        // Type names are shortened for the message, so a GH_Curve item requested as GH_Brep
        // reports 'Curve » Brep'.
        string bad_type_name = MungeTypeNameForGUI((item.GetType().Name));
        string good_type_name = MungeTypeNameForGUI((typeof(T).Name));

        m_component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Invalid cast: {0} » {1}", bad_type_name, good_type_name));
        return false;
      }

      /// <summary>
      /// Retrieves data from the input parameter at the specified position.
      /// </summary>
      /// <typeparam name="T">The type of list sought for the input.</typeparam>
      /// <param name="name">The name of the input parameter.</param>
      /// <param name="list">A list to contain the data.
      /// The list object must be constructed using the 'new' keyword before calling this method.
      /// </param>
      /// <returns>
      /// True if the operation succeeded. False if the operation failed in which case list
      /// will remain unchanged.
      /// The most probable cause for this is an invalid cast.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">When index is smaller
      /// than zero or larger than the number of parameters can be thrown.
      /// </exception>
      /// <exception cref="NullReferenceException">When list is null. To initialise the list
      /// object use the new operator.
      /// </exception>
      /// <exception cref="InvalidOperationException">When the input parameter
      /// is not set to GH_ParamAccess.list.</exception>
      public bool GetDataList<T>(string name, List<T> list)
      {
        int index = m_component.Params.IndexOfInputParam(name);
        return GetDataList<T>(index, list);
      }

      /// <summary>
      /// Retrieves data from the input parameter at the specified position.
      /// </summary>
      /// <typeparam name="T">The type of list sought for the input.</typeparam>
      /// <param name="index">The index of the input parameter to retrieve data for.</param>
      /// <param name="list">A list to contain the data.
      /// The list object must be constructed using the 'new' keyword before calling this method.
      /// </param>
      /// <returns>
      /// True if the operation succeeded. False if the operation failed in which case list
      /// will remain unchanged.
      /// The most probable cause for this is an invalid cast.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">When index is smaller
      /// than zero or larger than the number of parameters can be thrown.
      /// </exception>
      /// <exception cref="NullReferenceException">When list is null. To initialise the list
      /// object use the new operator.
      /// </exception>
      /// <exception cref="InvalidOperationException">When the input parameter
      /// is not set to GH_ParamAccess.list.</exception>
      public bool GetDataList<T>(int index, List<T> list)
      {
        if (index < 0) { throw new IndexOutOfRangeException(string.Format("Input parameter index [{0}] too low for Component {1}.", index, m_component.Name)); }
        if (index >= m_inputCount) { throw new IndexOutOfRangeException(string.Format("Input parameter index [{0}] too high for Component {1}.", index, m_component.Name)); }
        // A null destination list throws ArgumentNullException before the access check.
        if (list == null) { throw new ArgumentNullException("[list] is a null reference, GetDataList() can only be called with a constructed List<T>."); }
        if (m_inputAccess[index] != GH_ParamAccess.list) { throw new InvalidOperationException("GetDataList() can only be called on a parameter with access set to GH_ParamAccess.list"); }

        IList internal_list = m_list[index];
        // A missing branch returns false. An empty branch returns true with nothing added.
        if (internal_list == null) { return false; }

        Type input_type = m_component.Params.Input[index].Type;
        Type destination_type = typeof(T);
        // When the parameter's declared type equals T, the branch is cast to List<T> and appended
        // whole, without per-item conversion.
        if (input_type.Equals(destination_type))
        {
          list.AddRange((List<T>)m_list[index]);
        }
        else
        {
          // Capacity is raised once to fit the existing items plus the incoming ones.
          list.Capacity = list.Count + m_list[index].Count;

          // Null items are kept as default(T), so their positions line up with the branch. Items
          // that fail to convert are dropped with an error message, so the list can end up shorter
          // than the branch, and the method still returns true.
          foreach (object obj in m_list[index])
          {
            if (obj != null)
            {
              T temp = default(T);
              if (CastData<T>(obj, ref temp))
              {
                list.Add(temp);
                continue;
              }

              string bad_type_name = MungeTypeNameForGUI((obj.GetType().Name));
              string good_type_name = MungeTypeNameForGUI((typeof(T).Name));

              m_component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Invalid cast: {0} » {1}", bad_type_name, good_type_name));
              continue;
            }

            list.Add(default(T));
          }
        }

        // Spare capacity is trimmed away, including room reserved for dropped items.
        list.TrimExcess();
        return true;
      }

      /// <summary>
      /// Retrieves data from the input parameter at the specified position.
      /// </summary>
      /// <typeparam name="T">The Type of goo contained in the tree to acquire. Use Grasshopper.Kernel.Types.IGH_Goo for always successful fetches.</typeparam>
      /// <param name="name">The name of the input parameter.</param>
      /// <param name="tree">A structure that will contain the data.</param>
      /// <returns>
      /// True if the operation succeeded. False if the operation failed in which case list
      /// will remain unchanged.
      /// The most probable cause for this is an invalid type.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">When index is smaller
      /// than zero or larger than the number of parameters can be thrown.
      /// </exception>
      /// <exception cref="InvalidOperationException">When the input parameter
      /// is not set to GH_ParamAccess.list.</exception>
      [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
      public bool GetDataTree<T>(string name, out GH_Structure<T> tree) where T : IGH_Goo
      {
        int index = m_component.Params.IndexOfInputParam(name);
        return GetDataTree<T>(index, out tree);
      }

      /// <summary>
      /// Retrieves data from the input parameter at the specified position.
      /// </summary>
      /// <typeparam name="T">The Type of goo contained in the tree to acquire. Use Grasshopper.Kernel.Types.IGH_Goo for always successful fetches.</typeparam>
      /// <param name="index">The index of the input parameter to retrieve data for.</param>
      /// <param name="tree">A structure that will contain the data.
      /// The list object must be constructed using the 'new' keyword before calling this method.
      /// </param>
      /// <returns>
      /// True if the operation succeeded. False if the operation failed in which case list
      /// will remain unchanged.
      /// The most probable cause for this is an invalid type.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">When index is smaller
      /// than zero or larger than the number of parameters can be thrown.
      /// </exception>
      /// <exception cref="InvalidOperationException">When the input parameter
      /// is not set to GH_ParamAccess.list.</exception>
      [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
      public bool GetDataTree<T>(int index, out GH_Structure<T> tree) where T : IGH_Goo
      {
        if (index < 0) { throw new IndexOutOfRangeException(string.Format("Input parameter index [{0}] too low for Component {1}.", index, m_component.Name)); }
        if (index >= m_inputCount) { throw new IndexOutOfRangeException(string.Format("Input parameter index [{0}] too high for Component {1}.", index, m_component.Name)); }
        if (m_inputAccess[index] != GH_ParamAccess.tree) { throw new InvalidOperationException("GetDataTree() can only be called on a parameter with access set to GH_ParamAccess.tree"); }

        // Succeeds only when the stored structure is exactly GH_Structure<T>. The caller receives
        // that same structure object.
        if (m_inputData[index] is GH_Structure<T>)
        {
          tree = (GH_Structure<T>)m_inputData[index];
          return true;
        }

        // On a mismatch, tree is null and an assert reports both type names. No conversion is
        // attempted.
        tree = null;

        Type input_type = m_component.Params.Input[index].Type;
        Type destination_type = typeof(T);
        Tracing.Assert(new System.Guid("{E3F5A5D1-1385-4183-A280-6D605C7FF2A2}"), "GetDataTree() must be called with a correct Type Parameter since it does not perform translations." + System.Environment.NewLine + string.Format("The parameter at index ({0}) is of type: {1}", index, input_type.Name) + System.Environment.NewLine + string.Format("You requested type: {0}", destination_type.Name));

        return false;
      }

      /// <summary>
      /// Shortens type names for messages. 'IGH_QuickCast' gets a fixed label, 'GH_Point' becomes
      /// 'Point', 'IGH_Goo' becomes 'Goo', and other names pass through unchanged.
      /// </summary>
      private string MungeTypeNameForGUI(string name)
      {
        if (name.Equals("IGH_QuickCast")) { return "Primitive Data Type"; }
        if (name.StartsWith("GH_")) { return name.Substring(3); }
        if (name.StartsWith("IGH_")) { return name.Substring(4); }
        return name;
      }

      #endregion

      #region Single Item SetData overloads

      /// <summary>
      /// Assigns a value to an output parameter at the specified position.
      /// </summary>
      /// <param name="paramName">The name of the output parameter to assign this value to.</param>
      /// <param name="data">The value. The value is assigned to a GH_StructurePath.root path.</param>
      /// <returns>
      /// True if the operation succeeded. The most probable cause for failure is a
      /// mangled input. You should have the main functional part of your method
      /// skip work entirely if the return value is false.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">Thrown if index is smaller
      /// than zero or larger than the number of parameters.
      /// </exception>
      public bool SetData(string paramName, object data)
      {
        // Resolves the output name and defers to the index overload, which rejects negative
        // results.
        int index = m_component.Params.IndexOfOutputParam(paramName);
        return SetData(index, data);
      }

      /// <summary>
      /// Assigns a value to an output parameter at the specified position.
      /// </summary>
      /// <param name="index">The index of the output parameter to assign this value to.</param>
      /// <param name="data">The value. The value is assigned to a GH_StructurePath.root path.</param>
      /// <returns>
      /// True if the operation succeeded. The most probable cause for failure is a
      /// mangled input. You should have the main functional part of your method
      /// skip work entirely if the return value is false.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">Thrown if index is smaller
      /// than zero or larger than the number of parameters.
      /// </exception>
      public bool SetData(int index, object data)
      {
        // Uses the current target item index, so passes that share a path write consecutive items
        // into that branch.
        return SetData(index, data, m_target.Index);
      }

      /// <summary>
      /// Assigns a value to an output parameter at the specified position.
      /// </summary>
      /// <param name="index">The index of the output parameter to assign this value to.</param>
      /// <param name="data">The value. The value is assigned to a GH_StructurePath.root path.</param>
      /// <param name="indexOverride">An alternative item index to use.</param>
      /// <returns>
      /// True if the operation succeeded. The most probable cause for failure is a
      /// mangled input. You should have the main functional part of your method
      /// skip work entirely if the return value is false.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">Thrown if index is smaller
      /// than zero or larger than the number of parameters.
      /// </exception>
      public bool SetData(int index, object data, int indexOverride)
      {
        // Bad indices are reported and return false without marking the output.
        if (index < 0 || index >= m_outputCount) { Tracing.Assert(new System.Guid("{12C58BA1-ECC9-44df-98E6-15AE1D6D83B1}"), string.Format("Output parameter Index [{0}] too high or too low for Component {1}.", index, m_component.Name)); return false; }
        if (indexOverride < 0) { Tracing.Assert(new System.Guid("{5BBD57CA-FD29-4b06-A33C-33A1FB291E20}"), "item_index_override in GH_StructureIterator(Of T).SetData() cannot be negative."); return false; }

        // The output is marked assigned before the add, so even a failed add stops
        // EnsureAssignments from padding it.
        m_outputAssigned[index] = true;

        GH_Path path = m_target.Path;
        int sub = indexOverride;

        // For an output grafted earlier by SetDataList, the item index becomes a path level and
        // the item goes to slot 0. Path {0} with index 2 becomes {0;2}, item 0.
        if (m_target.Grafted[index]) { path = path.AppendElement(sub); sub = 0; }

        // Success is whatever the parameter's AddVolatileData reports for this value.
        return Output(index).AddVolatileData(path, sub, data);
      }

      #endregion

      #region SetDataList overloads

      /// <summary>
      /// Assigns a number of data items to an output parameter at the specified position.
      /// </summary>
      /// <param name="name">The index of the output parameter to assign this value to.</param>
      /// <param name="list">A length of objects made available for output.</param>
      /// <returns>
      /// True if the operation succeeded. The most probable cause for failure is a
      /// mangled input. You should have the main functional part of your method
      /// skip work entirely if the return value is false.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">Thrown if index is smaller
      /// than zero or larger than the number of parameters.
      /// </exception>
      public bool SetDataList(string name, IEnumerable list)
      {
        int index = m_component.Params.IndexOfOutputParam(name);
        // A negative lookup result is reported here before any output is touched.
        if (index < 0) { Tracing.Assert(new System.Guid("{09911DD2-F487-4990-AB21-9E59684759B9}"), string.Format("Parameter \"{0}\" does not exist.", name)); return false; }

        return SetDataList(index, list);
      }

      /// <summary>
      /// Assigns a number of data items to an output parameter at the specified position.
      /// </summary>
      /// <param name="index">The index of the output parameter to assign this value to.</param>
      /// <param name="list">A length of objects made available for output.</param>
      /// <returns>
      /// True if the operation succeeded. The most probable cause for failure is a
      /// mangled input. You should have the main functional part of your method
      /// skip work entirely if the return value is false.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">Thrown if index is smaller
      /// than zero or larger than the number of parameters.
      /// </exception>
      public bool SetDataList(int index, IEnumerable list)
      {
        return SetDataList(index, list, m_target.Index);
      }

      /// <summary>
      /// Assigns a number of data items to an output parameter at the specified position.
      /// </summary>
      /// <param name="index">The index of the output parameter to assign this value to.</param>
      /// <param name="list">A length of objects made available for output.</param>
      /// <param name="itemIndexOverride">An alternative item index to use for any data in the list.</param>
      /// <returns>
      /// True if the operation succeeded. The most probable cause for failure is a
      /// mangled input. You should have the main functional part of your method
      /// skip work entirely if the return value is false.
      /// </returns>
      /// <exception cref="IndexOutOfRangeException">Thrown if index is smaller
      /// than zero or larger than the number of parameters.
      /// </exception>
      public bool SetDataList(int index, IEnumerable list, int itemIndexOverride)
      {
        // The bound is Params.Output.Count at call time, not the count recorded in the
        // constructor.
        if (index < 0 || index >= m_component.Params.Output.Count) { Tracing.Assert(new System.Guid("{7CD6516D-83D6-4c86-B8AB-EE6D7A783B7C}"), string.Format("Output parameter Index [{0}] too high or too low for Component {1}.", index, m_component.Name)); return false; }
        if (itemIndexOverride < 0) { Tracing.Assert(new System.Guid("{C3306B8E-7FB0-4130-91DE-10248C70024F}"), "item_index_override in GH_StructureIterator(Of T).SetData() cannot be negative."); return false; }

        IGH_Param param = Output(index);

        m_outputAssigned[index] = true;

        GH_Path path = m_target.Path;
        int subHponent = itemIndexOverride;

        // With any item input, each call's list gets its own sub-branch: target path {0} with item
        // index 2 gives {0;2}. Graft runs on the sub path and, when it exists, on the plain target
        // path. The output is then flagged grafted, so SetData and ParameterTargetPath also append
        // the item index until the path next changes.
        if (!(m_allLists))
        {
          GH_Path subHponentPath = path.AppendElement(subHponent);
          param.VolatileData.Graft(GH_GraftMode.GraftAll, subHponentPath);
          if (param.VolatileData.PathExists(path)) { param.VolatileData.Graft(GH_GraftMode.GraftAll, path); }
          m_target.Grafted[index] = true;
          path = subHponentPath;
        }

        // EnsureAssignments calls this method with a null list for unset list or grafted outputs.
        return param.AddVolatileDataList(path, list);
      }

      #endregion

      #region SetDataTree overloads

      /// <summary>
      /// Assigns a DataTree to an output parameter at the specified position.
      /// The existing contents of the DataTarget are replace by the new data tree.
      /// </summary>
      /// <param name="index">The index of the output parameter to assign this tree to.</param>
      /// <param name="tree">A structure containing the data.</param>
      public bool SetDataTree(int index, IGH_DataTree tree)
      {
        if (index < 0 || index >= m_outputCount) { Tracing.Assert(new System.Guid("{E6A84E37-651D-414b-ACFF-16A1A790F5B4}"), string.Format("Output parameter Index [{0}] too high or too low for Component {1}.", index, m_component.Name)); return false; }

        IGH_Param param = m_component.Params.Output[index];
        if (param == null) { Tracing.Assert(new System.Guid("{1D14E997-C203-4de5-9472-60B4118D1824}"), string.Format("Output parameter Index [{0}] does not exist.", index)); return false; }

        m_outputAssigned[index] = true;

        // The tree merges itself into the parameter. The target path and item index are not used.
        return tree.MergeWithParameter(param);
      }

      /// <summary>
      /// Assigns a DataTree to an output parameter at the specified position.
      /// The existing contents of the DataTarget are replace by the new data tree.
      /// </summary>
      /// <param name="index">The index of the output parameter to assign this tree to.</param>
      /// <param name="tree">A structure containing the data.</param>
      public bool SetDataTree(int index, IGH_Structure tree)
      {
        if (index < 0 || index >= m_outputCount) { Tracing.Assert(new System.Guid("{E6A84E37-651D-414b-ACFF-16A1A790F5B4}"), string.Format("Output parameter Index [{0}] too high or too low for Component {1}.", index, m_component.Name)); return false; }

        IGH_Param param = m_component.Params.Output[index];
        if (param == null) { Tracing.Assert(new System.Guid("{1D14E997-C203-4de5-9472-60B4118D1824}"), string.Format("Output parameter Index [{0}] does not exist.", index)); return false; }

        m_outputAssigned[index] = true;

        // Copies every branch to the output at its own path, ignoring the iteration's target path.
        // It returns true whatever each branch add reports.
        for (int i = 0; i <= tree.PathCount - 1; i++)
        {
          param.AddVolatileDataList(tree.Path(i), tree.Branch(i));
        }
        return true;
      }

      /// <summary>
      /// Merges a Grasshopper structure containing native Rhino geometry to a single output parameter at the current iteration position.
      /// </summary>
      /// <typeparam name="Q">The type of geometry to insert. This must be an existing Grasshopper goo wrapper type.</typeparam>
      /// <param name="index">The index of the output parameter to assign this tree to.</param>
      /// <param name="source">The source geometry. This may have a different structure from the output tree.</param>
      /// <param name="overwrite">If set to true, the existing contents of the output parameter are discarded. If set to false, the geometry is merged with the existing output data.</param>
      public bool BlitData<Q>(int index, GH_Structure<Q> source, bool overwrite) where Q : IGH_Goo
      {
        if (index < 0 || index >= m_outputCount) { Tracing.Assert(new System.Guid("{8AC7D585-F7FE-413d-AA4D-F4A3BC895815}"), string.Format("Output parameter Index [{0}] too high or too low for Component {1}.", index, m_component.Name)); return false; }

        IGH_Param param = m_component.Params.Output[index];
        if (param == null) { Tracing.Assert(new System.Guid("{8AC7D585-F7FE-413d-AA4D-F4A3BC895815}"), string.Format("Output parameter Index [{0}] does not exist.", index)); return false; }

        IGH_Structure data = param.VolatileData;
        if (data == null) { Tracing.Assert(new System.Guid("{97A554C9-26AA-4c86-8C8C-028F4793CB05}"), string.Format("Volatile Data for output parameter index [{0}] hasn't been instantiated yet.", index)); return false; }
        // The output's stored structure must be exactly GH_Structure<Q>, since no conversion is
        // done.
        if (!(data is GH_Structure<Q>)) { Tracing.Assert(new System.Guid("{A24DB009-1A97-4f70-A337-EC4A1B4BCF29}"), string.Format("Output parameter index [{0}] is of a different type.", index)); return false; }

        m_outputAssigned[index] = true;

        GH_Structure<Q> tree = (GH_Structure<Q>)data;

        // overwrite clears the whole output, including data added in earlier passes.
        if (overwrite) tree.Clear();

        // With overwrite set, a null source simply leaves the output empty.
        if (source != null) tree.MergeStructure(source);

        return true;
      }

      #endregion

      #region Grafted and Assigned - related methods

      /// <summary>
      /// Reset Grafted flags for all output parameters before iteration starts.
      /// </summary>
      public void ResetGraftedFlags()
      {
        // Allocated on first use, sized to the output count at that time.
        if (m_target.Grafted == null)
        {
          if (m_outputCount == 0) { m_target.Grafted = new bool[0]; }
          else { m_target.Grafted = new bool[m_outputCount]; }
        }

        for (int i = 0; i <= m_outputCount - 1; i++)
        {
          m_target.Grafted[i] = false;
        }
      }

      /// <summary>
      /// Reset Assigned flags for all output parameters before iteration starts.
      /// </summary>
      public void ResetAssignedFlags()
      {
        // The solve loops call this before every SolveInstance.
        for (int i = 0; i <= m_outputCount - 1; i++)
        {
          m_outputAssigned[i] = false;
        }
      }

      /// <summary>
      /// Ensure that any non-assigned outputs have been given null values.
      /// The component solution calls this method after each iteration.
      /// </summary>
      public void EnsureAssignments()
      {
        // Stays true unless some required item input has an empty current branch. It picks between
        // padding unset item outputs with a null item or with a null list call.
        bool nullHponent = true;

        for (int i = 0; i <= m_inputCount - 1; i++)
        {
          if (m_listLength[i] > 0) continue;
          if (m_inputAccess[i] != GH_ParamAccess.item) continue;
          if (Input(i).Optional) continue;
          nullHponent = false; break;
        }

        for (int j = 0; j <= m_outputCount - 1; j++)
        {

          bool assigned = m_outputAssigned[j];
          if (assigned) continue;

          // Unset list outputs, and any output grafted since the last path change, get SetDataList
          // with null at the target position.
          if (m_outputAccess[j] == GH_ParamAccess.list || (m_target.Grafted[j]))
          {
            SetDataList(j, null);
          }
          else if (m_outputAccess[j] != GH_ParamAccess.tree)
          {
            if (nullHponent) { SetData(j, null); }
            else { this.Output(j).AddVolatileDataList(m_target.Path, null); }
          }
        }
      }

      #endregion

      #region Utility functions

      /// <summary>
      /// Removes any null references in a given sublist.
      /// </summary>
      /// <typeparam name="T">The type of objects contained in the list.</typeparam>
      /// <param name="L">The input list.</param>
      /// <returns>A new clean list without any null references.</returns>
      /// <exception cref="ArgumentNullException">When L is null.</exception>
      [SuppressMessage("Microsoft.Design", "CA2201:DoNotRaiseReservedExceptionTypes")]
      public List<T> Util_RemoveNullRefs<T>(List<T> L)
      {
        // These helpers forward to GH_ListUtil unchanged and use no iterator state.
        return GH_ListUtil.RemoveNullRefs(L);
      }

      /// <summary>
      /// Count the number of null references in a list.
      /// </summary>
      /// <typeparam name="T">The type of objects contained in the list.</typeparam>
      /// <param name="L">The input list.</param>
      /// <returns>The number of null references contained in the list.</returns>
      /// <exception cref="ArgumentNullException">When L is null.</exception>
      [SuppressMessage("Microsoft.Design", "CA2201:DoNotRaiseReservedExceptionTypes")]
      public int Util_CountNullRefs<T>(List<T> L)
      {
        return GH_ListUtil.CountNullRefs(L);
      }

      /// <summary>
      /// Count the number of non-null references in a list.
      /// </summary>
      /// <typeparam name="T">The type of objects contained in the list.</typeparam>
      /// <param name="L">The input list.</param>
      /// <returns>The number of non-null references contained in the list.</returns>
      /// <exception cref="ArgumentNullException">When L is null.</exception>
      [SuppressMessage("Microsoft.Design", "CA2201:DoNotRaiseReservedExceptionTypes")]
      public int Util_CountNonNullRefs<T>(List<T> L)
      {
        return GH_ListUtil.CountNonNullRefs(L);
      }

      /// <summary>
      /// Ensures the count of non-null references in a list.
      /// </summary>
      /// <typeparam name="T">The type of objects contained in the list.</typeparam>
      /// <param name="L">The input list.</param>
      /// <param name="N">The number of non-null references to ensure.</param>
      /// <returns>True if the count matched the requested amount. False if the list had to be extended.</returns>
      /// <exception cref="ArgumentNullException">When L is null.</exception>
      [SuppressMessage("Microsoft.Design", "CA2201:DoNotRaiseReservedExceptionTypes")]
      public bool Util_EnsureNonNullCount<T>(List<T> L, int N)
      {
        return GH_ListUtil.EnsureNonNullCount(L, N);
      }

      /// <summary>
      /// Retrieves the first non-null item available in a list.
      /// </summary>
      /// <typeparam name="T">The type of objects contained in the list.</typeparam>
      /// <param name="L">The input list.</param>
      /// <returns>The non-null item with the smallest list index. Or -1 if no non-null items were found.</returns>
      /// <exception cref="ArgumentNullException">When L is null.</exception>
      [SuppressMessage("Microsoft.Design", "CA2201:DoNotRaiseReservedExceptionTypes")]
      public int Util_FirstNonNullItem<T>(List<T> L)
      {
        return GH_ListUtil.FirstNonNullItem(L);
      }

      #endregion
    }
  }
}
