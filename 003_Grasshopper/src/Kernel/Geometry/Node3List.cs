#region Using Statements
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
#endregion

namespace Grasshopper.Kernel.Geometry
{
    /// <summary>
    /// Node3List implements a list of Node3 classes.
    /// It is used as an alternative to Rhino.Geometry.Point3d[] input
    /// for the 3D triangulation. The significant difference is that
    /// each node may be tagged.
    /// </summary>
    public class Node3List
    {
        private List<Node3> m_nodes = new List<Node3>();
        private NodeListSort m_sort = NodeListSort.none;

        #region constructors
        /// <summary>
        /// Initializes an empty Node3List instance.
        /// </summary>
        public Node3List() { }

        /// <summary>
        /// Initializes a new Node3List instance containing the specified Node3 collection.
        /// </summary>
        /// <param name="L"></param>
        public Node3List(IEnumerable<Node3> L)
        {
            // Nodes are added by reference and shared with the source. A null collection makes
            // List.AddRange throw.
            m_nodes.AddRange(L);
        }

        /// <summary>
        /// Initializes a new duplicate Node3List instance.
        /// </summary>
        /// <param name="L"></param>
        public Node3List(Node3List L)
        {
            // Each non-null node gets its own new Node3 instance, so later edits to one list's
            // nodes (for example JitterNodes) do not reach the other. The sort status can be
            // copied because the order is kept.
            m_nodes.Capacity = L.m_nodes.Count;
            m_sort = L.m_sort;

            for (int i = 0; i < L.m_nodes.Count; i++)
            {
                if (L.m_nodes[i] == null)
                    m_nodes.Add(null);
                else
                    m_nodes.Add(new Node3(L.m_nodes[i]));
            }
        }

        /// <summary>
        /// Initializes a new instance from a collection of points.
        /// </summary>
        public Node3List(IEnumerable<GH_Point> pts)
        {
            if (pts == null)
                return;

            foreach (var pt in pts)
            {
                // Invalid points become null placeholders, so node i still matches input point i.
                // Tag -1 marks a node with no tag.
                if (!pt.IsValid)
                    m_nodes.Add(null);
                else
                    m_nodes.Add(new Node3(pt.Value.X, pt.Value.Y, pt.Value.Z, -1));
            }
        }
        /// <summary>
        /// Initializes a new instance from a collection of 3D points.
        /// </summary>
        public Node3List(IEnumerable<Point3d> pts)
        {
            if (pts == null)
                return;

            // No validity check is done here, and every node gets tag -1.
            foreach (var pt in pts)
                m_nodes.Add(new Node3(pt.X, pt.Y, pt.Z, -1));
        }
        #endregion

        #region public methods

        /// <summary>
        /// Append a new node to the end of the node list.
        /// </summary>
        public void Append(Node3 node)
        {
            m_nodes.Add(node);
            ExpireSequence();
        }
        /// <summary>
        /// Adds the elements of the specified collection to the end of the Node3List.
        /// </summary>
        public void AppendRange(IEnumerable<Node3> nodes)
        {
            m_nodes.AddRange(nodes);
            ExpireSequence();
        }
        /// <summary>
        /// Inserts an element into the Node3List at the specified index.
        /// </summary>
        public void Insert(int index, Node3 node)
        {
            m_nodes.Insert(index, node);
            ExpireSequence();
        }
        /// <summary>
        /// Inserts the elements of a collection into the Node3List at the specified index.
        /// </summary>
        public void InsertRange(int index, IEnumerable<Node3> nodes)
        {
            m_nodes.InsertRange(index, nodes);
            ExpireSequence();
        }
        /// <summary>
        /// Removes the first occurrence of a specific object from the Node3List.
        /// </summary>
        public bool Remove(Node3 node)
        {
            // Removal keeps the remaining order, so the sort status is left as it is.
            return m_nodes.Remove(node);
        }
        /// <summary>
        /// Removes the element at the specified index of the Node3List.
        /// </summary>
        public void RemoveAt(int index)
        {
            m_nodes.RemoveAt(index);
        }

        /// <summary>
        /// Gets or sets the node at the specified index.
        /// </summary>
        public Node3 this[int i]
        {
            // Writing through the indexer does not expire the sort status. Call ExpireSequence
            // after changing nodes this way.
            get { return m_nodes[i]; }
            set { m_nodes[i] = value; }
        }

