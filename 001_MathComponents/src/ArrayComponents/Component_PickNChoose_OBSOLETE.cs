/*
 * Builds one output list from an integer pattern: for each pattern position i it takes item i of
 * the stream named by that entry, so the position and the stream number together choose the item.
 * Input 0 holds the pattern and every later input is a stream, numbered one less than its
 * parameter index. Streams can be added and removed through the variable-parameter interface.
 * After every change the stream inputs are renamed so their labels match that numbering.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System.Windows.Forms;
using Rhino.Geometry;
using MathComponents.Properties;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_PickNChoose_OBSOLETE : GH_Component, IGH_VarParamComponent
  {
    /// <summary>
    /// Initializes a new instance of the Component_PickNChoose_OBSOLETE class.
    /// </summary>
    public Component_PickNChoose_OBSOLETE()
      : base("Pick'n'Choose", "P'n'C", "Pick and choose from a set of input lists.", "Sets", "List")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Pattern", "P", "Pick pattern of input indices", GH_ParamAccess.list);
      pManager.AddGenericParameter("Stream 0", "0", "Input stream 0", GH_ParamAccess.list);
      pManager.AddGenericParameter("Stream 1", "1", "Input stream 1", GH_ParamAccess.list);

      // Nicknames are locked because FixParameterFields regenerates them from the parameter
      // position.
      pManager[1].MutableNickName = false;
      pManager[2].MutableNickName = false;

      pManager[1].Optional = true;
      pManager[2].Optional = true;

      Param_Integer param = (Param_Integer)pManager[0];
      // The default pattern {0, 1} picks alternately from the two default streams.
      param.SetPersistentData(new object[] { 0, 1 });

    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Result", "R", "Picked result", GH_ParamAccess.list);
    }
    protected override string HelpDescription
    {
      get
      {
        return Description +
          " The pattern is specified as a list of index values (integers) that define the order in which input data is collected. For example, imagine three input streams: <BR><BR>" +
          " \r\n" +
          "<code>\r\n" +
          "(0) = {A;B;C;D;E;F} <BR>\r\n" +
          "(1) = {K;L;M;N;O;P} <BR>\r\n" +
          "(2) = {U;V;W;X;Y;Z} </code><BR><BR>\r\n" +
          "When we pick from these three streams using this pattern {0, 1, 0, 1, 2, 2} we'll get the following output stream:<BR><BR>\r\n" +
          "<code> {A;L;C;N;Y;Z} </code>";
      }
    }
    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<int> pattern = new List<int>();

      if (!DA.GetDataList(0, pattern))
        return;
      if (pattern.Count == 0)
        return;

      //' Iterate over all input parameters, build streams.
      List<List<IGH_Goo>> streams = new List<List<IGH_Goo>>();
      // Stream k is parameter k + 1. The result of GetDataList is ignored, so an input without
      // data leaves its list empty rather than ending the solve.
      for (int Peram = 1; Peram <= Params.Input.Count - 1; Peram++)
      {
        //' Collect data from stream p
        List<IGH_Goo> items = new List<IGH_Goo>();
        DA.GetDataList(Peram, items);
        streams.Add(items);
      }

      List<IGH_Goo> output = new List<IGH_Goo>();
      for (int i = 0; i <= pattern.Count - 1; i++)
      {
        int stream = pattern[i];

        // An entry that names no stream raises a warning and adds nothing, so the output becomes
        // shorter than the pattern and every later result moves up one place.
        if (stream < 0 || stream >= streams.Count)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Pattern index is out of range");
          continue;
        }

        List<IGH_Goo> str = streams[stream];

        // The item index is the pattern position, not a per-stream count: with pattern {0, 1, 0,
        // 1, 2, 2}, position 4 reads item 4 of stream 2, which is Y in the help example. A stream
        // shorter than the position gives a null in its place, which keeps the output aligned with
        // the pattern.
        if (i >= str.Count)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input stream too short for pattern");
          output.Add(null);
          continue;
        }

        output.Add(str[i]);

      }

      DA.SetDataList(0, output);

      return;

    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    protected override Bitmap Icon
    {
      get { return Resources.PickNChoose_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{4356EF8F-0CA1-4632-9C39-9E6DCD2B9496}"); }
    }

    #region varparam support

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
      // Parameters 0 to 2, the pattern and the two default streams, are fixed; only inputs from
      // index 3 on count as variable.
      if (e.Index < 3) return false;

      return true;
    }

    /// <summary>
    /// index is the parameter index, so parameter 3 becomes "Stream 2" with nickname "2".
    /// </summary>
    private void FixParameterFields(IGH_Param param, int index)
    {
      param.NickName = string.Format("{0}", index - 1);
      param.Name = string.Format("Stream {0}", index - 1);
      param.Description = string.Format("Input stream {0}", index - 1);
      param.Access = GH_ParamAccess.list;
      param.MutableNickName = false;
      param.Optional = true;
    }

    public IGH_Param ConstructVariable(GH_VarParamEventArgs e)
    {
      Param_GenericObject param = new Param_GenericObject();
      FixParameterFields(param, e.Index);
      return param;
    }

    public void ManagerConstructed(GH_VarParamSide side, Grasshopper.GUI.GH_VariableParameterManager manager)
    { }
    /// <summary>
    /// Renumbering every stream after any change keeps the labels contiguous, for example after a
    /// middle stream is removed.
    /// </summary>
    public void ParametersModified(GH_VarParamSide side)
    {
      if (side == GH_VarParamSide.Input)
      {
        // Fix all fields
        for (int i = 1; i <= Params.Input.Count - 1; i++)
        {
          FixParameterFields(Params.Input[i], i);
        }
      }
    }
    #endregion

  }
}
