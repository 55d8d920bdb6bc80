using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Geometry.SpatialTrees;

namespace Grasshopper.Kernel.Geometry.SpatialTrees
{
  [System.Diagnostics.DebuggerDisplay("Global:{GlobalIndex} Local:{LocalIndex} ({Item})")]
  public class Index3d<T> : IComparable<Index3d<T>>
  {
    #region members

    private readonly Node3d<T> m_node;
    private readonly int m_localIndex;
    private readonly int m_globalIndex;

    #endregion

    #region constructors
    public Index3d(Node3d<T> node, int nodeIndex)
    {
      m_node = node;
      m_localIndex = nodeIndex;
      // Resolved once at construction. If the node's local index list changes later, GlobalIndex
      // no longer matches.
      m_globalIndex = node.IndicesLocal[nodeIndex];
    }

    #endregion

    #region properties
    /// <summary>
    /// Index in the owner node's local point list. This can be used to modify the actual point.
    /// </summary>
    public int LocalIndex
    {
      get { return m_localIndex; }
    }

    /// <summary>
    /// Index in the global item list.
    /// </summary>
    public int GlobalIndex
    {
      get { return m_globalIndex; }
    }

    public Node3d<T> Node
    {
      get { return m_node; }
    }

    /// <summary>
    /// Gets the object behind this index.
    /// </summary>
    public T Item
    {
      get { return m_node.ItemsGlobal[GlobalIndex]; }
    }
    #endregion

    #region IComparable<Wrapper> Members

    public int CompareTo(Index3d<T> other)
    {
      // Any instance is greater than null.
      if (other == null) return 1;

      // If node is the same, return local comparison.
      if (object.ReferenceEquals(m_node, other.m_node))
      {
        return m_localIndex.CompareTo(other.m_localIndex);
      }

      // Indices in different nodes are ordered by node depth and then by node center. Two distinct
      // nodes with the same depth and center compare as equal.
      int cmp = m_node.NodeDepth.CompareTo(other.m_node.NodeDepth);
      if (cmp != 0) return cmp;

      cmp = m_node.Center.CompareTo(other.m_node.Center);
      if (cmp != 0) return cmp;

      return 0;
    }

    #endregion
  }

  /// <summary>
  /// Stores and distributes information on a 3d tree level.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  internal class Data3d<T>
  {
    #region members

    internal List<T> m_items;
    internal Coordinates3d<T> m_converter;
    internal int m_limit;

    #endregion

    #region constructors

    internal Data3d(Coordinates3d<T> converter, List<T> items, int limit)
    {
      if (converter == null)
        throw new ArgumentNullException("converter");

      // A limit below 1 would leave a node unable to hold any item, so it is rejected.
      if (limit < 1)
        throw new InvalidOperationException("limit must be higher than zero");

      // A null item list is treated as empty instead of failing.
      if (items == null) items = new List<T>();

      m_items = items;
      m_converter = converter;
      m_limit = limit;


      this.Shrunk = false;
      this.Collapsed = false;
      this.WeightedSubdivision = true;
    }

    #endregion

    internal bool WeightedSubdivision { get; set; }

    internal bool Shrunk { get; set; }

    internal bool Collapsed { get; set; }
  }
}
