/*
 * Creates a plane at an origin with a given normal. The defaults are the world origin and world Z,
 * so an unconnected component gives world XY. Only the z direction comes from the input.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace VectorComponents.PlaneComponents
{
    public class Component_PlaneNormal : GH_Component
    {
        public Component_PlaneNormal() : base("Plane Normal", "Pl", "Create a plane perpendicular to a vector.", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin of plane", GH_ParamAccess.item, Point3d.Origin);
            pManager.AddVectorParameter("Z-Axis", "Z", "Z-Axis direction of plane", GH_ParamAccess.item, Vector3d.ZAxis);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "P", "Plane definition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var origin = Point3d.Unset;var normal = Vector3d.Unset;
            if (!DA.GetData(0, ref origin)) return;if (!DA.GetData(1, ref normal)) return;if (!origin.IsValid) return;if (!normal.IsValid) return;
            

            // The constructor chooses the x and y axes itself, so rotation about the normal cannot
            // be controlled here. The normal's length does not matter: (0,0,5) gives the same
            // orientation as (0,0,1).
            DA.SetData(0, new Plane(origin, normal));

        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Resources.PlaneZ_24x24;
        public override Guid ComponentGuid => new Guid("{CFB6B17F-CA82-4f5d-B604-D4F69F569DE3}");
    }
}
