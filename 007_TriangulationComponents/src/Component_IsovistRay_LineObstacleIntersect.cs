using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;

namespace TriangulationComponents
{
    public partial class Component_IsovistRay
    {
        /// <summary>
        /// Intersects a line segment with one obstacle (curve, plane, mesh, surface or brep). On a
        /// hit, point becomes the hit nearest the start of the line; otherwise point is left alone.
        /// </summary>
        public static LineObstacleResult LineObstacleIntersect(Line line, IGH_GeometricGoo obstacle, ref Point3d point)
        {
            if (obstacle == null) return LineObstacleResult.NullObstacle;

            var tol = GH_Component.DocumentTolerance();
            var hits = new System.Collections.Generic.List<Point3d>();

            if (obstacle is GH_Plane)
            {
                double t;
                var plane = ((GH_Plane)obstacle).Value;
                // LinePlane gives a parameter on the unbounded line; keeping 0 to 1 limits hits to
                // the segment itself.
                if (Intersection.LinePlane(line, plane, out t) && t >= 0.0 && t <= 1.0)
                    hits.Add(line.PointAt(t));
            }
            else if (obstacle is GH_Mesh)
            {
                var mesh = ((GH_Mesh)obstacle).Value;
                if (mesh == null) return LineObstacleResult.NullObstacle;
                // The ray direction spans the whole segment, so parameters 0 to 1 lie on the line.
                var t = Intersection.MeshRay(mesh, new Ray3d(line.From, line.Direction));
                // Values above 1 lie past the end of the segment.
                if (t >= 0.0 && t <= 1.0)
                    hits.Add(line.PointAt(t));
            }
            else if (obstacle is GH_Brep || obstacle is GH_Surface)
            {
                var brep = obstacle is GH_Brep ? ((GH_Brep)obstacle).Value : ((GH_Surface)obstacle).Value;
                if (brep == null) return LineObstacleResult.NullObstacle;
                Curve[] overlaps;
                Point3d[] points;
                // Overlap curves are ignored; only point hits count.
                if (Intersection.CurveBrep(new LineCurve(line), brep, tol, out overlaps, out points) && points != null)
                    hits.AddRange(points);
            }
            else
            {
                Curve curve = null;
                // Anything convertible to a curve by primary or secondary conversion lands here;
                // the rest is reported unhandled.
                if (!GH_Convert.ToCurve(obstacle, ref curve, GH_Conversion.Both) || curve == null)
                    return LineObstacleResult.UnhandledType;
                var events = Intersection.CurveCurve(new LineCurve(line), curve, tol, 2.0 * tol);
                if (events != null)
                    for (var i = 0; i < events.Count; i++)
                        hits.Add(events[i].PointA);
            }

            // On a miss, point keeps whatever value the caller passed in.
            if (hits.Count == 0) return LineObstacleResult.NoResult;

            // Nearest is measured from line.From; on equal distances the earlier hit wins.
            var nearest = hits[0];
            foreach (var hit in hits)
                if (line.From.DistanceTo(hit) < line.From.DistanceTo(nearest))
                    nearest = hit;
            point = nearest;
            return LineObstacleResult.Intersection;
        }
    }
}