        /// <summary>
        /// Gets the actual number of nodes contained in the Node3List.
        /// </summary>
        public int Count { get { return m_nodes.Count; } }
        /// <summary>
        /// Gets or sets the number of elements that the Node3List can contain.
        /// </summary>
        public int Capacity
        {
            get { return m_nodes.Capacity; }
            set { m_nodes.Capacity = value; }
        }

        /// <summary>
        /// Remove all duplicate nodes from the list.
        /// If duplicates are found, remaining nodes are pushed 
        /// toward the beginning of the collection. Trailing items are
        /// removed after the culling.
        /// </summary>
        /// <returns>The number of culled nodes.</returns>
        public int CullDuplicates()
        {
            // Two nodes count as duplicates when they differ by less than 1e-12 on every axis. The
            // first of each group is kept, and later ones are dropped.
            Node3List.FuzzyNode3Comparer comparer = new Node3List.FuzzyNode3Comparer(0.000000000001);
            var set = new SortedDictionary<Node3, int>(comparer);
            int read = 0, write = 0, dupes = 0;

            while (read < m_nodes.Count)
            {
                // Nulls are dropped and counted in the result, so the return value is nulls plus
                // duplicates.
                if ((m_nodes[read] == null) || (set.ContainsKey(m_nodes[read])))
                {
                    dupes++;
                }
                else
                {
                    set.Add(m_nodes[read], 1);
                    // Survivors are compacted in place and keep their relative order. A
                    // subsequence of a sorted list is still sorted, so the sort status stays
                    // valid.
                    m_nodes[write] = m_nodes[read];
                    write++;
                }
                read++;
            }

            if (write < m_nodes.Count)
                m_nodes.RemoveRange(write, m_nodes.Count - write);

            return dupes;
        }
        /// <summary>
        /// Remove all duplicate nodes from the list.
        /// If duplicates are found, they are replaced with
        /// null references.
        /// </summary>
        /// <returns>The number of nullified nodes.</returns>
        public int NullifyDuplicates()
        {
            // Same 1e-12 tolerance as CullDuplicates. Here list positions never shift, so indices
            // held elsewhere stay valid.
            Node3List.FuzzyNode3Comparer comparer = new Node3List.FuzzyNode3Comparer(0.000000000001);
            var set = new SortedDictionary<Node3, int>(comparer);
            int nulls = 0;

            for(int e = 0; e<m_nodes.Count; e++)
            {
              // Existing nulls are skipped and not counted; only newly nullified duplicates are
              // returned.
              if(m_nodes[e]==null)
                continue;

              if(set.ContainsKey(m_nodes[e]))
              {
                nulls++;
                m_nodes[e] = null;
              }
              else
              {
                set.Add(m_nodes[e], 1);
              }
            }

            return nulls;
        }
        /// <summary>
        /// Remove all null references from the list.
        /// </summary>
        /// <returns>The number of culled nodes.</returns>
        public int CullNullRefs()
        {
            // Stable in-place compaction. The returned count is the number of nulls removed.
            int read = 0, write = 0, dupes = 0;
            while (read < m_nodes.Count)
            {
                if (m_nodes[read] == null)
                {
                    dupes++;
                }
                else
                {
                    m_nodes[write] = m_nodes[read];
                    write++;
                }
                read++;
            }
            if (write < m_nodes.Count)
                m_nodes.RemoveRange(write, m_nodes.Count - write);
            return dupes;
        }

        /// <summary>
        /// Allow for direct access to the backing store.
        /// </summary>
        public List<Node3> InternalList
        {
            // Edits made through the returned list bypass ExpireSequence. Only assigning a new
            // list resets the sort status.
            get { return m_nodes; }
            set
            {
                m_nodes = value;
                ExpireSequence();
            }
        }

        /// <summary>
        /// Removes all nodes.
        /// </summary>
        public void Clear()
        {
            m_nodes.Clear();
            m_sort = NodeListSort.none;
        }

