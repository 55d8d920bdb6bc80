using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Geometry
{
    /// <summary>
    /// A nearest-neighbour query for a Node3Tree: collects up to MaxCount nodes nearest to Start whose
    /// distance lies within [MinSearchRadius, MaxSearchRadius], nearest first. The node at
    /// StartIndex (the start node itself, when it is part of the list) is never collected.
    /// </summary>
    public class Node3Proximity
    {
        private readonly Node3 m_start;
        private readonly int m_startIndex;
        private readonly int m_maxCount;
        private readonly double m_min2;
        private readonly double m_max2;
        private readonly List<int> m_indices = new List<int>();
        private readonly List<double> m_distances = new List<double>();

        public Node3Proximity(Node3 start, int startIndex, int maxCount, double minRadius, double maxRadius)
        {
            m_start = start;
            m_startIndex = startIndex;
            m_maxCount = Math.Max(0, maxCount);
            // A minimum of zero or below (callers pass double.MinValue for none) sets no lower bound.
            m_min2 = minRadius > 0.0 ? minRadius * minRadius : 0.0;
            m_max2 = maxRadius * maxRadius;
        }

        public Node3 Start { get { return m_start; } }
        public double MinSearchRadiusSquared { get { return m_min2; } }
        public double MaxSearchRadiusSquared { get { return m_max2; } }

        /// <summary>
        /// Gets the number of nodes collected so far.
        /// </summary>
        public int CurrentCount { get { return m_indices.Count; } }
        /// <summary>
        /// Gets the indices of the collected nodes, nearest first.
        /// </summary>
        public IEnumerable<int> IndexList { get { return m_indices; } }

        /// <summary>
        /// The squared distances a node must lie between to be of interest: the minimum radius, and
        /// the maximum radius or, once MaxCount nodes are collected, the farthest of them.
        /// </summary>
        public void DistanceRange(ref double d0, ref double d1)
        {
            d0 = m_min2;
            d1 = m_max2;
            if (m_maxCount > 0 && m_distances.Count >= m_maxCount)
                d1 = Math.Min(d1, m_distances[m_distances.Count - 1]);
        }

        /// <summary>
        /// Offers a node; it is kept when it lies within the range and is among the nearest.
        /// </summary>
        public void RegisterNode(Node3 node, int index)
        {
            if (node == null) return;
            if (index == m_startIndex) return;
            if (m_maxCount == 0) return;

            double d = node.DistanceSquared(m_start.x, m_start.y, m_start.z);
            if (d < m_min2 || d > m_max2) return;
            if (m_distances.Count >= m_maxCount && d >= m_distances[m_distances.Count - 1]) return;

            int at = m_distances.BinarySearch(d);
            if (at < 0) at = ~at;
            m_distances.Insert(at, d);
            m_indices.Insert(at, index);
            if (m_distances.Count > m_maxCount)
            {
                m_distances.RemoveAt(m_distances.Count - 1);
                m_indices.RemoveAt(m_indices.Count - 1);
            }
        }
    }
}
