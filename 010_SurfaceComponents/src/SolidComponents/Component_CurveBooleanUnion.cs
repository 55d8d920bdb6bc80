/*
 * Merges a set of planar closed curves into the outlines of their combined region, optionally
 * after flattening them onto a plane. ProjectClosedCurves is the shared preparation step that the
 * Region Difference and Region Intersection components also call. It filters out open and invalid
 * curves and projects the rest onto the plane.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Rhino;

namespace SurfaceComponents.SolidComponents
{
    public class Component_CurveBooleanUnion : GH_Component
    {
        public Component_CurveBooleanUnion()
            : base("Region Union", "RUnion",
                "Union of a set of planar closed curves (regions)",
                "Intersect", "Shape")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curves", "C", "Curves for boolean union operation", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "P", "Optional plane for boolean solution", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Result", "R", "Result outlines of boolean union", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Curve> gcurves = new List<GH_Curve>();
            if (!DA.GetDataList(0, gcurves)) return;

            Plane plane = Plane.Unset;
            // The return value is ignored: without input the plane stays Plane.Unset, no
            // projection runs, and the curves reach the union unfiltered.
            DA.GetData(1, ref plane);

            List<Curve> curves = new List<Curve>();
            foreach (GH_Curve gc in gcurves)
            {
                if (gc == null) continue;
                curves.Add(gc.Value);
            }

            if (plane.IsValid)
            {
                curves = ProjectClosedCurves(curves, plane);
            }

            // An empty list, whether from no usable input or from projection removing everything,
            // is output as an empty result.
            if (curves.Count == 0)
            {
                DA.SetDataList(0, curves);
                return;
            }

            // All curves are united in one call; a null result only raises a remark.
            Curve[] result = Curve.CreateBooleanUnion(curves);
            if (result==null)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Region union set is empty.");
            DA.SetDataList(0, result);
        }

        /// <summary>
        /// Keeps only closed, valid curves. A planar curve whose plane origin lies within document
        /// tolerance of P, and whose normal is parallel or antiparallel to P's within 0.1 degrees,
        /// is added as the same instance. Every other curve is duplicated before projection, so the
        /// input curves themselves are never transformed.
        /// </summary>
        internal static List<Curve> ProjectClosedCurves(List<Curve> C, Plane P)
        {
            List<Curve> curves = new List<Curve>();
            Transform xform = Transform.PlanarProjection(P);
            foreach(Curve curve in C)
            {
                if (curve.IsClosed==false) continue;
                if (curve.IsValid == false) continue;
                if (curve.IsPlanar())
                {
                    // If this curve is already planar, parallel and coincident,
                    // then there's no point in transforming it.
                    Plane pln;
                    pln = new Plane();
                    if (curve.TryGetPlane(out pln))
                    {
                        // The absolute value is taken because Plane.DistanceTo returns a signed
                        // distance.
                        if (Math.Abs(P.DistanceTo(pln.Origin)) < Grasshopper.Kernel.GH_Component.DocumentTolerance())
                        {
                            // IsParallelTo returns 1 for parallel, -1 for antiparallel and 0
                            // otherwise, so a flipped normal still counts as coincident.
                            if (P.ZAxis.IsParallelTo(pln.ZAxis, Rhino.RhinoMath.ToRadians(0.1)) != 0) {
                                curves.Add(curve);
                                continue;
                            }
                        }
                    }
                }
                
                Curve c = curve.DuplicateCurve();
                c.Transform(xform);
                // The projected copy is kept only if it is still valid; otherwise the curve is
                // dropped without a message.
                if (c.IsValid) curves.Add(c);
            }
            return curves;
        }
        
        public override GH_Exposure Exposure {
            get { return GH_Exposure.secondary; }
        }
        
        public override Guid ComponentGuid => new Guid("{1222394F-0D33-4f31-9101-7281BDE89FE5}");

        protected override System.Drawing.Bitmap Icon {
            get { return Resources.SimpleRegionUnion_24x24; }
        }
    }
}