        /// <summary>
        /// Jitter all nodes in order to force slight variations.
        /// This method just loops through the nodes and applies
        /// a random shift the the X, Y and Z values.
        /// </summary>
        public void JitterNodes(double amount)
        {
            // The fixed seed makes the jitter repeatable for the same list and amount.
            System.Random rnd = new System.Random(623);
            for (int i = 0; i < m_nodes.Count; i++)
            {
                if (m_nodes[i] == null)
                    continue;

                // Each shift lies in [-amount/2, amount/2). For example, amount 0.2 moves a
                // coordinate by at most 0.1 either way.
                m_nodes[i].x += (amount * rnd.NextDouble()) - (0.5 * amount);
                m_nodes[i].y += (amount * rnd.NextDouble()) - (0.5 * amount);
                m_nodes[i].z += (amount * rnd.NextDouble()) - (0.5 * amount);
            }
            ExpireSequence();
        }
        /// <summary>
        /// Expires the list-sort status.
        /// Sorting operations are somewhat time-consuming, so attempts are
        /// made to eliminate wasteful re-sorting. If you ever touch the nodes
        /// in a list without using Node3List methods (which have the side effect
        /// of expiring the sorting status automatically).
        /// </summary>
        public void ExpireSequence()
        {
            m_sort = NodeListSort.none;
        }
        /// <summary>
        /// Sort the nodes by their coordinates or index number.
        /// Once a specific axis is used for sorting, other attempts at sorting by
        /// the same axis will return immediately (as the list is already sorted).
        /// </summary>
        /// <param name="type">Sorting axis or index.</param>
        public void Sort(NodeListSort type)
        {
            // Sorting again by the cached axis is skipped. This is only correct if every change to
            // the nodes since the last sort has expired the status.
            if (m_sort == type)
                return;

            // NodeListSort.none matches no case, so it only records the status and leaves the
            // order alone.
            m_sort = type;
            switch (type)
            {
                case NodeListSort.X:
                    // The other two axes break ties, so only nodes with identical coordinates can
                    // land in any order.
                    m_nodes.Sort(Comparison_XAscending);
                    break;

                case NodeListSort.Y:
                    m_nodes.Sort(Comparison_YAscending);
                    break;

                case NodeListSort.Z:
                    m_nodes.Sort(Comparison_ZAscending);
                    break;

                case NodeListSort.Index:
                    // Nodes with equal tags have no defined relative order.
                    m_nodes.Sort(Comparison_IAscending);
                    break;
            }
        }
        /// <summary>
        /// Enumerates all nodes and sets their tag value
        /// to the current list-index value.
        /// </summary>
        public void RenumberNodes()
        {
            if (m_nodes.Count == 0)
                return;

            for (int a = 0; a < m_nodes.Count; a++)
            {
                if (m_nodes[a] == null)
                    continue;

                // The tag is the list position, so nulls leave gaps in the tag sequence. The sort
                // status is not changed.
                m_nodes[a].tag = a;
            }
        }

        // These static methods are located outside the CompareTo method for one very good reason:
        // Even small method calls like e.g. CompareTo, when called as a delegate through Sort 
        // will show as an unmanaged call in the CLR profiler. To avoid this, we define the 
        // callback methods here; this way Sort can bind directly to a static method and the
        // profiler will see the CompareTo and Sort call instead of the unmanaged call.
        private static int Comparison_XAscending(Node3 A, Node3 B)
        {
            // Nulls sort before every node. This matches Comparer_X/Y/Z/I, so binary searches on a
            // sorted list still hold.
            if (A == null) { if (B == null) { return 0; } return -1; }
            if (B == null)
                return 1;

            int h = A.x.CompareTo(B.x);
            if (h == 0)
            {
                h = A.y.CompareTo(B.y);
                if (h == 0)
                    return A.z.CompareTo(B.z);
            }
            return h;
        }
        private static int Comparison_YAscending(Node3 A, Node3 B)
        {
            if (A == null) { if (B == null) { return 0; } return -1; }
            if (B == null)
                return 1;

            int h = A.y.CompareTo(B.y);
            if (h == 0)
            {
                h = A.x.CompareTo(B.x);
                if (h == 0)
                    return A.z.CompareTo(B.z);
            }
            return h;
        }
        private static int Comparison_ZAscending(Node3 A, Node3 B)
        {
            if (A == null) { if (B == null) { return 0; } return -1; }
            if (B == null)
                return 1;

            int h = A.z.CompareTo(B.z);
            if (h == 0)
            {
                h = A.x.CompareTo(B.x);
                if (h == 0)
                    return A.y.CompareTo(B.y);
            }
            return h;
        }
        private static int Comparison_IAscending(Node3 A, Node3 B)
        {
            if (A == null) { if (B == null) { return 0; } return -1; }
            if (B == null)
                return 1;

            return A.tag.CompareTo(B.tag);
        }

