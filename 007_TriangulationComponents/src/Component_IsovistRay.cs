/*
 * Samples one isovist ray: the input line is kept only for its start and direction, rebuilt to the
 * sample radius, and then tested against each obstacle in list order through
 * LineObstacleIntersect. Each reported hit moves the ray's end to the hit point, so later
 * obstacles are tested only against the shorter segment that remains. The outputs are the final
 * end point, its distance from the start, and the index of the last obstacle that reported a hit.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace TriangulationComponents
{
    public partial class Component_IsovistRay : GH_Component
    {
        public Component_IsovistRay()
            : base("IsoVist Ray",
                    "IVRay",
                    "Compute a single isovist sample at a location",
                    "Intersect",
                    "Mathematical")
        { }

        protected override System.Drawing.Bitmap Icon => Resources.IsovistSample_24x24;

        public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

        public override Guid ComponentGuid => new Guid("{93D0DCBC-6207-4745-AAF7-FE57A880F959}");

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Sample", "S", "Sampling ray", GH_ParamAccess.item);
            // The radius defaults to 100 when nothing is connected.
            pManager.AddNumberParameter("Radius", "R", "Sample radius", GH_ParamAccess.item, 100);
            pManager.AddGeometryParameter("Obstacles", "O", "Obstacle outlines (curves, planes, meshes and breps are allowed)", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Intersection point of the sample ray with the obstacles", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "D", "Distance from ray start to intersection point", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Index", "I", "Obstacle index for hit, or -1 if no obstacle was hit", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Line ray = Line.Unset;
            double r = 0.0;
            var obstacles = new List<IGH_GeometricGoo>();
            if (!DA.GetData(0, ref ray)) return;
            if (!DA.GetData(1, ref r)) return;
            if (!DA.GetDataList(2, obstacles)) return;

            // Safety checks

            if (!ray.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sampling ray is invalid");
                return;
            }
            // The radius must be positive because the ray is rebuilt to run r units from its start
            // along its unit direction; for example a 3-unit input ray with r = 100 becomes 100
            // units long, whatever its input length.
            if (r <= 0.0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Sample radius must be larger than zero");
                return;
            }

            // Prepare

            ray = new Line(ray.From, ray.From + r * ray.UnitTangent);
            // Stays -1 if no obstacle reports a hit, in which case the outputs are the point r
            // units from the start and the distance r.
            var index = -1;

            // Obstacle intersection

            for (var i = 0; i < obstacles.Count; i++)
            {
                var obstacle = obstacles[i];
                // Passed by ref, so it needs a value before the call; only an Intersection result
                // uses what comes back.
                var pt = ray.To;
                switch (LineObstacleIntersect(ray, obstacle, ref pt))
                {
                    case LineObstacleResult.NullObstacle:
                    case LineObstacleResult.NoResult:
                        continue;
                    case LineObstacleResult.UnhandledType:
                        obstacles[i] = null;
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"Obstacle at index {i} is of an unknown type.");
                        continue;
                    case LineObstacleResult.Intersection:
                        // Shortening the ray here means each later obstacle is tested against the
                        // segment from the start to this hit, not against the full radius.
                        ray.To = pt;
                        index = i;
                        break;
                }
            }

            // Output
            DA.SetData(0, ray.To);
            // Because From never changes, this length is the distance from the start to the last
            // hit, or r when nothing was hit.
            DA.SetData(1, ray.Length);
            DA.SetData(2, index);
        }

        /// <summary>
        /// Outcomes of LineObstacleIntersect, shared with Component_ProjectPoint, which calls that
        /// method through this class.
        /// </summary>
        public enum LineObstacleResult
        {
            NullObstacle,
            UnhandledType,
            Intersection,
            NoResult
        }
    }
}
