/*
 * Fits a circle tangent to two curves, starting from a guide point for the center. Each attempt
 * projects a sample point onto both curves and passes the closest-point parameters to
 * Circle.TryFitCircleTT as starting values. The first sample is the guide point itself. Later
 * samples move outward in steps along random directions until a fit succeeds or the search radius
 * runs out. The fixed random seed gives the same sample sequence on every solve, so results
 * repeat.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
	public class Component_CircleTanTan : GH_Component
	{
		public Component_CircleTanTan()
			: base("Circle TanTan", "CircleTT", "Create a circle tangent to two curves.", "Curve", "Primitive")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter("Curve A", "A", "First curve for tangency constraint", GH_ParamAccess.item);
			pManager.AddCurveParameter("Curve B", "B", "Second curve for tangency constraint", GH_ParamAccess.item);
			pManager.AddPointParameter("Point", "P", "Circle center point guide", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCircleParameter("Circle", "C", "Resulting circle", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Curve crvA = null;
			Curve crvB = null;
			Point3d ptCenter = Point3d.Unset;

			if (!DA.GetData(0, ref crvA)) { return; }
			if (!DA.GetData(1, ref crvB)) { return; }
			if (!DA.GetData(2, ref ptCenter)) { return; }
			if (!ptCenter.IsValid) { return; }

			var lenA = crvA.GetLength();
			var lenB = crvB.GetLength();
			// The search radius is a quarter of the mean curve length; lengths 10 and 30 give 0.25
			// * 20 = 5.
			var maxLength = 0.25 * (lenA + lenB) / 2.0;

			// Seed 1 gives a fixed sequence of random directions, so the same inputs always
			// produce the same circle.
			var rnd = new Random(1);
			var phi = new Interval(0, Math.PI * 2.0);
			var theta = new Interval(-Math.PI / 2.0, Math.PI / 2.0);
			// Steps are 1% of maxLength, which is roughly 100 attempts (with maxLength 5: heights
			// 0, 0.05, … 4.95). If both curves have zero length, maxLength is 0, the loop never
			// runs and only the final warning appears.
			for (var height = 0.0; height < maxLength; height += 0.01 * maxLength)
			{
				var pphi = phi.ParameterAt(rnd.NextDouble());
				var ptheta = theta.ParameterAt(rnd.NextDouble());
				// The offset direction comes from two random angles, φ around the axis and θ for
				// elevation, and is then scaled by the current height.
				var vec = new Vector3d(Math.Cos(pphi) * Math.Sin(Math.Abs(ptheta)), Math.Sin(pphi) * Math.Sin(Math.Abs(ptheta)), Math.Sin(ptheta));
				vec *= height;

				var pt = ptCenter + vec;

				double paramA;
				// A failed projection stops the whole search at once instead of trying another
				// sample point.
				if (!crvA.ClosestPoint(pt, out paramA))
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot project to Curve A");
					return;
				}
				double paramB;
				if (!crvB.ClosestPoint(pt, out paramB))
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot project to Curve B");
					return;
				}

				// The two parameters are starting guesses for the tangency solver. An invalid
				// circle means this sample failed and the next height is tried.
				var circle = Circle.TryFitCircleTT(crvA, crvB, paramA, paramB);
				if (circle.IsValid)
				{
					DA.SetData(0, circle);
					return;
				}
				else if (height == 0.0)
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Circle could not be fit in one attempt");
				}
			}

			// Reached only when no sample produced a valid circle within the search radius.
			AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "No circle could be fit");
		}

		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.secondary | GH_Exposure.obscure;
			}
		}

		public override Guid ComponentGuid
		{
			get
			{
				return new Guid("{50B204EF-D3DE-41bb-A006-02FBA2D3F709}");
			}
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.CircleTanTan2Curves_24x24;
			}
		}
	}
}