        /// <summary>
        /// Performs a binary search of the sorted Node3 List on the X component of
        /// each node.
        /// </summary>
        /// <param name="x">X-Coordinate value to search for.</param>
        /// <returns>Zero based index of the node. If a matching node was not found,
        /// the complement of the next greatest node in the list.</returns>
        public int BinarySearch_X(double x)
        {
            // The search is only valid while the list is sorted by X. This depends on the status
            // being expired after any change.
            if (m_sort != NodeListSort.X)
                throw new System.Exception("Invalid BinarySearch operation for sort cache");

            // Only X is compared, so the probe's other fields do not matter. With repeated X
            // values any matching index may come back. A miss returns the bitwise complement of
            // the insertion point: searching 5 among X = 1, 3, 7 gives ~2 = -3.
            return m_nodes.BinarySearch(new Node3(x, 0, 0, 0), new Comparer_X());
        }
        /// <summary>
        /// Performs a binary search of the sorted Node3 List on the Y component of
        /// each node.
        /// </summary>
        /// <param name="y">Y-Coordinate value to search for.</param>
        /// <returns>Zero based index of the node. If a matching node was not found,
        /// the complement of the next greatest node in the list.</returns>
        public int BinarySearch_Y(double y)
        {
            if (m_sort != NodeListSort.Y)
                throw new System.Exception("Invalid BinarySearch operation for sort cache");

            // Same contract as BinarySearch_X, keyed on Y.
            return m_nodes.BinarySearch(new Node3(0, y, 0, 0), new Comparer_Y());
        }
        /// <summary>
        /// Performs a binary search of the sorted Node3 List on the Z component of
        /// each node.
        /// </summary>
        /// <param name="z">Z-Coordinate value to search for.</param>
        /// <returns>Zero based index of the node. If a matching node was not found,
        /// the complement of the next greatest node in the list.</returns>
        public int BinarySearch_Z(double z)
        {
            if (m_sort != NodeListSort.Z)
                throw new System.Exception("Invalid BinarySearch operation for sort cache");

            // Same contract as BinarySearch_X, keyed on Z.
            return m_nodes.BinarySearch(new Node3(0, 0, z, 0), new Comparer_Z());
        }
        /// <summary>
        /// Performs a binary search of the sorted Node3 List on the tag component of
        /// each node.
        /// </summary>
        /// <param name="i">Tag value to search for.</param>
        /// <returns>Zero based index of the node. If a matching node was not found,
        /// the complement of the next greatest node in the list.</returns>
        public int BinarySearch_I(int i)
        {
            if (m_sort != NodeListSort.Index)
                throw new System.Exception("Invalid BinarySearch operation for sort cache");

            // Same contract as BinarySearch_X, keyed on the tag.
            return m_nodes.BinarySearch(new Node3(0, 0, 0, i), new Comparer_I());
        }

        /// <summary>
        /// Finds all nodes withing a given distance to the supplied location.
        /// Leaves the list unsorted!
        /// </summary>
        /// <param name="x">X-Coordinate of query location.</param>
        /// <param name="y">Y-Coordinate of query location.</param>
        /// <param name="z">Z-Coordinate of query location.</param>
        /// <param name="N">Maximum number of results.</param>
        /// <param name="min_dist_squared">Squared distance inner-limit for search.</param>
        /// <param name="max_dist_squared">Squared distance outer-limit for search.</param>
        /// <returns>A sorted list of indices to nodes in this list.</returns>
        public List<int> NearestNodes(double x, double y, double z, int N, double min_dist_squared = double.MinValue, double max_dist_squared = double.MaxValue)
        {
            List<double> distances = new List<double>();
            List<int> indices = new List<int>();

            for (int i = 0; i < m_nodes.Count; i++)
            {
                if (m_nodes[i] == null)
                    continue;

                double d = m_nodes[i].DistanceSquared(x, y, z);
                // Both limits are inclusive and are compared with squared distances. The defaults
                // let every distance through.
                if (d > max_dist_squared)
                    continue;
                if (d < min_dist_squared)
                    continue;

                distances.Add(d);
                indices.Add(i);
            }

            // Sort both arrays simultanously.
            var da = distances.ToArray();
            var ia = indices.ToArray();
            // Array.Sort(keys, items) reorders the indices together with their distances, nearest
            // first. Equal distances have no defined order.
            Array.Sort(da, ia);

            indices.Clear();
            indices.Capacity = ia.Length;
            indices.AddRange(ia);

            // Only the N nearest survive. N = 0 gives an empty list.
            if (indices.Count > N)
                indices.RemoveRange(N, indices.Count - N);

            return indices;
        }

