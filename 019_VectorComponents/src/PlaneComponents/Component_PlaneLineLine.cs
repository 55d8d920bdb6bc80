/*
 * Builds a plane from two lines. The origin is at the start of line A, the x-axis runs along A,
 * and B's direction decides the y side. Near-zero-length lines and a line B lying on A's infinite
 * extension are rejected with an error before construction. A plane that comes out invalid after
 * construction is reported as coming from parallel lines.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Linq;
using Rhino;

namespace VectorComponents.PlaneComponents
{
    public class Component_PlaneLineLine : GH_Component
    {
        public Component_PlaneLineLine() : base("Line + Line", "LnLn", "Create a plane from two line segments.", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line A", "A", "First line constraint. Plane origin will be at line start.", GH_ParamAccess.item);
            pManager.AddLineParameter("Line B", "B", "Second line constraint. Line B should be co-planar with but not parallel to Line A.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Pl", "Plane definition", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
          var lineA = Line.Unset;var lineB = Line.Unset;
          if (!DA.GetData(0, ref lineA)) return;if (!DA.GetData(1, ref lineB)) return;if (!lineA.IsValid) return;if (!lineB.IsValid) return;

            
            // With a threshold of 1e-32, in practice only lines whose endpoints coincide are
            // caught here.
            if (lineA.Length < 1e-32 || lineB.Length < 1e-32)
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Line length is near zero, plane orientation is undefined");
            else if (lineA.DistanceTo(lineB.From, false) < 1e-32 && lineA.DistanceTo(lineB.To, false) < 1e-32)
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines are co-linear, plane orientation is undefined");
            else
            {
              // Only B's direction is used, not its position, so B need not touch A. For example,
              // A from (0,0,0) to (1,0,0) and B from (5,5,0) to (5,6,0) give world XY at the
              // origin.
              var plane = new Plane(lineA.From, lineA.Direction, lineB.Direction);
              // Parallel lines that are offset from each other pass the co-linear test above.
              // Their parallel directions give an invalid plane, which is caught here.
              if (plane.IsValid)
                DA.SetData(0, plane);
              else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Lines are parallel, plane orientation is undefined");
            }
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        protected override Bitmap Icon => Resources.PlaneLineLine_24x24;
        public override Guid ComponentGuid => new Guid("{D788AD7F-6D68-4106-8B2F-9E55E6E107C0}");
    }
}
