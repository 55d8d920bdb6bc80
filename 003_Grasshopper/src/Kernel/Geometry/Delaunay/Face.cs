using System.Diagnostics;

namespace Grasshopper.Kernel.Geometry.Delaunay
{
    /// <summary>
    /// A triangle of a Delaunay triangulation as three node indices, counter-clockwise. The solver
    /// hands out FaceEx instances, which also carry the circumcircle.
    /// </summary>
    [DebuggerDisplay("{A}, {B}, {C}")]
    public class Face
    {
        public int A;
        public int B;
        public int C;

        public Face(int nA, int nB, int nC)
        {
            A = nA;
            B = nB;
            C = nC;
        }
    }

    /// <summary>
    /// A Delaunay triangle with its circumcircle (centre and radius).
    /// </summary>
    public class FaceEx : Face
    {
        public Node2 center;
        public double radius;

        public FaceEx(int nA, int nB, int nC, Node2 nCenter, double nRadius)
          : base(nA, nB, nC)
        {
            center = nCenter;
            radius = nRadius;
        }
    }
}