        /// <summary>
        /// Create a bounding box around all nodes.
        /// </summary>
        /// <param name="GrowthFactor">Growth factor to expand bounding box by (0.01 = 1% grror)</param>
        /// <param name="ForceSquareLeaves">Force equal-size bounding box.</param>
        /// <param name="x0">X-Minimum</param>
        /// <param name="x1">X-Maximum</param>
        /// <param name="y0">Y-Minimum</param>
        /// <param name="y1">Y-Maximum</param>
        /// <param name="z0">Z-Minimum</param>
        /// <param name="z1">Z-Maximum</param>
        /// <returns>True on success, False on failure.</returns>
        public bool BoundingBox(double GrowthFactor, bool ForceSquareLeaves, 
            ref double x0, ref double x1, ref double y0, ref double y1, ref double z0, ref double z1)
        {
            // Returns false for an empty list, in which case the out values are not touched, and
            // for a list that holds only nulls.
            if (m_nodes.Count == 0)
                return false;

            x0 = double.MaxValue; x1 = double.MinValue;
            y0 = double.MaxValue; y1 = double.MinValue;
            z0 = double.MaxValue; z1 = double.MinValue;

            for (int a = 0; a < m_nodes.Count; a++)
            {
                if (m_nodes[a] == null)
                    continue;

                x0 = Math.Min(x0, m_nodes[a].x);
                x1 = Math.Max(x1, m_nodes[a].x);
                y0 = Math.Min(y0, m_nodes[a].y);
                y1 = Math.Max(y1, m_nodes[a].y);
                z0 = Math.Min(z0, m_nodes[a].z);
                z1 = Math.Max(z1, m_nodes[a].z);
            }

            if (x0 > x1)
                return false;

            // Spans are taken before growth. Growth adds GrowthFactor times the span on each side:
            // x from 0 to 100 with factor 0.01 becomes -1 to 101.
            double xd = x1 - x0;
            double yd = y1 - y0;
            double zd = z1 - z0;

            x0 = x0 - (GrowthFactor * (xd));
            x1 = x1 + (GrowthFactor * (xd));
            y0 = y0 - (GrowthFactor * (yd));
            y1 = y1 + (GrowthFactor * (yd));
            z0 = z0 - (GrowthFactor * (zd));
            z1 = z1 + (GrowthFactor * (zd));

            // Shorter spans are padded equally on both sides by half their gap to the longest one,
            // so each stays centred. With xd = 10 and yd = 4, each y bound moves out by 3.
            if (ForceSquareLeaves)
            {
                if (xd >= yd && xd >= zd)
                {
                    y0 = y0 - (0.5 * (xd - yd));
                    y1 = y1 + (0.5 * (xd - yd));
                    z0 = z0 - (0.5 * (xd - zd));
                    z1 = z1 + (0.5 * (xd - zd));
                }
                if (yd >= xd && yd >= zd)
                {
                    x0 = x0 - (0.5 * (yd - xd));
                    x1 = x1 + (0.5 * (yd - xd));
                    z0 = z0 - (0.5 * (yd - zd));
                    z1 = z1 + (0.5 * (yd - zd));
                }
                if (zd >= xd && zd >= yd)
                {
                    x0 = x0 - (0.5 * (zd - xd));
                    x1 = x1 + (0.5 * (zd - xd));
                    y0 = y0 - (0.5 * (zd - yd));
                    y1 = y1 + (0.5 * (zd - yd));
                }
            }

            return true;
        }

