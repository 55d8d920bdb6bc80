/*
 * Outputs a plane through the given origin whose x axis is world X and whose y axis is world Z.
 * SolveInstance reads the origin, which defaults to the world origin, and returns with no output
 * and no message when it is missing or invalid.
 */
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.PlaneComponents
{
    public class Component_XZPlane : GH_Component
    {
        public Component_XZPlane()
            : base("XZ Plane", "XZ", "World XZ plane.", "Vector", "Plane")
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin of plane", GH_ParamAccess.item, Point3d.Origin);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "World XZ plane", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Defaults.
            Point3d origin = Point3d.Unset;

            if (!DA.GetData(0, ref origin)) { return; }

            if (!origin.IsValid) { return; }

            // By the right-hand rule the normal is X × Z = −Y, so points with positive world y lie
            // on the back side of this plane.
            DA.SetData(0, new Plane(origin, Vector3d.XAxis, Vector3d.ZAxis));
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
                return Resources.WorldXZPlane_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{8CC3A196-F6A0-49ea-9ED9-0CB343A3AE64}"); }
        }
    }
}
