/*
 * Wraps a nested GH_Document as a single component: the internal document is built either from a
 * whole document or from a copy of the selected objects, and each cluster input or output hook
 * inside it becomes a real parameter here. m_input_ids and m_output_ids hold hook InstanceGuids in
 * the same order as Params.Input and Params.Output, and SolveInstance, Write and Read rely on
 * index i of each pair matching. Solving pushes outer input data into the input hooks, solves the
 * internal document and copies output hook data back out. Preview, bake and clipping queries go to
 * the internal objects.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Undo.Actions;

using GH_IO.Serialization;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Special
{
  /// <summary>
  /// Provides a component class for clusters.
  /// </summary>
  public class GH_Cluster_OBSOLETE : GH_Component, IGH_DocumentOwner
  {
    /// <summary>
    /// The nested document this cluster owns; null until CreateFromDocument, CreateFromSelection or
    /// a Read with an InternalDocument chunk supplies one, and every consumer checks for null.
    /// </summary>
    private GH_Document m_doc;
    /// <summary>
    /// InstanceGuids of the input hooks inside m_doc, kept parallel to Params.Input so entry i
    /// feeds input parameter i; m_output_ids plays the same role for Params.Output.
    /// </summary>
    private List<Guid> m_input_ids = new List<Guid>();
    private List<Guid> m_output_ids = new List<Guid>();

    /// <summary>
    /// Author metadata start as empty strings, are edited through the properties editor and stored
    /// by Write; AuthorCopyright is also stamped on the tooltip diagram.
    /// </summary>
    private string m_authorName = string.Empty;
    private string m_authorCompany = string.Empty;
    private string m_authorContact = string.Empty;
    private string m_authorCopyright = string.Empty;


    #region constructors and registration

    /// <summary>
    /// Initializes a new empty cluster object.
    /// </summary>
    public GH_Cluster_OBSOLETE()
      : base("Cluster", "Cluster", "Contains a cluster of Grasshopper components", "Params", "Util")
    {
    }

    /// <summary>
    /// No fixed parameters are registered; all inputs and outputs are added at run time by
    /// CreateInput and CreateOutput, or restored by Read.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      //No custom inputs. 
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      //No custom outputs.
    }

    /// <summary>
    /// Installs the cluster-specific attributes, which add selection propagation, the diagram
    /// tooltip and double-click editing.
    /// </summary>
    public override void CreateAttributes()
    {
      m_attributes = new GH_ClusterAttributes_OBSOLETE(this);
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.hidden; }
    }

    #endregion

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{865C8275-D9DB-4b9a-92D4-883EF3B00B4A}"); }
    }

    protected override Bitmap Icon
    {
      get { return Grasshopper.Resources.Res_ObjectIcons.Obj_Cluster_24x24; }
    }

    /// <summary>
    /// Returns the owned nested document; null when none has been built or loaded.
    /// </summary>
    public GH_Document InternalDocument
    {
      get { return m_doc; }
    }

    public string AuthorName
    {
      get { return m_authorName; }
      set { m_authorName = value; }
    }
    public string AuthorCompany
    {
      get { return m_authorCompany; }
      set { m_authorCompany = value; }
    }
    public string AuthorContact
    {
      get { return m_authorContact; }
      set { m_authorContact = value; }
    }
    public string AuthorCopyright
    {
      get { return m_authorCopyright; }
      set { m_authorCopyright = value; }
    }

    public override bool Locked
    {
      get
      {
        return base.Locked;
      }
      set
      {
        // Locking is mirrored onto the internal document by switching its Context to Lock or
        // Unlock; an unchanged value returns early so the context is not set again.
        if (Locked == value)
          return;
        base.Locked = value;
        if (null != m_doc)
        {
          if (value)
            m_doc.Context = GH_DocumentContext.Lock;
          else
            m_doc.Context = GH_DocumentContext.Unlock;
        }
      }
    }

    /// <summary>
    /// Drops every parameter and both hook id lists together, so the parallel-list rule holds again
    /// and new generic parameters are numbered from 1.
    /// </summary>
    private void WipeParameterCaches()
    {
      Params.Clear();

      m_input_ids.Clear();
      m_output_ids.Clear();
    }
    /// <summary>
    /// Adopts doc itself as the internal document, marks it nested and owned by this cluster after
    /// closing any previous internal document, and then builds one parameter per existing hook. An
    /// empty document still counts as success but leaves the cluster with no parameters and skips
    /// the layout and pivot steps. Throws on null.
    /// </summary>
    public bool CreateFromDocument(GH_Document doc)
    {
      if (null == doc)
        throw new ArgumentNullException("doc");

      WipeParameterCaches();

      if (null != m_doc)
      {
        m_doc.Context = GH_DocumentContext.Close;
        m_doc = null;
      }

      m_doc = doc;
      m_doc.Owner = this;
      m_doc.Nested = true;
      m_doc.DestroyProxySources();

      if (m_doc.ObjectCount == 0)
        return true; //Everything's ok, there's just nothing inside.

      CreateAllInputs();
      CreateAllOutputs();
      SortParameters();
      
      // Attributes are created on demand because layout must run before the bounds used for
      // centring are read.
      if (m_attributes == null)
        CreateAttributes();
      m_attributes.ExpireLayout();
      m_attributes.PerformLayout();

      //Centre pivot between owner and sub document.
      RectangleF sub_bounds = doc.BoundingBox(false);
      RectangleF owner_bounds = m_attributes.Bounds;

      // Example: sub bounds spanning x 100..300 (centre 200) and owner bounds spanning 40..60
      // (centre 50) give x = 150, so the pivot moves 150 units to sit over the middle of the
      // internal layout; y is computed the same way.
      float x = 0.5f * (sub_bounds.Left + sub_bounds.Right) - 0.5f * (owner_bounds.Left + owner_bounds.Right);
      float y = 0.5f * (sub_bounds.Top + sub_bounds.Bottom) - 0.5f * (owner_bounds.Top + owner_bounds.Bottom);

      m_attributes.Pivot += new SizeF(x, y);
      m_attributes.ExpireLayout();

      return true; //Document was successfully converted.
    }
    /// <summary>
    /// Builds the internal document from a local clipboard copy and paste of objects in doc, then
    /// compares connectivity of doc and the copy to find wires crossing the selection boundary and
    /// turns each into a cluster input or output. The previous internal document and all parameters
    /// are discarded first, so a false return leaves the cluster empty. Throws on null.
    /// </summary>
    public bool CreateFromSelection(GH_Document doc)
    {
      if (null == doc)
        throw new ArgumentNullException("doc");

      WipeParameterCaches();

      if (null != m_doc)
      {
        m_doc.Context = GH_DocumentContext.Close;
        m_doc = null;
      }

      GH_DocumentIO copy_io = new GH_DocumentIO(doc);
      if (!copy_io.Copy(GH_ClipboardType.Local, true))
        return false; //Failed to copy components correctly.
      if (!copy_io.Paste(GH_ClipboardType.Local))
        return false; //Failed to paste components correctly.

      m_doc = copy_io.Document;
      if (null == m_doc)
        return false; //We failed to get a document back from the copy/paste.

      m_doc.Owner = this;
      m_doc.DestroyProxySources();

      if (m_doc.ObjectCount == 0)
        return true; //There's nothing selected. Still, "successful" cluster.

      // The disparity between the full document's diagram and the copy's diagram is what tells
      // which parameters in the copy were wired to objects outside it.
      GH_ConnectivityDiagram sub_diagram = m_doc.CreateConnectivityDiagram();
      GH_ConnectivityDiagram document_diagram = doc.CreateConnectivityDiagram();
      GH_ConnectivityDisparity dispar = new GH_ConnectivityDisparity(document_diagram, sub_diagram);

      CreateAllInputs(m_doc, doc, dispar);
      CreateAllOutputs(m_doc, doc, dispar);
      SortParameters();

      if (m_attributes == null)
        CreateAttributes();
      m_attributes.ExpireLayout();
      m_attributes.PerformLayout();

      //Centre pivot between owner and sub document.
      RectangleF sub_bounds = doc.BoundingBox(true);
      RectangleF owner_bounds = m_attributes.Bounds;

      // Unlike CreateFromDocument, the centring here uses bounds of the source document doc rather
      // than of the copy.
      float x = 0.5f * (sub_bounds.Left + sub_bounds.Right) - 0.5f * (owner_bounds.Left + owner_bounds.Right);
      float y = 0.5f * (sub_bounds.Top + sub_bounds.Bottom) - 0.5f * (owner_bounds.Top + owner_bounds.Bottom);

      m_attributes.Pivot += new SizeF(x, y);
      m_attributes.ExpireLayout();

      return true; //Document was successfully converted.
    }

    /// <summary>
    /// Used for a whole document: every existing input hook becomes an input, in document order,
    /// with no outside sources.
    /// </summary>
    private void CreateAllInputs() //Creates bridges for ALL input hooks 
    {
      foreach (IGH_DocumentObject obj in m_doc.Objects)
      {
        if (obj.ComponentGuid == GH_ClusterInputHook.ObjID)
          CreateInput((GH_ClusterInputHook)obj, null);
      }
    }
    /// <summary>
    /// Parameters of unknown or output kind are skipped. An existing input hook is used as is. Any
    /// other parameter with sources outside the copy gets new hooks: a single hook carrying all
    /// outside sources when it has no internal sources, otherwise one hook per outside source, each
    /// becoming its own cluster input.
    /// </summary>
    private void CreateAllInputs(GH_Document document, GH_Document container, GH_ConnectivityDisparity diagram)
    {
      foreach (Guid subnode in diagram.SubNodes)
      {
        IGH_Param param = document.FindParameter(subnode);
        if (null == param)
          continue;
        if (param.Kind == GH_ParamKind.unknown)
          continue;
        if (param.Kind == GH_ParamKind.output)
          continue;

        if (param.ComponentGuid == GH_ClusterInputHook.ObjID)
        {
          CreateInput((GH_ClusterInputHook)param, null);
        }
        else
        {
          List<Guid> external_inputs = diagram.ExternalInputs(subnode);
          List<Guid> internal_inputs = diagram.InternalInputs(subnode);

          if (external_inputs.Count == 0)
            continue; //Apparently this one's only connected to other subnodes.

          if (internal_inputs.Count == 0)
          {
            GH_ClusterInputHook input = new GH_ClusterInputHook(param);
            // New hooks are added to the internal document so SortParameters and SolveInstance can
            // later find them there by InstanceGuid.
            m_doc.AddObject(input, false, int.MaxValue);

            List<IGH_Param> sources = new List<IGH_Param>();
            foreach (Guid node in external_inputs)
              sources.Add(container.FindParameter(node));

            CreateInput(input, sources);
          }
          else
          {
            foreach (Guid input_node in external_inputs)
            {
              GH_ClusterInputHook input = new GH_ClusterInputHook(param);
              m_doc.AddObject(input, false, int.MaxValue);
              CreateInput(input, new IGH_Param[] { container.FindParameter(input_node) });
            }
          }
        }
      }
    }
    /// <summary>
    /// Derives the outer parameter for one input hook from what the hook feeds. Example: a hook
    /// feeding two parameters of one type yields a fresh instance of that type named after the
    /// first recipient; feeding two different types, or nothing, yields a generic parameter. Custom
    /// names on the hook override either result. The hook's InstanceGuid is appended to m_input_ids
    /// right after registration, keeping both lists aligned.
    /// </summary>
    private void CreateInput(GH_ClusterInputHook hook, IEnumerable<IGH_Param> sources)
    {
      //1. Create the replica.
      IGH_Param replica = null;

      switch (hook.Recipients.Count)
      {
        case 0: //Do nothing, this is a floater.
          break;

        case 1: //Duplicate the parameter that it's holding currently.
          // A hook with exactly one recipient gives its parameter type, names and description to
          // the new cluster input.
          // The copy reads back the recipient's own source (this hook) as a proxy, which is dropped.
          replica = GH_ComponentParamServer.CreateDuplicate(hook.Recipients[0]);
          if (null != replica)
            replica.ClearProxySources();
          break;

        default: //Let's see if all recipients are the same type.
          Guid same_type = SharedTypeIDs(hook.Recipients);
          if (same_type != Guid.Empty)
          {
            IGH_DocumentObject replica_obj = Instances.ComponentServer.EmitObject(same_type);
            if (null != replica_obj)
              if (replica_obj is IGH_Param)
              {
                replica = (IGH_Param)replica_obj;
                replica.Name = hook.Recipients[0].Name;
                replica.NickName = hook.Recipients[0].NickName;
                replica.Description = hook.Recipients[0].Description;
              }
          }
          break;
      }

      //2. Create a generic clone if the replica is null.
      if (null == replica)
      {
        replica = new Param_GenericObject();
        // N is the input count before this one is registered, plus one: with two inputs already
        // present the new one is "Input 3" and "in 3".
        replica.Name = string.Format("Input {0}", Params.Input.Count + 1);
        replica.NickName = string.Format("in {0}", Params.Input.Count + 1);
        replica.Description = "Cluster input parameter";
      }

      replica.NewInstanceGuid(); //Changing GUIDs is dangerous, but fixing them is too.

      //3 Apply custom set attributes if we have them.
      if (!string.IsNullOrEmpty(hook.CustomName))
        replica.Name = hook.CustomName;
      if (!string.IsNullOrEmpty(hook.CustomNickName))
        replica.NickName = hook.CustomNickName;
      if (!string.IsNullOrEmpty(hook.CustomDescription))
        replica.Description = hook.CustomDescription;

      //4 Add external sources if we have them.
      if (null != sources)
      {
        // Outside sources become wires into the new cluster input, so data that fed the copied
        // objects now reaches them through the cluster.
        foreach (IGH_Param child in sources)
          replica.AddSource(child);
      }

      //5 Min/Max requests are handled by the Params class itself.

      //6. Emit the parameter.
      Params.RegisterInputParam(replica);
      m_input_ids.Add(hook.InstanceGuid);
    }

    /// <summary>
    /// Whole-document counterpart of CreateAllInputs: each existing output hook becomes an output
    /// with no outside recipients to rewire.
    /// </summary>
    private void CreateAllOutputs() //Creates bridges for ALL output hooks 
    {
      foreach (IGH_DocumentObject obj in m_doc.Objects)
      {
        if (obj.ComponentGuid == GH_ClusterOutputHook.ObjID)
          CreateOutput((GH_ClusterOutputHook)obj, null);
      }
    }
    /// <summary>
    /// Mirrors CreateAllInputs for outputs: input-kind and unknown parameters are skipped, and any
    /// other parameter read by objects outside the copy gets one new output hook, sourced from that
    /// parameter, whose outer output takes over all those outside wires.
    /// </summary>
    private void CreateAllOutputs(GH_Document document, GH_Document container, GH_ConnectivityDisparity diagram)
    {
      foreach (Guid subnode in diagram.SubNodes)
      {
        IGH_Param param = document.FindParameter(subnode);
        if (null == param)
          continue;
        if (param.Kind == GH_ParamKind.unknown)
          continue;
        if (param.Kind == GH_ParamKind.input)
          continue;

        if (param.ComponentGuid == GH_ClusterOutputHook.ObjID)
        {
          CreateOutput((GH_ClusterOutputHook)param, null);
        }
        else
        {
          List<Guid> external_outputs = diagram.ExternalOutputs(subnode);
          if (external_outputs.Count == 0)
            continue; //Apparently this output doesn't reach the outside world.

          GH_ClusterOutputHook output = new GH_ClusterOutputHook(param);
          m_doc.AddObject(output, false, int.MaxValue);
          output.AddSource(param);

          List<IGH_Param> recipients = new List<IGH_Param>();
          foreach (Guid node in external_outputs)
            recipients.Add(container.FindParameter(node));

          CreateOutput(output, recipients);
        }
      }
    }
    /// <summary>
    /// Derives the outer output parameter from the hook's sources with the same duplicate,
    /// shared-type or generic fallback as CreateInput, and appends the hook's InstanceGuid to
    /// m_output_ids. When recipients are given, each of them has every hook source swapped for the
    /// new parameter.
    /// </summary>
    private void CreateOutput(GH_ClusterOutputHook gateway, IEnumerable<IGH_Param> recipients)
    {
      //1. Create the replica.
      IGH_Param replica = null;

      switch (gateway.Sources.Count)
      {
        case 0: //Do nothing, this is a floater.
          break;

        case 1: //Duplicate the parameter that it's holding currently.
          replica = GH_ComponentParamServer.CreateDuplicate(gateway.Sources[0]);
          break;

        default: //Let's see if all sources are the same type.

          Guid same_type = SharedTypeIDs(gateway.Sources);
          if (same_type != Guid.Empty)
          {
            IGH_DocumentObject replica_obj = Instances.ComponentServer.EmitObject(same_type);
            if (null != replica_obj)
            {
              if (replica_obj is IGH_Param)
              {
                replica = (IGH_Param)replica_obj;
                replica.Name = gateway.Sources[0].Name;
                replica.NickName = gateway.Sources[0].NickName;
                replica.Description = gateway.Sources[0].Description;
              }
            }
          }

          break;
      }

      //2. Create a generic clone if the replica is null.
      if (null == replica)
      {
        replica = new Param_GenericObject();
        // Generic outputs are numbered the same way: with one output present this becomes "Output
        // 2" and "out 2".
        replica.Name = string.Format("Output {0}", Params.Output.Count + 1);
        replica.NickName = string.Format("out {0}", Params.Output.Count + 1);
        replica.Description = "Cluster output parameter";
      }

      replica.NewInstanceGuid(); //Changing GUIDs is dangerous, but fixing them is too.

      //3 Apply custom set attributes if we have them.
      if (!string.IsNullOrEmpty(gateway.CustomName))
        replica.Name = gateway.CustomName;
      if (!string.IsNullOrEmpty(gateway.CustomNickName))
        replica.NickName = gateway.CustomNickName;
      if (!string.IsNullOrEmpty(gateway.CustomDescription))
        replica.Description = gateway.CustomDescription;

      //4 Add external sources if we have them.
      //No external sources.

      //5 Min/Max requests are handled by the Params class itself.

      //6. Emit the parameter.
      Params.RegisterOutputParam(replica);
      m_output_ids.Add(gateway.InstanceGuid);

      //7. Replace outside sources with the replica.
      if (null == recipients)
        return;

      // Rewiring happens after registration, so outside recipients read from this cluster's output
      // instead of from the source carrying that InstanceGuid.
      foreach (IGH_Param recipient in recipients)
      {
        foreach (IGH_Param source in gateway.Sources)
          recipient.ReplaceSource(source.InstanceGuid, replica);
      }
    }

    /// <summary>
    /// Returns the ComponentGuid shared by every parameter, or Guid.Empty when they differ or when
    /// the sequence is null or empty. Example: two Point parameters give the Point type id; a Point
    /// and a Curve give Guid.Empty.
    /// </summary>
    private static Guid SharedTypeIDs(IEnumerable<IGH_Param> @params)
    {
      Guid type = Guid.Empty;
      if (null != @params)
      {
        foreach (IGH_Param param in @params)
        {
          if (type == Guid.Empty)
            type = param.ComponentGuid;
          else
          {
            if (type == param.ComponentGuid)
              continue;
            else
              return Guid.Empty; //Different types.
          }
        }
      }

      return type;
    }

    /// <summary>
    /// Reorders inputs and outputs top to bottom by the Y pivot of their hooks inside the internal
    /// document. It does nothing unless both id lists match the parameter counts. Example: hooks at
    /// Y 50, 10, 30 put the second hook's parameter first. A hook that cannot be found gets key
    /// 1e200 and ends up last.
    /// </summary>
    private void SortParameters()
    {
      if (null == m_doc)
        return;
      if (Params.Input.Count != m_input_ids.Count)
        return;
      if (Params.Output.Count != m_output_ids.Count)
        return;

      if (Params.Input.Count > 0)
      {
        List<double> inputX = new List<double>();
        for (int i = 0; i <= m_input_ids.Count - 1; i++)
        {
          IGH_Param obj = m_doc.FindParameter(m_input_ids[i]);
          if (null == obj)
            inputX.Add(1e200);
          else
            inputX.Add(obj.Attributes.Pivot.Y);
        }

        Params.SortInput(inputX.ToArray());

        Guid[] idXA = m_input_ids.ToArray();
        // A fresh copy of the unsorted keys is sorted alongside the ids, giving the ids the same
        // order Params.SortInput gave the parameters, so index i still pairs hook and parameter.
        Array.Sort<double, Guid>(inputX.ToArray(), idXA);
        m_input_ids.Clear();
        m_input_ids.AddRange(idXA);
      }

      if (Params.Output.Count > 0)
      {
        List<double> outputX = new List<double>();
        for (int i = 0; i <= m_output_ids.Count - 1; i++)
        {
          IGH_Param obj = m_doc.FindParameter(m_output_ids[i]);
          if (null == obj)
            outputX.Add(1e200);
          else
            outputX.Add(obj.Attributes.Pivot.Y);
        }

        Params.SortOutput(outputX.ToArray());

        Guid[] idXA = m_output_ids.ToArray();
        Array.Sort<double, Guid>(outputX.ToArray(), idXA);
        m_output_ids.Clear();
        m_output_ids.AddRange(idXA);
      }
    }
    /// <summary>
    /// Runs the whole internal document once per solution: gap logic is disabled and later
    /// iterations return at once, and each outer input's entire data tree is copied into its hook.
    /// </summary>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      DA.DisableGapLogic();

      if (DA.Iteration > 0)
        return;

      if (null == m_doc)
        return;
      // The parallel lists must agree in length; otherwise index i would pair a parameter with the
      // wrong hook, so the solve stops with an error.
      if (Params.Input.Count != m_input_ids.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input parameter list does not match reference list");
        return;
      }
      if (Params.Output.Count != m_output_ids.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Output parameter list does not match reference list");
        return;
      }

      //Populate inputs; no data processing required.
      for (int i = 0; i <= Params.Input.Count - 1; i++)
      {
        IGH_Param lobj = m_doc.FindParameter(m_input_ids[i]);
        if (null == lobj)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Remote input parameter could not be found");
          continue;
        }

        IGH_Param robj = Params.Input[i];
        if (null == robj)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Local input parameter could not be found");
          continue;
        }

        //Expire internal target and skip PriControl wrapping,
        //This should ensure that some circular definitions cause multiple runs.
        //Example: Ten Pictureframes each containing a Sift4Me would spawn 50 recom-
        //putations until all the solutions have settled. Original CVP would do 5.
        lobj.ExpireSolution(false);
        lobj.ClearData();

        if (robj.VolatileData.IsEmpty)
          continue; //Internal volatile data should remain, too.

        if (!lobj.AddVolatileDataTree(robj.VolatileData))
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Volatile data merge failed");
      }

      //Compute the internal document. This is nothing more than calling NewSolution.
      m_doc.Enabled = true;
      // The internal document is enabled only around this NewSolution call and disabled right
      // after it.
      m_doc.NewSolution(false);
      m_doc.Enabled = false;

      //Assign outputs to local data.
      for (int i = 0; i <= Params.Output.Count - 1; i++)
      {
        // Each output hook's data is added to the matching outer output by index; a missing hook
        // or parameter logs an error and skips only that output.
        IGH_Param lobj = m_doc.FindParameter(m_output_ids[i]);
        if (null == lobj)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Remote output parameter could not be found");
          continue;
        }

        IGH_Param robj = Params.Output[i];
        if (null == robj)
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Local output parameter could not be found");
          continue;
        }

        robj.AddVolatileDataTree(lobj.VolatileData);
      }
    }

    /// <summary>
    /// Stores the internal document as an InternalDocument chunk, the author strings, both hook id
    /// lists as counts plus indexed ClusterInput and ClusterOutput guids, and all dynamic parameter
    /// data, before the base component data; Read expects these same keys.
    /// </summary>
    public override bool Write(GH_IWriter writer)
    {
      if (null != m_doc)
      {
        GH_IWriter chunk = writer.CreateChunk("InternalDocument");
        m_doc.Write(chunk);
      }

      writer.SetString("AuthorName", m_authorName);
      writer.SetString("AuthorCompany", m_authorCompany);
      writer.SetString("AuthorContact", m_authorContact);
      writer.SetString("AuthorCopyright", m_authorCopyright);

      writer.SetInt32("ClusterInputCount", m_input_ids.Count);
      writer.SetInt32("ClusterOutputCount", m_output_ids.Count);

      for (int i = 0; i <= m_input_ids.Count - 1; i++)
        writer.SetGuid("ClusterInput", i, m_input_ids[i]);
      for (int i = 0; i <= m_output_ids.Count - 1; i++)
        writer.SetGuid("ClusterOutput", i, m_output_ids[i]);

      Params.WriteAllParameterData(writer);

      return base.Write(writer);
    }
    /// <summary>
    /// Rebuilds state from the keys Write stores: parameters first, then author strings, then the
    /// internal document and hook ids. Failed parameter data returns false before anything else is
    /// read. Hook ids are read only when the InternalDocument chunk exists; if that document fails
    /// to load, an error is logged and m_doc stays null while the ids are still read, so
    /// SolveInstance then returns early.
    /// </summary>
    public override bool Read(GH_IReader reader)
    {
      m_doc = null;
      WipeParameterCaches();

      if (m_attributes == null)
        CreateAttributes();

      if (!Params.ReadAllParameterData(reader))
        return false;
      Params.OnParametersChanged();

      reader.TryGetString("AuthorName", ref m_authorName);
      reader.TryGetString("AuthorCompany", ref m_authorCompany);
      reader.TryGetString("AuthorContact", ref m_authorContact);
      reader.TryGetString("AuthorCopyright", ref m_authorCopyright);

      GH_IReader ddoc_chunk = reader.FindChunk("InternalDocument");
      if (null != ddoc_chunk)
      {
        // The new document is bound to the active Rhino document and owned by this cluster before
        // reading, and ownership is set again after a successful read.
        m_doc = new GH_Document(Instances.ActiveRhinoDoc);
        m_doc.Owner = this;
        if (!m_doc.Read(ddoc_chunk))
        {
          reader.AddMessage("Cluster deserialization failed", GH_Message_Type.error);
          m_doc = null;
        }
        if (null != m_doc)
          m_doc.Owner = this;

        int extInputs = reader.GetInt32("ClusterInputCount");
        int extOutputs = reader.GetInt32("ClusterOutputCount");
        for (int i = 0; i <= extInputs - 1; i++)
          m_input_ids.Add(reader.GetGuid("ClusterInput", i));
        for (int i = 0; i <= extOutputs - 1; i++)
          m_output_ids.Add(reader.GetGuid("ClusterOutput", i));
      }

      return base.Read(reader);
    }

    /// <summary>
    /// Adds Open Cluster, enabled only when an internal document exists, followed by one submenu
    /// per input and output hosting that parameter's own menu items.
    /// </summary>
    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
      Menu_AppendSeparator(menu);
      Menu_AppendItem(menu, "Open Cluster", Menu_InsertInternalDoc, (null != m_doc), false);

      if (Params.Input.Count > 0)
      {
        Menu_AppendSeparator(menu);
        foreach (IGH_Param p in Params.Input)
        {
          ToolStripMenuItem tsmi = Menu_AppendItem(menu, string.Format("Input: {0}", p.NickName));
          p.AppendMenuItems(tsmi.DropDown);
        }
      }

      if (Params.Output.Count > 0)
      {
        Menu_AppendSeparator(menu);
        foreach (IGH_Param p in Params.Output)
        {
          ToolStripMenuItem tsmi = Menu_AppendItem(menu, string.Format("Output: {0}", p.NickName));
          p.AppendMenuItems(tsmi.DropDown);
        }
      }
    }

    /// <summary>
    /// Copies the internal document through the local clipboard into a new document, registers that
    /// with the document server and shows it on the active canvas; m_doc itself is not the document
    /// that gets opened.
    /// </summary>
    private void Menu_InsertInternalDoc(object sender, EventArgs e)
    {
      if (null == m_doc)
        return;

      GH_DocumentIO copier = new GH_DocumentIO(m_doc);
      if (!copier.Copy(GH_ClipboardType.Local, false))
        return;
      if (!copier.Paste(GH_ClipboardType.Local))
        return;

      Grasshopper.Instances.DocumentServer.AddDocument(copier.Document);
      Instances.ActiveCanvas.Document = copier.Document;
    }

    /// <summary>
    /// Shows the properties dialog filled with current values; the contact field is edited in the
    /// address box. On OK an undo record is taken before any value changes, and the icon override
    /// is set only when the picker reports a change.
    /// </summary>
    public void DisplayClusterPropertiesEditor()
    {
      GH_ClusterPropertiesEditor editor = new GH_ClusterPropertiesEditor();
      GH_WindowsFormUtil.CenterFormOnCursor(editor, true);
      
      editor.txtName.Text = Name;
      editor.txtNickName.Text = NickName;
      editor.txtDescription.Text = Description;
      editor.iconPicker.Icon = Icon_24x24;

      editor.txtAuthor.Text = AuthorName;
      editor.txtCompany.Text = AuthorCompany;
      editor.txtAddress.Text = AuthorContact;
      editor.txtCopyright.Text = AuthorCopyright;

      DialogResult rs = editor.ShowDialog(Instances.DocumentEditor);
      if (rs != DialogResult.OK)
        return;

      RecordUndoEvent("Cluster Properties");
      
      Name = editor.txtName.Text;
      NickName = editor.txtNickName.Text;
      Description = editor.txtDescription.Text;
      AuthorName = editor.txtAuthor.Text;
      AuthorCompany = editor.txtCompany.Text;
      AuthorContact = editor.txtAddress.Text;
      AuthorCopyright = editor.txtCopyright.Text;

      if (editor.iconPicker.IconChanged)
        SetIconOverride(editor.iconPicker.Icon);

      Instances.RedrawCanvas();
    }

    /// <summary>
    /// True as soon as any internal object reports preview capability; false for a null or empty
    /// internal document.
    /// </summary>
    public override bool IsPreviewCapable
    {
      get
      {
        if (null == m_doc)
          return false;

        foreach (IGH_DocumentObject obj in m_doc.Objects)
        {
          if (obj is IGH_PreviewObject)
          {
            IGH_PreviewObject preview = (IGH_PreviewObject)obj;
            if (preview.IsPreviewCapable)
              return true;
          }
        }

        return false;
      }
    }
    /// <summary>
    /// Draws wires of each internal preview object that is not hidden; DrawViewportMeshes below
    /// does the same for meshes.
    /// </summary>
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (null == m_doc)
        return;

      foreach (IGH_DocumentObject obj in m_doc.Objects)
      {
        if (!(obj is IGH_PreviewObject))
          continue;

        IGH_PreviewObject preview = (IGH_PreviewObject)obj;
        if (preview.Hidden)
          continue;

        preview.DrawViewportWires(args);
      }
    }
    public override void DrawViewportMeshes(IGH_PreviewArgs args)
    {
      if (null == m_doc)
        return;

      foreach (IGH_DocumentObject obj in m_doc.Objects)
      {
        if (!(obj is IGH_PreviewObject))
          continue;

        IGH_PreviewObject preview = (IGH_PreviewObject)obj;
        if (preview.Hidden)
          continue;

        preview.DrawViewportMeshes(args);
      }
    }
    /// <summary>
    /// Union of the clipping boxes of visible internal preview objects; stays BoundingBox.Empty
    /// when there are none or no internal document.
    /// </summary>
    public override BoundingBox ClippingBox
    {
      get
      {
        BoundingBox bbox = BoundingBox.Empty;
        if (null == m_doc)
          return bbox;

        foreach (IGH_DocumentObject obj in m_doc.Objects)
        {
          if (!(obj is IGH_PreviewObject))
            continue;

          IGH_PreviewObject preview = (IGH_PreviewObject)obj;
          if (preview.Hidden)
            continue;

          bbox.Union(preview.ClippingBox);
        }

        return bbox;
      }
    }

    /// <summary>
    /// True when any internal object is both bake-aware and bake-capable.
    /// </summary>
    public override bool IsBakeCapable
    {
      get
      {
        if (null == m_doc)
          return false;

        foreach (IGH_DocumentObject obj in m_doc.Objects)
        {
          if (obj is IGH_BakeAwareObject)
          {
            IGH_BakeAwareObject ibo = (IGH_BakeAwareObject)obj;
            if (ibo.IsBakeCapable)
              return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Forwards with null object attributes.
    /// </summary>
    public override void BakeGeometry(Rhino.RhinoDoc doc, List<Guid> obj_ids)
    {
      BakeGeometry(doc, null, obj_ids);
    }

    /// <summary>
    /// Bakes every bake-aware internal object into doc, skipping those that are also preview
    /// objects and currently hidden; bake-aware objects that are not preview objects are baked
    /// regardless of visibility, each adding its ids to obj_ids.
    /// </summary>
    public override void BakeGeometry(Rhino.RhinoDoc doc, ObjectAttributes att, List<Guid> obj_ids)
    {
      if (null == m_doc)
        return;
      
      foreach (IGH_DocumentObject obj in m_doc.Objects)
      {
        if (!(obj is IGH_BakeAwareObject))
          continue;
        if (obj is IGH_PreviewObject)
        {
          IGH_PreviewObject preview = (IGH_PreviewObject)obj;
          if (preview.Hidden)
            continue;
        }

        IGH_BakeAwareObject bakeable = (IGH_BakeAwareObject)obj;
        bakeable.BakeGeometry(doc, att, obj_ids);
      }
    }
    
    /// <summary>
    /// DocumentClosed and DocumentModified are empty owner handlers, so notifications from the
    /// internal document cause no action here.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void DocumentClosed(GH_Document document)
    {
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void DocumentModified(GH_Document document)
    {
    }

    /// <summary>
    /// Reports the document this cluster component itself lives in, as found by OnPingDocument.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public GH_Document OwnerDocument()
    {
      return OnPingDocument();
    }
  }
}
