using System.Collections.Generic;

namespace Grasshopper.Kernel.Geometry.Delaunay
{
    /// <summary>
    /// For every node of a triangulated list, the indices of the nodes it shares an edge with.
    /// </summary>
    public class Connectivity
    {
        private readonly List<SortedSet<int>> m_links;

        public Connectivity(int count)
        {
            m_links = new List<SortedSet<int>>(count);
            for (int i = 0; i < count; i++)
                m_links.Add(new SortedSet<int>());
        }

        /// <summary>
        /// Gets the number of nodes.
        /// </summary>
        public int Count
        {
            get { return m_links.Count; }
        }

        /// <summary>
        /// Links two nodes both ways; a node is never linked to itself.
        /// </summary>
        public void Connect(int a, int b)
        {
            if (a == b) return;
            m_links[a].Add(b);
            m_links[b].Add(a);
        }

        /// <summary>
        /// Gets the neighbours of a node in ascending order (empty when it has none).
        /// </summary>
        public List<int> GetConnections(int index)
        {
            return new List<int>(m_links[index]);
        }
    }
}
