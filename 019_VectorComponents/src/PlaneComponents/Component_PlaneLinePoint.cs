/*
 * Builds a plane from a line and a point. The origin is at the line's start, the x-axis runs along
 * the line, and the point decides which side y points to. Zero-length lines and points lying on
 * the line's infinite extension are rejected with an error; otherwise the work is passed to the
 * three-point plane constructor.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Linq;

namespace VectorComponents.PlaneComponents
{
    public class Component_PlaneLinePoint : GH_Component
    {
        public Component_PlaneLinePoint() : base("Line + Pt", "LnPt", "Create a plane from a line and a point.", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Line constraint. Plane origin will be at line startpoint. Plane x-axis will be parallel to line direction.", GH_ParamAccess.item);
            pManager.AddPointParameter("Point", "P", "Point on plane. Point must not be co-linear with line.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Pl", "Plane definition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var line = Line.Unset;var point = Point3d.Unset;
            if (!DA.GetData(0, ref line)) return;if (!DA.GetData(1, ref point)) return;if (!line.IsValid) return;if (!point.IsValid) return;
            
            // With a threshold of 1e-32, only a line whose two endpoints coincide is caught.
            if (line.Length < 1e-32)
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Line length is near zero, plane orientation is undefined");
            else if (line.DistanceTo(point, false) < 1e-32)
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Line and point are co-linear, plane orientation is undefined");
            else
              DA.SetData(0, new Plane(line.From, line.To, point));

        }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        protected override Bitmap Icon => Resources.PlaneLinePoint_24x24;
        public override Guid ComponentGuid => new Guid("{CCC3F2FF-C9F6-45f8-AA30-8A924A9BDA36}");
    }
}
