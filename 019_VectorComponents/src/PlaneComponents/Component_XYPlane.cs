/*
 * Outputs a plane through the given origin with the world x and y axes as its own, so its normal
 * is world +Z. SolveInstance reads the origin, which defaults to the world origin, and sets the
 * plane unless that origin is missing or invalid.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.PlaneComponents
{
    public class Component_XYPlane : GH_Component
    {
        public Component_XYPlane()
            : base("XY Plane", "XY", "World XY plane.", "Vector", "Plane")
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin of plane", GH_ParamAccess.item, Point3d.Origin);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "World XY plane", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Defaults.
            Point3d origin = Point3d.Unset;

            if (!DA.GetData(0, ref origin)) { return; }

            // An unset or invalid origin ends the solution with no output and, unlike the grid
            // components, no runtime message.
            if (!origin.IsValid) { return; }

            DA.SetData(0, new Plane(origin, Vector3d.XAxis, Vector3d.YAxis));
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.WorldXYPlane_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{17B7152B-D30D-4d50-B9EF-C9FE25576FC2}"); }
        }
    }
}
