/*
 * Intersects one curve with a line that is first lengthened to run across the curve's bounding
 * box, so the line behaves like an unbounded ray. A LimitFirst flag stored on the component,
 * switched from the context menu, chooses between two output modes. In one mode only the first
 * event is written to item outputs. In the other every event is listed, with overlap ends added
 * and a seam duplicate dropped. The flag is copied into a field once per solution, and the menu
 * handler sets the access of the first two outputs to match before it forces a new solution.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
    public class Component_CurveLineIntersection : GH_Component
    {
        /// <summary>
        /// Copy of the LimitFirst flag taken on the first iteration of a solution, so every
        /// iteration of that solution uses the same output mode.
        /// </summary>
        private bool m_limitCache;
        public Component_CurveLineIntersection()
            : base("Curve | Line", "CLX",
            "Solve intersection events for a curve and a line.",
            "Intersect", "Mathematical")
        {
            // Sets the message label from the stored flag, so the label is right as soon as the
            // component exists.
            ValuesChanged();
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{0E3173B6-91C6-4845-A748-E45D4FDBC262}"); }
        }

        protected override Bitmap Icon
        {
            get { return CurveComponents.Properties.Resources.CurveLineIntersection_24x24; }
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to intersect", GH_ParamAccess.item);
            pManager.AddLineParameter("Line", "L", "Line to intersect with", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Intersection events", GH_ParamAccess.list);
            pManager.AddNumberParameter("Params", "t", "Parameters on curve", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Count", "N", "Number of intersection events", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Only iteration 0 refreshes the cache; later iterations of the same solution reuse it
            // even if the stored value changes meanwhile.
            if (DA.Iteration == 0) m_limitCache = GetValue("LimitFirst", false);

            Curve curve = null;
            Line line = Line.Unset;
            if (!DA.GetData(0, ref curve)) return;
            if (!DA.GetData(1, ref line)) return;
            if (!line.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid ray");
                return;
            }

            // Passing false asks for the fast box, which may be looser; it only has to enclose the
            // curve for the extension below.
            BoundingBox bbox = curve.GetBoundingBox(false);
            if (!bbox.IsValid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve bounding box could not be calculated");
                return;
            }

            // Lengthens the line until it crosses the whole box, plus 1.0 unit more, so any place
            // where the curve meets the infinite line lies on the segment intersected below.
            if (!line.ExtendThroughBox(bbox, 1.0))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Ray could not be cast");
                return;
            }

            double tol = GH_Component.DocumentTolerance();
            // Intersection tolerance is the document tolerance and overlap tolerance is twice
            // that; the curve is passed first, so the A-side values of each event refer to it.
            var intersections = Intersection.CurveCurve(curve, new LineCurve(line), tol, 2.0 * tol);

            if (m_limitCache)
            {
                // With no events, null goes to points and params and the count is zero.
                if (intersections.Count == 0)
                {
                    DA.SetData(0, null);
                    DA.SetData(1, null);
                    DA.SetData(2, 0);
                }
                else
                {
                    // Keeps the first event in the order CurveCurve returns them; for an overlap
                    // only its start point and parameter are used.
                    DA.SetData(0, intersections[0].PointA);
                    DA.SetData(1, intersections[0].ParameterA);
                    DA.SetData(2, 1);
                }
            }
            else
            {
                List<Point3d> points = new List<Point3d>(intersections.Count);
                List<double> parameters = new List<double>(intersections.Count);

                int ccx_count = 0;
                // Seam example: a closed curve with domain [0, 10] cut at its seam gives a first
                // event at t = 0 and a last at t = 10. Both lie within RhinoMath.ZeroTolerance of
                // a domain end, so the last event is skipped, along with any overlap end it
                // carries.
                for (int i = 0; i < intersections.Count; i++)
                {
                    // We have to take special care when intersecting on a closed curve and the intersection is at the
                    // curve's seam point. Both open intersections and overlap solutions will return two nearly identical
                    // intersection points which should be discarded.
                    if (i > 0 && (i == intersections.Count - 1) && Component_CurvePlaneIntersection.AreParametersOnSeam(curve, intersections[0].ParameterA, intersections[i].ParameterA)) continue;

                    points.Add(intersections[i].PointA);
                    parameters.Add(intersections[i].ParameterA);
                    // Counts entries actually added, so the count matches points.Count rather than
                    // intersections.Count.
                    ccx_count++;

                    // An overlap adds its end on the curve as a second entry, with OverlapA.T1 as
                    // parameter; one point event plus one overlap give three entries and a count
                    // of 3.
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

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // The check mark shows the stored flag.
            var item = Menu_AppendItem(menu, "Limit To First", Menu_LimitFirstClicked, true, GetValue("LimitFirst", false));
            item.ToolTipText = "When checked, only the first intersection is considered";
        }

        private void Menu_LimitFirstClicked(object sender, EventArgs e)
        {
            // Recorded before the flag changes, so an undo returns to the previous mode.
            RecordUndoEvent("Limit First");
            if (GetValue("LimitFirst", false))
            {
                // Switch flag off.
                SetValue("LimitFirst", false);

                // Adjust output parameters to list access.
                Params.Output[0].Access = GH_ParamAccess.list;
                Params.Output[1].Access = GH_ParamAccess.list;
            }
            else
            {
                // Switch flag on.
                SetValue("LimitFirst", true);

                // Adjust output parameters to item access.
                Params.Output[0].Access = GH_ParamAccess.item;
                Params.Output[1].Access = GH_ParamAccess.item;
            }

            // Triggers a new solution, whose first iteration reloads m_limitCache from the value
            // just set.
            ExpireSolution(true);
        }
        protected override void ValuesChanged()
        {
            // The label under the component shows when only the first event is output.
            if (GetValue("LimitFirst", false))
            {
                Message = "Limit First";
            }
            else
            {
                Message = null;
            }
        }
    }
}
