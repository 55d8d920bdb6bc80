using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI.HTML;
using Grasshopper.Kernel.Graphs;
using Grasshopper.Kernel.Types;
using Grasshopper.Resources;
using GH_IO.Serialization;
using GH_Convert = Grasshopper.Kernel.GH_Convert;
using Rhino.Geometry;
using GH_IO;
using Grasshopper.Kernel;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Represents a Graph mapper Parameter
  /// </summary>
  public class GH_GraphMapper : GH_Param<IGH_Goo>, IGH_StateAwareObject
  {
    #region fields
    /// <summary>
    /// Cached graph.
    /// </summary>
    protected GH_GraphContainer m_container;

    /// <summary>
    /// Input values sampled during the last data collection.
    /// </summary>
    internal List<double> m_samples;

    /// <summary>
    /// Remember previous graphs. Serialized XML archive by graph Unique ID.
    /// </summary>
    System.Collections.Generic.SortedList<Guid, string> m_graph_history = new System.Collections.Generic.SortedList<Guid, string>();
    #endregion

    /// <summary>
    /// Initializes a new instance of the GH_GraphMapper class.
    /// </summary>
    public GH_GraphMapper()
      : base(new GH_InstanceDescription(
        "Graph Mapper",
        "Graph",
        "Represents a numeric mapping function",
        "Params",
        "Input"))
    {
    }

    /// <summary>
    /// Set new Attributes if none have been created.
    /// </summary>
    public override void CreateAttributes()
    {
      m_attributes = new GH_GraphMapperAttributes(this);
    }

    /// <summary>
    /// Represents a cook-book for creating and parameterizing mathematical graphs.
    /// </summary>
    public GH_GraphContainer Container
    {
      set
      {
        // Assigning the current container again is a no-op, so it is neither detached from
        // GraphChanged nor re-prepared, and no extra expiry happens.
        if (ReferenceEquals(value, m_container)) return;
        if (m_container != null)
        {
          // Unhook before dropping the old container so its later edits can no longer expire this
          // parameter.
          m_container.GraphChanged -= GraphChanged;
          m_container = null;
        }
        if (value == null) return;
        // A container without a graph is never stored, so the parameter ends up with no container
        // at all. Every non-null m_container therefore held a graph when it was assigned.
        if (value.Graph == null) return;

        m_container = value;
        if (m_container != null)
        {
          m_container.GraphChanged += GraphChanged;
        }

        // Layout runs after the new container is stored, because the attributes read it to size
        // themselves.
        Attributes.PerformLayout();
        if (m_container != null)
        {
          m_container.PrepareForUse();
          // Raising GraphChanged on the new container routes through the handler above and expires
          // the solution, so assigning a container always triggers a recompute.
          m_container.OnGraphChanged(false);
        }
        else
          GraphChanged(null, false);
      }
      get 
      {
        return m_container;
      }

    }

    /// <summary>
    /// Gets the graph inside the container. All GraphMappers contain a graph.
    /// </summary>
    public Grasshopper.Kernel.Graphs.IGH_Graph Graph
    {
      get
      {
        if (m_container == null) return null;
        return m_container.Graph;
      }
    }

    /// <summary>
    /// Respond to graph changed events.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="bIntermediate"></param>
    private void GraphChanged(GH_GraphContainer sender, bool bIntermediate)
    {
      // Any change to the graph, even an intermediate one during a grip drag, expires the solution
      // and makes downstream objects recompute.
      ExpireSolution(true);
    }

    /// <summary>
    /// Gets the binary compatibility type name ("Value").
    /// </summary>
    public override string TypeName
    {
      get { return "Value"; }
    }

    /// <summary>
    /// Gets the user interface "level" where this component is present.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.tertiary | GH_Exposure.dropdown; }
    }

    /// <summary>
    /// Represents a Grasshopper icon. Icons are cached by this member on a by-request basis. 
    /// Icons should not be more than 24 by 24 pixels large.
    /// </summary>
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Res_ObjectIcons.Obj_GraphMapper_24x24;
      }
    }

    protected override void OnVolatileDataCollected() 
    {
      // Samples are cleared first so that, without a graph, m_samples stays null and the incoming
      // data passes through unmapped.
      m_samples = null;
      if (Graph == null) 
        return;

      m_samples = new List<double>();

      try
      {
        int invalidCount = 0;
        // Items are replaced in place inside the collected data, so the output is the mapped input
        // with the same tree structure.
        foreach (var list in m_data.Branches)
        {
          for (var ii = 0; ii < list.Count; ii++)
          {
            // Null items are left as they are and are not sampled.
            if (list[ii] == null) continue;
            if (!(list[ii] is IGH_QuickCast))
            {
              this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Could not map value of type: {0}", list[ii].TypeName));
              continue;
            }

            var source = (IGH_QuickCast)list[ii];

            switch (source.QC_Type)
            {
              case GH_QuickCastType.text:
                double val = 0;
                // Text is mapped only if it parses as a number. An item that fails to parse keeps
                // its original text, and each failure adds an error.
                if (GH_Convert.ToDouble(source.QC_Text(), ref val, GH_Conversion.Secondary)) {
                  m_samples.Add(val);
                  // The sample records the input value before mapping, not the mapped result.
                  double converted = m_container.ValueAt(val);
                  list[ii] = new GH_Number(converted);

                  if (double.IsNaN(converted))
                  {
                    invalidCount++;
                  }
                }
                else
                {
                  this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Text could not be converted to number");
                }
                break;
              // Integers fall through to the numeric case and always come out as GH_Number.
              case GH_QuickCastType.@int:
              case GH_QuickCastType.num:
                double num = source.QC_Num();
                m_samples.Add(num);
                double numG = m_container.ValueAt(num);
                list[ii] = new GH_Number(numG);

                if (double.IsNaN(numG))
                {
                  invalidCount++;
                }
                break;
              case GH_QuickCastType.pt:
                Point3d pt = source.QC_Pt();
                // Each coordinate goes through the same one-dimensional graph independently. For
                // example, with an identity graph (1,2,3) stays (1,2,3). These components are
                // neither sampled nor counted as invalid.
                var mappedPt = new Point3d(m_container.ValueAt(pt.X), m_container.ValueAt(pt.Y), m_container.ValueAt(pt.Z));
                list[ii] = new GH_Point(mappedPt);
                break;
              case GH_QuickCastType.vec:
                Vector3d vec = source.QC_Vec();
                var mappedVec = new Vector3d(m_container.ValueAt(vec.X), m_container.ValueAt(vec.Y), m_container.ValueAt(vec.Z));
                list[ii] = new GH_Vector(mappedVec);
                break;
              case GH_QuickCastType.interval:
                Interval interval = source.QC_Interval();
                var mappedInt = new Interval(m_container.ValueAt(interval.T0), m_container.ValueAt(interval.T1));
                list[ii] = new GH_Interval(mappedInt);

                // Each end of an interval that maps to NaN counts separately, so one interval can
                // add two to the count.
                if (double.IsNaN(mappedInt.T0))
                {
                  invalidCount++;
                }

                if (double.IsNaN(mappedInt.T1))
                {
                  invalidCount++;
                }
                break;
              default:
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format("Could not map value of type: {0}", list[ii].TypeName));
                break;
            }
          }
        }

        // NaN results are reported once in total, after the loop, rather than once per item. The
        // message is singular only when the count is exactly 1.
        if (invalidCount > 0)
        {
          string sSuffix = "s";
          if (invalidCount == 1) sSuffix = string.Empty;
          this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Graph generated {0} invalid number{1}. Graph output contains #NaN values.", invalidCount, sSuffix));
        }
      }
      catch (Exception err)
      {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, string.Format("Graph evaluator generated an error: {0}", err.Message));
      }
    }

    private void RememberGraph(IGH_Graph g)
    {
      if (g == null) return;

      Guid type = g.GraphTypeID;
      // Only one archived state is kept per graph type. Remembering a type again replaces its
      // earlier state.
      if (m_graph_history.ContainsKey(type))
        m_graph_history.Remove(type);

      GH_Archive arc = new GH_Archive();
      // If archiving fails, the old entry for this type has already been removed and nothing
      // replaces it.
      if (!arc.AppendObject(g, "graph")) return;

      string xml = arc.Serialize_Xml();
      if (string.IsNullOrEmpty(xml)) return;
      m_graph_history.Add(type, xml);
    }
    private void RecallGraph(IGH_Graph g)
    {
      if (g == null) return;
      // Only graph types stored earlier by RememberGraph can be restored. Any other type keeps its
      // freshly emitted defaults.
      if (!m_graph_history.ContainsKey(g.GraphTypeID)) return;

      GH_Archive arc = new GH_Archive();
      if (!arc.Deserialize_Xml(m_graph_history[g.GraphTypeID])) return;
      arc.ExtractObject(g, "graph");
    }

    /// <summary>
    /// Gets a value indicating whether or not outputted icons represent the same object as the one
    /// specified in the icon capable ui.
    /// Consider a parameter that has an embedded value, like a slider. It will expose a 5-pix by 24-pix
    /// icon to the left of the slider. In this case, dragging the icon is rather pointless and should be
    /// disabled by returning false.
    /// When an icon by itself represents something functional, such as a button or a toggle, return true.
    /// </summary>
    public override bool IconCapableUI
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Append a new item to the component right-click menu.
    /// </summary>
    /// <param name="menu">Menu to extend.</param>
    public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
    {
      base.AppendAdditionalMenuItems(menu);

      bool locked = false;
      if (Container != null)
        locked = Container.LockGrips;
      // Both the lock and default items are disabled while there is no graph.
      Menu_AppendItem(menu, "Locked", new EventHandler(Menu_LockClicked), Graph != null, locked);
      Menu_AppendItem(menu, "Default", new EventHandler(Menu_DefaultClicked), Graph != null, false);

      IList<GH_GraphProxy> proxies = Instances.ComponentServer.GraphProxies;
      ToolStripMenuItem toolstrip2 = Menu_AppendItem(menu, "Graph types");
      Menu_AppendItem(toolstrip2.DropDown, "None", new EventHandler(Menu_NoGraphItemClicked), Resources.Res_ContextMenu.Graph_Blank_16x16, true, Graph == null);

      Guid graph = Guid.Empty;
      if (Graph != null)
        graph = Graph.GraphTypeID;

      foreach (GH_GraphProxy prox in proxies)
      {
        var item = Menu_AppendItem(toolstrip2.DropDown, prox.Name, new EventHandler(Menu_GraphTypeItemClicked), prox.Icon, true, (graph == prox.GUID));
        // The tag carries the graph type id that Menu_GraphTypeItemClicked casts back to a Guid.
        item.Tag = prox.GUID;
      }
    }
    private void Menu_LockClicked(Object sender, EventArgs e)
    {
      if (Container == null) return;
      Container.LockGrips = !Container.LockGrips;
      Instances.RedrawCanvas();
    }
    private void Menu_DefaultClicked(Object sender, EventArgs e)
    {
      if (Graph == null) return;
      // A new instance of the same type replaces the current graph, which discards edited settings
      // without recording them in the history.
      Grasshopper.Kernel.Graphs.IGH_Graph gr = Instances.ComponentServer.EmitGraph(Graph.GraphTypeID);
      if (gr == null) return;

      gr.PrepareForUse();
      Container.Graph = gr;
      Container.OnGraphChanged(false);
    }
    private void Menu_NoGraphItemClicked(Object sender, EventArgs e)
    {
      if (Graph == null) return;
      // The current graph is stored first so that choosing its type again later restores its
      // settings.
      RememberGraph(Graph);
      // The container is kept with an empty graph and stays subscribed, so Graph returns null and
      // data passes through unmapped.
      Container.Graph = null;
      GraphChanged(null, false);
      return;
    }
    private void Menu_GraphTypeItemClicked(Object sender, EventArgs e)
    {
      ToolStripMenuItem item = (ToolStripMenuItem)sender;

      Guid graph_id = (Guid)item.Tag;
      Grasshopper.Kernel.Graphs.IGH_Graph def = Instances.ComponentServer.EmitGraph((Guid)item.Tag);
      if (def == null) return;

      // The outgoing graph is stored before the new one is set up, so switching back to it
      // restores its edits.
      if (Graph != null)
      {
        RememberGraph(Graph);
      }

      def.PrepareForUse();
      // The history is applied after PrepareForUse so that stored settings overwrite the defaults.
      RecallGraph(def);

      GH_GraphContainer container = Container;
      // Clearing first matters because assigning the same container instance again would be
      // ignored. This forces re-layout, re-subscription and expiry.
      Container = null;

      if (container == null)
        container = new GH_GraphContainer(def);
      else
        container.Graph = def;

      Container = container;
    }

    /// <summary>
    /// Controls access to the Description-field of this parameter. If a graph is present, 
    /// its description is appended on a new line.
    /// </summary>
    public override string Description
    {
      get 
      {
        if (Graph == null)
          return base.Description;
        return base.Description + Environment.NewLine + Graph.Description;
      }
      set
      {
        base.Description = value;
      }
    }
    /// <summary>
    /// Performs the standard instance description of a parameter.
    /// </summary>
    public override string InstanceDescription
    {
      get
      {
        int iSource = this.SourceCount;
        int iData = this.VolatileDataCount;

        switch(iSource)
        {
          case 0:
            return string.Format("Empty graph mapper object");

          case 1:
            return string.Format("{0} values inherited from 1 source…", iData) + Environment.NewLine + VolatileDataDescription();

          default:
            return string.Format("{0} values inherited from {1} sources…", iData, iSource) + Environment.NewLine + VolatileDataDescription();
        }

      }
    }
  	protected internal override string HtmlHelp_Source()
    {
      GH_HtmlFormatter html = new GH_HtmlFormatter(this);

      html.Title = "Graph mapper";
      html.Description =
        "Graph mapper objects allow you to remap a set of numbers. " +
        "By default the {x} and {y} domains of a graph function are unit domains (0.0 ~ 1.0), but " +
        "these can be adjusted via the Graph Editor. Graph mappers " +
        "can contain a single mapping function which can be picked through " +
        "the context menu. Graphs typically have grips (little circles) which " +
        "can be used to modify the variables that define the graph equation. <BR> <BR> " + Environment.NewLine +
        "By default, a graph mapper objects contains no graph and performs a 1:1 " +
        "mapping of values.";
      html.ContactURI = "support@contact.example";
      html.AddRemark(
        "You can activate the Graph Editor by double clicking on a Graph mapper object. The Graph " +
        "Editor allows you to alter the range and domain of the mapping function as well as some other " +
        "setting (graph specific).",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark(
        "If you lock a graph, you will no longer be able to drag the grips. If you " +
        "want to change a locked graph, you can either unlock it temporarily or use " +
        "the Graph Editor, which is never locked.",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      html.AddRemark(
        "When you switch between different graph types, and the new type has already been loaded by the " +
        "current Graph Mapper object, then the old values will be restored. If you want to revert back to " +
        "default settings, use the Default command in the menu.",
        GH_HtmlFormatterPalette.Black, GH_HtmlFormatterPalette.White);

      return html.HtmlFormat();
    }


    /// <summary>
    /// Gets the component's guid.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{BC984576-7AA6-491f-A91D-E444C33675A7}"); }
    }

    /// <summary>
    /// The LocalGraph chunk is written only when a container exists, and Read treats its absence as
    /// no graph.
    /// </summary>
    public override bool Write(GH_IO.Serialization.GH_IWriter writer)
    {
      //Serialize parameter base.
      if (base.Write(writer) == false) return false;

      //Permit null.
      if (m_container != null)
      {
        //Serialize local graph.
        GH_IO.Serialization.GH_IWriter chunk = writer.CreateChunk("LocalGraph");
        return m_container.Write(chunk);
      }
      return true;
    }
    public override bool Read(GH_IO.Serialization.GH_IReader reader)
    {
      //Clear existing graph.
      Container = null;

      //Deserialize parameter base.
      if (base.Read(reader) == false) return false;

      //Deserialize local graph.
      GH_IO.Serialization.GH_IReader chunk = reader.FindChunk("LocalGraph");
      if (chunk != null)
      {
        //Local instance contains no graph definition, so we provide a null value.
        GH_GraphContainer container = new GH_GraphContainer(null);

        // A container that fails to read is discarded, so the parameter stays without a graph.
        if (container.Read(chunk) == false)
          return false;

        Container = container;
      }
      return true;
    }

    public string SaveState()
    {
      // The literal "null" marks the no-container state, and LoadState checks for it
      // case-insensitively.
      if (m_container == null)
        return "null";

      GH_LooseChunk chunk = new GH_LooseChunk("graph");
      m_container.Write(chunk);
      return chunk.Serialize_Xml();
    }
    public void LoadState(string state)
    {
      Container = null;
      // The check below dereferences state without a null check, so callers must pass a non-null
      // string.
      if (state.Equals("null", System.StringComparison.OrdinalIgnoreCase))
      {
        ExpireSolution(false);
        return;
      }

      GH_LooseChunk chunk = new GH_LooseChunk("graph");
      chunk.Deserialize_Xml(state);

      GH_GraphContainer container = new GH_GraphContainer(null);
      // If the state cannot be read, the parameter stays cleared and no second expiry is requested
      // here.
      if (!container.Read(chunk))
        return;

      Container = container;
      ExpireSolution(false);
    }
  }
}
