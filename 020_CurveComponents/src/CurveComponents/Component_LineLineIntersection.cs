/*
 * Finds where two lines, treated as infinite, meet or come closest. Nearly parallel pairs are
 * rejected first with a warning. Otherwise the parameter on each line and the matching points are
 * output.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
    public class Component_LineLineIntersection : GH_Component
    {
        public Component_LineLineIntersection()
            : base("Line | Line", "LLX",
            "Solve intersection events for two lines.",
            "Intersect", "Mathematical")
        {
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("Line 1", "A", "First line for intersection", GH_ParamAccess.item);
            pManager.AddLineParameter("Line 2", "B", "Second line for intersection", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Param A", "tA", "Parameter on line A", GH_ParamAccess.item);
            pManager.AddNumberParameter("Param B", "tB", "Parameter on line B", GH_ParamAccess.item);
            pManager.AddPointParameter("Point A", "pA", "Point on line A", GH_ParamAccess.item);
            pManager.AddPointParameter("Point B", "pB", "Point on line B", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Line a = Line.Unset;
            Line b = Line.Unset;
            if (!DA.GetData(0, ref a)) return;
            if (!DA.GetData(1, ref b)) return;
            // Invalid lines end the solve without a message.
            if (!a.IsValid) return;
            if (!b.IsValid) return;

            var dirA = a.Direction;
            // IsParallelTo returns 1 for parallel, -1 for antiparallel and 0 otherwise, using a
            // 0.01 degree angle tolerance, so any nonzero result stops here.
            if (dirA.IsParallelTo(b.Direction, RhinoMath.ToRadians(0.01)) != 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Lines are (anti)parallel and cannot be intersected");
                return;
            }

            double tA;
            double tB;
            // Parameters are on the infinite lines, 0 at From and 1 at To; tA = 2 lies one full
            // length beyond To. For skew lines the two points are the closest pair and differ.
            if (Rhino.Geometry.Intersect.Intersection.LineLine(a, b, out tA, out tB))
            {
                DA.SetData(0, tA);
                DA.SetData(1, tB);
                DA.SetData(2, a.PointAt(tA));
                DA.SetData(3, b.PointAt(tB));
            }
            else
            {
                // Reached only when the lines passed the parallel test but LineLine still failed;
                // no outputs are written.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Lines could not be intersected");
            }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{6D4B82A7-8C1D-4bec-AF7B-CA321BA4BEB1}"); }
        }

        protected override Bitmap Icon
        {
            get { return CurveComponents.Properties.Resources.LineLineIntersection_24x24; }
        }
    }
}
