/*
 * Subtracts a set of planar closed regions (B) from each region in A and outputs the remaining
 * outlines. Null items are skipped. With an optional valid plane, both sets are first flattened
 * onto it through Component_CurveBooleanUnion.ProjectClosedCurves, which also drops open or
 * invalid curves. Each A curve is then reduced by the B curves one after another, each pass
 * working on the pieces the previous pass produced, so the result is A minus B1 minus B2 and so
 * on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;


namespace SurfaceComponents.SolidComponents
{
    public class Component_CurveBooleanDifference : GH_Component
    {
        public Component_CurveBooleanDifference() : base("Region Difference", "RDiff", "Difference between two sets of planar closed curves (regions)", "Intersect", "Shape") {}

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves A", "A", "Curves to subtract from.", GH_ParamAccess.list);
            pManager.AddCurveParameter("Curves B", "B", "Curves to subtract.", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Optional plane for boolean solution", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Result", "R", "Result outlines of boolean difference (A - B)", GH_ParamAccess.list);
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
            // With nothing to subtract, A is forwarded as received, before any projection, so open
            // or non-planar curves pass through too.
            if (cb.Count==0)
            {
                // forward geometry if we have nothing to subtract
                DA.SetDataList(0, ca);
                return;
            }
            
            Plane plane = Plane.Unset;
            // The return value is ignored: an unconnected plane leaves Plane.Unset, which fails
            // IsValid, so no projection is done.
            DA.GetData(2, ref plane);
            if (plane.IsValid)
            {
                ca = Component_CurveBooleanUnion.ProjectClosedCurves(ca, plane);
                cb = Component_CurveBooleanUnion.ProjectClosedCurves(cb, plane);
            }
            // Projection can remove every A curve; the output is then left unset.
            if (ca.Count==0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No valid curves remained after projection in Group A");
                
                return;
            }
            if (cb.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No valid curves remained after projection in Group B");

                // Here A has already been projected, so the forwarded curves lie on the plane,
                // unlike the earlier pass-through.
                DA.SetDataList(0, ca);
                return;
            }

            List<Curve> resultCurves = new List<Curve>();
            for (int icrva = 0; icrva <= ca.Count - 1; icrva++)
            {
                // Each A curve gets its own CurveSets seeded with that curve, so pieces from
                // different A curves are never combined with each other.
                CurveSets sets = new CurveSets(ca[icrva]);
                foreach (Curve crvb in cb)
                {
                    foreach (Curve curve in sets.Generation0)
                    {
                        // Every current piece is cut by the same B curve. For example, a square
                        // crossed by a bar through its middle yields two pieces, and both are then
                        // cut by the next B curve.
                        Curve[] results = Curve.CreateBooleanDifference(curve, crvb);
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
        
        public override Guid ComponentGuid => new Guid("{F72C480B-7EE6-42ef-9821-C371E9203B44}");

        protected override System.Drawing.Bitmap Icon {
            get { return Resources.SimpleRegionSubtraction_24x24; }
        }
    }
}
