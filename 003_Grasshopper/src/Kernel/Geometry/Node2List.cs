#region Using Statements
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
#endregion

namespace Grasshopper.Kernel.Geometry
{
    /// <summary>
    /// A list of Node2 with a cached sort status; the planar twin of Node3List.
    /// </summary>
    public class Node2List : IEnumerable<Node2>
    {
        private List<Node2> m_nodes = new List<Node2>();
        private NodeListSort m_sort = NodeListSort.none;

        #region constructors
        public Node2List() { }

        public Node2List(IEnumerable<Node2> L)
        {
            // Nodes are added by reference and shared with the source.
            m_nodes.AddRange(L);
        }

        public Node2List(Node2List L)
        {
            // Each non-null node gets its own new Node2 instance; the sort status is kept.
            m_nodes.Capacity = L.m_nodes.Count;
            m_sort = L.m_sort;

            for (int i = 0; i < L.m_nodes.Count; i++)
            {
                if (L.m_nodes[i] == null)
                    m_nodes.Add(null);
                else
                    m_nodes.Add(new Node2(L.m_nodes[i]));
            }
        }
        #endregion

        #region public methods
        public void Append(Node2 node)
        {
            m_nodes.Add(node);
            ExpireSequence();
        }

        public Node2 this[int i]
        {
            // Writing through the indexer does not expire the sort status.
            get { return m_nodes[i]; }
            set { m_nodes[i] = value; }
        }

        public int Count { get { return m_nodes.Count; } }
        public int Capacity
        {
            get { return m_nodes.Capacity; }
            set { m_nodes.Capacity = value; }
        }

        /// <summary>
        /// Sets every node that coincides (within 1e-12 on both axes) with an earlier node to null.
        /// List positions never shift. Returns the number of nodes nullified.
        /// </summary>
        public int NullifyDuplicates()
        {
            var set = new SortedDictionary<Node2, int>(new FuzzyNode2Comparer(0.000000000001));
            int nulls = 0;

            for (int e = 0; e < m_nodes.Count; e++)
            {
                if (m_nodes[e] == null)
                    continue;

                if (set.ContainsKey(m_nodes[e]))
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

        public List<Node2> InternalList
        {
            // Edits made through the returned list bypass ExpireSequence.
            get { return m_nodes; }
            set
            {
                m_nodes = value;
                ExpireSequence();
            }
        }

        public void ExpireSequence()
        {
            m_sort = NodeListSort.none;
        }
        public void Sort(NodeListSort type)
        {
            if (m_sort == type)
                return;

            m_sort = type;
            switch (type)
            {
                case NodeListSort.X:
                    m_nodes.Sort(Comparison_XAscending);
                    break;
                case NodeListSort.Y:
                    m_nodes.Sort(Comparison_YAscending);
                    break;
                case NodeListSort.Index:
                    m_nodes.Sort(Comparison_IAscending);
                    break;
            }
        }
        /// <summary>
        /// Sets the tag of every node to its list position; nulls leave gaps in the tag sequence.
        /// </summary>
        public void RenumberNodes()
        {
            for (int a = 0; a < m_nodes.Count; a++)
            {
                if (m_nodes[a] == null)
                    continue;
                m_nodes[a].tag = a;
            }
        }

        // Nulls sort before every node.
        private static int Comparison_XAscending(Node2 A, Node2 B)
        {
            if (A == null) { if (B == null) { return 0; } return -1; }
            if (B == null)
                return 1;

            int h = A.x.CompareTo(B.x);
            if (h == 0)
                return A.y.CompareTo(B.y);
            return h;
        }
        private static int Comparison_YAscending(Node2 A, Node2 B)
        {
            if (A == null) { if (B == null) { return 0; } return -1; }
            if (B == null)
                return 1;

            int h = A.y.CompareTo(B.y);
            if (h == 0)
                return A.x.CompareTo(B.x);
            return h;
        }
        private static int Comparison_IAscending(Node2 A, Node2 B)
        {
            if (A == null) { if (B == null) { return 0; } return -1; }
            if (B == null)
                return 1;

            return A.tag.CompareTo(B.tag);
        }

        /// <summary>
        /// The box around all non-null nodes, grown on each side by GrowthFactor times its span.
        /// With ForceSquareLeaves the shorter span is padded (centred) to the longer one.
        /// Returns false for an empty list and for a list that holds only nulls.
        /// </summary>
        public bool BoundingBox(double GrowthFactor, bool ForceSquareLeaves,
            ref double x0, ref double x1, ref double y0, ref double y1)
        {
            if (m_nodes.Count == 0)
                return false;

            x0 = double.MaxValue; x1 = double.MinValue;
            y0 = double.MaxValue; y1 = double.MinValue;

            for (int a = 0; a < m_nodes.Count; a++)
            {
                if (m_nodes[a] == null)
                    continue;

                x0 = Math.Min(x0, m_nodes[a].x);
                x1 = Math.Max(x1, m_nodes[a].x);
                y0 = Math.Min(y0, m_nodes[a].y);
                y1 = Math.Max(y1, m_nodes[a].y);
            }

            if (x0 > x1)
                return false;

            double xd = x1 - x0;
            double yd = y1 - y0;

            x0 = x0 - (GrowthFactor * (xd));
            x1 = x1 + (GrowthFactor * (xd));
            y0 = y0 - (GrowthFactor * (yd));
            y1 = y1 + (GrowthFactor * (yd));

            if (ForceSquareLeaves)
            {
                if (xd >= yd)
                {
                    y0 = y0 - (0.5 * (xd - yd));
                    y1 = y1 + (0.5 * (xd - yd));
                }
                else
                {
                    x0 = x0 - (0.5 * (yd - xd));
                    x1 = x1 + (0.5 * (yd - xd));
                }
            }

            return true;
        }

        public Node2Tree CreateTree(double GrowthFactor, bool SquareLeaves, int GroupLimit)
        {
            var tree = new Node2Tree(this);
            tree.RecreateTree(GrowthFactor, SquareLeaves, GroupLimit);
            return tree;
        }
        #endregion

        public IEnumerator<Node2> GetEnumerator()
        {
            return m_nodes.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_nodes.GetEnumerator();
        }

        #region comparers
        public enum NodeListSort
        {
            none,
            X,
            Y,
            Index
        }

        class FuzzyNode2Comparer : IComparer<Node2>
        {
            double m_fuzz;
            public FuzzyNode2Comparer(double fuzz)
            {
                m_fuzz = fuzz;
            }
            public int Compare(Node2 A, Node2 B)
            {
                if (A == null) { if (B == null) { return 0; } return -1; }
                if (B == null)
                    return 1;

                if (Math.Abs(A.x - B.x) < m_fuzz && Math.Abs(A.y - B.y) < m_fuzz)
                    return 0;

                return A.CompareTo(B);
            }
        }
        #endregion

        /// <summary> A list of the x and y coordinates of points. </summary>
        public Node2List(IEnumerable<Point3d> points)
        {
            foreach (Point3d pt in points)
                m_nodes.Add(new Node2(pt.X, pt.Y));
        }
    }
}
