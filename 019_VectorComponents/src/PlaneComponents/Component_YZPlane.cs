/*
 * Outputs a plane through the given origin whose x axis is world Y and whose y axis is world Z.
 * SolveInstance reads the origin, which defaults to the world origin, and returns with no output
 * and no message when it is missing or invalid.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.PlaneComponents
{
    public class Component_YZPlane : GH_Component
    {
        public Component_YZPlane()
            : base("YZ Plane", "YZ", "World YZ plane.", "Vector", "Plane")
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin of plane", GH_ParamAccess.item, Point3d.Origin);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "World YZ plane", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Defaults.
            Point3d origin = Point3d.Unset;

            if (!DA.GetData(0, ref origin)) { return; }

            if (!origin.IsValid) { return; }

            // By the right-hand rule the normal is Y × Z = +X, so plane coordinates (a, b) map to
            // world (origin.x, origin.y + a, origin.z + b).
            DA.SetData(0, new Plane(origin, Vector3d.YAxis, Vector3d.ZAxis));
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary | GH_Exposure.obscure;
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.WorldYZPlane_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{FAD344BC-09B1-4855-A2E6-437EF5715FE3}"); }
        }
    }
}
