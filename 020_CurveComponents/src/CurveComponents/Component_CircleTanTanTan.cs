/*
 * Fits a circle tangent to three curves, starting from a guide point for the center. The search
 * matches the two-curve version. The guide point is tried first, then it is offset along seeded
 * random directions at growing distances. At each sample the point is projected onto all three
 * curves, and the parameters feed Circle.TryFitCircleTTT as starting guesses. The first valid
 * circle is output. A projection failure on any curve ends the solve with a warning naming that
 * curve.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;

namespace CurveComponents
{
	public class Component_CircleTanTanTan : GH_Component
	{
		public Component_CircleTanTanTan()
			: base("Circle TanTanTan", "CircleTTT", "Create a circle tangent to three curves.", "Curve", "Primitive")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter("Curve A", "A", "First curve for tangency constraint", GH_ParamAccess.item);
			pManager.AddCurveParameter("Curve B", "B", "Second curve for tangency constraint", GH_ParamAccess.item);
      pManager.AddCurveParameter("Curve C", "C", "Third curve for tangency constraint", GH_ParamAccess.item);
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
      Curve crvC = null;
			Point3d ptCenter = Point3d.Unset;

			if (!DA.GetData(0, ref crvA)) { return; }
			if (!DA.GetData(1, ref crvB)) { return; }
      if (!DA.GetData(2, ref crvC)) { return; }
			// The guide point must be supplied and valid, because every sample point is derived
			// from it.
			if (!DA.GetData(3, ref ptCenter)) { return; }
			if (!ptCenter.IsValid) { return; }

			var lenA = crvA.GetLength();
			var lenB = crvB.GetLength();
      var lenC = crvC.GetLength();
			// The search radius is a quarter of the mean of the three lengths; lengths 6, 9 and 15
			// average 10, which gives maxLength 2.5.
			var maxLength = 0.25 * (lenA + lenB + lenC) / 3.0;

			// The fixed seed makes the sequence of sample directions the same on every solve, so
			// output for unchanged inputs stays stable.
			var rnd = new Random(1);
			var phi = new Interval(0, Math.PI * 2.0);
			var theta = new Interval(-Math.PI / 2.0, Math.PI / 2.0);
			// Each step adds 1% of maxLength (0.025 in the example), which gives roughly 100
			// attempts. If maxLength is zero, the loop is skipped and only the closing warning
			// appears.
			for (var height = 0.0; height < maxLength; height += 0.01 * maxLength)
			{
				var pphi = phi.ParameterAt(rnd.NextDouble());
				var ptheta = theta.ParameterAt(rnd.NextDouble());
				// φ sets the heading in the XY plane, θ sets the tilt, and the vector is scaled by
				// height on the next step.
				var vec = new Vector3d(Math.Cos(pphi) * Math.Sin(Math.Abs(ptheta)), Math.Sin(pphi) * Math.Sin(Math.Abs(ptheta)), Math.Sin(ptheta));
				vec *= height;

				var pt = ptCenter + vec;

				double paramA;
				// Projections run in curve order A, B, C, and the first failure stops the search
				// with its own warning.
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
        double paramC;
        if (!crvC.ClosestPoint(pt, out paramC))
        {
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cannot project to Curve C");
          return;
        }

        // The three parameters only seed the solver; an invalid circle sends the loop to the next,
        // larger offset.
        var circle = Circle.TryFitCircleTTT(crvA, crvB, crvC, paramA, paramB, paramC);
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

			// Added only after every sample within the search radius has failed.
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
				return new Guid("{DCAA922D-5491-4826-9A22-5ADEFA139F43}");
			}
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.CircleTanTanTan_24x24;
			}
		}
	}
}
