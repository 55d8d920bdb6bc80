/*
 * Hidden legacy component that divides a curve into N equal-length segments. It outputs the
 * division parameters and, for each division point, a plane with the curve tangent as its normal.
 * It stops without output on a missing curve, a count of zero or less, or a failed division, and
 * reports an error when the wrapped curve is null.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using System.Drawing;

namespace VectorComponents.DivisionComponents
{
    public class Component_CurvePerpendicular_OBSOLETE : GH_Component
    {
        public Component_CurvePerpendicular_OBSOLETE()
          : base("Perp Frames [OBSOLETE]", "Frm", "OBSOLETE_COMPONENT replaced by a new Perpendicular frame routine", "Curve", "Util")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to divide", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Number", "N", "Number of segments", GH_ParamAccess.item, 10);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Frames", "F", "Curvature frames", GH_ParamAccess.item);
            pManager.AddNumberParameter("Parameters", "t", "Parameter values at division points", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess iData)
        {
            GH_Curve ghCrv = null;
            int N = -1;
            if (!iData.GetData(0, ref ghCrv)) return;
            if (!iData.GetData(1, ref N)) return;
            // The wrapper itself can be null, so both checks run before the curve is unwrapped or
            // divided.
            if (ghCrv == null || N <= 0) return;
            Curve crv = ghCrv.Value;

            if (crv == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve object could not be reconstructed");
                return;
            }

            // Ends are included, so an open curve split into N segments yields N+1 parameters,
            // with one frame per parameter in the same order.
            double[] pars = crv.DivideByCount(N, true);
            if (pars == null) return;
            // All frames and parameters are gathered and set as lists, one per curve.
            List<Plane> planes = new List<Plane>();
            foreach (double t in pars)
            {
                // The plane takes the tangent as its Z axis, while its X and Y are picked by the
                // constructor, so frames may twist from one point to the next.
                Plane plane = new Plane(crv.PointAt(t), crv.TangentAt(t));
                planes.Add(plane);
            }
            iData.SetDataList(0, planes);
            iData.SetDataList(1, pars);
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }

        protected override Bitmap Icon
        {
            get
            {
                return null;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{6DA4B70C-CE98-4d52-A2BB-2FADCCF39DA0}"); }
        }
    }
}
