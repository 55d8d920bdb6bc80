/*
 * Projects a sample point onto a plane and reports three results: the projected point, its
 * plane-local (u,v) coordinates and its signed distance from the plane. The (u,v) parameters are
 * found first, and both the 3D point and the uv output are derived from them, so the two always
 * agree. The uv output is hidden from preview by default.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace VectorComponents.PlaneComponents
{
    public class Component_PlaneClosestPoint : GH_Component
    {
        public Component_PlaneClosestPoint() : base("Plane Closest Point", "CP", "Find the closest point on a plane.", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "S", "Sample point", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Projection plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Projected point", GH_ParamAccess.item);
            pManager.AddPointParameter("UV Point", "uv", "{uv} coordinates of projected point", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "D", "Signed distance between point and plane", GH_ParamAccess.item);
            // Index 1 is the uv output. Its values are plane-local, so drawing them as world
            // points would show them at an unrelated position.
            pManager.HideParameter(1);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var p = Point3d.Unset;var plane = Plane.Unset;if (!DA.GetData(0, ref p)) return;if (!DA.GetData(1, ref plane)) return;if (!p.IsValid) return;if (!plane.IsValid) return;
            
            
            var u = 0.0;var v = 0.0;
            // If the projection fails, an error is raised and none of the three outputs is set.
            if (plane.ClosestParameter(p, out u, out v) == false) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Point projection failed");
            else
            {
                // PointAt maps the parameters back to world space as origin + u·XAxis + v·YAxis.
                DA.SetData(0, plane.PointAt(u, v));
                // The parameters are packed into a point with z=0 so they can travel on a point
                // output. For example, a sample 3 along the plane's X and 4 along its Y gives
                // (3,4,0).
                DA.SetData(1, new Point3d(u, v, 0));
                // The distance is positive on the side the plane's z-axis points to and negative
                // on the other side, so a point 2 below world XY gives −2.
                DA.SetData(2, plane.DistanceTo(p));
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override Bitmap Icon => Resources.PlaneClosestPoint_24x24;
        public override Guid ComponentGuid => new Guid("{B075C065-EFDA-4c9f-9CC9-288362B1B4B9}");
      public override IEnumerable<string> Keywords => new [] { "CP", "Nearest" };
    }
}
