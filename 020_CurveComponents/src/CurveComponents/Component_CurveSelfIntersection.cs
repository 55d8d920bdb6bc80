/*
 * Finds where a curve crosses or overlaps itself and outputs the points and parameters sorted
 * along the curve. Each crossing contributes both of its curve positions. Each overlap contributes
 * both ends of both spans. The parameter list then sets the order of the points.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace CurveComponents
{
    public class Component_CurveSelfIntersection : GH_Component
    {
        public Component_CurveSelfIntersection()
            : base("Curve | Self", "CX",
                "Solve all self intersection events for a curve.",
                "Intersect", "Physical")
        {
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve for self-intersections", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Intersection events", GH_ParamAccess.list);
            pManager.AddNumberParameter("Params", "t", "Parameters on curve", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Curve curve = null;
            if (!DA.GetData(0, ref curve))
                return;

            // Both lists start empty, so a curve with no self-intersections outputs empty lists.
            List<Point3d> points = new List<Point3d>();
            List<double> parameters = new List<double>();

            var ccx = Rhino.Geometry.Intersect.Intersection.CurveSelf(curve, GH_Component.DocumentTolerance());
            if (ccx != null && ccx.Count > 0)
            {
                for (int i = 0; i < ccx.Count; i++)
                {
                    // A self-crossing hits the same curve twice, so ParameterA and ParameterB are
                    // both curve parameters and each crossing adds two entries.
                    if (ccx[i].IsPoint)
                    {
                        points.Add(ccx[i].PointA);
                        points.Add(ccx[i].PointB);
                        parameters.Add(ccx[i].ParameterA);
                        parameters.Add(ccx[i].ParameterB);
                    }
                    else
                    {
                        // An overlap adds four points and four parameters, the start and end of
                        // both spans. Each branch adds the same number to both lists, which keeps
                        // them the same length for the paired sort.
                        points.Add(ccx[i].PointA);
                        points.Add(ccx[i].PointA2);
                        points.Add(ccx[i].PointB);
                        points.Add(ccx[i].PointB2);
                        parameters.Add(ccx[i].OverlapA.T0);
                        parameters.Add(ccx[i].OverlapA.T1);
                        parameters.Add(ccx[i].OverlapB.T0);
                        parameters.Add(ccx[i].OverlapB.T1);
                    }
                }
            }

            Point3d[] pointArray = points.ToArray();
            double[] parameterArray = parameters.ToArray();
            // Sorts the parameters ascending and moves each point with its parameter; params [0.7,
            // 0.2] with points [P, Q] become [0.2, 0.7] and [Q, P].
            Array.Sort(parameterArray, pointArray);

            DA.SetDataList(0, pointArray);
            DA.SetDataList(1, parameterArray);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{0991AC99-6A0B-47a9-B07D-DD510CA57F0F}"); }
        }

        protected override Bitmap Icon
        {
            get { return Properties.Resources.CurveSelfIntersection_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
    }
}
