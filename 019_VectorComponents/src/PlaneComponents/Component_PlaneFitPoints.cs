/*
 * Fits a plane through a list of points and reports that plane and the largest deviation of any
 * point from it. Null or invalid list entries are skipped, and the remaining points are copied
 * into a Point3dList. If no usable points remain, an error is raised. A single point gives a
 * world-aligned plane at that point. Two or more points go to Plane.FitPlaneToPoints, whose result
 * code decides whether a warning or an error accompanies the output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Collections;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace VectorComponents.PlaneComponents
{
    public class Component_PlaneFitPoints : GH_Component
    {
        public Component_PlaneFitPoints() : base("Plane Fit", "PlFit", "Fit a plane through a set of points.", "Vector", "Plane") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Points to fit", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Pl", "Plane definition", GH_ParamAccess.item);
            pManager.AddNumberParameter("Deviation", "dx", "Maximum deviation between points and plane", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            var points = new List<GH_Point>();
            if (!DA.GetDataList(0, points)) return;
            // An empty input list ends the solve with no message. A non-empty list with no usable
            // points gets the error below instead.
            if (points.Count == 0) return;

            // The capacity is the raw count, so skipped entries just leave unused slots.
            var inp_points = new Point3dList(points.Count);
            for (var i = 0; i < points.Count; i++)
            {
                // Empty items in the list arrive as null wrappers and are dropped along with
                // invalid points.
                if (points[i] == null) continue;
                if (!points[i].IsValid) continue;
                
                inp_points.Add(points[i].Value);
            }
            if (inp_points.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points supplied");
                return;
            }
            if (inp_points.Count == 1)
            {
                // One point cannot fix an orientation, so the world X and Y axes are used with the
                // point as origin. The deviation output stays empty in this case.
                DA.SetData(0, new Plane(inp_points[0], Vector3d.XAxis, Vector3d.YAxis));
            }
            else
            {
                // Actual fit
                double maximum_deviation;
                Plane plane;
                var rc = Plane.FitPlaneToPoints(inp_points, out plane, out maximum_deviation);
                switch (rc)
                {
                    case PlaneFitResult.Success:
                        break;
                    case PlaneFitResult.Inconclusive:
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Plane fitting was inconclusive");
                        break;
                    default:
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Plane could not be fitted");
                        break;
                  
                }

                // The plane and the deviation are written for every result code, after any message
                // raised by the switch above.
                DA.SetData(0, plane);
                // Rounding to 9 decimals turns, for example, 1.23456789012 into 1.23456789. It
                // also reports tiny floating-point noise from coplanar input as 0.
                DA.SetData(1, Math.Round(maximum_deviation, 9));

            }

        }

        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;
        protected override Bitmap Icon => Resources.PlaneFit_24x24;
        public override Guid ComponentGuid => new Guid("{33BFC73C-19B2-480b-81E6-F3523A012EA6}");
    }
}
