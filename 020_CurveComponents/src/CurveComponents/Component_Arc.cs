/*
 * Builds an arc in Grasshopper from a base plane, a radius and an angle domain in radians, and
 * outputs the arc and its length. Inputs default to the world XY plane, radius 1 and a domain from
 * 0 to π, so the component solves without any wires. If the plane-based arc comes out invalid,
 * SolveInstance rebuilds it from its start point, start tangent and end point.
 */
using System;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
	public class Component_Arc : GH_Component, IGH_InitCodeAware
	{
    public Component_Arc()
			: base("Arc", "Arc", "Create an arc defined by base plane, radius and angle domain.", "Curve", "Primitive")
		{
		}

    /// <summary>
    /// Sends code typed when the component is created to the input at index 1, the Radius.
    /// </summary>
    public void SetInitCode(String code)
      => AssignInitCodeToInputParameter(1, code);

    protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddPlaneParameter("Plane", "P", "Base plane of arc", GH_ParamAccess.item, Plane.WorldXY);
			pManager.AddNumberParameter("Radius", "R", "Radius of arc", GH_ParamAccess.item, 1.0);
			pManager.AddIntervalParameter("Angle", "A", "Angle domain in radians", GH_ParamAccess.item, new Interval(0.0, Math.PI));
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
      pManager.AddArcParameter("Arc", "A", "Resulting arc", GH_ParamAccess.item);
      pManager.AddNumberParameter("Length", "L", "Arc length", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
      Plane basePlane = Plane.Unset;
      double radius = double.NaN;
      Interval interval = Interval.Unset;

      // Any missing input or invalid value ends the solve with no output.
      if (!DA.GetData(0, ref basePlane)) { return; }
      if (!DA.GetData(1, ref radius)) { return; }
      if (!DA.GetData(2, ref interval)) { return; }

      if (!basePlane.IsValid) { return; }
      if (!Rhino.RhinoMath.IsValidDouble(radius)) { return; }
      if (!interval.IsValid) { return; }

      // The arc is built with a placeholder angle of 1 radian, and its real angle domain is
      // assigned on the next line.
      var arc = new Arc(basePlane, radius, 1.0);
      arc.AngleDomain = interval;
      // A domain that leaves the arc invalid, such as a decreasing interval, falls back to a
      // start-tangent-end construction.
      if (!arc.IsValid)
      {
        var ptA = arc.StartPoint;
        var ptB = arc.EndPoint;
        var dir = arc.TangentAt(arc.StartAngle);
        // With T1 < T0 the arc runs the other way, so the tangent is flipped to match that sweep.
        if (interval.T1 < interval.T0) { dir.Reverse(); }

        arc = new Arc(ptA, dir, ptB);
      }

      DA.SetData(0, arc);
      DA.SetData(1, arc.Length);
		}

		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.tertiary | GH_Exposure.obscure;
			}
		}

		public override Guid ComponentGuid
		{
			get
			{
				return new Guid("{BB59BFFC-F54C-4682-9778-F6C3FE74FCE3}");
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
