/*
 * Interleaves input streams by repeating an integer pattern. Each entry pulls the next unread item
 * from the stream it names, with per-stream counters that carry over from pass to pass. A pass is
 * kept only if it produced real data, so weaving stops at the first pass in which every named
 * stream is spent. The Insert nulls menu toggle, which is saved and loaded with the document,
 * picks between null placeholders and skipping for exhausted streams or bad indices. Stream inputs
 * are managed through IGH_VarParamComponent and relabelled after every change. The class is
 * hidden, and its ComponentGuid is the UpgradeFrom value of Upgrade_WeaveComponent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using MathComponents.Properties;


namespace MathComponents.ArrayComponents
{
  public class Component_Weave_OBSOLETE : GH_Component,  IGH_VarParamComponent
  {
    /// <summary>
    /// When true, gaps in a pass become null entries instead of being skipped.
    /// </summary>
    protected bool m_nullGaps = false;
    /// <summary>
    /// Initializes a new instance of the Component_Weave_OBSOLETE class.
    /// </summary>
    public Component_Weave_OBSOLETE()
      : base(
        "Weave", "Weave",
        "Weave a set of input streams using a custom pattern.",
        "Sets", "List"
      )
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Pattern", "P",
        "Weave pattern of input indices", GH_ParamAccess.list);
      pManager.AddGenericParameter("Stream 0", "0",
        "Input stream 0", GH_ParamAccess.list);
      pManager.AddGenericParameter("Stream 1", "1",
        "Input stream 1", GH_ParamAccess.list);

      // Stream nicknames are locked because FixParameterFields derives them from the parameter
      // position.
      pManager[1].MutableNickName = false;
      pManager[2].MutableNickName = false;

      Param_Integer ip = pManager[0] as Param_Integer;
      // The default pattern {0, 1} alternates the two default streams.
      ip.SetPersistentData(new object[] { 0, 1 });
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Weave", "W", "Weave result",
        GH_ParamAccess.list);
    }

    protected override string HelpDescription
    {
      get
      {
        return Description +
          " The pattern is specified as a list of index values (integers) that define the order in which input data is collected. For example, imagine three input streams: " +
          "<BR><BR> \r\n" +
          "<code>\r\n" +
          "(0) = {A;B;C;D;E;F} <BR>\r\n" +
          "(1) = {a;b;c;d;e;f} <BR>\r\n" +
          "(2) = {X;Y;Z} </code><BR><BR>\r\n" +
          "When we weave these three streams using this pattern {0, 1, 0, 1, 2} we'll get the following output stream:" +
          "<BR><BR>\r\n" +
          "<code> {A;a;B;b;X;C;c;D;d;Y;E;e;F;f;Z} </code> <BR><BR> \r\n" +
          "The indices {0} and {1} occur twice as often in the pattern as {2} and the length of the first two streams is also twice the length of the third. This means the pattern can be repeated a whole number of times without there being any gaps. <BR><BR> \r\n" +
          "When the pattern and the streams do not match perfectly, this component can either insert nulls into the output streams or it can ignore streams which have already been depleted. For example: <BR><BR>\r\n" +
          "<code>\r\n" +
          "(0) = {A;B;C} <BR>\r\n" +
          "(1) = {a;b;c;d;e;f} <BR>\r\n" +
          "(2) = {X;Y;Z} </code><BR><BR>\r\n" +
          "When we weave these three streams using the same pattern as last time, we'll get the following output if [Insert nulls] is enabled: <BR><BR>\r\n" +
          "<code> {A;a;B;b;X;C;c;*;d;Y;*;e;*;f;Z} </code> <BR><BR> \r\n" +
          "and when [Insert nulls] is disabled: <BR><BR>\r\n" +
          "<code> {A;a;B;b;X;C;c;d;Y;e;f;Z} </code> <BR><BR>\r\n" +
          "You can add any number of input streams via the [Input Manager] in the menu.";        
      }
    }

    public bool NullGaps
    {
      get { return m_nullGaps; }
      set { m_nullGaps = value; }
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The message is set only on the first iteration, once per solution.
      if (DA.Iteration == 0 && NullGaps)
      {
        Message = "Insert Nulls";
      }

      List<int> pattern = new List<int>();
      // A missing or empty pattern ends the solve with no output set.
      if (!DA.GetDataList(0, pattern))
        return;

      if (pattern.Count == 0)
        return;

      // Iterate over all input parameters, build streams.
      List<List<IGH_Goo>> streams = new List<List<IGH_Goo>>();
      List<int> runningIndices = new List<int>();
      // Parameter p feeds stream p - 1; the result of GetDataList is ignored, so an input without
      // data leaves its stream empty.
      for (int p = 1; p <= Params.Input.Count - 1; p++)
      {
        // Collect data from stream p
        List<IGH_Goo> items = new List<IGH_Goo>();
        DA.GetDataList(p, items);
        streams.Add(items);
        // Each counter starts at -1 so that the first increment reads item 0.
        runningIndices.Add(-1);
      }

      // Loop over all sub-patterns
      List<IGH_Goo> output = new List<IGH_Goo>();
      // Every valid entry increments a counter, so the referenced streams are eventually used up
      // and a pass comes back empty. If no entry is valid, the first pass is already empty and the
      // output is empty.
      while (true)
      {
        List<IGH_Goo> sub = new List<IGH_Goo>();
        bool empty = true;

        // Collect sub-pattern
        for (int i = 0; i <= pattern.Count - 1; i++)
        {
          int stream = pattern[i];

          // The error repeats on every pass; with NullGaps each pass also adds one null for this
          // entry.
          if (stream < 0 || stream >= streams.Count)
          {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
              string.Format("Weave index {0} out of bounds {{0 <= i < {1}}}", stream, streams.Count));

            // If NullGaps is set, insert a NULL value.
            if (NullGaps)
            {
              sub.Add(null);
            }
            continue;
          }

          // The counter keeps rising even after its stream is spent.
          runningIndices[stream] += 1;

          // Check stream is not out of input.
          int runningIndex = runningIndices[stream];

          // With streams {A..F}, {a..f} and {X,Y,Z} and pattern {0,1,0,1,2}, three passes each
          // give five items and the fourth finds every stream spent, so the output holds fifteen
          // items with no gaps. If stream 0 is cut to {A,B,C}, passes two and three hit this
          // branch for stream 0.
          if (runningIndex >= streams[stream].Count)
          {
            // If NullGaps is set, insert a NULL value.
            if (NullGaps)
            {
              sub.Add(null);
            }
            continue;
          }

          // Add actual data.
          sub.Add(streams[stream][runningIndex]);
          empty = false;

        }

        // An empty pass is thrown away whole, so nulls added during it do not trail the output.
        if (empty) break;
        output.AddRange(sub);
      }


      DA.SetDataList(0, output);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    protected override Bitmap Icon
    {
      get { return Resources.Weave_24x24; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{160C1DF2-E2E8-48e5-B538-F2D6981007E3}"); }
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      // The checkmark mirrors NullGaps.
      Menu_AppendItem(menu, "Insert nulls", Menu_NullGapsClicked, true, NullGaps);
    }

    private void Menu_NullGapsClicked(object sender, EventArgs e)
    {
      NullGaps = !NullGaps;
      // The solution is expired and recomputed at once, so the toggle takes effect right away.
      ExpireSolution(true);
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      writer.SetBoolean("NullGaps", NullGaps);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Documents without the NullGaps item load with the flag off.
      NullGaps = false;
      if (reader.ItemExists("NullGaps"))
      {
        NullGaps = reader.GetBoolean("NullGaps");
      }

      return base.Read(reader);
    }

    #region varparam support

    public bool IsInputVariable {get { return true; }}
    public bool IsOutputVariable { get { return false; } }
    public bool IsVariableParam(GH_VarParamEventArgs e)
    {
      if (e.Side != GH_VarParamSide.Input) return false;
      // Parameters 0 to 2, the pattern and the two default streams, are fixed; only later inputs
      // are variable.
      if (e.Index < 3) return false;

      return true;
    }

    /// <summary>
    /// index is the parameter index, so index 4 gives "Stream 3" and nickname "3".
    /// </summary>
    private void FixParameterFields(IGH_Param param, int index)
    {
      param.NickName = string.Format("{0}", index-1);
      param.Name = string.Format("Stream {0}", index-1);
      param.Description = string.Format("Input stream {0}", index-1);
      param.Access = GH_ParamAccess.list;
      param.MutableNickName = false;
    }

    public IGH_Param ConstructVariable(GH_VarParamEventArgs e) 
    {
      Param_GenericObject param = new Param_GenericObject();
      FixParameterFields(param, e.Index);

      return param;
    }

    public void ManagerConstructed(GH_VarParamSide side, Grasshopper.GUI.GH_VariableParameterManager manager)
    {
    }
    /// <summary>
    /// All stream inputs are renumbered after any change, so their labels match their positions.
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
