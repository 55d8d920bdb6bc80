/*
 * Hidden component that forwards one of several input trees to a single tree output, chosen by an
 * integer gate on input 0, with stream n stored at input n + 1. It implements
 * IGH_VarParamComponent. IsVariableParam says which inputs a parameter manager may treat as
 * variable, ConstructVariable builds each new stream with its numbered name, and
 * ParametersModified renumbers and reflags all streams after any change. Its two default streams
 * are registered directly with tree access. SolveInstance blits the whole selected tree on the
 * first iteration only and leaves the output nickname unchanged.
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
  /// <summary>
  /// Hidden from the component tabs through Exposure, but it keeps its own GUID, name and
  /// behaviour.
  /// </summary>
  public class GH_StreamFilterComponent_OBSOLETE : GH_Component, IGH_VarParamComponent

  {
    /// <summary>
    /// Initializes a new instance of the GH_StreamFilterComponent_OBSOLETE class.
    /// </summary>
    public GH_StreamFilterComponent_OBSOLETE()
      : base("Stream Filter", "Filter", "Filters a collection of input streams", "Sets", "Tree")
    { }
    #region registration methods

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Gate", "G", "Index of Gate stream", GH_ParamAccess.item, 0);
      // Tree access lets each stream's full tree be read as one structure. The nicknames '0' and
      // '1' are the gate values that select these streams.
      pManager.AddGenericParameter("Stream 0", "0", "Input stream at index 0", GH_ParamAccess.tree);
      pManager.AddGenericParameter("Stream 1", "1", "Input stream at index 1", GH_ParamAccess.tree);

      // Streams are optional, so unconnected streams are allowed. Their nicknames are locked
      // because they encode the stream index.
      pManager[1].Optional          = true;
      pManager[2].Optional          = true;
      pManager[1].MutableNickName   = false;
      pManager[2].MutableNickName   = false;
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Stream", "S", "Filtered stream", GH_ParamAccess.tree);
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
      // Gap logic is off and only iteration 0 does work, because that single pass already copies
      // the whole chosen tree.
      DA.DisableGapLogic();
      if (DA.Iteration > 0) return;

      // An error is raised for several gate values, yet the solve continues with whichever value
      // GetData returns.
      if (Params.Input[0].VolatileDataCount > 1) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Filter component can only operate on a single Filter Index value.");

      int filter = -1;
      // A missing gate value ends the solve with the output left empty.
      if (!DA.GetData(0, ref filter)) return;
      if (filter < 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Filter index too low."); return; }
      // With the gate plus four streams, Count is 5, so gates 0 to 3 are accepted and 4 reports
      // 'too high'.
      if (filter >= Params.Input.Count - 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Filter index too high."); return; }

      // The + 1 skips the gate input: gate 0 reads Params.Input[1].
      GH_Structure<IGH_Goo> stream = Params.Input[filter + 1].VolatileData as GH_Structure<IGH_Goo>;
      DA.BlitData(0, stream, true);
    }
    #endregion

    #region Component Parameters

    public override GH_Exposure Exposure
    {
      // Hidden keeps it out of the component tabs.
      get { return GH_Exposure.hidden; }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Res_ObjectIcons.Obj_StreamFilter_24x24;
      }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{3E5582A1-901A-4f7c-B58D-F5D7E3166124}"); }
    }

    protected override string HelpDescription
    {
      get
      {
        return Description + " This component acts like a railroad switch, only one of the input " +
          "streams is allowed to flow to the output parameter. You cannot change the names of the " +
          "input parameters since they represent the filter index value. <BR> " + Environment.NewLine +
          "You can add any number of input gates through the [Input Manager] option in the menu.";
      }
    }
    #endregion

    #region IGH_VarParamComponent Members

    public bool IsInputVariable
    {
      get { return true; }
    }

    public bool IsOutputVariable
    {
      get { return false; }
    }

    public bool IsVariableParam(GH_VarParamEventArgs e)
    {
      if (e.Side != GH_VarParamSide.Input) return false;
      // Indices 0 to 2, which hold the gate and the two default streams, are never reported as
      // variable; only later inputs are.
      if (e.Index < 3) return false;

      return true;
    }

    public IGH_Param ConstructVariable(GH_VarParamEventArgs e)
    {
      Param_GenericObject par        = new Param_GenericObject();
      // The - 1 turns the parameter position into its stream number, so a parameter at index 3 is
      // named 'Stream 2' with nickname '2'.
      par.NickName                   = string.Format("{0}", e.Index - 1);
      par.Name                       = string.Format("Stream {0}", e.Index - 1);
      par.Description                = string.Format("Input stream at index {0}", e.Index - 1);
      par.MutableNickName            = false;
      par.Optional                   = true;
      return par;
    }

    /// <summary>
    /// After any input change every parameter from index 1 is renamed and reflagged. This keeps the
    /// numbers consecutive when a stream is removed from the middle.
    /// </summary>
    public void ParametersModified(GH_VarParamSide side)
    {
      if (side != GH_VarParamSide.Input) return;

      for (int i = 1; i <= Params.Input.Count - 1; i++)
      {
        Params.Input[i].NickName = string.Format("{0}", i - 1);
        Params.Input[i].Name = string.Format("Stream {0}", i - 1);
        Params.Input[i].Description = string.Format("Input stream at index {0}", i - 1);
        Params.Input[i].MutableNickName = false;
        Params.Input[i].Optional = true;
      }
    }

    /// <summary>
    /// Does nothing; the manager is used as constructed.
    /// </summary>
    public void ManagerConstructed(GH_VarParamSide side, GH_VariableParameterManager manager)
    {
    }
    #endregion
  }
}
