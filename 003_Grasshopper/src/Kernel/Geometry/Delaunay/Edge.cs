/*
 * Stores an undirected edge between two vertex indices with a count N, normalised so that A is the
 * smaller index. Edges are ordered by A and then by B.
 */
using System.Diagnostics;
using System;


namespace Grasshopper.Kernel.Geometry.Delaunay
{
    #region Classes
    [DebuggerDisplay("{DebuggerDisplay}")]
    public struct Edge : IComparable<Edge>
    {
        public int A;
        public int B;
        public int N;
        //A and B are used by vertex indicy, where N is used for edge count.

        //Constructors
        public Edge(int nA, int nB, int nN = 1)
        {
            // Swapping makes (3, 1) and (1, 3) both become A = 1, B = 3.
            if (nA < nB) { A = nA; B = nB; }
            else { A = nB; B = nA; }
            N = nN;
        }

        /// <summary>
        /// N is ignored, so edges with the same endpoints compare as 0 whatever their counts.
        /// </summary>
        public int CompareTo(Edge other)
        {
            if (A == other.A)
                return B.CompareTo(other.B);
            else
                return A.CompareTo(other.A);
        }

        public string DebuggerDisplay
        {
            get { return string.Format("{0}, {1} ({2})", A, B, N); }
        }
    }
    #endregion
}
