/*
 * Intersects a line, treated as infinite, with a plane and outputs three values: the point, its
 * line parameter, and the plane's u,v coordinates as a point with Z = 0.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
    public class Component_LinePlaneIntersection : GH_Component
    {
        public Component_LinePlaneIntersection()
            : base("Line | Plane", "PLX",
                "Solve intersection event for a line and a plane.",
                "Intersect", "Mathematical")
        {
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Base line", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Intersection plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Intersection event", GH_ParamAccess.item);
            pManager.AddNumberParameter("Param L", "t", "Parameter {t} on infinite line", GH_ParamAccess.item);
            pManager.AddPointParameter("Param P", "uv", "Parameter {uv} on plane", GH_ParamAccess.item);

            // The uv output holds coordinates rather than locations, so its preview is hidden.
            pManager.HideParameter(2);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Line line = Line.Unset;
            Plane plane = Plane.Unset;
            if (!DA.GetData(0, ref line)) return;
            if (!DA.GetData(1, ref plane)) return;
            if (!line.IsValid) return;
            if (!plane.IsValid) return;

            double a;
            // A false result ends the solve with no outputs, for example when the line is parallel
            // to the plane.
            if (!Rhino.Geometry.Intersect.Intersection.LinePlane(line, plane, out a)) return;

            double u, v;
            // a is not limited to [0, 1]; a = -0.5 is half the line's length before From.
            Point3d pt = line.PointAt(a);
            // Measured along the plane's axes from its origin; a point 2 units along the X axis
            // and 1 along the Y axis gives (2,1,0).
            plane.ClosestParameter(pt, out u, out v);

            DA.SetData(0, pt);
            DA.SetData(1, a);
            DA.SetData(2, new Point3d(u, v, 0.0));
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{75D0442C-1AA3-47cf-BD94-457B42C16E9F}"); }
        }

        protected override Bitmap Icon
        {
            get { return CurveComponents.Properties.Resources.LinePlaneIntersection_24x24; }
        }
    }
}
