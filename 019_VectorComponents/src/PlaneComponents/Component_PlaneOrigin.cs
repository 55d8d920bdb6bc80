/*
 * Moves a plane to a new origin and keeps its axes. Neither input has a default, and if either is
 * missing or invalid the output stays empty.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace VectorComponents.PlaneComponents
{
    public class Component_PlaneOrigin : GH_Component
    {
        public Component_PlaneOrigin() : base("Plane Origin", "Pl Origin", "Change the origin point of a plane", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Base", "B", "Base plane", GH_ParamAccess.item);
            pManager.AddPointParameter("Origin", "O", "New origin point of plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Pl", "Plane definition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var pl = Plane.Unset;var origin = Point3d.Unset;if (!DA.GetData(0, ref pl)) return;if (!DA.GetData(1, ref origin)) return;if (!pl.IsValid) return;if (!origin.IsValid) return;
            // Only the origin changes. For example, world XY given the origin (1,2,3) keeps the
            // world axes but sits at that point. Because Plane is a struct, the change does not
            // reach the input value.
            pl.Origin = origin;

            DA.SetData(0, pl);

        }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        protected override Bitmap Icon => Resources.PlaneOrigin_24x24;
        public override Guid ComponentGuid => new Guid("{75EEC078-A905-47a1-B0D2-0934182B1E3D}");
    }
}
