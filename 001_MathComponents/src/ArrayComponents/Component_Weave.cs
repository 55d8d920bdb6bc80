/*
 * Interleaves any number of input streams by repeating an integer pattern, where each pattern
 * entry takes the next unused item from the stream it names. Per-stream counters carry over
 * between repetitions. Each pass over the pattern is gathered in a scratch list that is appended
 * only if it held at least one real item, so the first pass without data ends the weave. A flag
 * toggled from the context menu and saved with the document decides whether exhausted streams and
 * bad indices leave null placeholders or are skipped. Stream inputs start at parameter 1 and are
 * renamed after every insertion or removal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System.Windows.Forms;
using Rhino.Geometry;
using MathComponents.Properties;
using GH_IO.Serialization;
using Grasshopper.Kernel.Types;

namespace MathComponents.ArrayComponents
{
  public class Component_Weave : GH_Component, IGH_VariableParameterComponent
  {
    /// <summary>
    /// When true, each gap in a pass becomes a null entry; the field starts false.
    /// </summary>
    protected bool m_null_gaps;

    /// <summary>
    /// Initializes a new instance of the Component_Weave class.
    /// </summary>
    public Component_Weave()
      : base("Weave", "Weave", "Weave a set of input data using a custom pattern.", "Sets", "List")
    {
    }

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Pattern", "P", "Weave pattern of input indices", GH_ParamAccess.list);
      // The two default streams are created unnamed; VariableParameterMaintenance just below gives
      // them their stream names.
      pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.list);
      pManager.AddGenericParameter(string.Empty, string.Empty, string.Empty, GH_ParamAccess.list);

      VariableParameterMaintenance();

      Param_Integer param = (Param_Integer)pManager[0];
      // The default pattern {0, 1} alternates between the two default streams.
      param.SetPersistentData(new object[] { 0, 1 });

    }
    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("Weave", "W", "Weave result", GH_ParamAccess.list);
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
      get
      {
        return m_null_gaps;
      }
      set
      {
        m_null_gaps = value;
      }
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // Checking the first iteration sets the message once per solution rather than on every
      // iteration.
      if (DA.Iteration == 0 && NullGaps == true)
      {
        Message = "Insert Nulls";
      }

      List<GH_Integer> pattern = new List<GH_Integer>();

      if (!DA.GetDataList(0, pattern))
        return;
      if (pattern.Count == 0)
        return;

      //' Iterate over all input parameters, build streams.
      List<List<IGH_Goo>> streams = new List<List<IGH_Goo>>();
      // Counters start at -1 because each pattern hit increments before reading, which makes the
      // first read index 0.
      List<int> runningIndices = new List<int>();
      for (int Peram = 1; Peram <= Params.Input.Count - 1; Peram++)
      {
        //' Collect data from stream p
        List<IGH_Goo> items = new List<IGH_Goo>();
        DA.GetDataList(Peram, items);
        streams.Add(items);
        runningIndices.Add(-1);
      }

      //' Loop over all sub-patterns
      List<IGH_Goo> output = new List<IGH_Goo>();
      // Each valid pattern entry advances its counter, so the referenced streams eventually run
      // out and a pass yields no data, which ends the loop. A pattern with no valid entry stops at
      // the first pass and gives an empty output.
      while (true)
      {
        List<IGH_Goo> sub = new List<IGH_Goo>();
        bool empty = true;

        //' Collect sub-pattern
        for (int i = 0; i <= pattern.Count - 1; i++)
        {
          if (pattern[i] == null) pattern[i] = new GH_Integer(0);

          int stream = pattern[i].Value;
          if (stream < 0 || stream >= streams.Count)
          {
            // This error is raised again on every pass, and with NullGaps the bad entry adds a
            // null on every pass.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Weave index {0} out of bounds {{0 <= i < {1}}}", stream, streams.Count));

            //' If NullGaps is set, insert a NULL value.
            if (NullGaps)
            {
              sub.Add(null);
            }
            continue;
          }

          // The counter advances even after the stream is exhausted, so it keeps growing past
          // Count.
          runningIndices[stream] += 1;

          //' Check stream is not out of input.
          int runningIndex = runningIndices[stream];

          // With streams {A,B,C}, {a..f} and {X,Y,Z} and pattern {0,1,0,1,2}: pass one gives A a B
          // b X, pass two gives C c gap d Y, pass three gives gap e gap f Z, and pass four finds
          // nothing and stops. The gaps become nulls when NullGaps is set and disappear otherwise.
          if (runningIndex >= streams[stream].Count)
          {
            //' If NullGaps is set, insert a NULL value.
            if (NullGaps)
            {
              sub.Add(null);
            }
            continue;
          }

          //' Add actual data.
          sub.Add(streams[stream][runningIndex]);
          empty = false;
        }

        // A pass without data is dropped whole, so any nulls it gathered never reach the output
        // and the result has no trailing nulls.
        if (empty)
          break;
        output.AddRange(sub);
      }


      DA.SetDataList(0, output);

      return;

    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    protected override Bitmap Icon
    {
      get { return Resources.Weave_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{50FACCBD-9C92-4175-A5FA-D65E36013DB6}"); }
    }

    protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
    {
      base.AppendAdditionalComponentMenuItems(menu);
      // The checkmark shows the current NullGaps value.
      Menu_AppendItem(menu, "Insert nulls", Menu_NullGapsClicked, true, NullGaps);
    }

    private void Menu_NullGapsClicked(object sender, EventArgs e)
    {
      NullGaps = !NullGaps;
      // Expiring with recompute reruns the solution, so the output shows the new gap mode at once.
      ExpireSolution(true);
    }

    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      // The flag is stored under "NullGaps", the key that Read looks for.
      writer.SetBoolean("NullGaps", NullGaps);
      return base.Write(writer);
    }

    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      // Files written without the NullGaps item load with nulls disabled instead of keeping an
      // earlier value.
      NullGaps = false;
      if (reader.ItemExists("NullGaps"))
      {
        NullGaps = reader.GetBoolean("NullGaps");
      }

      return base.Read(reader);
    }

    #region Variable Parameter Support

    /// <summary>
    /// Index 0 is the pattern input, so streams may be inserted anywhere after it, including at the
    /// end.
    /// </summary>
    public bool CanInsertParameter(GH_ParameterSide side, int index)
    {
      if (side != GH_ParameterSide.Input)
        return false;
      if (index == 0)
        return false;

      return true;
    }
    public bool CanRemoveParameter(GH_ParameterSide side, int index)
    {
      if (side != GH_ParameterSide.Input)
        return false;
      // Three inputs means the pattern plus two streams, and that minimum is kept.
      if (Params.Input.Count <= 3)
        return false;
      if (index == 0)
        return false;

      return true;
    }
    public IGH_Param CreateParameter(GH_ParameterSide side, int index)
    {
      // New stream parameters are named afterwards by VariableParameterMaintenance.
      return new Param_GenericObject();
    }
    public bool DestroyParameter(GH_ParameterSide side, int index)
    {
      return true;
    }
    public void VariableParameterMaintenance()
    {
      // Parameter i is named stream i - 1, so parameter 3 becomes "Stream 2" with nickname "2",
      // and the names stay contiguous after any change.
      for (int i = 1; i <= Params.Input.Count - 1; i++)
      {
        IGH_Param p = Params.Input[i];
        p.Name = string.Format("Stream {0}", i - 1);
        p.NickName = string.Format("{0}", i - 1);
        p.Description = string.Format("Input stream  {0}", i - 1);
        p.Access = GH_ParamAccess.list;
        p.MutableNickName = false;
      }
    }
    #endregion
  }
}
