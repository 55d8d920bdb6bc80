using System;
using System.Collections.Generic;

namespace Grasshopper.Kernel.Geometry.Delaunay
{
    /// <summary>
    /// Provides static methods to solve 2D Delaunay problems (incremental Bowyer-Watson insertion).
    /// Results refer to nodes by their position in the node list; null nodes, and nodes closer
    /// than the tolerance to an earlier node, take no part.
    /// </summary>
    public sealed class Solver
    {
        private Solver() { }

        /// <summary>
        /// Triangulates the nodes. Returns an empty list for fewer than three usable nodes.
        /// </summary>
        public static List<Face> Solve_Faces(Node2List nodes, double tolerance)
        {
            if (nodes == null) { throw new ArgumentNullException("nodes"); }

            // Usable nodes, with duplicates (within tolerance) left out.
            List<int> used = new List<int>(nodes.Count);
            double tol2 = tolerance * tolerance;
            for (int i = 0; i < nodes.Count; i++)
            {
                Node2 n = nodes[i];
                if (n == null || !n.IsValid) continue;
                bool duplicate = false;
                foreach (int k in used)
                    if (nodes[k].DistanceSquared(n) <= tol2) { duplicate = true; break; }
                if (!duplicate) used.Add(i);
            }
            List<Face> faces = new List<Face>();
            if (used.Count < 3) return faces;

            // Working coordinates: the usable nodes followed by the three corners of a super
            // triangle that holds them all.
            int count = used.Count;
            double[] x = new double[count + 3];
            double[] y = new double[count + 3];
            double x0 = double.MaxValue, x1 = double.MinValue, y0 = double.MaxValue, y1 = double.MinValue;
            for (int i = 0; i < count; i++)
            {
                x[i] = nodes[used[i]].x;
                y[i] = nodes[used[i]].y;
                x0 = Math.Min(x0, x[i]); x1 = Math.Max(x1, x[i]);
                y0 = Math.Min(y0, y[i]); y1 = Math.Max(y1, y[i]);
            }
            double size = Math.Max(Math.Max(x1 - x0, y1 - y0), 1e-6) * 100.0;
            double cx = 0.5 * (x0 + x1), cy = 0.5 * (y0 + y1);
            x[count] = cx - 2.0 * size; y[count] = cy - size;
            x[count + 1] = cx + 2.0 * size; y[count + 1] = cy - size;
            x[count + 2] = cx; y[count + 2] = cy + 2.0 * size;

            List<int[]> triangles = new List<int[]> { new int[] { count, count + 1, count + 2 } };
            for (int p = 0; p < count; p++)
            {
                // Triangles whose circumcircle holds the new point are removed; the hole is filled
                // with a fan from the point to the hole's outline.
                Dictionary<long, int[]> outline = new Dictionary<long, int[]>();
                for (int t = triangles.Count - 1; t >= 0; t--)
                {
                    int[] tri = triangles[t];
                    if (!InCircumcircle(x, y, tri, x[p], y[p])) continue;
                    triangles.RemoveAt(t);
                    for (int e = 0; e < 3; e++)
                    {
                        int a = tri[e], b = tri[(e + 1) % 3];
                        long key = EdgeKey(a, b);
                        if (outline.ContainsKey(key)) outline.Remove(key);
                        else outline.Add(key, new int[] { a, b });
                    }
                }
                foreach (int[] edge in outline.Values)
                    triangles.Add(new int[] { edge[0], edge[1], p });
            }

            foreach (int[] tri in triangles)
            {
                if (tri[0] >= count || tri[1] >= count || tri[2] >= count) continue;
                // Counter-clockwise order.
                double cross = (x[tri[1]] - x[tri[0]]) * (y[tri[2]] - y[tri[0]]) - (x[tri[2]] - x[tri[0]]) * (y[tri[1]] - y[tri[0]]);
                if (cross == 0.0) continue;
                if (cross > 0.0) faces.Add(CreateFace(x, y, tri, used[tri[0]], used[tri[1]], used[tri[2]]));
                else faces.Add(CreateFace(x, y, tri, used[tri[0]], used[tri[2]], used[tri[1]]));
            }
            return faces;
        }

        /// <summary>
        /// A face with the circumcircle of its triangle (the triangle of working coordinates tri).
        /// </summary>
        private static FaceEx CreateFace(double[] x, double[] y, int[] tri, int a, int b, int c)
        {
            double ax = x[tri[0]], ay = y[tri[0]], bx = x[tri[1]], by = y[tri[1]], cx = x[tri[2]], cy = y[tri[2]];
            double d = 2.0 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by));
            double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            double ux = (a2 * (by - cy) + b2 * (cy - ay) + c2 * (ay - by)) / d;
            double uy = (a2 * (cx - bx) + b2 * (ax - cx) + c2 * (bx - ax)) / d;
            double r = Math.Sqrt((ax - ux) * (ax - ux) + (ay - uy) * (ay - uy));
            return new FaceEx(a, b, c, new Node2(ux, uy), r);
        }

        /// <summary>
        /// The Delaunay neighbours of every node, with the edges of the convex hull included.
        /// </summary>
        public static Connectivity Solve_Connectivity(Node2List nodes, double tolerance)
        {
            return Solve_Connectivity(nodes, tolerance, true);
        }
        /// <summary>
        /// The Delaunay neighbours of every node. With includeConvexHull, consecutive corners of the
        /// convex hull are also linked, so no outer edge is lost to a nearly degenerate triangle.
        /// </summary>
        public static Connectivity Solve_Connectivity(Node2List nodes, double tolerance, bool includeConvexHull)
        {
            if (nodes == null) { throw new ArgumentNullException("nodes"); }

            Connectivity links = new Connectivity(nodes.Count);
            foreach (Face f in Solve_Faces(nodes, tolerance))
            {
                links.Connect(f.A, f.B);
                links.Connect(f.B, f.C);
                links.Connect(f.C, f.A);
            }

            if (includeConvexHull)
            {
                List<int> hull = new List<int>();
                if (ConvexHull.Solver.Compute(nodes, hull) && hull.Count > 2)
                    for (int i = 0; i < hull.Count; i++)
                        links.Connect(hull[i], hull[(i + 1) % hull.Count]);
            }
            return links;
        }

        private static long EdgeKey(int a, int b)
        {
            if (a > b) { int s = a; a = b; b = s; }
            return ((long)a << 32) | (uint)b;
        }
        private static bool InCircumcircle(double[] x, double[] y, int[] tri, double px, double py)
        {
            double ax = x[tri[0]] - px, ay = y[tri[0]] - py;
            double bx = x[tri[1]] - px, by = y[tri[1]] - py;
            double cx = x[tri[2]] - px, cy = y[tri[2]] - py;
            double det = (ax * ax + ay * ay) * (bx * cy - cx * by)
                       - (bx * bx + by * by) * (ax * cy - cx * ay)
                       + (cx * cx + cy * cy) * (ax * by - bx * ay);
            double orient = (x[tri[1]] - x[tri[0]]) * (y[tri[2]] - y[tri[0]]) - (x[tri[2]] - x[tri[0]]) * (y[tri[1]] - y[tri[0]]);
            return orient > 0.0 ? det > 0.0 : det < 0.0;
        }
    }
}
