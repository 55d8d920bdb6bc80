/*
 * Hidden curve–line intersection that takes the first-only choice from a third boolean input
 * instead of a menu flag, so the choice can differ per data item. It lengthens the line across the
 * curve's fast bounding box plus one unit and intersects the two with CurveCurve. Both modes write
 * lists: when limited, a one-element array or null; otherwise every event with each overlap's end
 * appended. Count reports how many entries were written.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace CurveComponents
{
    public class Component_CurveLineIntersection_OBSOLETEASWELL : GH_Component
    {
        public Component_CurveLineIntersection_OBSOLETEASWELL()
            : base("Curve | Line", "CLX",
            "Solve intersection events for a curve and a line.",
            "Intersect", "Mathematical")
        {
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to intersect", GH_ParamAccess.item);
            pManager.AddLineParameter("Line", "L", "Line to intersect with", GH_ParamAccess.item);
            // Defaults to false, so an unconnected input lists every event.
            pManager.AddBooleanParameter("First", "F", "Limit to first intersection only", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Intersection events", GH_ParamAccess.list);
            pManager.AddNumberParameter("Params", "t", "Parameters on curve", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Count", "N", "Number of intersection events", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            Line line = Line.Unset;
            bool first = false;
            if (!DA.GetData(0, ref curve)) return;
            if (!DA.GetData(1, ref line)) return;
            // Read on every solve, so each data item can choose its own mode.
            if (!DA.GetData(2, ref first)) return;
            if (!line.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid ray");
                return;
            }

            // false requests the fast box, which only has to enclose the curve for the extension
            // that follows.
            BoundingBox bbox = curve.GetBoundingBox(false);
            if (!bbox.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve bounding box could not be calculated");
                return;
            }

            // The extra 1.0 unit past the box keeps every crossing of the infinite line within the
            // segment.
            if (!line.ExtendThroughBox(bbox, 1.0))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Ray could not be cast");
                return;
            }

            double tol = GH_Component.DocumentTolerance();
            // Overlap tolerance is twice the document tolerance; the curve is the A side, so
            // ParameterA and PointA belong to it.
            var intersections = Rhino.Geometry.Intersect.Intersection.CurveCurve(curve, new LineCurve(line), tol, 2.0 * tol);

            if (first)
            {
                // No events: null goes to both lists and the count is zero.
                if (intersections.Count == 0)
                {
                    DA.SetDataList(0, null);
                    DA.SetDataList(1, null);
                    DA.SetData(2, 0);
                }
                else
                {
                    // Outputs have list access, so the first event is wrapped in one-element
                    // arrays and the count is 1.
                    DA.SetDataList(0, new Point3d[] { intersections[0].PointA });
                    DA.SetDataList(1, new double[] { intersections[0].ParameterA });
                    DA.SetData(2, 1);
                }
            }
            else
            {
                List<Point3d> points = new List<Point3d>(intersections.Count);
                List<double> parameters = new List<double>(intersections.Count);
                int ccx_count = 0;
                // Events are kept in the order CurveCurve returns them, with no seam check.
                for (int i = 0; i < intersections.Count; i++)
                {
                    points.Add(intersections[i].PointA);
                    parameters.Add(intersections[i].ParameterA);
                    ccx_count++;

                    // Each overlap adds its end as an extra entry; two overlaps and one point
                    // event give five entries and a count of 5.
                    if (intersections[i].IsOverlap)
                    {
                        points.Add(intersections[i].PointA2);
                        parameters.Add(intersections[i].OverlapA.T1);
                        ccx_count++;
                    }
                }
                DA.SetDataList(0, points);
                DA.SetDataList(1, parameters);
                DA.SetData(2, ccx_count);
            }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{9396BE03-8159-43bf-B3E7-2C86C8D04FC0}"); }
        }

        protected override Bitmap Icon
        {
            get { return CurveComponents.Properties.Resources.CurveLineIntersection_24x24; }
        }
    }
}
