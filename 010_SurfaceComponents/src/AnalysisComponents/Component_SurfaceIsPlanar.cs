/*
 * Tests whether the first face of a surface input is planar. It outputs that flag together with a
 * plane whose origin is the bounding-box centre projected onto it. If the face is planar as a
 * whole, or Interior is false, the face's own test and TryGetPlane decide the result. Otherwise,
 * control points of trim-aware isocurves in both directions are gathered and a plane is fitted to
 * them. The fit's RMS error, compared with the document tolerance, then decides planarity.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Collections;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
    public class Component_SurfaceIsPlanar : GH_Component
    {
        public Component_SurfaceIsPlanar()
            : base("Is Planar", "Planar", "Test whether a surface is planar", "Surface", "Analysis" )
        { }
    
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.obscure | GH_Exposure.secondary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{D4BC9653-C770-4bee-A31D-D120CBB75B39}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.PlanarSurface_24x24; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "S", "Surface to test for planarity", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Interior", "I", "Limit planarity test to the interior of trimmed surfaces", GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBooleanParameter("Planar", "p", "Planarity of surface", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Surface plane", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The surface input is read into a Brep so its trimmed face can be used; only face 0
            // is examined below.
            Brep brep = null;
            if (!DA.GetData(0, ref brep)) { return; }

            bool interior = true;
            if (!DA.GetData(1, ref interior)) { return; }

            var face = brep.Faces[0];

            var res = face.IsPlanar(DocumentTolerance());
            Plane plane = Plane.WorldXY;
            var bb = brep.GetBoundingBox(true);
            var bbcenter = bb.Center;

            // With Interior false, the plane comes from TryGetPlane even when res is false. A
            // failed TryGetPlane gives an error and Plane.Unset, while the flag still reports res.
            if (res || !interior)
            {
                if (!face.TryGetPlane(out plane))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Surface plane could not be found");
                    plane = Plane.Unset;
                }
                else
                {
                    // Projecting the bounding-box centre onto the plane puts the origin near the
                    // middle of the geometry rather than at the plane's own origin.
                    bbcenter = plane.ClosestPoint(bbcenter);
                    plane.Origin = bbcenter;
                }

                DA.SetData(0, res);
                DA.SetData(1, plane);

                return;
            }

            var pts = new Point3dList(5000);

            // The sample count is spans times degree, plus one for the inclusive bound. For 3
            // spans of degree 3, that gives 10 isocurves at normalized parameters 0, 1/9, ..., 1,
            // mapped into the first domain.
            int spancount = face.SpanCount(0) * face.Degree(0);
            var interval = face.Domain(0);
            for (int i = 0; i <= spancount; i++)
            {
                var t = i / (double)spancount;
                t = interval.ParameterAt(t);
                // Direction 1 holds the first parameter at t. Trim-aware curves return only the
                // pieces inside the trims, so trimmed-away regions add no points; a null result
                // adds nothing.
                var curves = face.TrimAwareIsoCurve(1, t);
                if (curves == null) { continue; }

                foreach (var c in curves)
                {
                    var nc = c.ToNurbsCurve();
                    if (nc == null) { continue; }

                    for (int j = 0; j <= nc.Points.Count - 1; j++)
                    {
                        var cv = nc.Points[j];
                        pts.Add(cv.Location);
                    }
                }
            }

            // Repeats the sampling along the second direction, so the point set covers both
            // directions.
            spancount = face.SpanCount(1) * face.Degree(1);
            interval = face.Domain(1);
            for (int i = 0; i <= spancount; i++)
            {
                var t = i / (double)spancount;
                t = interval.ParameterAt(t);
                var curves = face.TrimAwareIsoCurve(0, t);
                if (curves == null) { continue; }

                foreach (var c in curves)
                {
                    var nc = c.ToNurbsCurve();
                    if (nc == null) { continue; }

                    for (int j = 0; j <= nc.Points.Count - 1; j++)
                    {
                        var cv = nc.Points[j];
                        pts.Add(cv.Location);
                    }
                }
            }

            double rmse;
            var result = Plane.FitPlaneToPoints(pts, out plane, out rmse);

            // A failed fit reports non-planar with Plane.Unset and skips the origin projection.
            if (result == PlaneFitResult.Failure)
            {
                plane = Plane.Unset;
                DA.SetData(0, false);
                DA.SetData(1, plane);
                return;
            }

            // An RMS deviation above the document tolerance counts as non-planar, but the fitted
            // plane is still output.
            if (rmse > DocumentTolerance())
            {
                DA.SetData(0, false);
            }
            else
            {
                DA.SetData(0, true);
            }

            bbcenter = plane.ClosestPoint(bbcenter);
            plane.Origin = bbcenter;

            DA.SetData(1, plane);
        }
    }
}
