/*
 * Intersects two planes and outputs the line they share. The output is set only when RhinoCommon
 * reports an intersection. Parallel or coincident planes leave it empty and raise no message, and
 * an invalid input stops the solve first.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;
using Rhino.Geometry.Intersect;

namespace VectorComponents.PlaneComponents
{
    public class Component_PlanePlaneIntersect : GH_Component
    {
        public Component_PlanePlaneIntersect() : base("Plane | Plane", "PPX", "Solve the intersection event of two planes.", "Intersect", "Mathematical") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane A", "A", "First plane", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane B", "B", "Second plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Line", "L", "Intersection line", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess iData)
        {
          var planeA = Plane.Unset;var planeB = Plane.Unset;if (!iData.GetData(0, ref planeA)) return;if (!iData.GetData(1, ref planeB)) return;if (!planeA.IsValid) return;if (!planeB.IsValid) return;
            
          var intersectionLine = Line.Unset;
          // For example, world XY (z=0) and world YZ (x=0) meet along the world Y axis.
          if (Intersection.PlanePlane(planeA, planeB, out intersectionLine))
          {
            iData.SetData(0, intersectionLine);
          }
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Resources.PlanePlaneIntersection_24x24;
        public override Guid ComponentGuid => new Guid("{290CF9C4-0711-4704-851E-4C99E3343AC5}");
    }
}
