using System;
using System.Collections.Generic;
using GH_IO.Serialization;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Represents a single wire connecting two grasshopper parameters.
  /// </summary>
  public class GH_WireTopology : GH_IO.GH_ISerializable
  {
    /// <summary>
    /// Empty constructor used by the de-serialization routines.
    /// </summary>
    public GH_WireTopology()
    {
    }


    /// <summary>
    /// Initializes a new Wire Topology instance with a known source and target ID
    /// as well as an optional index.
    /// </summary>
    /// <param name="source_id">Source parameter instance GUID</param>
    /// <param name="target_id">Target parameter instance GUID</param>
    public GH_WireTopology(Guid source_id, Guid target_id) : this(source_id, target_id, -1) { }


    /// <summary>
    /// Initializes a new wire from two parameters.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    public GH_WireTopology(IGH_Param source, IGH_Param target)
    {
      if (source == null) { throw new ArgumentNullException("source"); }
      if (target == null) { throw new ArgumentNullException("target"); }
      // The link must already exist, because its index in target.Sources is stored.
      if (!target.Sources.Contains(source)) { throw new InvalidOperationException("Source parameter is no linked to target parameter"); }

      m_source_id = source.InstanceGuid;
      m_target_id = target.InstanceGuid;
      m_index = target.Sources.IndexOf(source);
    }

    /// <summary>
    /// Creates a new Wire topology to connect a source tp a target at a specific index
    /// </summary>
    /// <param name="target"></param>
    /// <param name="index"></param>
    public GH_WireTopology(IGH_Param target, int index)
    {
      if(target == null) { throw new ArgumentNullException("target"); }

      // The index must be valid for target.Sources; that list decides whether a bad index throws.
      IGH_Param src = target.Sources[index];
      m_source_id = src.InstanceGuid;
      m_target_id = target.InstanceGuid;
      m_index = index;
    }


    /// <summary>
    /// Initializes a new Wire Topology instance with a known source and target ID
    /// as well as a source index.
    /// </summary>
    /// <param name="source_id">Source parameter instance GUID</param>
    /// <param name="target_id">Target parameter instance GUID</param>
    /// <param name="source_index">Source parameter index</param>
    public GH_WireTopology(Guid source_id, Guid target_id, int source_index)
    {
      m_source_id = source_id;
      m_target_id = target_id;
      m_index = source_index;
    }


    /// <summary>
    /// Identifies the source parameter at the origin of the wire.
    /// </summary>
    public Guid SourceParameterID
    {
      get { return m_source_id; }
    }

    /// <summary>
    /// Identifies the target parameter at the tip of the wire.
    /// </summary>
    public Guid TargetParameterID
    {
      get { return m_target_id; }
    }

    /// <summary>
    /// Gets the source index at the source index will be used to properly
    /// relink the source parameter when hooked into the document.
    /// </summary>
    public int SourceIndex
    {
      get { return m_index; }
    }

    
    /// <summary>
    /// If true, the indexing is important, if false, the index can be ignored.
    /// </summary>
    public bool ValidIndex 
    {
      // A negative index, such as the -1 from the GUID-only constructor, means any position is
      // acceptable.
      get { return (m_index >= 0); }
    }


    /// <summary>
    /// Searches a document for the source and target parameters and ensures
    /// the source is connected to the target.
    /// If this function is to complete without errors, the source and target
    /// parameters need to be present and valid, otherwise an exception will be thrown. 
    /// </summary>
    /// <param name="doc">Document to search for parameters</param>
    public void EnsureConnection(GH_Document doc)
    {
      IGH_Param source = doc.FindParameter(m_source_id);
      IGH_Param target = doc.FindParameter(m_target_id);

      if (source == null) { throw new NullReferenceException("Source parameter does not exist in document"); }
      if (target == null) { throw new NullReferenceException("Target parameter does not exist in document"); }

      if (target.Sources.Contains(source))
      {
        if (!ValidIndex) { return; }
        if (target.Sources.IndexOf(source) == m_index) { return; }
        // Linked at the wrong index, so the link is removed and added again at m_index.
        target.RemoveSource(source);
      }

      // The link is added at m_index, which can be -1 when the index does not matter.
      target.AddSource(source, m_index);
    }


    /// <summary>
    /// Searches a document for the source and target parameters and removes the
    /// link if it still exists.
    /// If this function is to complete without errors, the source and target
    /// parameters need to be present and valid, otherwise an exception will be thrown. 
    /// </summary>
    /// <param name="doc">Document to search for parameters</param>
    public void DestroyConnection(GH_Document doc)
    {
      IGH_Param source = doc.FindParameter(m_source_id);
      IGH_Param target = doc.FindParameter(m_target_id);

      if (source == null) { throw new NullReferenceException("Source parameter does not exist in document"); }
      if (target == null) { throw new NullReferenceException("Target parameter does not exist in document"); }

      // The source is removed whether or not it was linked.
      target.RemoveSource(source);
    }


    /// <summary>
    /// Internal member that stores the ID of the source parameter.
    /// </summary>
    private Guid m_source_id;
    /// <summary>
    /// Internal member that stores the ID of the target parameter.
    /// </summary>
    private Guid m_target_id;
    private int m_index;

    /// <summary>
    /// Serialization callback.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    public bool Write(GH_IWriter writer)
    {
      writer.SetGuid("source_id", m_source_id);
      writer.SetGuid("target_id", m_target_id);
      writer.SetInt32("source_index", m_index);
      return true;
    }

    /// <summary>
    /// De-serialization callback.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public bool Read(GH_IReader reader)
    {
      m_source_id = reader.GetGuid("source_id");
      m_target_id = reader.GetGuid("target_id");
      m_index = reader.GetInt32("source_index");
      return true;
    }
  }

  /// <summary>
  /// Represents the topology of wires in a document at a moment in time.
  /// </summary>
  public class GH_WireTopologyDiagram : List<GH_WireTopology>, GH_IO.GH_ISerializable
  {
    public GH_WireTopologyDiagram() { }

    /// <summary>
    /// Adds a wire to the topology. Optionally skips duplicates.
    /// </summary>
    /// <param name="wire">Wire to add</param>
    /// <param name="filter_duplicates">If true, the wire won't be added if there already is a wire
    /// using the same source and target</param>
    public void Add(GH_WireTopology wire, bool filter_duplicates)
    {
      // Without filtering, a null wire is added without a check.
      if (!filter_duplicates)
      {
        base.Add(wire);
        return;
      }

      if (wire == null) { throw new ArgumentNullException("wire"); }

      foreach (GH_WireTopology gwt in this)
      {
        // Duplicates are matched on source and target only; the index is ignored.
        if (gwt.TargetParameterID != wire.TargetParameterID) { continue; }
        if (gwt.SourceParameterID != wire.SourceParameterID) { continue; }

        // Duplicate found.
        return;
      }
      base.Add(wire);
    }


    /// <summary>
    /// Appends a document diagram to the topology.
    /// </summary>
    /// <param name="doc"></param>
    public void AppendDiagram(GH_Document doc)
    {
      AppendDiagram(doc.Objects);
    }


    /// <summary>
    /// Appends an attribute diagram to the topology.
    /// </summary>
    /// <param name="objs"></param>
    public void AppendDiagram(IEnumerable<IGH_DocumentObject> objs)
    {
      foreach (IGH_DocumentObject obj in objs)
      {
        AppendDiagram(obj);
      }
    }


    /// <summary>
    /// Appends an attribute diagram to the topology.
    /// </summary>
    /// <param name="obj"></param>
    public void AppendDiagram(IGH_DocumentObject obj)
    {
      if (obj == null) { throw new ArgumentNullException("obj"); }
      if (obj.Attributes == null) { throw new ArgumentNullException("obj.Attributes"); }

      // The attribute tree includes nested parameters, such as the inputs and outputs of a
      // component.
      var attribs = new List<IGH_Attributes>();
      obj.Attributes.AppendToAttributeTree(attribs);

      foreach (IGH_Attributes attrib in attribs)
      {
        IGH_Param param = attrib.DocObject as IGH_Param;
        if (param == null) { continue; }

        for (int i = 0; i < param.SourceCount; i++)
        {
          // Incoming wires for each parameter, with their index in Sources.
          Add(new GH_WireTopology(param, i), true);
        }
      }

      foreach (var attrib in attribs)
      {
        if (!(attrib.DocObject is IGH_Param)) { continue; }

        IGH_Param param = (IGH_Param)attrib.DocObject;
        for (int i = 0; i < param.Recipients.Count; i++)
        {
          // Outgoing wires; duplicate filtering drops those already added from the other end.
          Add(new GH_WireTopology(param, param.Recipients[i]), true);
        }
      }
    }


    /// <summary>
    /// Ensures all wires exist in a specific document.
    /// </summary>
    /// <param name="doc"></param>
    public void EnsureConnections(GH_Document doc, bool throw_exceptions)
    {
      if (throw_exceptions)
      {
        foreach (GH_WireTopology gwt in this)
        {
          gwt.EnsureConnection(doc);
        }
      }
      else
      {
        foreach (GH_WireTopology gwt in this)
        {
          // In lenient mode a failing wire is skipped and the rest are still processed.
          try { gwt.EnsureConnection(doc); }
          catch (Exception) { }
        }
      }
    }


    /// <summary>
    /// Ensures all wires are disconnected in a specific document.
    /// </summary>
    /// <param name="doc"></param>
    public void DestroyConnections(GH_Document doc, bool throw_exceptions)
    {
      if (throw_exceptions)
      {
        foreach (GH_WireTopology gwt in this)
        {
          gwt.DestroyConnection(doc);
        }
      }
      else
      {
        foreach (GH_WireTopology gwt in this)
        {
          // Missing parameters are ignored when exceptions are not thrown.
          try { gwt.DestroyConnection(doc); }
          catch (Exception) { }
        }
      }
    }


    /// <summary>
    /// Serialization callback.
    /// </summary>
    /// <param name="writer"></param>
    /// <returns></returns>
    public bool Write(GH_IWriter writer)
    {
      writer.SetInt32("wire_count", Count);
      for (int i = 0; i < Count; i++)
      {
        // Each wire goes in its own indexed chunk, which Read finds again by the same name and
        // index.
        GH_IWriter chunk = writer.CreateChunk("wire", i);
        this[i].Write(chunk);
      }
      return true;
    }

    /// <summary>
    /// De-serialization callback.
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    public bool Read(GH_IReader reader)
    {
      // Read replaces the current contents rather than appending to them.
      this.Clear();
      int count = reader.GetInt32("wire_count");
      for (int i = 0; i < count; i++)
      {
        GH_IReader chunk = reader.FindChunk("wire", i);
        // A missing chunk is skipped, so the list can end up shorter than wire_count.
        if (chunk == null) { continue; }

        GH_WireTopology gwt = new GH_WireTopology();
        gwt.Read(chunk);
        this.Add(gwt);
      }
      return true;
    }
  }
}