        /// <summary>
        /// Initializes an octree from the nodes in this list.
        /// </summary>
        public Node3Tree CreateTree(double GrowthFactor, bool SquareLeaves, int GroupLimit)
        {
            // The tree is built from this list, and RecreateTree fills it using the same growth
            // and square-leaf options as BoundingBox.
            var tree = new Node3Tree(this);
            tree.RecreateTree(GrowthFactor, SquareLeaves, GroupLimit);
            return tree;
        }
        #endregion
        #region comparers
        /// <summary>
        /// Sorting criteria for the Node3List type.
        /// </summary>
        public enum NodeListSort
        {
            /// <summary>
            /// Sort nothing.
            /// </summary>
            none,
            /// <summary>
            /// Sort by X-coordinate.
            /// </summary>
            X,
            /// <summary>
            /// Sort by Y-coordinate.
            /// </summary>
            Y,
            /// <summary>
            /// Sort by Z-coordinate.
            /// </summary>
            Z,
            /// <summary>
            /// Sort by tag or contained index.
            /// </summary>
            Index
        }

        /// <summary>
        /// Fuzzy Node3 comparison helper class.
        /// </summary>
        class FuzzyNode3Comparer : IComparer<Node3>
        {
            /// <summary>
            /// Per-axis tolerance. Two nodes within it on all three axes compare as equal.
            /// </summary>
            double m_fuzz;
            /// <summary>
            /// Initializes a new instance of the FuzzyNode3Comparer class.
            /// </summary>
            /// <param name="fuzz"></param>
            public FuzzyNode3Comparer(double fuzz)
            {
                m_fuzz = fuzz;
            }
            /// <summary>
            /// Compares two 3-dimensional nodes for sorting.
            /// </summary>
            /// <param name="A">First Node.</param>
            /// <param name="B">Second Node.</param>
            /// <returns>
            /// -1 if A less than B
            /// 0 if A equal to B
            /// 1 if A greater than B
            /// </returns>
            public int Compare(Node3 A, Node3 B)
            {
                if (A == null) { if (B == null) { return 0; } return -1; }
                if (B == null)
                    return 1;

                double dx = Math.Abs(A.x - B.x);
                double dy = Math.Abs(A.y - B.y);
                double dz = Math.Abs(A.z - B.z);
                // All three differences must be below the tolerance; equality on just one or two
                // axes is not enough.
                if (dx < m_fuzz && dy < m_fuzz && dz < m_fuzz)
                    return 0;

                // Outside the tolerance, Node3's own ordering decides.
                return A.CompareTo(B);
            }
        }
        /// <summary>
        /// General purpose Node3 comparison helper class.
        /// </summary>
        class Comparer_X : IComparer<Node3>
        {
            public Comparer_X() { }
            public int Compare(Node3 x, Node3 y)
            {
                if (x == null) { if (y == null) { return 0; } return -1; }
                if (y == null)
                    return 1;

                // Only X is compared, which matches the primary key of Comparison_XAscending, so
                // it agrees with a list sorted by X.
                return x.x.CompareTo(y.x);
            }
        }
        /// <summary>
        /// General purpose Node3 comparison helper class.
        /// </summary>
        class Comparer_Y : IComparer<Node3>
        {
            public Comparer_Y() { }
            public int Compare(Node3 x, Node3 y)
            {
                if (x == null) { if (y == null) { return 0; } return -1; }
                if (y == null)
                    return 1;

                // Matches the primary key of Comparison_YAscending.
                return x.y.CompareTo(y.y);
            }
        }
        /// <summary>
        /// General purpose Node3 comparison helper class.
        /// </summary>
        class Comparer_Z : IComparer<Node3>
        {
            public Comparer_Z() { }
            public int Compare(Node3 x, Node3 y)
            {
                if (x == null) { if (y == null) { return 0; } return -1; }
                if (y == null)
                    return 1;

                // Matches the primary key of Comparison_ZAscending.
                return x.z.CompareTo(y.z);
            }
        }
        /// <summary>
        /// General purpose Node3 comparison helper class.
        /// </summary>
        class Comparer_I : IComparer<Node3>
        {
            public Comparer_I() { }
            public int Compare(Node3 x, Node3 y)
            {
                if (x == null) { if (y == null) { return 0; } return -1; }
                if (y == null)
                    return 1;

                // Matches Comparison_IAscending.
                return x.tag.CompareTo(y.tag);
            }
        }
        #endregion
    }
}
