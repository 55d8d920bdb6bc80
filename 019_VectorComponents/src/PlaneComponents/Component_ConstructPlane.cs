/*
 * Builds a plane from an origin point and two axis vectors. Every input has a default (the world
 * origin, world X and world Y), so an unconnected component outputs the world XY plane. All three
 * values must be read and valid before the single output is set.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Linq;

namespace VectorComponents.PlaneComponents
{
    public class Component_ConstructPlane : GH_Component
    {
        public Component_ConstructPlane() : base("Construct Plane", "Pl", "Construct a plane from an origin point and {x}, {y} axes.", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Origin", "O", "Origin of plane", GH_ParamAccess.item, Point3d.Origin);
            pManager.AddVectorParameter("X-Axis", "X", "X-Axis direction of plane", GH_ParamAccess.item, Vector3d.XAxis);
            pManager.AddVectorParameter("Y-Axis", "Y", "Y-Axis direction of plane", GH_ParamAccess.item, Vector3d.YAxis);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Pl", "Constructed plane", GH_ParamAccess.item);
        }
      
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var origin = Point3d.Unset;var xaxis = Vector3d.Unset;var yaxis = Vector3d.Unset;
            if (!DA.GetData(0, ref origin)) return;
            if (!DA.GetData(1, ref xaxis)) return;
            if (!DA.GetData(2, ref yaxis)) return;
            if (!origin.IsValid) return;
            if (!xaxis.IsValid) return;
            if (!yaxis.IsValid) return;
            
            // The y vector only has to point off the x direction, because the constructor squares
            // up the frame. For example, X=(1,0,0) and Y=(1,1,0) still give world X and Y axes,
            // since only Y's part perpendicular to X, which is (0,1,0), is kept.
            DA.SetData(0, new Plane(origin, xaxis, yaxis));
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Resources.PlaneXY_24x24;
        public override Guid ComponentGuid => new Guid("{BC3E379E-7206-4e7b-B63A-FF61F4B38A3E}");
    }
}
