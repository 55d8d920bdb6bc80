/*
 * Intersects a curve with a plane and reports each event as three values: the point on the curve,
 * its curve parameter, and the plane's u,v coordinates packed into a point. Events are taken in
 * order. The last one is dropped when it and the first both sit on a closed curve's seam. An
 * overlap adds its end as a second entry. The public seam test is also called by the curve–line
 * component.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace CurveComponents
{
    public class Component_CurvePlaneIntersection : GH_Component
    {
        public Component_CurvePlaneIntersection()
            : base("Curve | Plane", "PCX",
            "Solve intersection events for a curve and a plane.",
            "Intersect", "Mathematical")
        {
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Base curve", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Intersection plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Intersection events", GH_ParamAccess.list);
            pManager.AddNumberParameter("Params C", "t", "Parameters {t} on curve", GH_ParamAccess.list);
            pManager.AddPointParameter("Params P", "uv", "Parameters {uv} on plane", GH_ParamAccess.list);

            // The uv output holds coordinates rather than locations, so its preview is hidden.
            pManager.HideParameter(2);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            Plane plane = Plane.Unset;
            if (!DA.GetData(0, ref curve)) return;
            if (!DA.GetData(1, ref plane)) return;

            var ccx = Rhino.Geometry.Intersect.Intersection.CurvePlane(curve, plane, GH_Component.DocumentTolerance());
            if (ccx == null) return;
            // No events leaves all three outputs unset.
            if (ccx.Count == 0) return;

            var t = new List<double>(ccx.Count);
            var pts = new List<Point3d>(ccx.Count);
            var uv = new List<Point3d>(ccx.Count);

            for (int i = 0; i < ccx.Count; i++)
            {
                // We have to take special care when intersecting on a closed curve and the intersection is at the
                // curve's seam point. Both open intersections and overlap solutions will return two nearly identical
                // intersection points which should be discarded.
                if (i > 0 && (i == ccx.Count - 1) && AreParametersOnSeam(curve, ccx[0].ParameterA, ccx[i].ParameterA)) continue;

                double u, v;
                // u and v are found from the plane-side point and stored as X and Y of a point
                // with Z = 0; for example u = 3, v = 4 gives (3,4,0).
                plane.ClosestParameter(ccx[i].PointB, out u, out v);
                t.Add(ccx[i].ParameterA);
                pts.Add(ccx[i].PointA);
                uv.Add(new Point3d(u, v, 0.0));

                // An overlap adds its end, using PointB2 for uv and OverlapA.T1 with PointA2 on
                // the curve, so all three lists grow together and stay the same length.
                if (ccx[i].IsOverlap)
                {
                    plane.ClosestParameter(ccx[i].PointB2, out u, out v);
                    t.Add(ccx[i].OverlapA.T1);
                    pts.Add(ccx[i].PointA2);
                    uv.Add(new Point3d(u, v, 0.0));
                }
            }

            DA.SetDataList(0, pts);
            DA.SetDataList(1, t);
            DA.SetDataList(2, uv);
        }

        /// <summary>
        /// Tests whether two curve parameters both lie at an end of a closed curve's domain, which
        /// is where its seam is.
        /// </summary>
        public static bool AreParametersOnSeam(Curve curve, double t0, double t1)
        {
            if (!curve.IsClosed) return false;

            var interval = curve.Domain;
            // Distance from t0 to the nearer domain end; with domain [0, 1], t0 = 0.9999 gives
            // 0.0001, well above RhinoMath.ZeroTolerance, so that parameter does not count as on
            // the seam.
            double d0 = Math.Min(Math.Abs(interval.T0-t0), Math.Abs(interval.T1-t0));
            double d1 = Math.Min(Math.Abs(interval.T0-t1), Math.Abs(interval.T1-t1));
            
            // Both parameters must be within RhinoMath.ZeroTolerance of an end; open curves have
            // already returned false.
            if (d0 > RhinoMath.ZeroTolerance) return false;
            if (d1 > RhinoMath.ZeroTolerance) return false;
            return true;
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{B7C12ED1-B09A-4e15-996F-3FA9F3F16B1C}"); }
        }

        protected override Bitmap Icon
        {
            get { return CurveComponents.Properties.Resources.CurvePlaneIntersection_24x24; }
        }
    }
}
