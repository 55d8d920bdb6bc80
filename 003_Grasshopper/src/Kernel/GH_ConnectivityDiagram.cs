/*
 * Builds a directed graph of data flow between the parameters of one document, keyed by parameter
 * Guid. The diagram constructor makes one node per parameter and records its sources as inputs. A
 * second pass then turns each input link into an output link on the source node, but only where
 * that source is itself in the diagram. The disparity class holds two diagrams and splits the
 * links of a node in the first by whether the linked Guid is present in the second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

namespace Grasshopper.Kernel
{
  /// <summary>
  /// Represents data dependencies within and between Grasshopper documents on a node-to-node level.
  /// </summary>
  public class GH_ConnectivityNode
  {
    #region ctor
    /// <summary>
    /// Creates a node with empty input and output lists; the lists are filled by the owning
    /// diagram.
    /// </summary>
    internal GH_ConnectivityNode(Guid node_id)
    {
      m_id = node_id;
    }
    internal GH_ConnectivityNode()
    {
    }
    /// <summary>
    /// Copies the Guids into this node's own lists, so later changes to either node's links do not
    /// reach the other.
    /// </summary>
    public GH_ConnectivityNode(GH_ConnectivityNode other)
    {
      if (other == null) { throw new ArgumentNullException("other"); }

      m_id = other.m_id;
      m_in.AddRange(other.m_in);
      m_out.AddRange(other.m_out);
    }

    #endregion
    #region runtime
    internal System.Guid m_id;
    internal List<Guid> m_in = new List<Guid>();
    internal List<Guid> m_out = new List<Guid>();
    #endregion
    #region properties
    /// <summary>
    /// Gets the Guid of the node represented by this GH_ConnectivityNode. All data input and output relationships are with regard to this node.
    /// </summary>
    public System.Guid NodeID
    {
      get { return m_id; }
    }
    /// <summary>
    /// Gets an array of objects that supply data to this node.
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyCollection<System.Guid> NodeIn
    {
      get { return m_in.AsReadOnly(); }
    }
    /// <summary>
    /// Gets an array of objects that are supplied with data by this node.
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyCollection<System.Guid> NodeOut
    {
      get { return m_out.AsReadOnly(); }
    }
    #endregion
    #region runtime
    /// <summary>
    /// Ignores an id that is already listed, so each input appears at most once when added this
    /// way.
    /// </summary>
    internal void AddInput(Guid id)
    {
      if (m_in.Contains(id)) { return; }

      m_in.Add(id);
    }
    internal void AddOutput(Guid id)
    {
      if (m_out.Contains(id)) { return; }

      m_out.Add(id);
    }
    #endregion
  }
  /// <summary>
  /// Represents data dependencies in Grasshopper documents on a node-to-node level.
  /// </summary>
  public class GH_ConnectivityDiagram
  {
    #region ctor
    public GH_ConnectivityDiagram(GH_Document doc)
    {
      if (doc == null) { throw new ArgumentNullException("doc"); }

      foreach (IGH_Attributes att in doc.Attributes)
      {
        IGH_DocumentObject obj = att.DocObject;

        // Only parameters become nodes; other document objects are passed over, so their Guids
        // never become keys.
        if (obj is IGH_Param)
        {
          IGH_Param par = (IGH_Param)obj;
          GH_ConnectivityNode node = new GH_ConnectivityNode(par.InstanceGuid);

          foreach (IGH_Param source in par.Sources)
          {
            // A proxy source is recorded by its ProxyGuid rather than its InstanceGuid, so the
            // input refers to the object it stands for.
            if (source is GH_ProxyParameter)
            {
              // Special case for proxy sources.
              node.m_in.Add(((GH_ProxyParameter)source).ProxyGuid);
            }
            else
            {
              node.m_in.Add(source.InstanceGuid);
            }
          }

          m_top.Add(par.InstanceGuid, node);
        }
      }
      // Second pass, which runs only once every node exists: for each input that is also a key,
      // add this node as an output of that input. Inputs with no matching node stay in m_in and
      // get no reverse link.
      for (int i = 0; i < m_top.Count; i++)
      {
        GH_ConnectivityNode top = m_top.Values[i];
        foreach (Guid id in top.m_in)
        {
          int ix = m_top.IndexOfKey(id);
          if (ix < 0) { continue; }
          m_top.Values[ix].m_out.Add(m_top.Keys[i]);
        }
      }
    }
    public GH_ConnectivityDiagram(GH_ConnectivityDiagram other)
    {
      if (other == null) { throw new ArgumentNullException("other"); }

      // Builds a new node for every entry, so the two diagrams share no link lists.
      for (int i = 0; i < other.m_top.Count; i++)
      {
        Guid key = other.m_top.Keys[i];
        GH_ConnectivityNode val = new GH_ConnectivityNode(other.m_top.Values[i]);

        m_top.Add(key, val);
      }
    }

    #endregion
    #region runtime
    /// <summary>
    /// SortedList keeps the keys in Guid order, which is the order Nodes reports and which
    /// IndexOfKey searches.
    /// </summary>
    private SortedList<System.Guid, GH_ConnectivityNode> m_top = new SortedList<Guid, GH_ConnectivityNode>();
    #endregion
    #region properties
    public System.Collections.ObjectModel.ReadOnlyCollection<System.Guid> Nodes
    {
      // Returns a fresh list of the keys, so later changes to the diagram do not show in it.
      get { return new List<Guid>(m_top.Keys).AsReadOnly(); }
    }
    public int NodeCount
    {
      get { return m_top.Count; }
    }
    public GH_ConnectivityNode this[Guid id]
    {
      get
      {
        int ix = m_top.IndexOfKey(id);
        // Returns null for an unknown id instead of throwing.
        if (ix < 0) { return null; }
        return m_top.Values[ix];
      }
    }
    #endregion
    #region methods
    public bool ContainsID(Guid id)
    {
      return m_top.ContainsKey(id);
    }
    public List<Guid> GetAllInputs(Guid id)
    {
      // Always returns a new list, which is empty when the id is not in the diagram, so callers
      // may change it freely.
      List<Guid> ret = new List<Guid>();

      int ix = m_top.IndexOfKey(id);

      if (ix >= 0)
      {
        ret.AddRange(m_top.Values[ix].m_in);
      }

      return ret;
    }
    public List<Guid> GetAllOutputs(Guid id)
    {
      List<Guid> ret = new List<Guid>();

      int ix = m_top.IndexOfKey(id);

      if (ix >= 0)
      {
        ret.AddRange(m_top.Values[ix].m_out);
      }

      return ret;
    }
    #endregion
  }
  /// <summary>
  /// Holds a full diagram and a second diagram that it treats as a subset. Each query takes the
  /// inputs or outputs of a node from the full diagram and keeps or drops each one by whether the
  /// subset contains it.
  /// </summary>
  public class GH_ConnectivityDisparity
  {
    private GH_ConnectivityDiagram m_top;
    private GH_ConnectivityDiagram m_sub;
    public GH_ConnectivityDisparity(GH_ConnectivityDiagram topset, GH_ConnectivityDiagram subset)
    {
      m_top = topset;
      m_sub = subset;
    }
    public GH_ConnectivityDiagram TopSet
    {
      get { return m_top; }
    }
    public GH_ConnectivityDiagram SubSet
    {
      get { return m_sub; }
    }
    public System.Collections.ObjectModel.ReadOnlyCollection<System.Guid> TopNodes
    {
      get { return m_top.Nodes; }
    }
    public System.Collections.ObjectModel.ReadOnlyCollection<System.Guid> SubNodes
    {
      get { return m_sub.Nodes; }
    }
    public List<Guid> ExternalInputs(Guid id)
    {
      // Example: if node X has inputs A and B and the subset holds only A, this returns [B] and
      // InternalInputs returns [A].
      List<Guid> ret = m_top.GetAllInputs(id);

      // Runs backwards so that RemoveAt does not shift entries that have not been checked yet.
      for (int i = ret.Count - 1; i >= 0; i--)
      {
        if (m_sub.ContainsID(ret[i]))
        {
          ret.RemoveAt(i);
        }
      }

      return ret;
    }
    public List<Guid> InternalInputs(Guid id)
    {
      List<Guid> ret = m_top.GetAllInputs(id);

      for (int i = ret.Count - 1; i >= 0; i--)
      {
        if (m_sub.ContainsID(ret[i]) == false)
        {
          ret.RemoveAt(i);
        }
      }

      return ret;
    }
    public List<Guid> ExternalOutputs(Guid id)
    {
      List<Guid> ret = m_top.GetAllOutputs(id);

      for (int i = ret.Count - 1; i >= 0; i--)
      {
        if (m_sub.ContainsID(ret[i]))
        {
          ret.RemoveAt(i);
        }
      }

      return ret;
    }
    public List<Guid> InternalOutputs(Guid id)
    {
      List<Guid> ret = m_top.GetAllOutputs(id);

      for (int i = ret.Count - 1; i >= 0; i--)
      {
        if (m_sub.ContainsID(ret[i]) == false)
        {
          ret.RemoveAt(i);
        }
      }

      return ret;
    }
  }
}
