/*
 * Geometric queries on one Node3Leaf box and a recursive walk over its subtree. Bounds and
 * midpoints are read straight from the fields. Contains and the two distance measures compare a
 * point against the closed box. PerformLeafAction visits boxes in pre-order, each box before its
 * children A to H, calling either a delegate or an ILeafAction.
 */
using System;

namespace Grasshopper.Kernel.Geometry
{
    public partial class Node3Leaf
    {
        public double x_min { get { return m_x0; } }
        public double x_max { get { return m_x1; } }
        public double y_min { get { return m_y0; } }
        public double y_max { get { return m_y1; } }
        public double z_min { get { return m_z0; } }
        public double z_max { get { return m_z1; } }
        /// <summary>
        /// Midpoint of each axis. CreateSubLeafs splits the box here, and SolveProximity compares
        /// the query start against it to choose a visiting order.
        /// </summary>
        public double x_mid { get { return 0.5 * (m_x0 + m_x1); } }
        public double y_mid { get { return 0.5 * (m_y0 + m_y1); } }
        public double z_mid { get { return 0.5 * (m_z0 + m_z1); } }

        public Node3Leaf A { get { return m_A; } }
        public Node3Leaf B { get { return m_B; } }
        public Node3Leaf C { get { return m_C; } }
        public Node3Leaf D { get { return m_D; } }
        public Node3Leaf E { get { return m_E; } }
        public Node3Leaf F { get { return m_F; } }
        public Node3Leaf G { get { return m_G; } }
        public Node3Leaf H { get { return m_H; } }

        /// <summary>
        /// Number of children currently present, from 0 to 8; zero means the box is a leaf.
        /// </summary>
        public int SubLeafCount
        {
            get
            {
                int count = 0;
                if (m_A != null) { count++; }
                if (m_B != null) { count++; }
                if (m_C != null) { count++; }
                if (m_D != null) { count++; }
                if (m_E != null) { count++; }
                if (m_F != null) { count++; }
                if (m_G != null) { count++; }
                if (m_H != null) { count++; }
                return count;
            }
        }

        /// <summary>
        /// Inclusive on all six faces, so a point lying on a shared face is inside both
        /// neighbouring boxes.
        /// </summary>
        public bool Contains(double x, double y, double z)
        {
            if (x < m_x0) { return false; }
            if (x > m_x1) { return false; }
            if (y < m_y0) { return false; }
            if (y > m_y1) { return false; }
            if (z < m_z0) { return false; }
            if (z > m_z1) { return false; }
            return true;
        }

        public double MinimumDistance(double x, double y, double z)
        {
            return Math.Sqrt(MinimumDistanceSquared(x, y, z));
        }

        /// <summary>
        /// Squared distance from the point to the nearest point of the box, found by clamping each
        /// axis separately; it is zero when the point is inside or on the box. Example: a box from
        /// 0 to 2 on every axis and the point (3, 1, -1) give dx 1, dy 0, dz 1 and a result of 2.
        /// </summary>
        public double MinimumDistanceSquared(double x, double y, double z)
        {
            double dx = 0.0, dy = 0.0, dz = 0.0;
            if (x < m_x0) { dx = m_x0 - x; }
            else if (x > m_x1) { dx = x - m_x1; }
            if (y < m_y0) { dy = m_y0 - y; }
            else if (y > m_y1) { dy = y - m_y1; }
            if (z < m_z0) { dz = m_z0 - z; }
            else if (z > m_z1) { dz = z - m_z1; }
            return (dx * dx) + (dy * dy) + (dz * dz);
        }

        public double MaximumDistance(double x, double y, double z)
        {
            return Math.Sqrt(MaximumDistanceSquared(x, y, z));
        }

        /// <summary>
        /// Squared distance to the farthest corner. On each axis the farther face is the one across
        /// the midpoint from the point; a point exactly at the midpoint keeps the half width, since
        /// both faces are equally far. Example: on an axis from 0 to 2, x = 0.5 gives 1.5 and x = 1
        /// gives 1.
        /// </summary>
        public double MaximumDistanceSquared(double x, double y, double z)
        {
            double xmid = x_mid;
            double ymid = y_mid;
            double zmid = z_mid;

            double dx = xmid - x_min;
            double dy = ymid - y_min;
            double dz = zmid - z_min;

            if (x < xmid) { dx = m_x1 - x; }
            else if (x > xmid) { dx = x - m_x0; }
            if (y < ymid) { dy = m_y1 - y; }
            else if (y > ymid) { dy = y - m_y0; }
            if (z < zmid) { dz = m_z1 - z; }
            else if (z > zmid) { dz = z - m_z0; }
            return (dx * dx) + (dy * dy) + (dz * dz);
        }

        /// <summary>
        /// Calls func on this box and then walks children A to H. With call_on_empty_leaves false,
        /// only boxes with at least one stored index are called, which after subdivision means
        /// non-empty leaves; with true, every box is called, interior ones included. Abort returned
        /// here skips only this box's subtree, and the parent's loop still goes on to the remaining
        /// siblings.
        /// </summary>
        public void PerformLeafAction(LeafAction func, bool call_on_empty_leaves)
        {
            if (call_on_empty_leaves)
            {
                if (func(this) == Node3Leaf.VorLeafRecursionResult.Abort) { return; }
            }
            else
            {
                if (this.m_nodes != null && this.m_nodes.Count > 0)
                {
                    if (func(this) == Node3Leaf.VorLeafRecursionResult.Abort) { return; }
                }
            }

            if (m_A != null) { m_A.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_B != null) { m_B.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_C != null) { m_C.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_D != null) { m_D.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_E != null) { m_E.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_F != null) { m_F.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_G != null) { m_G.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_H != null) { m_H.PerformLeafAction(func, call_on_empty_leaves); }
        }

        /// <summary>
        /// Same walk as the delegate overload, calling the interface method instead.
        /// </summary>
        public void PerformLeafAction(ILeafAction func, bool call_on_empty_leaves)
        {
            if (call_on_empty_leaves)
            {
                if (func.LeafAction(this) == Node3Leaf.VorLeafRecursionResult.Abort) { return; }
            }
            else
            {
                if (this.m_nodes != null && this.m_nodes.Count > 0)
                {
                    if (func.LeafAction(this) == Node3Leaf.VorLeafRecursionResult.Abort) { return; }
                }
            }

            if (m_A != null) { m_A.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_B != null) { m_B.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_C != null) { m_C.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_D != null) { m_D.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_E != null) { m_E.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_F != null) { m_F.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_G != null) { m_G.PerformLeafAction(func, call_on_empty_leaves); }
            if (m_H != null) { m_H.PerformLeafAction(func, call_on_empty_leaves); }
        }
    }
}
