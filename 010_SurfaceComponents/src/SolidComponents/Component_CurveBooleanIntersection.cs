/*
 * Intersects each planar closed region in A with the regions in B and outputs the overlap
 * outlines. Nulls are skipped, and an empty set on either side gives no output. An optional valid
 * plane flattens both sets first through Component_CurveBooleanUnion.ProjectClosedCurves, which
 * drops open or invalid curves. Each A curve is then intersected with the B curves one after
 * another, each pass taking the pieces of the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace SurfaceComponents.SolidComponents
{
    public class Component_CurveBooleanIntersection : GH_Component
    {
        public Component_CurveBooleanIntersection() : base("Region Intersection", "RInt", "Intersection between two sets of planar closed curves (regions)", "Intersect", "Shape") {}

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves A", "A", "First set of regions.", GH_ParamAccess.list);
            pManager.AddCurveParameter("Curves B", "B", "Second set of regions.", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Optional plane for boolean solution", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Result", "R", "Result outlines of boolean intersection (A and B)", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Curve> gca = new List<GH_Curve>();
            List<GH_Curve> gcb = new List<GH_Curve>();
            if (!DA.GetDataList(0, gca)) return;
            if (!DA.GetDataList(1, gcb)) return;

            List<Curve> ca = new List<Curve>(gca.Count);
            List<Curve> cb = new List<Curve>(gcb.Count);
            foreach (GH_Curve gc in gca)
            {
                if (gc == null) continue;
                ca.Add(gc.Value);
            }
            foreach (GH_Curve gc in gcb)
            {
                if (gc == null) continue;
                cb.Add(gc.Value);
            }
            // Unlike Region Difference, an empty A or B produces no output rather than forwarding
            // A.
            if (ca.Count==0)
            {
                return;
            }
            if (cb.Count == 0)
            {
                return;
            }
            Plane plane = Plane.Unset;
            // An unconnected plane leaves Plane.Unset, which fails IsValid and skips projection.
            DA.GetData(2, ref plane);
            if (plane.IsValid)
            {
                ca = Component_CurveBooleanUnion.ProjectClosedCurves(ca, plane);
                cb = Component_CurveBooleanUnion.ProjectClosedCurves(cb, plane);
            }
            if (ca.Count==0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No valid curves remained after projection in Group A");
                return;
            }
            // Either side becoming empty after projection stops with a warning and no output.
            if (cb.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No valid curves remained after projection in Group B");
                return;
            }

            List<Curve> resultCurves = new List<Curve>();
            for (int icrva = 0; icrva <= ca.Count - 1; icrva++)
            {
                // Pieces are chained per A curve, so the result is A intersected with B1, then
                // with B2 and so on. If A overlaps B1 but not B2, the second pass produces no new
                // curves and this A curve contributes nothing.
                CurveSets sets = new CurveSets(ca[icrva]);
                foreach (Curve crvb in cb)
                {
                    foreach (Curve curve in sets.Generation0)
                    {
                        // The result array for the current piece and one B curve goes to
                        // AppendNewCurves and becomes part of the next generation.
                        Curve[] results = Curve.CreateBooleanIntersection(curve, crvb);
                        sets.AppendNewCurves(results);
                    }
                    sets.NextGeneration();  // Promote new curves to 0th generation
                }
                resultCurves.AddRange(sets.Generation0);
            }
            DA.SetDataList(0, resultCurves);
        }

        public override GH_Exposure Exposure {
            get { return GH_Exposure.secondary; }
        }
        
        public override Guid ComponentGuid => new Guid("{477C2E7B-C5E5-421e-B8B2-BA60CDF5398B}");

        protected override System.Drawing.Bitmap Icon {
            get { return Resources.SimpleRegionIntersection_24x24; }
        }
    }
}
