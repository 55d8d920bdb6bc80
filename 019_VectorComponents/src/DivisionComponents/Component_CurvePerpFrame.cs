/*
 * Component that returns the zero-twist perpendicular frame of a curve at one parameter. The
 * curve's perpendicular-frame routine works on a list of parameters, so the code pairs t with a
 * second parameter. For t at or below the domain start it evaluates [t, domain midpoint] and takes
 * the first frame. Otherwise it evaluates [domain start, t] and takes the second frame. A t
 * outside the domain only raises a warning, while a null or empty result raises an error and
 * leaves the output unset.
 */
using System;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using System.Drawing;

namespace VectorComponents.DivisionComponents
{ 
    public class Component_CurvePerpFrame : GH_Component
    {
        public Component_CurvePerpFrame()
          : base("Perp Frame", "PFrame", "Solve the perpendicular (zero-twisting) frame at a specified curve parameter.", "Curve", "Analysis")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
            pManager.AddNumberParameter("Parameter", "t", "Parameter on curve domain to evaluate", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Frame", "F", "Perpendicular curve frame at {t}", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess iData)
        {
            GH_Curve ghCrv = null;
            GH_Number ghT = null;
            if (!iData.GetData(0, ref ghCrv)) return;
            if (!iData.GetData(1, ref ghT)) return;
            if (!ghT.IsValid) return;

            Curve crv = ghCrv.Value;
            double t0 = crv.Domain.Min;
            double t1 = crv.Domain.Max;
            double t = ghT.Value;

            // Tolerance for the domain checks below, so a t that sits at an end give or take
            // rounding still counts as being at that end.
            double domainTol = 0.000000000001;
            if ((t < t0 - domainTol) || (t > t1 + domainTol))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Parameter is not within curve domain, results may be unexpected");
            }

            double[] t_in = new double[2];
            // Example: with domain [0,10], t=4 gives t_in=[0,4] and frame index 1, and t=0 gives
            // t_in=[0,5] and index 0. Otherwise the list starts at the domain start, so the frame
            // at t is reached from the curve start.
            if (t <= t0 + domainTol)
            {
                t_in[0] = t;
                t_in[1] = 0.5*(t0 + t1);
            }
            else
            {
                t_in[0] = t0;
                t_in[1] = t;
            }

            Plane[] frames = crv.GetPerpendicularFrames(t_in);

            if (frames == null || frames.Length == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Perpendicular frame could not be solved");
                return;
            }

            // Same test as when t_in was built, so the index picked is the slot that held t.
            if (t <= t0 + domainTol)
            {
                iData.SetData(0, frames[0]);
            }
            else
            {
                iData.SetData(0, frames[1]);
            }
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Resources.CurvePerpendicularFrame_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{69F3E5EE-4770-44b3-8851-AE10AE555398}"); }
        }
    }
}
