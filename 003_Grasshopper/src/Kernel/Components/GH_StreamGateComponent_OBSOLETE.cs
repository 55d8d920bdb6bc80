/*
 * Sends one input tree to exactly one of several outputs, chosen by an integer gate on input 1;
 * the other outputs are given no data on that solve. Outputs are numbered from 0, and each
 * output's index equals the gate value that selects it. The variable-parameter members let a
 * manager add outputs beyond the first two and then renumber all of them. SolveInstance reads the
 * gate, checks it against the output count and blits the whole input tree once, on the first
 * iteration.
 */
using System;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using Grasshopper.GUI;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using System.Drawing;

namespace Grasshopper.Kernel.Components
{
  public class GH_StreamGateComponent_OBSOLETE : GH_Component, IGH_VarParamComponent

  {
    /// <summary>
    /// Initializes a new instance of the GH_StreamGateComponent_OBSOLETE class.
    /// </summary>
    public GH_StreamGateComponent_OBSOLETE()
      : base("Stream Gate", "Gate", "Redirects a stream into specific outputs.", "Sets", "Tree")
    { }
    #region registration methods

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // The stream is added with item access and switched to tree access below, so the full input
      // tree is read. The gate defaults to 0.
      pManager.AddGenericParameter("Stream", "S", "Input stream", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Gate", "G", "Gate index of output stream", GH_ParamAccess.item, 0);

      pManager[0].Access = GH_ParamAccess.tree;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      // Two targets exist by default. Their nicknames are locked because they are the gate values
      // that select them.
      pManager.AddGenericParameter("Target 0", "0", "Output for Gate index 0", GH_ParamAccess.item);
      pManager.AddGenericParameter("Target 1", "1", "Output for Gate index 1", GH_ParamAccess.item);

      pManager[0].MutableNickName = false;
      pManager[1].MutableNickName = false;
    }
    #endregion
    #region solution methods

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">
    /// The DA object is used to retrieve from inputs and store in outputs.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Gap logic is disabled and later iterations return, because the whole tree is sent in a
      // single blit on iteration 0.
      DA.DisableGapLogic();
      if (DA.Iteration > 0) return;

      // Multiple gate values raise an error, but the solve still goes on with the value GetData
      // yields.
      if (Params.Input[1].VolatileDataCount > 1) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Gate component can only operate on a single Gate Index value.");

      int gate = -1;
      if (!DA.GetData(1, ref gate)) return;
      if (gate < 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Gate index too low."); return; }
      // Outputs hold only targets, so no offset applies: with three outputs, gates 0 to 2 are
      // valid and 3 is rejected.
      if (gate >= Params.Output.Count) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Gate index too high."); return; }
      
      GH_Structure<IGH_Goo> stream = Params.Input[0].VolatileData as GH_Structure<IGH_Goo>;
      // The tree is written to the output whose index equals the gate, so gate 1 fills Target 1
      // and leaves Target 0 empty.
      DA.BlitData(gate, stream, true);
    }
    #endregion

    #region Component Parameters
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Res_ObjectIcons.Obj_StreamGate_24x24;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{D6313940-216B-487f-B511-6C8A5B87EAE7}"); }
    }

    protected override string HelpDescription
    {
      get
      {
        return Description + " This component acts like a railroad switch, the input is allowed to " +
          "flow to only a single output parameter. You cannot change the names of the " +
          "output parameters since they represent the gate index value. <BR> " + Environment.NewLine +
          "You can add any number of output gates through the [Output Manager] option in the menu.";
      }
    }
    #endregion
    #region IGH_VarParamComponent Members

    public bool IsInputVariable
    {
      get { return false; }
    }

    public bool IsOutputVariable
    {
      get { return true; }
    }

    public bool IsVariableParam(GH_VarParamEventArgs e)
    {
      if (e.Side != GH_VarParamSide.Output) return false;
      // Targets 0 and 1 are never variable; only outputs added after them are.
      if (e.Index < 2) return false;

      return true;
    }

    public IGH_Param ConstructVariable(GH_VarParamEventArgs e)
    {
      Param_GenericObject par        = new Param_GenericObject();
      // Output index and gate number are the same, so a new output at index 2 becomes 'Target 2'
      // with nickname '2'.
      par.NickName                   = string.Format("{0}", e.Index);
      par.Name = string.Format("Target {0}", e.Index);
      par.Description = string.Format("Output for Gate index {0}", e.Index);
      par.MutableNickName            = false;
      return par;
    }

    public void ParametersModified(GH_VarParamSide side)
    {
      if (side != GH_VarParamSide.Output) return;

      // Starts at 0 because the outputs contain no gate, and rewrites every name so that labels
      // stay consecutive after outputs are added or removed.
      for (int i = 0; i <= Params.Output.Count - 1; i++)
      {
        Params.Output[i].NickName = string.Format("{0}", i);
        Params.Output[i].Name = string.Format("Target {0}", i);
        Params.Output[i].Description = string.Format("Output for Gate index {0}", i);
        Params.Output[i].MutableNickName = false;
      }
    }

    public void ManagerConstructed(GH_VarParamSide side, GH_VariableParameterManager manager)
    {
    }
    #endregion
  }
}
