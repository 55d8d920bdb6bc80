/*
 * Builds and maintains an octree over indices into a Node3List. Each Node3Leaf is an axis-aligned
 * box that either holds a list of point indices or splits into up to eight child boxes. SubDivide
 * hands out indices from the top down: it gives each child the parent's own list, so the children
 * claim points in order A through H. It then prunes empty children through TrimSubLeafs and
 * releases the parent's list. After subdivision only leaves keep a non-null index list, while
 * interior boxes reach their points through their children. RemoveNode deletes a single index
 * without pruning, and TrimExcess can tidy the tree afterwards.
 */
using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Geometry
{
    public partial class Node3Leaf
    {
        /// <summary>
        /// Returned by leaf actions: Abort stops the walk below the box that returned it, and
        /// Continue lets the walk go on into that box's children.
        /// </summary>
        public enum VorLeafRecursionResult
        {
            Abort = -1,
            Continue = 0
        }

        public interface ILeafAction
        {
            Node3Leaf.VorLeafRecursionResult LeafAction(Node3Leaf Leaf);
        }

        public delegate VorLeafRecursionResult LeafAction(Node3Leaf Leaf);

        /// <summary>
        /// Indices into the Node3List given to SubDivide. After SubDivide this is non-null only on
        /// a leaf holding at least one point, and it is null on interior boxes and empty leaves.
        /// </summary>
        private List<int> m_nodes;
        /// <summary>
        /// Closed bounds per axis; Contains accepts values equal to either bound.
        /// </summary>
        protected double m_x0, m_x1;
        protected double m_y0, m_y1;
        protected double m_z0, m_z1;
        /// <summary>
        /// Child octants, null where never created or pruned. CreateSubLeafs puts A to D in the
        /// lower z half and E to H in the upper half.
        /// </summary>
        protected Node3Leaf m_A, m_B, m_C, m_D;
        protected Node3Leaf m_E, m_F, m_G, m_H;

        public Node3Leaf() { }
        public Node3Leaf(double x0, double x1, double y0, double y1, double z0, double z1)
        {
            m_x0 = x0; m_x1 = x1;
            m_y0 = y0; m_y1 = y1;
            m_z0 = z0; m_z1 = z1;
        }

        /// <summary>
        /// Deep copy: the index list is copied into a new list and every existing child is copied
        /// recursively, so the copy shares no list or child box with other.
        /// </summary>
        public Node3Leaf(Node3Leaf other)
        {
            if (other == null) { throw new ArgumentNullException("other"); }

            m_x0 = other.m_x0;
            m_x1 = other.m_x1;
            m_y0 = other.m_y0;
            m_y1 = other.m_y1;
            m_z0 = other.m_z0;
            m_z1 = other.m_z1;

            if (other.m_nodes != null)
            {
                m_nodes = new List<int>();
                m_nodes.AddRange(other.m_nodes);
            }
            if (other.m_A != null) { m_A = new Node3Leaf(other.m_A); }
            if (other.m_B != null) { m_B = new Node3Leaf(other.m_B); }
            if (other.m_C != null) { m_C = new Node3Leaf(other.m_C); }
            if (other.m_D != null) { m_D = new Node3Leaf(other.m_D); }
            if (other.m_E != null) { m_E = new Node3Leaf(other.m_E); }
            if (other.m_F != null) { m_F = new Node3Leaf(other.m_F); }
            if (other.m_G != null) { m_G = new Node3Leaf(other.m_G); }
            if (other.m_H != null) { m_H = new Node3Leaf(other.m_H); }
        }

        public List<int> Nodes
        {
            get { return m_nodes; }
        }

        /// <summary>
        /// Rebuilds this box from scratch and discards old children. With a null subset it takes
        /// every index of nodes; otherwise it moves the indices whose points it Contains out of
        /// index_subset into its own list. It splits only if it then holds more than group_limit
        /// indices and its squared diagonal exceeds 1e-8. For example, with group_limit 4 a box
        /// holding 10 points is split, while one holding 4 stays a leaf.
        /// </summary>
        public void SubDivide(Node3List nodes, List<int> index_subset, int group_limit)
        {
            m_nodes = new List<int>(nodes.Count);
            m_A = null;
            m_B = null;
            m_C = null;
            m_D = null;
            m_E = null;
            m_F = null;
            m_G = null;
            m_H = null;

            if (index_subset == null)
            {
                for (int i = 0; i < nodes.Count; i++) { m_nodes.Add(i); }
            }
            else
            {
                // Partitions in place. Indices this box does not claim are packed at the front of
                // index_subset in their original order, and the tail is cut off afterwards. Null
                // entries are neither claimed nor kept. Because a parent passes its own list to
                // its children one after another, a point on a shared face goes to the first child
                // in A to H order that contains it, and later children never see it.
                int end = index_subset.Count - 1;
                int remaining = 0;
                int k = 0;
                for (int i = 0; i <= end; i++)
                {
                    k = index_subset[i];
                    Node3 node = nodes[k];
                    if (node == null) { continue; }

                    if (Contains(node.x, node.y, node.z))
                    {
                        m_nodes.Add(k);
                    }
                    else
                    {
                        index_subset[remaining] = k;
                        remaining++;
                    }
                }
                if (remaining < index_subset.Count)
                {
                    if (remaining == 0) { index_subset.Clear(); }
                    else { index_subset.RemoveRange(remaining, index_subset.Count-remaining); }
                }
            }

            // Squared length of the box diagonal. Comparing it against 1e-8 stops splitting once
            // the diagonal is at most 1e-4, which also ends the recursion when more than
            // group_limit points coincide.
            double R2 =   (m_x1 - m_x0) * (m_x1 - m_x0) 
                        + (m_y1 - m_y0) * (m_y1 - m_y0) 
                        + (m_z1 - m_z0) * (m_z1 - m_z0);

            // Every child works on this box's list, which shrinks as each child claims its points,
            // so no index lands in two children. The list is then dropped because interior boxes
            // keep no indices of their own.
            if (m_nodes.Count > group_limit && R2 > 1.0e-8)
            {
                // Register the ranges

                CreateSubLeafs();

                // Perform ultimate subdivision
                
                m_A.SubDivide(nodes, m_nodes, group_limit);
                m_B.SubDivide(nodes, m_nodes, group_limit);
                m_C.SubDivide(nodes, m_nodes, group_limit);
                m_D.SubDivide(nodes, m_nodes, group_limit);

                m_E.SubDivide(nodes, m_nodes, group_limit);
                m_F.SubDivide(nodes, m_nodes, group_limit);
                m_G.SubDivide(nodes, m_nodes, group_limit);
                m_H.SubDivide(nodes, m_nodes, group_limit);

                // Trim excess

                TrimSubLeafs();

                // Save Memory

                m_nodes = null;
            }
            else
            {
                // An empty leaf keeps a null list so that TrimSubLeafs in the parent drops it. A
                // non-empty list is trimmed because it was allocated at the capacity of the whole
                // node list.
                if (m_nodes.Count == 0) { m_nodes = null; }
                else                    { m_nodes.TrimExcess(); }
            }
        }

        /// <summary>
        /// Finds the first stored index whose node carries nodeTag and removes it, searching this
        /// box's list and then children A to H depth first. No box is skipped by position, so a
        /// miss visits the whole subtree. A leaf emptied this way keeps its empty list and stays in
        /// the tree.
        /// </summary>
        public bool RemoveNode(Node3List nodes, int nodeTag)
        {
            if (m_nodes != null)
            {
                for (int i = 0; i < m_nodes.Count; i++)
                {
                    Node3 n = nodes[m_nodes[i]];
                    if (n.tag == nodeTag)
                    {
                        m_nodes.RemoveAt(i);
                        return true;
                    }
                }
            }

            if (m_A != null) { if (m_A.RemoveNode(nodes, nodeTag)) { return true; } }
            if (m_B != null) { if (m_B.RemoveNode(nodes, nodeTag)) { return true; } }
            if (m_C != null) { if (m_C.RemoveNode(nodes, nodeTag)) { return true; } }
            if (m_D != null) { if (m_D.RemoveNode(nodes, nodeTag)) { return true; } }

            if (m_E != null) { if (m_E.RemoveNode(nodes, nodeTag)) { return true; } }
            if (m_F != null) { if (m_F.RemoveNode(nodes, nodeTag)) { return true; } }
            if (m_G != null) { if (m_G.RemoveNode(nodes, nodeTag)) { return true; } }
            if (m_H != null) { if (m_H.RemoveNode(nodes, nodeTag)) { return true; } }

            return false;
        }

        /// <summary>
        /// Same removal, but it matches by reference and skips any box whose bounds do not contain
        /// the node's coordinates, so only the branch around the point is searched. The node must
        /// still have the coordinates it had when the tree was built to be found.
        /// </summary>
        public bool RemoveNode(Node3List nodes, Node3 node)
        {
            if (Contains(node.x, node.y, node.z) == false) { return false; }
            if (m_nodes != null)
            {
                for (int i = 0; i < m_nodes.Count; i++)
                {
                    Node3 n = nodes[m_nodes[i]];
                    if (object.ReferenceEquals(n, node))
                    {
                        m_nodes.RemoveAt(i);
                        return true;
                    }
                }
            }

            if (m_A != null) { if (m_A.RemoveNode(nodes, node)) { return true; } }
            if (m_B != null) { if (m_B.RemoveNode(nodes, node)) { return true; } }
            if (m_C != null) { if (m_C.RemoveNode(nodes, node)) { return true; } }
            if (m_D != null) { if (m_D.RemoveNode(nodes, node)) { return true; } }

            if (m_E != null) { if (m_E.RemoveNode(nodes, node)) { return true; } }
            if (m_F != null) { if (m_F.RemoveNode(nodes, node)) { return true; } }
            if (m_G != null) { if (m_G.RemoveNode(nodes, node)) { return true; } }
            if (m_H != null) { if (m_H.RemoveNode(nodes, node)) { return true; } }

            return false;
        }

        /// <summary>
        /// Splits the box at its midpoints into eight octants, and neighbouring children share
        /// their boundary planes. For example, a box from 0 to 2 on every axis gives A spanning 0
        /// to 1 in x, y and z, and G spanning 1 to 2 in all three.
        /// </summary>
        private void CreateSubLeafs()
        {
            double xmid = x_mid;
            double ymid = y_mid;
            double zmid = z_mid;

            m_A = new Node3Leaf(m_x0, xmid, m_y0, ymid, m_z0, zmid);
            m_B = new Node3Leaf(xmid, m_x1, m_y0, ymid, m_z0, zmid);
            m_C = new Node3Leaf(xmid, m_x1, ymid, m_y1, m_z0, zmid);
            m_D = new Node3Leaf(m_x0, xmid, ymid, m_y1, m_z0, zmid);

            m_E = new Node3Leaf(m_x0, xmid, m_y0, ymid, zmid, m_z1);
            m_F = new Node3Leaf(xmid, m_x1, m_y0, ymid, zmid, m_z1);
            m_G = new Node3Leaf(xmid, m_x1, ymid, m_y1, zmid, m_z1);
            m_H = new Node3Leaf(m_x0, xmid, ymid, m_y1, zmid, m_z1);
        }

        /// <summary>
        /// Trims this box's list and nulls it when empty. It then prunes children that are
        /// currently empty and have no children, and recurses into the children that remain.
        /// </summary>
        public void TrimExcess()
        {
            if (m_nodes != null)
            {
                if (m_nodes.Count == 0) { m_nodes = null; }
                else                    { m_nodes.TrimExcess(); }
            }

            TrimSubLeafs();

            if (m_A != null) { m_A.TrimExcess(); }
            if (m_B != null) { m_B.TrimExcess(); }
            if (m_C != null) { m_C.TrimExcess(); }
            if (m_D != null) { m_D.TrimExcess(); }

            if (m_E != null) { m_E.TrimExcess(); }
            if (m_F != null) { m_F.TrimExcess(); }
            if (m_G != null) { m_G.TrimExcess(); }
            if (m_H != null) { m_H.TrimExcess(); }
        }

        /// <summary>
        /// Drops each child that has no children and no stored indices, treating a null list and an
        /// empty list alike.
        /// </summary>
        private void TrimSubLeafs()
        {

            if (m_A != null)
            {
                if (m_A.SubLeafCount == 0 && (m_A.Nodes == null || m_A.Nodes.Count == 0))
                {
                    m_A = null;
                }
            }
            if (m_B != null)
            {
                if (m_B.SubLeafCount == 0 && (m_B.Nodes == null || m_B.Nodes.Count == 0))
                {
                    m_B = null;
                }
            }
            if (m_C != null)
            {
                if (m_C.SubLeafCount == 0 && (m_C.Nodes == null || m_C.Nodes.Count == 0))
                {
                    m_C = null;
                }
            }
            if (m_D != null)
            {
                if (m_D.SubLeafCount == 0 && (m_D.Nodes == null || m_D.Nodes.Count == 0))
                {
                    m_D = null;
                }
            }

            if (m_E != null)
            {
                if (m_E.SubLeafCount == 0 && (m_E.Nodes == null || m_E.Nodes.Count == 0))
                {
                    m_E = null;
                }
            }
            if (m_F != null)
            {
                if (m_F.SubLeafCount == 0 && (m_F.Nodes == null || m_F.Nodes.Count == 0))
                {
                    m_F = null;
                }
            }
            if (m_G != null)
            {
                if (m_G.SubLeafCount == 0 && (m_G.Nodes == null || m_G.Nodes.Count == 0))
                {
                    m_G = null;
                }
            }
            if (m_H != null)
            {
                if (m_H.SubLeafCount == 0 && (m_H.Nodes == null || m_H.Nodes.Count == 0))
                {
                    m_H = null;
                }
            }
        }
    }
}
