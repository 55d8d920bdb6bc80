/*
 * Routes one of several input data trees to a single tree output, chosen by an integer gate read
 * from input 0. Inputs 1 onward are the streams, so gate value g selects input g + 1. The
 * variable-parameter members let users insert or remove streams, and VariableParameterMaintenance
 * then renumbers every stream and resets its flags so that labels match the gate values.
 * SolveInstance works only on the first iteration. It copies the chosen input's whole volatile
 * tree to the output and writes the chosen index into the output nickname.
 */
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using System;
using System.Drawing;

namespace Grasshopper.Kernel.Components
{
  /// <summary>
  /// Defines a Grasshopper component that acts like a railroad switch, only one of the input streams is allowed to flow to the output parameter.
  /// </summary>
  public class GH_StreamFilterComponent : GH_Component, IGH_VariableParameterComponent
  {
    /// <summary>
    /// Initializes a new instance of the GH_StreamFilterComponent class.
    /// </summary>
    public GH_StreamFilterComponent()
      : base("Stream Filter", "Filter", "Filters a collection of input streams", "Sets", "Tree")
    { }
    #region registration methods

    /// <summary>
    /// Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // The gate defaults to 0, so a new component passes stream 0 through. The two streams are
      // registered with empty names and item access; VariableParameterMaintenance, called from
      // RegisterOutputParams, gives them numbered names and tree access.
      pManager.AddIntegerParameter("Gate", "G", "Index of Gate stream", GH_ParamAccess.item, 0);
      pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.item);
      pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.item);
    }

    /// <summary>
    /// Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Stream", "S", "Filtered stream", GH_ParamAccess.tree);

      // Called at the end of output registration so that the output parameter and the streams
      // registered as inputs all receive their fixed names, flags and tree access.
      VariableParameterMaintenance();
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
      // Reset to the '?' form first, so every early return below leaves the output marked as
      // having no selected stream.
      Params.Output[0].NickName = "S(?)";

      // Gap logic is off and later iterations return at once, because the first iteration already
      // blits the entire selected tree.
      DA.DisableGapLogic();
      if (DA.Iteration > 0) return;

      // Several gate values raise an error but do not stop the solve; it continues with the value
      // GetData returns.
      if (Params.Input[0].VolatileDataCount > 1) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Filter component can only operate on a single Filter Index value.");

      int filter = -1;
      // Without a usable gate value the method returns with no output data and the nickname left
      // as 'S(?)'.
      if (!DA.GetData(0, ref filter)) return;
      if (filter < 0) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Filter index too low."); return; }
      // Input.Count - 1 is the number of streams. With the gate plus three streams, Count is 4, so
      // gates 0 to 2 are valid and gate 3 is rejected.
      if (filter >= Params.Input.Count - 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Filter index too high."); return; }

      // Streams start at input index 1, hence the + 1: gate 2 reads Params.Input[3]. The tree is
      // taken straight from the parameter's volatile data rather than through DA.
      GH_Structure<IGH_Goo> stream = Params.Input[filter + 1].VolatileData as GH_Structure<IGH_Goo>;
      DA.BlitData(0, stream, true);

      // Reached only when a stream was blitted; gate 1 gives 'S(1)'.
      Params.Output[0].NickName = string.Format("S({0})", filter);
    }
    #endregion

    #region Component Parameters

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quinary | GH_Exposure.dropdown; }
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
      get { return new Guid("{EEAFC956-268E-461d-8E73-EE05C6F72C01}"); }
    }

    protected override string HelpDescription
    {
      get
      {
        return Description + " This component acts like a railroad switch, only one of the input " +
          "streams is allowed to flow to the output parameter. You cannot change the names of the " +
          "input parameters since they represent the filter index value.";
      }
    }
    #endregion

    #region IGH_VariableParameterComponent Members

    /// <summary>
    /// Streams may be inserted anywhere except in front of the gate at index 0. The output side
    /// stays fixed at one parameter.
    /// </summary>
    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Output) return false;
      if (index == 0) return false;
      return true;
    }

    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      if (side == GH_ParameterSide.Output) return false;
      if (index == 0) return false;
      // A count of 3 is the gate plus two streams, so removal is refused once only two streams
      // remain.
      if (Params.Input.Count <= 3) return false;
      return true;
    }

    /// <summary>
    /// Each new stream starts as a plain generic parameter; its name, access and flags come from
    /// VariableParameterMaintenance.
    /// </summary>
    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      return new Param_GenericObject();
    }

    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      return true;
    }

    public void VariableParameterMaintenance()
    {
      if (Params.Output.Count > 0)
      {
        // Locked because SolveInstance writes this nickname on each solve.
        Params.Output[0].MutableNickName = false;
        Params.Output[0].Access = GH_ParamAccess.tree;
      }

      // Starts at 1 to skip the gate, and names input i as stream i - 1 so that each label equals
      // the gate value that selects it. After a parameter is inserted at index 2, the old 'Stream
      // 1' moves to input 3 and is relabelled 'Stream 2'.
      for (int i = 1; i <= Params.Input.Count - 1; i++)
      {
        IGH_Param var   = Params.Input[i];
        var.Optional        = true;
        var.MutableNickName = false;
        var.Access = GH_ParamAccess.tree;

        var.Name            = string.Format("Stream {0}", i - 1);
        var.NickName        = string.Format("{0}", i - 1);
        var.Description     = string.Format("Input stream at index {0}", i - 1);
      }
    }

    #endregion
  }
}
