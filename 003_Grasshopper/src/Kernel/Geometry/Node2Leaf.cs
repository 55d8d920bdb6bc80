using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Geometry
{
    /// <summary>
    /// A box of a quadtree over a Node2List; the planar twin of Node3Leaf. A leaf holds node indices,
    /// an internal box holds up to four child boxes A to D, ordered (-x,-y), (+x,-y), (+x,+y), (-x,+y).
    /// </summary>
    public class Node2Leaf
    {
        /// <summary>
        /// Abort skips only the children of the leaf that returned it. Sibling boxes are still
        /// visited.
        /// </summary>
        public enum VorLeafRecursionResult
        {
            Abort = -1,
            Continue = 0
        }

        public interface ILeafAction
        {
            Node2Leaf.VorLeafRecursionResult LeafAction(Node2Leaf Leaf);
        }

        public delegate VorLeafRecursionResult LeafAction(Node2Leaf Leaf);

        /// <summary>
        /// Indices into the Node2List. Null on internal boxes and on empty leaves.
        /// </summary>
        private List<int> m_nodes;
        protected double m_x0, m_x1;
        protected double m_y0, m_y1;
        protected Node2Leaf m_A, m_B, m_C, m_D;

        public Node2Leaf() { }
        public Node2Leaf(double x0, double x1, double y0, double y1)
        {
            m_x0 = x0; m_x1 = x1;
            m_y0 = y0; m_y1 = y1;
        }

        public List<int> Nodes
        {
            get { return m_nodes; }
        }

        #region box
        public double x_min { get { return m_x0; } }
        public double x_max { get { return m_x1; } }
        public double y_min { get { return m_y0; } }
        public double y_max { get { return m_y1; } }
        public double x_mid { get { return 0.5 * (m_x0 + m_x1); } }
        public double y_mid { get { return 0.5 * (m_y0 + m_y1); } }

        private IEnumerable<Node2Leaf> Children
        {
            get
            {
                if (m_A != null) yield return m_A;
                if (m_B != null) yield return m_B;
                if (m_C != null) yield return m_C;
                if (m_D != null) yield return m_D;
            }
        }

        public int SubLeafCount
        {
            get
            {
                int count = 0;
                foreach (Node2Leaf leaf in Children) count++;
                return count;
            }
        }

        /// <summary>
        /// Inclusive on all edges.
        /// </summary>
        public bool Contains(double x, double y)
        {
            return x >= m_x0 && x <= m_x1 && y >= m_y0 && y <= m_y1;
        }

        /// <summary>
        /// Squared distance from a point to the nearest point of the box (0 inside).
        /// </summary>
        public double MinimumDistanceSquared(double x, double y)
        {
            double dx = 0.0, dy = 0.0;
            if (x < m_x0) { dx = m_x0 - x; }
            else if (x > m_x1) { dx = x - m_x1; }
            if (y < m_y0) { dy = m_y0 - y; }
            else if (y > m_y1) { dy = y - m_y1; }
            return (dx * dx) + (dy * dy);
        }

        /// <summary>
        /// Squared distance from a point to the farthest corner of the box.
        /// </summary>
        public double MaximumDistanceSquared(double x, double y)
        {
            double dx = Math.Max(Math.Abs(x - m_x0), Math.Abs(x - m_x1));
            double dy = Math.Max(Math.Abs(y - m_y0), Math.Abs(y - m_y1));
            return (dx * dx) + (dy * dy);
        }
        #endregion

        #region building
        /// <summary>
        /// With a null subset, every index is taken without a containment test, as for the root.
        /// Otherwise the indices this box contains are moved out of index_subset.
        /// </summary>
        public void SubDivide(Node2List nodes, List<int> index_subset, int group_limit)
        {
            m_nodes = new List<int>();
            m_A = null; m_B = null; m_C = null; m_D = null;

            if (index_subset == null)
            {
                for (int i = 0; i < nodes.Count; i++)
                    if (nodes[i] != null) { m_nodes.Add(i); }
            }
            else
            {
                int remaining = 0;
                for (int i = 0; i < index_subset.Count; i++)
                {
                    int k = index_subset[i];
                    Node2 node = nodes[k];
                    if (node == null) { continue; }

                    // Contains is inclusive, so a point on a shared edge goes to the first child
                    // in A to D order.
                    if (Contains(node.x, node.y))
                        m_nodes.Add(k);
                    else
                        index_subset[remaining++] = k;
                }
                if (remaining < index_subset.Count)
                    index_subset.RemoveRange(remaining, index_subset.Count - remaining);
            }

            // Splitting stops once the squared diagonal falls below 1e-8, so coincident points share
            // one leaf instead of recursing forever.
            double R2 = (m_x1 - m_x0) * (m_x1 - m_x0) + (m_y1 - m_y0) * (m_y1 - m_y0);

            if (m_nodes.Count > group_limit && R2 > 1.0e-8)
            {
                double xmid = x_mid;
                double ymid = y_mid;
                m_A = new Node2Leaf(m_x0, xmid, m_y0, ymid);
                m_B = new Node2Leaf(xmid, m_x1, m_y0, ymid);
                m_C = new Node2Leaf(xmid, m_x1, ymid, m_y1);
                m_D = new Node2Leaf(m_x0, xmid, ymid, m_y1);

                m_A.SubDivide(nodes, m_nodes, group_limit);
                m_B.SubDivide(nodes, m_nodes, group_limit);
                m_C.SubDivide(nodes, m_nodes, group_limit);
                m_D.SubDivide(nodes, m_nodes, group_limit);

                if (IsEmpty(m_A)) m_A = null;
                if (IsEmpty(m_B)) m_B = null;
                if (IsEmpty(m_C)) m_C = null;
                if (IsEmpty(m_D)) m_D = null;

                m_nodes = null;
            }
            else
            {
                if (m_nodes.Count == 0) { m_nodes = null; }
                else { m_nodes.TrimExcess(); }
            }
        }
        private static bool IsEmpty(Node2Leaf leaf)
        {
            return leaf.SubLeafCount == 0 && (leaf.m_nodes == null || leaf.m_nodes.Count == 0);
        }
        #endregion

        #region actions
        public void PerformLeafAction(LeafAction func, bool call_on_empty_leaves)
        {
            if (call_on_empty_leaves || (m_nodes != null && m_nodes.Count > 0))
            {
                if (func(this) == VorLeafRecursionResult.Abort) { return; }
            }
            foreach (Node2Leaf leaf in Children)
                leaf.PerformLeafAction(func, call_on_empty_leaves);
        }
        public void PerformLeafAction(ILeafAction func, bool call_on_empty_leaves)
        {
            if (call_on_empty_leaves || (m_nodes != null && m_nodes.Count > 0))
            {
                if (func.LeafAction(this) == VorLeafRecursionResult.Abort) { return; }
            }
            foreach (Node2Leaf leaf in Children)
                leaf.PerformLeafAction(func, call_on_empty_leaves);
        }

        /// <summary>
        /// A box is skipped when its nearest point is at or beyond the current search distance or
        /// beyond the maximum radius, or when its farthest corner is within the minimum radius.
        /// Children are visited nearest first.
        /// </summary>
        public void SolveProximity(Node2List nodes, Node2Proximity prox)
        {
            double d0 = 0.0, d1 = 0.0;
            prox.DistanceRange(ref d0, ref d1);

            double dmin = MinimumDistanceSquared(prox.Start.x, prox.Start.y);
            if (dmin >= d1) { return; }
            if (dmin > prox.MaxSearchRadiusSquared) { return; }
            if (MaximumDistanceSquared(prox.Start.x, prox.Start.y) <= prox.MinSearchRadiusSquared) { return; }

            if (m_nodes == null)
            {
                List<Node2Leaf> leaves = new List<Node2Leaf>(Children);
                leaves.Sort((a, b) => a.MinimumDistanceSquared(prox.Start.x, prox.Start.y).CompareTo(b.MinimumDistanceSquared(prox.Start.x, prox.Start.y)));
                foreach (Node2Leaf leaf in leaves)
                    leaf.SolveProximity(nodes, prox);
            }
            else
            {
                for (int i = 0; i < m_nodes.Count; i++)
                    prox.RegisterNode(nodes[m_nodes[i]], m_nodes[i]);
            }
        }
        #endregion
    }
}
