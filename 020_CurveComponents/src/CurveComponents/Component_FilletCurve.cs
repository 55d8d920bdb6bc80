/*
 * Grasshopper component that rounds a curve at one kink: the G1 discontinuity whose parameter lies
 * nearest the given one. SolveInstance validates the radius and parameter, snaps the parameter to
 * that kink and outputs it. It then trims the curve back to fillet points from
 * Curve.GetFilletPoints, inserts an arc and joins the pieces into one curve. A failed fillet or
 * join outputs the input curve unchanged with a warning.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;

namespace CurveComponents
{
	public class Component_FilletCurve : GH_Component
	{
		public Component_FilletCurve( ) : base( "Fillet", "Fillet", "Fillet a curve at a parameter.", "Curve", "Util" ) { }

		protected override void RegisterInputParams( GH_InputParamManager pManager )
		{
			pManager.AddCurveParameter( "Curve", "C", "Curve to fillet", GH_ParamAccess.item );
			pManager.AddNumberParameter( "Parameter", "t", "Curve parameter for fillet", GH_ParamAccess.item );
			pManager.AddNumberParameter( "Radius", "R", "Radius of fillet", GH_ParamAccess.item );
		}

		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddCurveParameter( "Curve", "C", "Filleted curve", GH_ParamAccess.item );
			pManager.AddNumberParameter( "Parameter", "t", "Parameter where the fillet eventually occured", GH_ParamAccess.item );
		}

		protected override void SolveInstance( IGH_DataAccess DA )
        {
            Curve crv = null;
            double t = double.NaN;
            double radius = double.NaN;
            if (!DA.GetData(0, ref crv)) { return; }
            if (!DA.GetData(1, ref t)) { return; }
            if (!DA.GetData(2, ref radius)) { return; }
            // A zero radius passes the curve through with no warning. Negative radii and
            // parameters outside the domain also pass it through, but with a warning.
            if (radius == 0.0)
            {
                DA.SetData(0, crv);
                return;
            }
            if (radius < 0.0)
            {
                DA.SetData(0, crv);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Radius must be larger than or equal to zero");
                return;
            }
            if (t < crv.Domain.Min)
            {
                DA.SetData(0, crv);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Parameter is too low");
                return;
            }
            if (t > crv.Domain.Max)
            {
                DA.SetData(0, crv);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Parameter is too high");
                return;
            }
            double new_t = t;
            double t_distance = double.MaxValue;
            double t0 = crv.Domain.Min, t1 = crv.Domain.Max;
            // The seam of a closed curve counts as a kink when its start and end tangents are not
            // parallel. Its distance is measured to the nearer domain end.
            if (crv.IsClosed)
            {
                Vector3d ts = crv.TangentAtStart;
                if (ts.IsParallelTo(crv.TangentAtEnd) != 1)
                {
                    new_t = t0;
                    t_distance = Math.Min(Math.Abs(t - t0), Math.Abs(t - t1));
                }
            }
            // Steps through the G1 discontinuities and keeps the nearest, stopping just short of
            // the domain end so the end itself is not reported. For example, with domain [0,3],
            // kinks at 1 and 2 and t = 1.4, the distances 0.4 and 0.6 choose 1. Without any kink,
            // new_t stays at t.
            while (crv.GetNextDiscontinuity(Continuity.G1_continuous, t0, crv.Domain.Max - 0.000000001, out t1))
            {
                // Stops a search that makes no progress.
                if (t1 <= t0) { break; }
                if (t == t1) 
                { 
                    new_t = t1; 
                    break; 
                }
                double distance = Math.Abs(t - t1);
                if (distance < t_distance)
                {
                    t_distance = distance;
                    new_t = t1;
                }
                t0 = t1;
            }
            // The snapped parameter is output before filleting, so it is set even when the fillet
            // later fails.
            DA.SetData(1, new_t);
            double r0, r1;
            Plane chamfer;
            // A fillet at either domain end rounds the seam, so the curve is filleted against
            // itself near its start and end.
            if (new_t == crv.Domain.Min || new_t == crv.Domain.Max)
            {
                if (!Rhino.Geometry.Curve.GetFilletPoints(crv, crv, radius, crv.Domain.Min, crv.Domain.Max, out r0, out r1, out chamfer))
                {
                    DA.SetData(0, crv);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Fillet failed");
                    return;
                }
                // The parameters are ordered so that Trim keeps the span between them, which cuts
                // both ends back to the fillet points.
                if (r1 < r0)
                {
                    double tmp = r0;
                    r0 = r1;
                    r1 = tmp;
                }
                Curve trimmed = crv.Trim(r0, r1);
                // The arc leaves the trimmed end along its tangent and closes back to the trimmed
                // start.
                Arc arc = new Arc(trimmed.PointAtEnd, trimmed.TangentAtEnd, trimmed.PointAtStart);
                Curve[] curves = Curve.JoinCurves(new Curve[] { trimmed, new ArcCurve(arc) });
                if (curves == null)
                {
                    DA.SetData(0, crv);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Fillet join failed");
                    return;
                }
                // Anything other than exactly one joined curve means the pieces did not connect.
                if (curves.Length > 1)
                {
                    DA.SetData(0, crv);
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Fillet join failed");
                    return;
                }
                DA.SetData(0, curves[0]);
                return;
            }

            // Otherwise the curve is split at the kink, and each half is trimmed back to its
            // fillet point before the arc is joined between them.
            Curve crv0 = crv.Trim(crv.Domain.Min, new_t);
            Curve crv1 = crv.Trim(new_t, crv.Domain.Max);
            if (!Rhino.Geometry.Curve.GetFilletPoints(crv0, crv1, radius, crv0.Domain.Max, crv1.Domain.Min, out r0, out r1, out chamfer))
            {
                DA.SetData(0, crv);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Fillet failed");
                return;
            }
            crv0 = crv0.Trim(crv0.Domain.Min, r0);
            crv1 = crv1.Trim(r1, crv1.Domain.Max);
            Arc fillet_arc = new Arc(crv0.PointAtEnd, crv0.TangentAtEnd, crv1.PointAtStart);
            Curve[] allCurves = Curve.JoinCurves(new Curve[] { crv0, new ArcCurve(fillet_arc), crv1 });
            if (allCurves == null)
            {
                DA.SetData(0, crv);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Fillet join failed");
                return;
            }
            if (allCurves.Length > 1)
            {
                DA.SetData(0, crv);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Fillet join failed");
                return;
            }
            DA.SetData(0, allCurves[0]);
        }

        public override GH_Exposure Exposure
		{
			get { return GH_Exposure.secondary | GH_Exposure.obscure; }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid( "{C92CDFC8-3DF8-4c4e-ABC1-EDE092A0AA8A}" ); }
		}

		protected override Bitmap Icon
		{
			get { return Properties.Resources.FilletCurve_24x24; }
		}
	}
}
