/*
 * Projects a point onto the nearest of several shapes along a direction. It first unions the
 * bounding boxes of the non-null shapes to build a line from the point long enough to pass the
 * whole set, then tests that line against each shape with
 * Component_IsovistRay.LineObstacleIntersect. Among the shapes reporting a hit, the one whose
 * intersection lies closest to the point wins, giving the projected point and that shape's list
 * index. Unsupported shape types are gathered into warnings that are shown once each after the
 * search.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace TriangulationComponents
{
    /// <summary>
    /// Component Project implements a Grasshopper component to project a point onto a
    /// list of Rhino-geometry.
    /// </summary>
    public class Component_ProjectPoint : GH_Component
    {
        public Component_ProjectPoint()
            : base("Project Point",
                   "Project",
                   "Project a point onto a collection of shapes",
                   "Vector",
                   "Point")
        { }

        protected override System.Drawing.Bitmap Icon => Resources.ProjectPoint_24x24;

        public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

        public override Guid ComponentGuid {
            get { return new Guid("{5184B8CB-B71E-4def-A590-CD2C9BC58906}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point to project", GH_ParamAccess.item);
            // The direction defaults to straight down, along the negative Z axis.
            pManager.AddVectorParameter("Direction", "D", "Projection direction", GH_ParamAccess.item, -Vector3d.ZAxis);
            pManager.AddGeometryParameter("Geometry", "G", "Geometry to project onto", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Projected point", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Index", "I", "Index of object that was projected onto", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Get input
            var point = Point3d.Unset;
            var direction = Vector3d.Unset;
            var geometry = new List<IGH_GeometricGoo>();

            if (!DA.GetData(0, ref point)) { return; }
            if (!DA.GetData(1, ref direction)) { return; }
            if (!DA.GetDataList(2, geometry)) { return; }

            // Safety checks
            if (!point.IsValid) { return; }
            // An invalid point or direction ends the solve with no message, unlike the zero-length
            // case below, which reports an error.
            if (!direction.IsValid) { return; }

            if (direction.IsZero)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Projection direction vector must not be zero-length");
                return;
            }
            // The count and the box cover only non-null entries, so nulls neither count as
            // geometry nor enlarge the box.
            var shapeCount = 0;
            var boundingBox = BoundingBox.Empty;

            foreach (var ghGeom in geometry)
            {
                if (ghGeom == null) { continue; }
                shapeCount++;
                boundingBox.Union(ghGeom.Boundingbox);
            }

            if (shapeCount == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You must supply at least some geometry");
            }

            // Create line from point
            direction.Unitize();
            // The line length is 1.1 times the distance to the point of the box furthest from the
            // start, so it reaches past every shape inside the box; for example a furthest corner
            // 10 units away gives an 11-unit line.
            var far = boundingBox.FurthestPoint(point);
            direction *= 1.1 * point.DistanceTo(far);
            // This constructor takes a start point and a span vector, so the line ends at point
            // plus the scaled direction.
            var line = new Line(point, direction);

            // Setup search
            var closestIndex = -1;
            // Starting at MaxValue lets the first hit always replace it; a later hit wins only if
            // strictly closer, so equal distances keep the lower index.
            var closestDist = double.MaxValue;
            var projected = point;
            var unknownGeometryIds = new List<string>();

            // Search
            for (var i = 0; i < geometry.Count; i++)
            {
                if (geometry[i] == null) { continue; }

                // Read only when the result is Intersection.
                var intX = default(Point3d);
                switch (Component_IsovistRay.LineObstacleIntersect(line, geometry[i], ref intX))
                {
                    case Component_IsovistRay.LineObstacleResult.Intersection:
                        var dist = point.DistanceTo(intX);
                        if (dist < closestDist)
                        {
                            closestIndex = i;
                            projected = intX;
                            closestDist = dist;
                        }
                        break;
                    case Component_IsovistRay.LineObstacleResult.NoResult:
                    case Component_IsovistRay.LineObstacleResult.NullObstacle:
                        break;
                    case Component_IsovistRay.LineObstacleResult.UnhandledType:
                        var message = $"Geometry of type {geometry[i].TypeName} is not supported";
                        // Warnings are deduplicated by message text, so several shapes of one
                        // unsupported type produce a single warning.
                        if (!unknownGeometryIds.Contains(message))
                            unknownGeometryIds.Add(message);
                        break;
                }
            }

            // Show errors
            foreach (var str in unknownGeometryIds)
            {
                // These are warnings rather than errors, and the outputs are still set afterwards,
                // so supported shapes still yield a result.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, str);
            }

            // Output
            if (closestIndex == -1)
            {
                // With no hit, the point output receives null and the index output receives -1.
                DA.SetData(0, null);
                DA.SetData(1, closestIndex);
            }
            else
            {
                DA.SetData(0, projected);
                DA.SetData(1, closestIndex);
            }
        }
    }
}
