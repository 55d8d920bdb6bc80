namespace Grasshopper.Kernel.Geometry
{
    /// <summary>
    /// A quadtree over a Node2List; the planar twin of Node3Tree.
    /// </summary>
    public class Node2Tree
    {
        protected Node2List m_list;
        protected Node2Leaf m_root;

        public Node2Tree()
        { }

        public Node2Tree(Node2List owner)
        {
            m_list = owner;
        }

        /// <summary>
        /// Builds the quadtree over every point in the list. On any false return the previous root
        /// is kept unchanged. A group limit below 1 is raised to 1.
        /// </summary>
        public bool RecreateTree(double growthFactor, bool squareLeaves, int groupLimit)
        {
            if (m_list == null) { return false; }
            if (m_list.Count == 0) { return false; }
            if (groupLimit < 1) { groupLimit = 1; }

            double x0 = double.MaxValue, x1 = double.MinValue;
            double y0 = double.MaxValue, y1 = double.MinValue;
            if (!m_list.BoundingBox(growthFactor, squareLeaves, ref x0, ref x1, ref y0, ref y1))
            {
                return false;
            }

            m_root = new Node2Leaf(x0, x1, y0, y1);
            m_root.SubDivide(m_list, null, groupLimit);

            return true;
        }

        /// <summary>
        /// Does nothing until a RecreateTree call has succeeded.
        /// </summary>
        public void PerformAction(Node2Leaf.LeafAction func, bool call_on_empty_leaves)
        {
            if (m_root == null) { return; }
            m_root.PerformLeafAction(func, call_on_empty_leaves);
        }
        public void PerformAction(Node2Leaf.ILeafAction func, bool call_on_empty_leaves)
        {
            if (m_root == null) { return; }
            m_root.PerformLeafAction(func, call_on_empty_leaves);
        }

        public void SolveProximity(Node2Proximity prox)
        {
            if (m_root == null) { return; }
            m_root.SolveProximity(m_list, prox);
        }
    }
}
