/*
 * Converts a surface to its NURBS form and outputs its control point locations, weights and
 * Greville parameters as flat lists. It also outputs the U and V control point counts needed to
 * read those lists as a grid. A surface without a NURBS form reports an error and outputs nothing.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
    public class Component_SurfacePoints : GH_Component
    {
        public Component_SurfacePoints()
          : base( "Surface Points", "SrfPt", "Get the control-points of a Nurbs Surface", "Surface", "Analysis")
        { }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.obscure | GH_Exposure.secondary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{15128198-399D-4d6c-9586-1F65DB3CE7BF}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.SurfacePoints_24x24; }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddSurfaceParameter("Surface", "S", "Surface for control-point extraction", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Control point locations", GH_ParamAccess.list);
            pManager.AddNumberParameter("Weights", "W", "Control point weights", GH_ParamAccess.list);
            pManager.AddPointParameter("Greville", "G", "Greville uv points", GH_ParamAccess.list);
            pManager.AddIntegerParameter("U Count", "U", "Number of points along U direction", GH_ParamAccess.item);
            pManager.AddIntegerParameter("V Count", "V", "Number of points along V direction", GH_ParamAccess.item);

            pManager.HideParameter(2); // don't show Greville hints by default.
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Surface srf = null;
            if (!DA.GetData(0, ref srf)) { return; }
            // Stops before ToNurbsSurface is called when no surface object was delivered.
            if (srf == null) { return; }

            NurbsSurface nsrf = srf.ToNurbsSurface();
            if (nsrf == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Surface does not have a Nurbs representation");
                return;
            }

            List<GH_Point> pts = new List<GH_Point>();
            List<GH_Number> wts = new List<GH_Number>();
            List<GH_Point> gvs = new List<GH_Point>();

            int countU = nsrf.Points.CountU;
            int countV = nsrf.Points.CountV;
            // U is the outer loop, so point (u, v) sits at flat index u * countV + v. With countU
            // 4 and countV 3, point (2, 1) lands at index 7. All three lists share this order.
            for (int u = 0; u <= countU - 1; u++)
            {
                for (int v = 0; v <= countV - 1; v++)
                {
                    ControlPoint cp = nsrf.Points.GetControlPoint(u, v);
                    // Greville points are surface parameters, not world locations. They are stored
                    // as (u, v, 0) so they fit in a point list.
                    Point2d cg = nsrf.Points.GetGrevillePoint(u, v);
                    pts.Add(new GH_Point(cp.Location));
                    wts.Add(new GH_Number(cp.Weight));
                    gvs.Add(new GH_Point(new Point3d(cg.X, cg.Y, 0.0)));
                }
            }

            DA.SetDataList(0, pts);
            DA.SetDataList(1, wts);
            DA.SetDataList(2, gvs);
            // The counts allow the flat lists to be regrouped into the control point grid
            // downstream.
            DA.SetData(3, countU);
            DA.SetData(4, countV);
        }
    }
}
