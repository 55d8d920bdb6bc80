/*
 * Creates a plane through three points. A becomes the origin, the direction from A to B becomes
 * the x-axis, and C decides which side the y-axis points to. None of the points has a default, so
 * the solve waits until all three are supplied and valid.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace VectorComponents.PlaneComponents
{
    public class Component_Plane3Pt : GH_Component
    {
        public Component_Plane3Pt() : base("Plane 3Pt", "Pl 3Pt", "Create a plane through three points.", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point A", "A", "Origin point", GH_ParamAccess.item);
            pManager.AddPointParameter("Point B", "B", "X-direction point", GH_ParamAccess.item);
            pManager.AddPointParameter("Point C", "C", "Orientation point", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Pl", "Plane definition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var a = Point3d.Unset;var b = Point3d.Unset;var c = Point3d.Unset;
            if (!DA.GetData(0, ref a)) return;if (!DA.GetData(1, ref b)) return;if (!DA.GetData(2, ref c)) return;if (!a.IsValid) return;if (!b.IsValid) return;if (!c.IsValid) return;
            
            // The y-axis comes from C's offset perpendicular to AB. For example, A=(0,0,0),
            // B=(2,0,0) and C=(1,3,0) give x=(1,0,0). The part of (1,3,0) perpendicular to x is
            // (0,3,0), so y=(0,1,0) and z=(0,0,1).
            DA.SetData(0, new Plane(a, b, c));
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        protected override Bitmap Icon => Resources.Plane3Pt_24x24;
        public override Guid ComponentGuid => new Guid("{C98A6015-7A2F-423c-BC66-BDC505249B45}");
    }
}
