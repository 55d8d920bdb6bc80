/*
 * Hidden curve–line intersection with item outputs. It rejects invalid curves and lines, lengthens
 * the line across the curve's accurate bounding box, and intersects the two with CurveCurve. For
 * each event it writes the midpoint between the curve-side and line-side points with the matching
 * curve parameter. For an overlap it writes the midpoint of the two end points with the overlap's
 * end parameter on the curve.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace CurveComponents
{
    public class Component_CurveLineIntersection_OBSOLETE : GH_Component
    {
        public Component_CurveLineIntersection_OBSOLETE()
            : base("Curve | Line [OBSOLETE]", "CLX",
                "Solve intersection events for a curve and a line.",
                "Intersect", "Mathematical")
        {
        }

        public override GH_Exposure Exposure
        {
            // Hidden exposure keeps this component off the ribbon.
            get { return GH_Exposure.hidden; }
        }

        protected override void RegisterInputParams(global::Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to intersect", GH_ParamAccess.item);
            pManager.AddLineParameter("Line", "L", "Line to intersect with", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(global::Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Intersection events", GH_ParamAccess.item);
            pManager.AddNumberParameter("Params", "t", "Parameters on curve", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            Line line = Line.Unset;
            if (!DA.GetData(0, ref curve)) return;
            if (!DA.GetData(1, ref line)) return;
            // Invalid input ends the solve with no outputs and no message.
            if (!curve.IsValid) return;
            if (!line.IsValid) return;

            // true requests an accurate box, tighter than the fast one used by the list-based
            // components.
            BoundingBox bbox = curve.GetBoundingBox(true);
            if (!bbox.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve bounding box could not be calculated");
                return;
            }

            // No extra length is added beyond the box here.
            if (!line.ExtendThroughBox(bbox))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Ray could not be cast");
                return;
            }

            double tol = GH_Component.DocumentTolerance();
            var ccx = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve, new LineCurve(line), tol, 2 * tol);
            // Nothing is written when CurveCurve gives no result or an empty set.
            if (ccx == null) return;
            if (ccx.Count == 0) return;

            for (int i = 0; i < ccx.Count; i++)
            {
                Point3d pt1 = ccx[i].PointA;
                Point3d pt2 = ccx[i].PointB;
                // Averages the curve-side and line-side points of the event; for example (0,0,0)
                // and (0,0.002,0) give (0,0.001,0).
                Point3d intersection = 0.5 * (pt1 + pt2);

                DA.SetData(0, intersection);
                DA.SetData(1, ccx[i].ParameterA);

                // An overlap writes the averaged end points of the span, paired with OverlapA.T1,
                // the end parameter on the curve.
                if (ccx[i].IsOverlap)
                {
                    pt1 = ccx[i].PointA2;
                    pt2 = ccx[i].PointB2;
                    intersection = 0.5 * (pt1 + pt2);

                    DA.SetData(0, intersection);
                    DA.SetData(1, ccx[i].OverlapA.T1);
                }
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{DDAEA1A9-D6BD-4a18-AC11-8A4993954A03}"); }
        }

        protected override Bitmap Icon
        {
            get { return CurveComponents.Properties.Resources.CurveLineIntersection_24x24; }
        }
    }
}
