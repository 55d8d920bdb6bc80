/*
 * Takes three planes and reports where they meet: the single point shared by all three, plus the
 * intersection line of each pair. SolveInstance reads and validates all three inputs before doing
 * anything, then tries each of the four intersections on its own. An output is set only when its
 * RhinoCommon intersection call reports success; otherwise it is left empty and no message is
 * raised. Output indices follow registration order: 0 is the point, 1 is A–B, 2 is A–C and 3 is
 * B–C.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;
using Rhino.Geometry.Intersect;

namespace VectorComponents.PlaneComponents
{
    public class Component_3PlaneIntersect : GH_Component
    {
        public Component_3PlaneIntersect() : base("Plane | Plane | Plane", "3PX", "Solve the intersection events of three planes.", "Intersect", "Mathematical") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane A", "A", "First plane", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane B", "B", "Second plane", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane C", "C", "Third plane", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "Pt", "Intersection point", GH_ParamAccess.item);
            pManager.AddLineParameter("Line AB", "AB", "Intersection line between A and B", GH_ParamAccess.item);
            pManager.AddLineParameter("Line AC", "AC", "Intersection line between A and C", GH_ParamAccess.item);
            pManager.AddLineParameter("Line BC", "BC", "Intersection line between B and C", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
          var planeA = Plane.Unset;var planeB = Plane.Unset;var planeC = Plane.Unset;
          // If any plane is missing or invalid the whole solve stops, so no line is produced even
          // for a pair that is valid.
          if (!DA.GetData(0, ref planeA)) return;if (!DA.GetData(1, ref planeB)) return;if (!DA.GetData(2, ref planeC)) return;if (!planeA.IsValid) return;if (!planeB.IsValid) return;if (!planeC.IsValid) return;

            
          var line_ab = Line.Unset;
          // PlanePlane returns false when the two planes have no single common line, for example
          // when they are parallel, and output 1 then stays empty.
          if (Intersection.PlanePlane(planeA, planeB, out line_ab))
          {
            DA.SetData(1, line_ab);
          }

          var line_ac = Line.Unset;
          if (Intersection.PlanePlane(planeA, planeC, out line_ac))
          {
            DA.SetData(2, line_ac);
          }

          var line_cb = Line.Unset;
          // line_cb holds the intersection of B and C and feeds output 3.
          if (Intersection.PlanePlane(planeB, planeC, out line_cb))
          {
            DA.SetData(3, line_cb);
          }
          
          var point = Point3d.Unset;
          // A single point exists only when the three normals are independent. Two parallel
          // planes, or three planes sharing one line, leave output 0 empty even when some of the
          // lines were set.
          if (Intersection.PlanePlanePlane(planeA, planeB, planeC, out point))
            DA.SetData(0, point);
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Resources.TriplePlaneIntersection_24x24;
        public override Guid ComponentGuid => new Guid("{F1EA5A4B-1A4F-4cf4-AD94-1ECFB9302B6E}");
    }
}
