/*
 * Walks the octree for a Node3Proximity query. It prunes boxes that cannot hold a point within the
 * query's distance limits and hands every index of each remaining leaf to the query.
 */
namespace Grasshopper.Kernel.Geometry
{
    public partial class Node3Leaf
    {
        /// <summary>
        /// Reads the range from prox again on every call, so any change the query makes to it while
        /// nodes are registered applies to boxes visited later.
        /// </summary>
        public void SolveProximity(Node3List nodes, Node3Proximity prox)
        {
            double d0 = 0.0, d1 = 0.0;
            prox.DistanceRange(ref d0, ref d1);

            // Skips the box when even its nearest point is at or beyond the upper range value, or
            // beyond the maximum search radius.
            double d0max = MinimumDistanceSquared(prox.Start.x, prox.Start.y, prox.Start.z);
            if (d0max >= d1) { return; }
            if (d0max > prox.MaxSearchRadiusSquared) { return; }

            // Also skips it when even its farthest corner lies within the minimum search radius,
            // since every point inside is then too close.
            double d1max = MaximumDistanceSquared(prox.Start.x, prox.Start.y, prox.Start.z);
            if (d1max <= prox.MinSearchRadiusSquared) { return; }

            // Interior box: children are visited starting with the octant holding Start, then the
            // three sharing a face with it, the three sharing an edge, and finally the opposite
            // corner. For Start below all three midpoints, that order is A; B, D, E; C, H, F; then
            // G. Missing children are null and are skipped.
            if (m_nodes == null)
            {
                Node3Leaf[] leaves = null;
                if (prox.Start.x < x_mid)
                {
                    if (prox.Start.y < y_mid)
                    {
                        if (prox.Start.z < z_mid) { leaves = new Node3Leaf[] { A, B, D, E, C, H, F, G }; }
                        else { leaves = new Node3Leaf[] { E, H, F, A, D, B, G, C }; }
                    }
                    else
                    {
                        if (prox.Start.z < z_mid) { leaves = new Node3Leaf[] { D, A, C, H, E, G, B, F }; }
                        else { leaves = new Node3Leaf[] { H, D, E, G, A, C, F, B }; }
                    }
                }
                else
                {
                    if (prox.Start.y < y_mid)
                    {
                        if (prox.Start.z < z_mid) { leaves = new Node3Leaf[] { B, A, C, F, D, E, G, H }; }
                        else { leaves = new Node3Leaf[] { F, B, E, G, A, C, H, D }; }
                    }
                    else
                    {
                        if (prox.Start.z < z_mid) { leaves = new Node3Leaf[] { C, B, D, G, A, H, F, E }; }
                        else { leaves = new Node3Leaf[] { G, C, H, F, B, D, E, A }; }
                    }
                }
                for (int i = 0; i < leaves.Length; i++)
                {
                    if (leaves[i] != null)
                    {
                        leaves[i].SolveProximity(nodes, prox);
                    }
                }
            }
            else if (m_nodes != null)
            {
                // Leaf: every stored index is passed on together with its node, with no per-point
                // distance test at this level.
                for (int i = 0; i < m_nodes.Count; i++)
                {
                    prox.RegisterNode(nodes[m_nodes[i]], m_nodes[i]);
                }
            }
        }
    }
}
