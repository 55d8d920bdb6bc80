/*
 * Builds an arc from a base plane, a radius and an angle domain. The arc is output as a generic
 * curve, together with its length. Unlike Component_Arc, it makes the arc directly from a circle
 * and the interval and has no start-tangent-end fallback. Hidden exposure keeps it off the toolbar
 * while its GUID still resolves in saved files.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
	public class Component_Arc_OBSOLETE : GH_Component
	{
		public Component_Arc_OBSOLETE()
			: base("Arc [OBSOLETE]", "Arc", "Create an arc defined by base plane, radius and angle domain.", "Curve", "Primitive")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// The defaults (world XY, radius 1, domain 0 to π) let the component solve with no
			// inputs connected.
			pManager.AddPlaneParameter("Plane", "P", "Base plane of arc", GH_ParamAccess.item, Plane.WorldXY);
			pManager.AddNumberParameter("Radius", "R", "Radius of arc", GH_ParamAccess.item, 1.0);
			pManager.AddIntervalParameter("Angle", "A", "Angle domain in radians", GH_ParamAccess.item, new Interval(0.0, Math.PI));
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
      // The arc goes out through a curve parameter, not an arc parameter.
      pManager.AddCurveParameter("Arc", "A", "Resulting arc", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Arc length", GH_ParamAccess.item);
		}

		public override GH_Exposure Exposure => GH_Exposure.hidden;

  protected override void SolveInstance(IGH_DataAccess DA)
		{
      Plane basePlane = Plane.Unset;
      double radius = double.NaN;
      Interval interval = Interval.Unset;

      if (!DA.GetData(0, ref basePlane)) { return; }
      if (!DA.GetData(1, ref radius)) { return; }
      if (!DA.GetData(2, ref interval)) { return; }

      // Plane and interval are checked before the radius; any failure leaves all outputs empty.
      if (!basePlane.IsValid) { return; }
      if (!interval.IsValid) { return; }
      if (!Rhino.RhinoMath.IsValidDouble(radius)) { return; }

      // The circle supplies the plane and radius, and the interval supplies the angles.
      var arc = new Arc(new Circle(basePlane, radius), interval);

      DA.SetData(0, arc);
      DA.SetData(1, arc.Length);
		}

		public override Guid ComponentGuid
		{
			get
			{
				return new Guid("{FD9FE288-A188-4e9b-A464-1148876D18ED}");
			}
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.Arc_24x24;
			}
		}
	}
}
