using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;
namespace Grasshopper.Kernel.Geometry.ConvexHull
{
    /// <summary>
    /// Solves convex hull from a point cloud.
    /// </summary>
    public class Solver
    {
        /// <summary>
        /// Only static members are used, so the constructor is private to prevent instances.
        /// </summary>
        private Solver()
        {
        }

        /// <summary>
        /// Computes the convex hull for a set of points
        /// </summary>
        /// <param name="nodes">The set of points</param>
        /// <param name="hull">Any hull found will be placed in this list as indices to the points in the range array</param>
        /// <returns>true on success, false on failure</returns>
        public static bool Compute(Node2List nodes, List<int> hull)
        {
            if (nodes == null) {
                throw new ArgumentNullException("points");
            }

            if (hull == null) {
                throw new ArgumentNullException("hull");
            }

            // One flag per node index; a node flagged as visited can never be picked again, so
            // each index appears in the hull at most once.
            List<bool> visited = new List<bool>();

            hull.Clear();
            visited.Clear();

            hull.Capacity = nodes.Count;
            visited.Capacity = nodes.Count;

            if (nodes.Count == 0) {
                //empty set
                return false;
            }

            if (nodes.Count == 1) {
                //can't handle 1 point (should handle more than 
                //this on the calling side)
                return false;
            }

            // Two points are returned as they stand, with no check for null entries or coincident
            // points.
            if (nodes.Count == 2) {
                hull.Add(0);
                hull.Add(1);
                return true;
            }

            for (int i = 0; i <= (nodes.Count - 1); i++) {
                visited.Add(false);
            }

            // Seeds the search with the first non-null node so the comparisons below always have a
            // valid reference; if every entry is null there is nothing to walk.
            int index_of_leftmost_point = -1;
            int current = -1;

            for (int i = 0; i <= (nodes.Count - 1); i++) {
                if (nodes[i] != null) {
                    index_of_leftmost_point = i;
                    current = i;
                    break;
                }
            }

            if (index_of_leftmost_point < 0) {
                return false;
            }

            //find leftmost point, this is the first point in the convex hull
            for (int i = 1; i <= (nodes.Count - 1); i++) {
                if (nodes[i] == null) {
                    continue;
                }

                // Ties on x are broken by the smaller y, so the start is the lowest of the
                // leftmost points.
                if (nodes[i].x < nodes[index_of_leftmost_point].x) {
                    index_of_leftmost_point = i;
                } else if ((nodes[i].x == nodes[index_of_leftmost_point].x) && (nodes[i].y < nodes[index_of_leftmost_point].y)) {
                    index_of_leftmost_point = i;
                }
            }

            // The start is not flagged as visited, which lets the walk pick it again as a
            // candidate and so end the loop.
            current = index_of_leftmost_point;

            //walk around the hull until we get back to the
            //beginning
            do {
                int candidate = -1;

                for (int i = 0; i <= (nodes.Count - 1); i++) {
                    if (nodes[i] == null) {
                        continue;
                    }

                    if (visited[i] == false && (i != current)) {
                        if (candidate == -1) {
                            candidate = i;
                        } else {
                            //assume we haven't over all search
                            //points, which means we have
                            //candidate != current
                            //
                            double cross = CrossProduct(nodes[i], nodes[current], nodes[candidate]);

                            // Collinear case: DotProduct(A, B, B) is the squared length of AB, so
                            // the farther point wins and points in between are skipped. For
                            // example, with current (0,0), candidate (1,0) and i (2,0), 4 > 1, so
                            // (2,0) becomes the candidate.
                            if (cross == 0.0) {
                                //use the distance to pick the point
                                //that is further around
                                //
                                if ((DotProduct(nodes[current], nodes[i], nodes[i]) > DotProduct(nodes[current], nodes[candidate], nodes[candidate]))) {
                                    candidate = i;
                                }
                            } else if ((cross < 0.0)) {
                                //pick the point to the left
                                candidate = i;
                            }
                        }
                    }
                }

                current = candidate;
                visited[current] = true;
                // The start index is added last, when the walk returns to it, so the list ends
                // with the leftmost point rather than beginning with it.
                hull.Add(current);
            } while ((current != index_of_leftmost_point));

            return true;
        }

        /// <summary>
        /// Compute the cross product of the vectors AB and AC
        /// </summary>
        private static double CrossProduct(Node2 A, Node2 B, Node2 C)
        {
            // Two-dimensional cross product of AB and AC; zero means A, B and C are collinear, and
            // its sign tells which side of AB the point C lies on.
            return ((B.x - A.x) * (C.y - A.y) - (C.x - A.x) * (B.y - A.y));
        }

        /// <summary>
        /// Returns the dot product of AB and AC
        /// </summary>
        private static double DotProduct(Node2 A, Node2 B, Node2 C)
        {
            return ((B.x - A.x) * (C.x - A.x) + (B.y - A.y) * (C.y - A.y));
        }


        /// <summary>
        /// Computes and returns the hull
        /// </summary>
        /// <param name="GH_pts">List of Points</param>
        /// <returns>Polyline of Convex Hull or null on failure</returns>
        public static Polyline ComputeHull(IEnumerable<GH_Point> GH_pts)
        {
            Node2List pts = new Node2List();

            foreach (GH_Point pt in GH_pts) {
                if (pt == null) {
                    continue;
                }
                // Only X and Y are kept; Z is dropped, so the hull is taken in the world XY plane.
                pts.Append(new Node2(pt.Value.X, pt.Value.Y));
            }

            return ComputeHull(pts);
        }

        /// <summary>
        /// Computes and returns the hull
        /// </summary>
        public static Polyline ComputeHull(IEnumerable<GH_Point> GH_pts, ref Rhino.Geometry.Plane plane)
        {
            Node2List pts = new Node2List();

            foreach (GH_Point pt in GH_pts) {
                if (pt == null) {
                    continue;
                }
                // As in the overload above, only X and Y are used.
                pts.Append(new Node2(pt.Value.X, pt.Value.Y));
            }

            return ComputeHull(pts);
        }


        /// <summary>
        /// Computes and returns the polyline representing the hull of the points, or null upon failure
        /// </summary>
        /// <param name="pts">List of Points</param>
        /// <returns>Polyline of Convex Hull or null on failure</returns>
        public static Polyline ComputeHull(Node2List pts)
        {
            List<int> hull = new List<int>();
            // Fails for an empty list, a single point, or a list in which every entry is null.
            if (Compute(pts, hull)==false) {
                return null;
            }

            Polyline cvx = new Polyline(hull.Count);

            for (int i = 0; i <= (hull.Count - 1); i++) {
                // Hull entries are indices into pts; every vertex is placed at Z = 0.
                cvx.Add(pts[hull[i]].x, pts[hull[i]].y, 0.0);
            }

            // Repeats the first vertex to close the polyline, so it holds hull.Count + 1 points;
            // two input points give the path 0, 1, 0.
            cvx.Add(cvx[0]);
            return cvx;
        }
    }
}
