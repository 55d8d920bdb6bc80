using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Geometry.SpatialTrees
{
  [DebuggerDisplay("C:{ChildCount}, I:{ItemCount}, {NodeIndex}")]
  public sealed class Node3d<T>
  {
    // Private member variables
    const int MaximumDepth = 32;
    /// <summary>
    /// Highest child index rather than a count. Arrays are sized MaximumNode + 1 = 8, and loops run
    /// up to and including it.
    /// </summary>
    const int MaximumNode = 7;
    /// <summary>
    /// Extents below this are treated as degenerate. The constructor inflates such axes, and
    /// SubDivide refuses to split a cell whose diagonal is this small.
    /// </summary>
    const double Tolerance = 1e-12;

    Data3d<T> m_data; // shared data
    BoundingBox m_region;   // node region
    Point3d m_center;     // centre point of region
    Node3d<T> m_parent;     // parent node
    Node3d<T>[] m_children; // child m_nodes, [x][y][z]
    List<int> m_indices;    // indices of items in m_items collection

    #region constructors

    private Node3d(Node3d<T> parent, Data3d<T> data, BoundingBox region)
    {
      m_parent = parent;
      m_data = data;
      m_region = region;
      m_center = region.PointAt(0.5, 0.5, 0.5);
    }


    public Node3d(Coordinates3d<T> converter, BoundingBox region)
      : this(converter, region, 25)
    { }

    public Node3d(Coordinates3d<T> converter, BoundingBox region, int limit)
    {
      if (converter == null)
        throw new ArgumentNullException("converter");

      // Bootstrap shared data
      m_data = new Data3d<T>(converter, new List<T>(), limit);

      // Deal with zero-height region
      if (!region.IsValid)
        throw new InvalidOperationException("region must be a valid boundingbox");

      // An axis with zero or near-zero extent would put the centre on both faces, so every item
      // would land in one octant forever. Inflating by 0.5e-12 each way gives the axis a width of
      // at least 1e-12.
      if (region.Diagonal.X < Tolerance)
        region.Inflate(0.5e-12, 0, 0);
      if (region.Diagonal.Y < Tolerance)
        region.Inflate(0, 0.5e-12, 0);
      if (region.Diagonal.Z < Tolerance)
        region.Inflate(0, 0, 0.5e-12);

      // Set appropriate variables
      m_region = region;
      m_center = region.PointAt(0.5, 0.5, 0.5);
    }
    #endregion


    #region properties
    /// <summary>
    /// This is an estimate from fixed per-field sizes, not a measured heap size. It counts list
    /// capacity rather than count, so it falls after TrimExcess.
    /// </summary>
    public long MemoryConsumption
    {
      get
      {
        long bytes = 0;
        bytes += 4 * System.IntPtr.Size; // child node references
        bytes += 64 + 8;                 // 64 bytes for BoundingBox, 8 bytes for Point3d
        if (this.m_indices != null)
        {
          bytes += sizeof(int) * this.m_indices.Capacity; // Item indices (4 bytes for Ints)
          bytes += System.IntPtr.Size;                    // List Array
          bytes += System.IntPtr.Size;                    // Array reference
          bytes += sizeof(int);                           // Size of list capacity
          bytes += sizeof(int);                           // Size of list
        }
        if (this.m_children != null)
        {
          bytes += this.m_children.Length * System.IntPtr.Size;
          foreach (var item in this.m_children)
          {
            if (item == null) { continue; }
            bytes += item.MemoryConsumption;
          }
        }
        return bytes;
      }
    }
    /// <summary>
    /// Gets the spatial region of this node.
    /// </summary>
    public BoundingBox Region
    {
      get
      {
        return m_region;
      }
    }
    /// <summary>
    /// Gets the geometric center of this node's spatial region.
    /// </summary>
    public Point3d Center
    {
      get
      {
        return m_center;
      }
    }

    /// <summary>
    /// Computes the geometric average location of contents of this node. 
    /// Only the content of this node is considered, not the content of child nodes. 
    /// </summary>
    public Point3d ContentAverage
    {
      get
      {
        // Returns Point3d.Unset for a node with no items of its own, which includes every
        // structural node.
        if (this.m_indices == null) { return Point3d.Unset; }
        if (this.m_indices.Count == 0) { return Point3d.Unset; }
        double X = 0;
        double Y = 0;
        double Z = 0;
        var items = this.ItemsGlobal;
        foreach (var i in this.m_indices)
        {
          var elem = items[i];
          double X0 = 0;
          double Y0 = 0;
          double Z0 = 0;
          m_data.m_converter(elem, ref X0, ref Y0, ref Z0);
          X += X0;
          Y += Y0;
          Z += Z0;
        }
        // Multiplying by the reciprocal replaces three divisions. Count is at least 1 here because
        // of the guard above.
        double divider = 1.0 / this.m_indices.Count;
        X *= divider;
        Y *= divider;
        Z *= divider;
        return new Point3d(X, Y, Z);
      }
    }

    /// <summary>
    /// Computes the geometric bounding box around contents of this node. 
    /// Only the content of this node is considered, not the content of child nodes. 
    /// </summary>
    public BoundingBox ContentBoundingBox
    {
      get
      {
        // BoundingBox.Empty is returned for structural and empty nodes. Callers that union such
        // boxes must not treat it as a point.
        if (this.m_indices == null) { return BoundingBox.Empty; }
        if (this.m_indices.Count == 0) { return BoundingBox.Empty; }
        BoundingBox bBox = BoundingBox.Empty;
        var items = this.ItemsGlobal;
        foreach (var i in this.m_indices)
        {
          var elem = items[i];
          double X0 = 0;
          double Y0 = 0;
          double Z0 = 0;
          m_data.m_converter(elem, ref X0, ref Y0, ref Z0);
          bBox.Union(new Rhino.Geometry.Point3d(X0, Y0, Z0));
        }
        return bBox;
      }
    }

    public int Limit
    {
      get
      {
        return this.m_data.m_limit;
      }
    }
    /// <summary>
    /// Gets the depth of this node. Root node has a depth of zero. All child nodes have
    /// a depth which is equal to one plus their parent.
    /// </summary>
    public int NodeDepth
    {
      // Computed by walking to the root on every call, so it costs time proportional to depth.
      // SubDivide calls it for every split.
      get
      {
        if (this.m_parent == null) { return 0; }
        return this.m_parent.NodeDepth + 1;
      }
    }
    /// <summary>
    /// Gets or Sets the current SubDivision strategy. This instructs nodes how to compute their geometric center 
    /// based on 1) The geometric box border (center of geometric cube) or 2) on the average location of their contents.
    /// </summary>
    public bool WeightedSubdivision
    {
      get { return this.m_data.WeightedSubdivision; }
      set { this.m_data.WeightedSubdivision = value; }
    }

    /// <summary>
    /// Becomes false once ShrinkRegions or CollapseNodes has run on any node, since the flags live
    /// in shared data.
    /// </summary>
    public bool IsMutable
    {
      get
      {
        if (this.m_data.Shrunk) { return false; }
        if (this.m_data.Collapsed) { return false; }
        return true;
      }
    }
    /// <summary>
    /// 
    /// Tests if this node is a leaf node.
    /// A leaf node is a node without any children. Such a node can hold
    /// items, or be completely empty in specific situations such as optimized trees.
    /// 
    /// A twig node is a node without items, but with one or more child nodes. Such nodes
    /// only exist in non-optimized trees. Once a tree has been optimized, IsLeaf == true
    /// means that the node contains at least one item.
    /// 
    /// Root nodes are also capable of being leaf or twig nodes.
    /// 
    /// Root == false, Twig == false, Leaf == false:
    /// * Empty non-optimized tree
    /// 
    /// Root == false, Twig == false, Leaf == true:
    /// * Single-item (optmized) tree
    /// 
    /// Root == false, Twig == true, Leaf == false:
    /// * Non-optimized child node
    /// 
    /// Root == true, Twig == false, Leaf == false:
    /// * Empty (optimized) tree.
    /// 
    /// Root == true, Twig == false, Leaf == true:
    /// * Single item in root node or non-optimized tree.
    /// 
    /// Root == true, Twig == true, Leaf == false:
    /// * Non-optimized tree.
    /// </summary>
    public bool IsLeaf
    {
      get
      {
        return (m_children == null);
      }
    }
    /// <summary>
    /// 
    /// Tests if this node is a twig node.
    /// A twig node is a node without items, but with one or more child nodes. Non-twig
    /// nodes can hold items, or be completely empty in specific situations such as optimized trees.
    /// 
    /// A twig node is a node without items, but with one or more child nodes. Such nodes
    /// only exist in non-optimized trees. Once a tree has been optimized, IsLeaf == true
    /// means that the node contains at least one item.
    /// 
    /// Root == false, Twig == false, Leaf == false:
    /// * Empty non-optimized tree
    /// 
    /// Root == false, Twig == false, Leaf == true:
    /// * Single-item (optmized) tree
    /// 
    /// Root == false, Twig == true, Leaf == false:
    /// * Non-optimized child node
    /// 
    /// Root == true, Twig == false, Leaf == false:
    /// * Empty (optimized) tree.
    /// 
    /// Root == true, Twig == false, Leaf == true:
    /// * Single item in root node or non-optimized tree.
    /// 
    /// Root == true, Twig == true, Leaf == false:
    /// * Non-optimized tree.
    /// </summary>
    public bool IsTwig
    {
      get
      {
        if (this.m_parent == null) { return false; }
        if (this.m_children == null) { return false; }
        return true;
      }
    }
    /// <summary>
    /// 
    /// Tests if this is a root node.
    /// A root node is a node without parent.
    /// 
    /// Root == false, Twig == false, Leaf == false:
    /// * Empty non-optimized tree
    /// 
    /// Root == false, Twig == false, Leaf == true:
    /// * Single-item (optmized) tree
    /// 
    /// Root == false, Twig == true, Leaf == false:
    /// * Non-optimized child node
    /// 
    /// Root == true, Twig == false, Leaf == false:
    /// * Empty (optimized) tree.
    /// 
    /// Root == true, Twig == false, Leaf == true:
    /// * Single item in root node or non-optimized tree.
    /// 
    /// Root == true, Twig == true, Leaf == false:
    /// * Non-optimized tree.
    /// </summary>
    public bool IsRoot
    {
      get
      {
        return (this.m_parent == null);
      }
    }
    /// <summary>
    /// Gets the root node of this tree, i.e. the topmost ancestor of this node.
    /// </summary>
    public Node3d<T> RootNode
    {
      get
      {
        if (this.m_parent == null) { return this; }

        return this.m_parent.RootNode;
      }
    }
    /// <summary>
    /// Gets the parent node of this node, or null if no parent exists.
    /// </summary>
    public Node3d<T> ParentNode
    {
      get
      {
        return m_parent;
      }
    }

    /// <summary>
    /// Path of child slots from the root, for example {root:0,6}. This path is what
    /// AddToRhinoDocument uses for each object's name.
    /// </summary>
    internal string NodeIndex
    {
      get
      {
        if (this.m_parent == null) { return "{root}"; }
        var indices = new List<string>();
        Node3d<T> node = this;
        while (node.m_parent != null)
        {
          var index = Array.IndexOf(node.m_parent.m_children, node);
          indices.Add(index.ToString());
          node = node.m_parent;
        }
        indices.Reverse();
        return "{root:" + string.Join(",", indices) + "}";
      }
    }

    /// <summary>
    /// Gets the next node in the tree. The next node is whatever is the next
    /// child of this node's parent, or the next child of this node's grand parent.
    /// The next node will be the term m_nodes until the tree is exhausted.
    /// </summary>
    public Node3d<T> NextNode
    {
      get
      {
        // Root node
        if (this.m_parent == null) { return null; }

        // A node detached by CollapseNodes may no longer be in its parent's array, in which case
        // the walk stops here.
        int myIndex = Array.IndexOf(m_parent.m_children, this);
        if (myIndex < 0)
        {
          return null;
        }

        // The scan runs to MaximumNode, so it assumes the parent's child array has exactly eight
        // slots.
        for (int i = (myIndex + 1); i <= MaximumNode; i++)
        {
          var node = m_parent.m_children[i];
          if (node == null) { continue; }

          return node.GetFirstLeaf();
        }
        return m_parent;
      }
    }

    private Node3d<T> GetFirstChild()
    {
      // Leaf, return null, twig or root: return child
      if (this.m_children == null) { return null; }
      foreach (var node in this.m_children)
      {
        if (node == null) { continue; }

        return node;
      }
      return null;
    }
    /// <summary>
    /// Gets the first (mutable) leaf node in this sub-tree.
    /// </summary>
    private Node3d<T> GetFirstLeaf()
    {
      Node3d<T> node = this.GetFirstChild();
      if (node == null) { return this; }
      while (true)
      {
        Node3d<T> firstNode = node.GetFirstChild();
        if (firstNode == null) { return node; }
        node = firstNode;
      }
    }
    /// <summary>
    /// Gets the number of child nodes in this node. Child nodes only exist in twig nodes and in the root node.
    /// </summary>
    public int ChildCount
    {
      get
      {
        if (this.m_children == null) { return 0; }
        int res = 0;
        for (int c = 0; c <= MaximumNode; c++)
          if (m_children[c] != null) { res++; }
        return res;
      }
    }
    /// <summary>
    /// Returns the child node at the specified position in the m_nodes. Index should be between zero and seven,
    /// inclusively.
    /// 
    /// Note that the child nodes are never guaranteed to have child nodes.
    /// 
    /// If the current node is a leaf node, or if ChildCount == 0, null is returned.
    /// </summary>
    /// <param name="index"></param>
    /// <exception cref="IndexOutOfRangeException">If index is less than zero or larger than seven.</exception>
    public Node3d<T> ChildNode(int index)
    {
      if (index < 0)
        throw new IndexOutOfRangeException("index must be larger than or equal to zero");
      if (index > MaximumNode)
        throw new IndexOutOfRangeException("index must be smaller than or equal to seven");
      if (m_children == null) { return null; }
      return m_children[index];
    }
    /// <summary>
    /// Returns a global list consisting of all items stored in the tree that has
    /// this node as a root. All items are returned, not just the items in this
    /// node, or any of its children.
    /// </summary>
    public List<T> ItemsGlobal
    {
      get { return m_data.m_items; }
    }
    /// <summary>
    /// Returns a local list of items stored in the node. Note that only items stored in this
    /// particular node are returned, items stored in child nodes are NOT returned. To include child
    /// nodes in the search for items, see <see cref="IndicesRecursive"/>
    /// </summary>
    public List<T> ItemsLocal
    {
      get
      {
        if (this.m_indices == null) { return new List<T>(); }
        var items = new List<T>(this.m_indices.Count);
        foreach (var id in this.m_indices)
        {
          items.Add(this.m_data.m_items[id]);
        }
        return items;
      }
    }

    /// <summary>
    /// Gets the number of points directly stored in this node.
    /// </summary>
    public int ItemCount
    {
      get
      {
        if (this.m_indices == null) { return 0; }
        return this.m_indices.Count;
      }
    }

    /// <summary>
    /// Returns a list of indices referring to items stored by this node. Only
    /// the indices of this node's items are returned. All child nodes are ignored.
    /// </summary>
    public List<int> IndicesLocal
    {
      get { return this.m_indices; }
    }
    /// <summary>
    /// Returns a flattened list of all indices referring to items stored by this node, including
    /// uses of its child nodes.
    /// 
    /// Calling this operation on a root node can be essentially the same as getting all stored indices.
    /// This function is slow because it dynamcally creates a list from all aggregated subnodes.
    /// </summary>
    public List<int> IndicesRecursive
    {
      get
      {
        if (this.m_indices != null) { return this.m_indices; }
        var indices = new List<int>();
        if (this.m_children != null)
        {
          foreach (var node in this.m_children)
          {
            if (node == null) { continue; }
            indices.AddRange(node.IndicesRecursive);
          }
        }
        return indices;
      }
    }
    #endregion


    #region public methods
    /// <summary>
    /// Returns an enumerator that performs a breadth-first search through all child nodes.
    /// </summary>
    /// <param name="omitStructuralNodes">
    /// If this value is true, structural nodes that exist between items will not be iterated.
    /// </param>
    public IEnumerator<Node3d<T>> SubTree(bool omitStructuralNodes)
    {
      return new NodeIterator(this, omitStructuralNodes);
    }
    /// <summary>
    /// Shrinks all tree node regions around their contents. This makes it possible to effectively cull
    /// empty and semi-empty sub-trees out of the main tree, resulting in a faster "nearest item" search.
    /// </summary>
    public void ShrinkRegions()
    {
      // Setting the Shrunk flag makes IsMutable false for the whole tree, because every node
      // shares m_data. After shrinking, regions no longer match the octants that ChildIndex
      // computes from m_center, so later inserts would be routed wrongly.
      this.m_data.Shrunk = true;
      if (m_indices != null && m_indices.Count > 0)
        m_region = ContentBoundingBox;

      // A structural node's region becomes the union of its children's shrunk regions. m_center is
      // not updated, so it can lie outside the new region.
      if (ChildCount > 0)
      {
        // Reset Region. Do not use node center for any calculations in the next few lines!
        m_region = BoundingBox.Empty;

        // Recursively shrink child node regions.
        foreach (Node3d<T> node in m_children)
        {
          if (node == null) { continue; }
          node.ShrinkRegions();
          m_region.Union(node.m_region);
        }
      }
    }

    // remove structural nodes that contain only one child, to minimize the number of child nodes
    public Node3d<T> CollapseNodes()
    {
      // Setting the flag marks the shared data as collapsed, making every node immutable.
      this.m_data.Collapsed = true;
      if (this.m_children == null) { return this; }
      int itemCount = 0;
      int itemIndex = -1;
      for (int i = 0; i <= MaximumNode; i++)
      {
        if (m_children[i] == null) { continue; }
        itemCount++;
        itemIndex = i;
        m_children[i] = m_children[i].CollapseNodes();
      }
      // A node with one child still holds no items of its own, because items live only in leaves,
      // so dropping it loses none.
      if (itemCount == 1)
      {
        Node3d<T> child = m_children[itemIndex];
        child.m_parent = m_parent;
        m_indices = null;
        m_children = null;
        m_parent = null;
        m_data = null;
        return child;
      }
      return this;
    }


    /// <summary>
    /// Empty index lists become null and non-empty ones release spare capacity, so
    /// MemoryConsumption and the leaf checks agree with the contents.
    /// </summary>
    public void TrimExcess()
    {
      if (this.m_indices != null)
      {
        if (this.m_indices.Count == 0) { this.m_indices = null; }
        else
        {
          this.m_indices.TrimExcess();
        }
      }
      if (this.ChildCount > 0)
      {
        foreach (var child in this.m_children)
        {
          if (child == null) { continue; }
          child.TrimExcess();
        }
      }
    }
    /// <summary>
    /// Combines TrimExcess, ShrinkRegions and CollapseNodes
    /// </summary>
    public Node3d<T> OptimizeTree()
    {
      this.TrimExcess();
      ShrinkRegions();
      return CollapseNodes();
    }
    /// <summary>
    /// Pushes this node's items down into up to eight children, which are created lazily by
    /// InsertRecursive. It does nothing when the cell is tiny or the depth limit is reached, so
    /// such a leaf keeps growing past Limit.
    /// </summary>
    private void SubDivide()
    {
      if (m_region.Diagonal.IsTiny(Tolerance)) { return; }
      if (NodeDepth >= MaximumDepth) { return; }

      // The index list is detached before re-insertion. With m_indices null and m_children set,
      // InsertRecursive routes every item into a child instead of back into this node.
      List<int> workingSet = m_indices;
      m_indices = null;
      if (workingSet == null) { return; }
      if (workingSet.Count == 0) { return; }

      // The child array is allocated before the empty-items check below, so on that early return
      // this node becomes a structural node with no children and no items.
      m_children = new Node3d<T>[MaximumNode + 1];

      List<T> items = ItemsGlobal;
      if (items.Count == 0) { return; }

      // The centre must be recomputed while the items are still reachable. ContentAverage reads
      // m_indices, so the working set is put back while it runs.
      if (m_data.WeightedSubdivision)
      {
        m_indices = workingSet;
        m_center = ContentAverage;
        m_indices = null;
      }

      foreach (int index in workingSet)
      {
        T item = items[index];
        InsertRecursive(item, index);
      }
    }

    // regenerate m_nodes for m_nodes that are too full
    protected void Rebuild()
    {
      List<int> indices = IndicesRecursive;
      m_children = null;
      m_indices = indices;
      SubDivide();
    }

    /// <summary>
    /// Octant numbering: bit patterns 0..3 go counter-clockwise round the low-Z square (0 = -x-y, 1
    /// = +x-y, 2 = +x+y, 3 = -x+y), and 4..7 repeat that order on the high-Z side. A coordinate
    /// equal to the centre goes to the high side, because every test is a strict less-than.
    /// </summary>
    protected int ChildIndex(double x, double y, double z)
    {
      if (x < m_center.X)
      {
        if (y < m_center.Y)
        {
          if (z < m_center.Z) { return 0; }
          return 4;
        }
        if (z < m_center.Z) { return 3; }
        else { return 7; }
      }
      else
      {
        if (y < m_center.Y)
        {
          if (z < m_center.Z) { return 1; }
          else { return 5; }
        }
        if (z < m_center.Z) { return 2; }
        else { return 6; }
      }
    }
    /// <summary>
    /// Must stay consistent with ChildIndex, so that the box made for octant k contains the points
    /// that ChildIndex sends to k. It uses m_center, which may be the content average under
    /// weighted subdivision, so the children need not be equal halves.
    /// </summary>
    protected BoundingBox ChildRegion(int index)
    {
      Point3d a = new Point3d();
      Point3d b = new Point3d();
      switch (index)
      {
        case 0:
          a = m_region.Min;
          b = m_center;
          break;
        case 1:
          a = new Point3d(m_center.X, m_region.Min.Y, m_region.Min.Z);
          b = new Point3d(m_region.Max.X, m_center.Y, m_center.Z);
          break;
        case 2:
          a = new Point3d(m_center.X, m_center.Y, m_region.Min.Z);
          b = new Point3d(m_region.Max.X, m_region.Max.Y, m_center.Z);
          break;
        case 3:
          a = new Point3d(m_region.Min.X, m_center.Y, m_region.Min.Z);
          b = new Point3d(m_center.X, m_region.Max.Y, m_center.Z);
          break;
        case 4:
          a = new Point3d(m_region.Min.X, m_region.Min.Y, m_center.Z);
          b = new Point3d(m_center.X, m_center.Y, m_region.Max.Z);
          break;
        case 5:
          a = new Point3d(m_center.X, m_region.Min.Y, m_center.Z);
          b = new Point3d(m_region.Max.X, m_center.Y, m_region.Max.Z);
          break;
        case 6:
          a = m_center;
          b = m_region.Max;
          break;
        case 7:
          a = new Point3d(m_region.Min.X, m_center.Y, m_center.Z);
          b = new Point3d(m_center.X, m_region.Max.Y, m_region.Max.Z);
          break;
        default:
          throw new IndexOutOfRangeException("index must be between zero and seven inclusive");
      }
      return new BoundingBox(a, b);
    }

    /// <summary>
    /// The item's global index is its position in the shared list at insertion time, so indices
    /// stay valid only while removals go through Remove, which renumbers them.
    /// </summary>
    public void Add(T item)
    {
      List<T> items = ItemsGlobal;
      int sequence = items.Count;
      items.Add(item);
      InsertRecursive(item, sequence);
    }
    public void AddRange(IEnumerable<T> items)
    {
      List<T> globalItems = ItemsGlobal;
      foreach (T item in items)
      {
        int sequence = globalItems.Count;
        globalItems.Add(item);
        InsertRecursive(item, sequence);
      }
    }

    private void InsertRecursive(T element, int index)
    {
      double X = 0;
      double Y = 0;
      double Z = 0;
      m_data.m_converter(element, ref X, ref Y, ref Z);
      InsertRecursive(element, X, Y, Z, index);
    }

    /// <summary>
    /// Descends through structural nodes to a leaf and appends the global index there. When the
    /// leaf exceeds Limit it is split at once, which can recurse again if all its items fall into
    /// one octant.
    /// </summary>
    private void InsertRecursive(T element, double x, double y, double z, int index)
    {
      if (m_children != null)
      {
        int childIndex = ChildIndex(x, y, z);
        if (m_children[childIndex] == null)
        {
          m_children[childIndex] = new Node3d<T>(this, m_data, ChildRegion(childIndex));
        }
        m_children[childIndex].InsertRecursive(element, x, y, z, index);
        return;
      }

      if (m_indices == null) { m_indices = new List<int>(); }

      m_indices.Add(index);
      // With the default limit of 25, the 26th item in a leaf triggers the split.
      if (m_indices.Count > Limit)
      {
        SubDivide();
      }
    }
    /// <summary>
    /// Removes an item at the specified location in the global list of items.
    /// </summary>
    /// <param name="index">Global index of item to be removed.</param>
    public void Remove(int index)
    {
      // Bail on empty input
      List<T> items = ItemsGlobal;
      if (items == null) { return; }
      if (items.Count == 0) { return; }
      if (index < 0)
        throw new IndexOutOfRangeException("index must be equal to or larger than zero");
      if (index >= items.Count)
        throw new IndexOutOfRangeException("index must be smaller than the size of the collection");

      // Remove element from the global list of items
      items.RemoveAt(index);

      // Shift all global indices
      Node3d<T> rootNode = RootNode;
      // The renumbering starts from the root, because any node in the tree can hold indices above
      // the removed one.
      if (rootNode == null) { throw new InvalidOperationException("Tree is not properly rooted"); }
      rootNode.RemoveIndexRecursive(index);
    }
    /// <summary>
    /// Removes the item referred to by a supplied index object.
    /// </summary>
    /// <param name="index">Index object.</param>
    public void Remove(Index3d<T> index)
    {
      this.Remove(index.GlobalIndex);
    }

    /// <summary>
    /// Both indices that just got removed, and indices that come after the removed index should be shifted downwards.
    /// </summary>
    /// <param name="index"></param>
    protected void RemoveIndexRecursive(int index)
    {
      // Shift down indices in this node's local list
      if (m_indices != null)
      {
        // The loop walks backwards so that RemoveAt does not skip the entry that moves into the
        // freed slot.
        for (int i = (m_indices.Count - 1); i >= 0; i--)
        {
          if (m_indices[i] > index)
          {
            m_indices[i]--;
          }
          else if (m_indices[i] == index)
          {
            m_indices.RemoveAt(i);
            // Emptied lists become null so that the node reads as having no items, the same as a
            // node that never held any. The break ends the loop only after the last entry has
            // gone.
            if (m_indices.Count == 0)
            {
              m_indices = null;
              break;
            }
          }
        }
      }

      // Shift down indices in all children
      if (m_children != null)
      {
        for (int i = 0; i <= m_children.Length - 1; i++)
        {
          if (m_children[i] == null) { continue; }
          m_children[i].RemoveIndexRecursive(index);
        }
      }
    }
    /// <summary>
    /// Both indices that just got inserted, and indices that come after the inserted index should be shifted upwards.
    /// </summary>
    /// <param name="index"></param>
    protected void InsertIndexRecursive(int index)
    {
      // Shift up local indices
      if (m_indices != null)
      {
        for (int i = 0; i <= m_indices.Count - 1; i++)
        {
          if (m_indices[i] >= index)
            m_indices[i]++;
        }
      }

      // Recursivly visit child nodes
      if (m_children != null)
      {
        for (int i = 0; i <= m_children.Length - 1; i++)
        {
          if (m_children[i] == null) { continue; }
          m_children[i].InsertIndexRecursive(index);
        }
      }
    }

    private int[] IdealNearSearchOrder(double x, double y, double z)
    {
      return NearOrder[ChildIndex(x, y, z)];
    }

    private int[] IdealFarSearchOrder(double x, double y, double z)
    {
      if (FarOrder == null)
      {
        FarOrder = new int[MaximumNode + 1][];
        for (int i = 0; i <= MaximumNode; i++)
        {
          FarOrder[i] = (int[])NearOrder[i].Clone();
          Array.Reverse(FarOrder[i]);
        }
      }

      return FarOrder[ChildIndex(x, y, z)];
    }

    /// <summary>
    /// Locates the closest item relative at the location of a specific item.
    /// </summary>
    /// <param name="locus">Sample item.</param>
    /// <returns>The closest item relative to the sample item.</returns>
    public Index3d<T> NearestItem(T locus)
    {
      return NearestItem(locus, 0, 0);
    }
    /// <summary>
    /// Locates the closest item relative to a point.
    /// </summary>
    /// <param name="locus">Sample location.</param>
    /// <returns>The closest item in the tree, relative to the sample location.</returns>
    public Index3d<T> NearestItem(Point3d locus)
    {
      return this.NearestItem(locus, 0, 0);
    }
    /// <summary>
    /// Locates the closest item relative to a location in space.
    /// Such a location should be free of item elements for a useful search to be made.
    /// </summary>
    /// <param name="x">Sample location geometric point X coordinate.</param>
    /// <param name="y">Sample location geometric point Y coordinate.</param>
    /// <param name="z">Sample location geometric point Z coordinate.</param>
    /// <returns>The closest item in the tree, relative to the sample geometric point.</returns>
    public Index3d<T> NearestItem(double x, double y, double z)
    {
      return this.NearestItem(x, y, z, 0, 0);
    }
    /// <summary>
    /// Performs a restricted closest item search relative to an item.
    /// </summary>
    /// <param name="locus">Sample item to use as relative orientation.</param>
    /// <param name="minimumDistance">Minimum cutoff distance.
    /// All items within this distance will be considered invalid. Relative to the sample location.</param>
    /// <param name="maximumDistance">Maximum cutoff distance.
    /// All items outside of this distance will be considered invalid. Relative to the sample location.</param>
    /// <returns>The closest item that fits with the distance criteria, relative to the sample location.</returns>
    public Index3d<T> NearestItem(T locus, double minimumDistance, double maximumDistance)
    {
      double X = 0;
      double Y = 0;
      double Z = 0;
      m_data.m_converter(locus, ref X, ref Y, ref Z);
      return NearestItem(X, Y, Z, minimumDistance, maximumDistance);
    }
    /// <summary>
    /// Performs a restricted closest item search relative to a location in space.
    /// Such a location should be free of item elements for a useful search to be made.
    /// </summary>
    /// <param name="locus">Sample location that will be used as a search relative orientation.</param>
    /// <param name="minimumDistance">Minimum cutoff distance.
    /// All items within this distance will be considered invalid. Relative to the sample location.</param>
    /// <param name="maximumDistance">Maximum cutoff distance.
    /// All items outside of this distance will be considered invalid. Relative to the sample location.</param>
    /// <returns>The closest item that fits within the search criteria. </returns>
    public Index3d<T> NearestItem(Point3d locus, double minimumDistance, double maximumDistance)
    {
      return this.NearestItem(locus.X, locus.Y, locus.Z, minimumDistance, maximumDistance);
    }
    /// <summary>
    /// Performs a restricted closest item search relative to a location in space.
    /// Such a location should be free of item elements for a useful search to be made.
    /// </summary>
    /// <param name="x">Sample location geometric point X coordinate.</param>
    /// <param name="y">Sample location geometric point Y coordinate.</param>
    /// <param name="z">Sample location geometric point Z coordinate.</param>
    /// <param name="minimumDistance">Minimum cutoff distance.
    /// All items within this distance will be considered invalid. Relative to the sample location.</param>
    /// <param name="maximumDistance">Maximum cutoff distance.
    /// All items outside of this distance will be considered invalid. Relative to the sample location.</param>
    /// <returns>The closest item that fits within the search criteria. </returns>
    public Index3d<T> NearestItem(double x, double y, double z, double minimumDistance, double maximumDistance)
    {
      // Limits are compared as squared distances, so the squares are taken once here. Zero or
      // negative limits leave the defaults of 0 and double.MaxValue, which disables them. For
      // example, a maximumDistance of 3 gives maxDistSquared 9.
      double minDistSquared = 0;
      double maxDistSquared = double.MaxValue;
      if (minimumDistance > 0)
      {
        if (minimumDistance < SqrtDoubleMaxValue) { minDistSquared = Math.Pow(minimumDistance, 2.0); }
        else { minDistSquared = double.MaxValue; }
      }
      if (maximumDistance > 0 && maximumDistance < SqrtDoubleMaxValue)
        maxDistSquared = Math.Pow(maximumDistance, 2.0);

      List<T> items = ItemsGlobal;
      if (items == null) { throw new InvalidOperationException("Tree is not properly rooted"); }
      // An empty tree returns null rather than throwing.
      if (items.Count == 0) { return null; }

      // The result starts at double.MaxValue, and IsValid treats that distance as "nothing found",
      // so a search with no match yields a null index.
      PartialSearchResult closest = new PartialSearchResult();
      NearSearch(x, y, z, minDistSquared, maxDistSquared, items, closest);
      return closest.Index;
    }

    /// <summary>
    /// Locates there n closest items to a sample item 
    /// </summary>
    /// <param name="locus">Sample item to use as relative orientation.</param>
    /// <param name="groupSize">Maximum number of items to include in group.</param>
    /// <returns>A sequential list of geometric items in the tree that closest to the sample item.</returns>
    public List<Index3d<T>> NearestItems(T locus, int groupSize)
    {
      return this.NearestItems(locus, groupSize, 0, 0);
    }
    /// <summary>
    /// Performs an N-Nearest Item search of all items in this tree relative to a location in space.
    /// The search includes criteria for minimum cutoff distance from sample locus and maximum cutoff distance.
    /// </summary>
    /// <param name="locus">Sample item to use as relative orientation.</param>
    /// <param name="groupSize">Maximum number of items to include in group.</param>
    /// <param name="minimumDistance">Minimum cutoff distance. All items closer
    /// than this distance to the sample locus will be considered invalid.</param>
    /// <param name="maximumDistance">Maximum cutoff distance. All items further away than this distance to the
    /// sample locus will be considered invalid.</param>
    /// <returns>A sequential list of the N nearest items that fit within the search criteria.</returns>
    public List<Index3d<T>> NearestItems(T locus, int groupSize, double minimumDistance, double maximumDistance)
    {
      double X = 0;
      double Y = 0;
      double Z = 0;
      m_data.m_converter(locus, ref X, ref Y, ref Z);
      return NearestItems(X, Y, Z, groupSize, minimumDistance, maximumDistance);
    }

    /// <summary>
    /// Performs an N-Nearest Item search of all items in this tree relative to a location in space.
    /// 
    /// The items in this tree that are closest up to <para>groupSize</para> number of items will be returned.
    /// If this tree contains less than <para>groupSize</para> number of items, all of the trees items are returned.
    /// </summary>
    /// <param name="x">Sample location geometric point X coordinate.</param>
    /// <param name="y">Sample location geometric point Y coordinate.</param>
    /// <param name="z">Sample location geometric point Z coordinate.</param>
    /// <param name="groupSize">Size of group to retrieve. Must be larger than zero.</param>
    public List<Index3d<T>> NearestItems(double x, double y, double z, int groupSize)
    {
      return this.NearestItems(x, y, z, groupSize, 0, 0);
    }

    /// <summary>
    /// Performs an N-Nearest Item search of all items in this tree relative to a location in space.
    /// The search includes criteria for minimum cutoff distance from sample locus and maximum cutoff distance.
    /// </summary>
    /// <param name="x">Sample location geometric point X coordinate.</param>
    /// <param name="y">Sample location geometric point Y coordinate.</param>
    /// <param name="z">Sample location geometric point Z coordinate.</param>
    /// <param name="groupSize">Maximum number of items to include in group.</param>
    /// <param name="minimumDistance">Minimum cutoff distance. All items closer
    /// than this distance to the sample locus will be considered invalid.</param>
    /// <param name="maximumDistance">Maximum cutoff distance. All items further away than this distance to the
    /// sample locus will be considered invalid.</param>
    /// <returns>A sequential list of the N nearest items that fit within the search criteria.</returns>
    /// <remarks>Use 0 or double.MaxValue to completely disable either or both parameters.</remarks>
    public List<Index3d<T>> NearestItems(double x, double y, double z, int groupSize, double minimumDistance, double maximumDistance)
    {
      // A group size below 1 would leave PartialGroupSearchResult with no slot to report
      // LargestDistance from.
      if (groupSize < 1)
        throw new ArgumentException("groupSize must be larger than zero");

      double minDistSquared = 0;
      double maxDistSquared = double.MaxValue;
      if (minimumDistance > 0)
      {
        if (minimumDistance < SqrtDoubleMaxValue) { minDistSquared = Math.Pow(minimumDistance, 2.0); }
        else { minDistSquared = double.MaxValue; }
      }
      if (maximumDistance > 0 && maximumDistance < SqrtDoubleMaxValue)
        maxDistSquared = Math.Pow(maximumDistance, 2.0);

      List<T> items = ItemsGlobal;
      if (items == null) { throw new InvalidOperationException("Tree is not properly rooted"); }
      // An empty tree returns null here, not an empty list. A non-empty tree with no match returns
      // an empty list.
      if (items.Count == 0) { return null; }
      PartialGroupSearchResult group = new PartialGroupSearchResult(groupSize);

      NearSearch(x, y, z, minDistSquared, maxDistSquared, items, group);
      return group.Indices;
    }

    /// <summary>
    /// Closest-item search over this sub-tree. Items are read only from leaves, and structural
    /// nodes only route the search. A child is skipped when even its nearest box point is further
    /// away than the best result so far or than the maximum. When a minimum is set, a child is also
    /// skipped when even its furthest box point lies inside the minimum.
    /// </summary>
    private void NearSearch(double locusX, double locusY, double locusZ, double minimum, double maximum, List<T> globalList, PartialSearchResult result)
    {
      // Search the current node, examine each element for a position relative to the locus 
      if (m_indices != null && m_indices.Count > 0)
      {
        for (int i = 0; i <= m_indices.Count - 1; i++)
        {
          int globalIndex = m_indices[i];
          T elem = globalList[globalIndex];
          double elemWorldX = 0;
          double elemWorldY = 0;
          double elemWorldZ = 0;

          m_data.m_converter(elem, ref elemWorldX, ref elemWorldY, ref elemWorldZ);

          double distance = (elemWorldX - locusX) * (elemWorldX - locusX) +
                            (elemWorldY - locusY) * (elemWorldY - locusY) +
                            (elemWorldZ - locusZ) * (elemWorldZ - locusZ);

          // Both bounds are inclusive. An item exactly at the minimum or maximum squared distance
          // is kept.
          if (distance < minimum) { continue; } // Reject too close items.
          if (distance > maximum) { continue; } // Reject too far away items.

          // A strict less-than keeps the first item found among equally distant ones, which makes
          // the traversal order decide ties.
          if (distance < result.Distance)
          {
            result.Distance = distance;
            result.GlobalIndex = globalIndex;
            result.LocalIndex = i;
            result.Node = this;
            // If the point is super close, that's good enough. We don't need to search anywhere else. Stop the search here.
            if (distance < SearchTolerance) { return; }
          }
        }
      }
      else
      {
        // Examine child elements in an ideal, optimized order.
        if (m_children != null)
        {
          int[] keys = this.IdealNearSearchOrder(locusX, locusY, locusZ);
          foreach (int key in keys)
          {
            if (m_children[key] == null) { continue; }

            // Is this node viable?
            BoundingBox childRegion = this.m_children[key].Region;
            Point3d near = childRegion.ClosestPoint(new Point3d(locusX, locusY, locusZ));

            double childDistance = (locusX - near.X) * (locusX - near.X) + (locusY - near.Y) * (locusY - near.Y) + (locusZ - near.Z) * (locusZ - near.Z);
            // Box distances use Region, which ShrinkRegions may have tightened around the
            // contents. This gives the same pruning test with fewer cells surviving it.
            if (childDistance > result.Distance) { continue; } // Not viable.
            if (childDistance > maximum) { continue; } // Too far away.

            if (minimum > 0)
            {
              Point3d far = childRegion.FurthestPoint(new Point3d(locusX, locusY, locusZ));
              childDistance = (locusX - far.X) * (locusX - far.X) + (locusY - far.Y) * (locusY - far.Y) + (locusZ - far.Z) * (locusZ - far.Z);
              if (childDistance < minimum) { continue; } // Too close.
            }

            // If we got to here, node is viable. Search and stop if close distance tolerance is achieved.
            m_children[key].NearSearch(locusX, locusY, locusZ, minimum, maximum, globalList, result);
            if (result.Distance < SearchTolerance) { return; }
          }
        }
      }
    }
    /// <summary>
    /// Variant that filters items through a caller-supplied validator instead of distance limits.
    /// The validator runs before the distance is computed, so rejected items cost no converter
    /// call.
    /// </summary>
    private void NearSearch(double locusX, double locusY, double locusZ, Validation3d<T> validator, List<T> globalList, PartialSearchResult result)
    {
      // Search the current node, examine each element for a position relative to the locus 
      if (m_indices != null && m_indices.Count > 0)
      {
        for (int i = 0; i <= m_indices.Count - 1; i++)
        {
          int globalIndex = m_indices[i];
          T elem = globalList[globalIndex];

          // Validate this item.
          if (!validator(elem, globalIndex, this)) { continue; }

          double elemWorldX = 0;
          double elemWorldY = 0;
          double elemWorldZ = 0;

          m_data.m_converter(elem, ref elemWorldX, ref elemWorldY, ref elemWorldZ);

          double distance = (elemWorldX - locusX) * (elemWorldX - locusX) +
                            (elemWorldY - locusY) * (elemWorldY - locusY) +
                            (elemWorldZ - locusZ) * (elemWorldZ - locusZ);

          if (distance < result.Distance)
          {
            result.Distance = distance;
            result.GlobalIndex = globalIndex;
            result.LocalIndex = i;
            result.Node = this;
            // If the point is super close, that's good enough. We don't need to search anywhere else. Stop the search here.
            if (distance < SearchTolerance) { return; }
          }
        }
      }
      else
      {
        // Examine child elements in an ideal, optimized order.
        if (m_children != null)
        {
          int[] keys = this.IdealNearSearchOrder(locusX, locusY, locusZ);
          foreach (int key in keys)
          {
            if (m_children[key] == null) { continue; }

            // Is this node viable?
            Point3d near = this.m_children[key].Region.ClosestPoint(new Point3d(locusX, locusY, locusZ));
            double childDistance = (locusX - near.X) * (locusX - near.X) + (locusY - near.Y) * (locusY - near.Y) + (locusZ - near.Z) * (locusZ - near.Z);
            if (childDistance > result.Distance) { continue; } // Not viable.

            // If we got to here, node is viable. Search and stop if close distance tolerance is achieved.
            m_children[key].NearSearch(locusX, locusY, locusZ, validator, globalList, result);
            if (result.Distance < SearchTolerance) { return; }
          }
        }
      }
    }

    /// <summary>
    /// N-nearest search. The group holds the best results sorted by squared distance, and its last
    /// slot, LargestDistance, acts as the shrinking pruning radius. The radius stays at
    /// double.MaxValue until the group is full.
    /// </summary>
    private void NearSearch(double locusX, double locusY, double locusZ, double minimum, double maximum, List<T> globalList, PartialGroupSearchResult group)
    {
      // Search the current node, examine each element for a position relative to the locus 
      if (m_indices != null && m_indices.Count > 0)
      {
        // groupFar is cached locally and refreshed only after a successful insert, since only an
        // insert can lower it.
        double groupFar = group.LargestDistance;
        for (int i = 0; i <= m_indices.Count - 1; i++)
        {
          int globalIndex = m_indices[i];
          T elem = globalList[globalIndex];
          double elemWorldX = 0;
          double elemWorldY = 0;
          double elemWorldZ = 0;

          m_data.m_converter(elem, ref elemWorldX, ref elemWorldY, ref elemWorldZ);

          double distance = (elemWorldX - locusX) * (elemWorldX - locusX) + (elemWorldY - locusY) * (elemWorldY - locusY) + (elemWorldZ - locusZ) * (elemWorldZ - locusZ);

          if (distance < minimum) { continue; }
          if (distance > maximum) { continue; }

          if (distance < groupFar)
          {
            PartialSearchResult result = new PartialSearchResult(distance, this, i, globalIndex);
            // Visit the group, insert using BinarySearch, and shift everything that is to the right of the insertion point over.
            // We also need to ensure the group is not overrun and that its number of element is equal to the requested number of items in a group.
            if (group.Insert(result)) { groupFar = group.LargestDistance; }

            // If we have an overlapping point, we're done. The next element will not get any smaller, and all elements before this one are already highly optimized.
            if (groupFar < SearchTolerance) { return; }
          }
        }
      }
      else
      {
        // Examine child elements in an ideal, optimized order.
        if (m_children != null)
        {
          int[] keys = this.IdealNearSearchOrder(locusX, locusY, locusZ);
          foreach (int key in keys)
          {
            if (m_children[key] == null) { continue; }

            // Is this node viable?
            BoundingBox childRegion = this.m_children[key].Region;
            Point3d near = childRegion.ClosestPoint(new Point3d(locusX, locusY, locusZ));

            double childDistance = (locusX - near.X) * (locusX - near.X) + (locusY - near.Y) * (locusY - near.Y) + (locusZ - near.Z) * (locusZ - near.Z);
            if (childDistance > group.LargestDistance) { continue; }    // Not viable, we're further away than the largest distance.
            if (childDistance > maximum) { continue; }                  // Not viable, we're too far away.

            if (minimum > 0)
            {
              Point3d far = childRegion.FurthestPoint(new Point3d(locusX, locusY, locusZ));
              childDistance = (locusX - far.X) * (locusX - far.X) + (locusY - far.Y) * (locusY - far.Y) + (locusZ - far.Z) * (locusZ - far.Z);
              if (childDistance < minimum) { continue; } // Too close.
            }

            // If we got to here, node is viable. Search and stop if close distance tolerance is achieved.
            m_children[key].NearSearch(locusX, locusY, locusZ, minimum, maximum, globalList, group);
            if (group.LargestDistance < SearchTolerance) { return; } // Good enough.
          }
        }
      }
    }

    /// <summary>
    /// Locates the furthest item relative at the location of a specific item.
    /// </summary>
    /// <param name="locus">Sample item.</param>
    /// <returns>The furthest item relative to the sample item.</returns>
    public Index3d<T> FurthestItem(T locus)
    {
      return this.FurthestItem(locus, 0, 0);
    }
    /// <summary>
    /// Locates the furthest item relative to a point.
    /// </summary>
    /// <param name="locus">Sample location.</param>
    /// <returns>The furthest item in the tree, relative to the sample location.</returns>
    public Index3d<T> FurthestItem(Point3d locus)
    {
      return this.FurthestItem(locus, 0, 0);
    }
    /// <summary>
    /// Locates the furthest item relative to a location in space.
    /// </summary>
    /// <param name="x">Sample location geometric point X coordinate.</param>
    /// <param name="y">Sample location geometric point Y coordinate.</param>
    /// <param name="z">Sample location geometric point Z coordinate.</param>
    /// <returns>The furthest item in the tree, relative to the sample location.</returns>
    public Index3d<T> FurthestItem(double x, double y, double z)
    {
      return this.FurthestItem(x, y, z, 0, 0);
    }
    /// <summary>
    /// Performs a restricted furthest item search relative to an item.
    /// </summary>
    /// <param name="locus">Sample item to use as relative orientation.</param>
    /// <param name="minimumDistance">Minimum cutoff distance.
    /// All items within this distance will be considered invalid. Relative to the sample location.</param>
    /// <param name="maximumDistance">Maximum cutoff distance.
    /// All items outside of this distance will be considered invalid. Relative to the sample location.</param>
    /// <returns>The furthest item that fits with the distance criteria, relative to the sample location.</returns>
    public Index3d<T> FurthestItem(T locus, double minimumDistance, double maximumDistance)
    {
      double X = 0;
      double Y = 0;
      double Z = 0;
      m_data.m_converter(locus, ref X, ref Y, ref Z);
      return FurthestItem(X, Y, Z, minimumDistance, maximumDistance);
    }
    /// <summary>
    /// Performs a restricted furthest item search relative to a location in space.
    /// </summary>
    /// <param name="locus">Sample location that will be used as a search relative orientation.</param>
    /// <param name="minimumDistance">Minimum cutoff distance.
    /// All items within this distance will be considered invalid. Relative to the sample location.</param>
    /// <param name="maximumDistance">Maximum cutoff distance.
    /// All items outside of this distance will be considered invalid. Relative to the sample location.</param>
    /// <returns>The furthest item that fits within the search criteria. </returns>
    public Index3d<T> FurthestItem(Point3d locus, double minimumDistance, double maximumDistance)
    {
      return this.FurthestItem(locus.X, locus.Y, locus.Z, minimumDistance, maximumDistance);
    }
    /// <summary>
    /// Performs a restricted furthest item search relative to a location in space.
    /// </summary>
    /// <param name="x">Sample location geometric point X coordinate.</param>
    /// <param name="y">Sample location geometric point Y coordinate.</param>
    /// <param name="z">Sample location geometric point Z coordinate.</param>
    /// <param name="minimumDistance">Minimum cutoff distance.
    /// All items within this distance will be considered invalid. Relative to the sample location.</param>
    /// <param name="maximumDistance">Maximum cutoff distance.
    /// All items outside of this distance will be considered invalid. Relative to the sample location.</param>
    /// <returns>The furthest item that fits within the search criteria. </returns>
    /// <remarks>Use 0 or double.MaxValue to completely disable either or both parameters.</remarks>
    public Index3d<T> FurthestItem(double x, double y, double z, double minimumDistance, double maximumDistance)
    {
      double minDistSquared = 0;
      double maxDistSquared = double.MaxValue;
      if (minimumDistance > 0)
      {
        if (minimumDistance < SqrtDoubleMaxValue) { minDistSquared = Math.Pow(minimumDistance, 2.0); }
        else { minDistSquared = double.MaxValue; }
      }
      if (maximumDistance > 0 && maximumDistance < SqrtDoubleMaxValue)
        maxDistSquared = Math.Pow(maximumDistance, 2.0);

      List<T> items = ItemsGlobal;
      if (items == null) { throw new InvalidOperationException("Tree is not properly rooted"); }
      if (items.Count == 0) { return null; }

      PartialSearchResult closest = new PartialSearchResult();
      // The far search maximises, so it starts from the lowest possible distance so that any item
      // beats it. Since the result never stays at MaxValue, IsValid relies on the index and node
      // checks to detect "nothing found".
      closest.Distance = double.MinValue;
      FarSearch(x, y, z, minDistSquared, maxDistSquared, items, closest);
      return closest.Index;
    }

    /// <summary>
    /// Furthest-item search, the mirror of NearSearch. It visits children in reversed near order
    /// and prunes a child whose furthest box point cannot beat the current best or lies inside the
    /// minimum. It has no early exit, because no distance is ever far enough to stop at.
    /// </summary>
    private void FarSearch(double locusX, double locusY, double locusZ, double minimum, double maximum, List<T> globalList, PartialSearchResult result)
    {
      // Search the current node, examine each element for a position relative to the locus 
      if (m_indices != null && m_indices.Count > 0)
      {
        for (int i = 0; i <= m_indices.Count - 1; i++)
        {
          int globalIndex = m_indices[i];
          T elem = globalList[globalIndex];
          double elemWorldX = 0;
          double elemWorldY = 0;
          double elemWorldZ = 0;

          m_data.m_converter(elem, ref elemWorldX, ref elemWorldY, ref elemWorldZ);

          double distance = (elemWorldX - locusX) * (elemWorldX - locusX) +
                         (elemWorldY - locusY) * (elemWorldY - locusY) +
                         (elemWorldZ - locusZ) * (elemWorldZ - locusZ);

          if (distance < minimum) { continue; }
          if (distance > maximum) { continue; }

          if (distance > result.Distance)
          {
            result.Distance = distance;
            result.GlobalIndex = globalIndex;
            result.LocalIndex = i;
            result.Node = this;
          }
        }
      }
      else
      {
        // Examine child elements in an ideal, optimized order.
        if (m_children != null)
        {
          int[] keys = this.IdealFarSearchOrder(locusX, locusY, locusZ);
          foreach (int key in keys)
          {
            if (m_children[key] == null) { continue; }

            // Is this node viable?
            BoundingBox bBox = m_children[key].Region;

            Point3d far = bBox.FurthestPoint(new Point3d(locusX, locusY, locusZ));
            double distance = (locusX - far.X) * (locusX - far.X) + (locusY - far.Y) * (locusY - far.Y) + (locusZ - far.Z) * (locusZ - far.Z);
            // A child whose furthest box point ties the current best is still searched, but none
            // of its items can replace the best, because the item test below is a strict
            // greater-than.
            if (distance < result.Distance) { continue; }
            if (distance < minimum) { continue; }

            // The nearest-point test matters only when a real maximum is set. With the default, no
            // child can lie entirely beyond double.MaxValue.
            if (maximum < double.MaxValue)
            {
              Point3d near = bBox.ClosestPoint(new Point3d(locusX, locusY, locusZ));
              distance = (locusX - near.X) * (locusX - near.X) + (locusY - near.Y) * (locusY - near.Y) + (locusZ - near.Z) * (locusZ - near.Z);
              if (distance > maximum) { continue; }
            }

            // If we got to here, node is viable. Search it.
            m_children[key].FarSearch(locusX, locusY, locusZ, minimum, maximum, globalList, result);
          }
        }
      }
    }

    public void AddToRhinoDocument(Rhino.RhinoDoc doc)
    {
      if (m_children != null)
      {
        foreach (Node3d<T> child in m_children)
        {
          if (child == null) { continue; }
          child.AddToRhinoDocument(doc);
        }
      }

      // Each node gets its own new group, so its corner marks and point cloud can be selected
      // together.
      Rhino.DocObjects.ObjectAttributes attrib = doc.CreateDefaultAttributes();
      attrib.Name = NodeIndex;
      int groupIndex = doc.Groups.Add();
      attrib.AddToGroup(groupIndex);
      attrib.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject;
      // The colour follows depth as a fraction of MaximumDepth, so the root takes the gradient's
      // start colour and depth 32 its end.
      attrib.ObjectColor = m_depthGradient.ColourAt(NodeDepth / (double)MaximumDepth);

      // Marks each of the eight box corners with three ticks, each 10% of the edge length along
      // the three edges that meet there, instead of drawing full edges.
      doc.Objects.AddLine(Region.PointAt(0, 0, 0), Region.PointAt(0.1, 0, 0), attrib);
      doc.Objects.AddLine(Region.PointAt(0, 0, 0), Region.PointAt(0, 0.1, 0), attrib);
      doc.Objects.AddLine(Region.PointAt(0, 0, 0), Region.PointAt(0, 0, 0.1), attrib);

      doc.Objects.AddLine(Region.PointAt(1, 0, 0), Region.PointAt(0.9, 0, 0), attrib);
      doc.Objects.AddLine(Region.PointAt(1, 0, 0), Region.PointAt(1, 0.1, 0), attrib);
      doc.Objects.AddLine(Region.PointAt(1, 0, 0), Region.PointAt(1, 0, 0.1), attrib);

      doc.Objects.AddLine(Region.PointAt(1, 1, 0), Region.PointAt(0.9, 1, 0), attrib);
      doc.Objects.AddLine(Region.PointAt(1, 1, 0), Region.PointAt(1, 0.9, 0), attrib);
      doc.Objects.AddLine(Region.PointAt(1, 1, 0), Region.PointAt(1, 1, 0.1), attrib);

      doc.Objects.AddLine(Region.PointAt(0, 1, 0), Region.PointAt(0.1, 1, 0), attrib);
      doc.Objects.AddLine(Region.PointAt(0, 1, 0), Region.PointAt(0, 0.9, 0), attrib);
      doc.Objects.AddLine(Region.PointAt(0, 1, 0), Region.PointAt(0, 1, 0.1), attrib);

      doc.Objects.AddLine(Region.PointAt(0, 0, 1), Region.PointAt(0.1, 0, 1), attrib);
      doc.Objects.AddLine(Region.PointAt(0, 0, 1), Region.PointAt(0, 0.1, 1), attrib);
      doc.Objects.AddLine(Region.PointAt(0, 0, 1), Region.PointAt(0, 0, 0.9), attrib);

      doc.Objects.AddLine(Region.PointAt(1, 0, 1), Region.PointAt(0.9, 0, 1), attrib);
      doc.Objects.AddLine(Region.PointAt(1, 0, 1), Region.PointAt(1, 0.1, 1), attrib);
      doc.Objects.AddLine(Region.PointAt(1, 0, 1), Region.PointAt(1, 0, 0.9), attrib);

      doc.Objects.AddLine(Region.PointAt(1, 1, 1), Region.PointAt(0.9, 1, 1), attrib);
      doc.Objects.AddLine(Region.PointAt(1, 1, 1), Region.PointAt(1, 0.9, 1), attrib);
      doc.Objects.AddLine(Region.PointAt(1, 1, 1), Region.PointAt(1, 1, 0.9), attrib);

      doc.Objects.AddLine(Region.PointAt(0, 1, 1), Region.PointAt(0.1, 1, 1), attrib);
      doc.Objects.AddLine(Region.PointAt(0, 1, 1), Region.PointAt(0, 0.9, 1), attrib);
      doc.Objects.AddLine(Region.PointAt(0, 1, 1), Region.PointAt(0, 1, 0.9), attrib);

      if (m_indices != null)
      {
        Rhino.Collections.Point3dList pts = new Rhino.Collections.Point3dList(m_indices.Count);
        foreach (int index in m_indices)
        {
          T elem = m_data.m_items[index];
          double X = 0;
          double Y = 0;
          double Z = 0;
          m_data.m_converter(elem, ref X, ref Y, ref Z);
          pts.Add(X, Y, Z);
        }
        doc.Objects.AddPointCloud(pts, attrib);
      }
    }

    /// <summary>
    /// An instance field, so every node allocates its own gradient.
    /// </summary>
    Grasshopper.GUI.Gradient.GH_Gradient m_depthGradient = Grasshopper.GUI.Gradient.GH_Gradient.Heat();
    #endregion


    #region class NodeIterator
    /// <summary>
    /// Despite the SubTree description, this walks the nodes in NextNode post-order: leaves first,
    /// with the starting node last.
    /// </summary>
    private class NodeIterator : IEnumerator<Node3d<T>>
    {
      Node3d<T> m_start;
      Node3d<T> m_current;
      bool m_omitStructural;
      internal NodeIterator(Node3d<T> node, bool omitStructural)
      {
        this.m_start = node;
        this.m_current = null;
        this.m_omitStructural = omitStructural;
      }
      public Node3d<T> Current
      {
        get
        {
          return this.m_current;
        }
      }
      public object Current1
      {
        get
        {
          return this.m_current;
        }
      }

      object System.Collections.IEnumerator.Current
      {
        get
        {
          return Current1;
        }
      }

      public bool MoveNext()
      {
        // On the first call the walk starts at the first leaf. If none exists the walk falls back
        // to the start node alone, which is then also the end, as the check below shows.
        if (m_current == null)
        {
          m_current = m_start.GetFirstLeaf();
          if (m_current == null) { m_current = m_start; }
          // With omitStructural set, an empty first node is passed over and the walk moves on to
          // the next node.
          if (!m_omitStructural || (m_current.m_indices != null)) { return true; }
        }
        // Reaching the start node means the walk has come back up to where it began, so the
        // enumeration ends.
        if (ReferenceEquals(this.m_current, this.m_start)) { return false; }
        while (true)
        {
          Node3d<T> p = m_current.NextNode;
          if (p == null) { return false; }
          m_current = p;
          if (m_omitStructural && (m_current.m_indices == null))
          {
            // keep reading, unless the walk is back at the start node
            if (ReferenceEquals(m_current, m_start)) { return false; }
          }
          else
          {
            break;
          }
        }
        return true;
      }

      public void Reset()
      {
        m_current = null;
      }


      private bool isDisposed = false;
      void Dispose(bool disposing)
      {
        if (!isDisposed && disposing)
        {
          // No disposable elements.
        }
        isDisposed = true;
      }
      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }
    }
    #endregion


    #region Helper-Classes Search-Results
    internal class PartialSearchResult : IComparable<PartialSearchResult>
    {
      internal PartialSearchResult()
      {
        this.Distance = double.MaxValue;
        this.Node = null;
        this.LocalIndex = -1;
        this.GlobalIndex = -1;
      }
      internal PartialSearchResult(double distance, Node3d<T> node, int localIndex, int globalIndex)
      {
        this.Distance = distance;
        this.Node = node;
        this.LocalIndex = localIndex;
        this.GlobalIndex = globalIndex;
      }
      internal double Distance;
      internal Node3d<T> Node;
      internal int LocalIndex;
      internal int GlobalIndex;
      internal bool IsValid
      {
        get
        {
          if (GlobalIndex < 0) { return false; } // Invalid SearchResult.
          if (LocalIndex < 0) { return false; } // Invalid SearchResult.
          if (Node == null) { return false; } // Invalid node.
          // A distance of double.MaxValue marks a slot or result that was never filled.
          if (this.Distance == double.MaxValue) { return false; }  // An overrun.
          if (double.IsNaN(Distance)) { return false; }
          return true;
        }
      }
      internal Index3d<T> Index
      {
        get
        {
          if (!IsValid) { return null; }
          return new Index3d<T>(Node, LocalIndex);
        }
      }
      public int CompareTo(PartialSearchResult other)
      {
        return Distance.CompareTo(other.Distance);
      }
    }
    private class PartialGroupSearchResult
    {
      internal int Size;
      internal PartialSearchResult[] Group;
      internal PartialGroupSearchResult(int count)
      {
        if (count == 0)
          throw new ArgumentException("count must be a positive integer");

        Size = count;
        Group = new PartialSearchResult[count];
        for (int i = 0; i <= count - 1; i++)
        {
          Group[i] = new PartialSearchResult();
        }
      }
      internal double LargestDistance
      {
        get { return Group[Size - 1].Distance; }
      }
      internal double SmallestDistance
      {
        get { return Group[0].Distance; }
      }
      /// <summary>
      /// Keeps Group sorted ascending with a fixed length, dropping the last entry when a new one
      /// pushes in. For example, with Size 3, distances {1, 4, 9} and a new 2, the insertion index
      /// is 1, 9 is dropped and the result is {1, 2, 4}. A result that ties LargestDistance is
      /// still accepted.
      /// </summary>
      public bool Insert(PartialSearchResult result)
      {
        if (result.Distance > LargestDistance) { return false; }
        // BinarySearch relies on PartialSearchResult.CompareTo, which compares Distance alone.
        // Unfilled slots hold double.MaxValue, so they sort to the end and get overwritten first.
        int index = Array.BinarySearch(Group, result);
        // A negative result is the bitwise complement of the first larger element's position, so
        // ~index is where the new result belongs.
        if (index < 0) { index = ~index; } // If invalid index, reverse operation to get index+1.
        if (index >= Size) { return false; }
        // Shifts the elements from index to Size-2 one slot right, overwriting the last slot, so
        // the array never grows.
        for (int i = (Size - 1); i >= 1; i--)
        {
          if (i <= index) { break; }
          Group[i] = Group[i - 1];
        }
        Group[index] = result;
        return true;
      }
      /// <summary>
      /// Skips slots still at their initial state, so a search with fewer matches than groupSize
      /// returns a shorter list in ascending distance.
      /// </summary>
      public List<Index3d<T>> Indices
      {
        get
        {
          List<Index3d<T>> res = new List<Index3d<T>>(Size);
          foreach (PartialSearchResult result in Group)
          {
            if (!result.IsValid) { continue; }
            res.Add(result.Index);
          }
          return res;
        }
      }
    }
    #endregion


    #region constants

    /// <summary>
    /// Child visiting order for near searches, one row per octant that holds the locus. Each row
    /// starts with that octant, then its three face neighbours, then the three edge neighbours, and
    /// ends with the opposite corner. For example, row 0 goes 0, then 1, 3, 4, then 2, 5, 7, then
    /// 6.
    /// </summary>
    static readonly int[][] NearOrder = new int[8][]{
            new int[] { 0, 1, 3, 4, 2, 5, 7, 6 },
            new int[] { 1, 0, 2, 5, 3, 4, 6, 7 },
            new int[] { 2, 1, 3, 6, 0, 5, 7, 4 },
            new int[] { 3, 0, 2, 7, 1, 4, 6, 5 },
            new int[] { 4, 0, 5, 7, 1, 3, 6, 2 },
            new int[] { 5, 1, 4, 6, 0, 2, 7, 3 },
            new int[] { 6, 2, 5, 7, 1, 3, 4, 0 },
            new int[] { 7, 3, 4, 6, 0, 2, 5, 1 }
        };
    /// <summary>
    /// Built on first use by reversing each NearOrder row, so a far search visits the opposite
    /// corner first. It is static and shared by every tree with the same T.
    /// </summary>
    static int[][] FarOrder;

    /// <summary>
    /// Just under the square root of double.MaxValue, so squaring a distance limit below it cannot
    /// overflow to infinity. A limit at or above it maps to double.MaxValue, which leaves a maximum
    /// limit switched off and rejects every item for a minimum limit.
    /// </summary>
    const double SqrtDoubleMaxValue = 1.34e+154;
    /// <summary>
    /// Squared-distance threshold for an early stop. Only an item that practically coincides with
    /// the locus ends a near search before the remaining cells are visited.
    /// </summary>
    const double SearchTolerance = 1e-128;
    #endregion
  }
}
