/*
 * Builds an ellipse from a base plane and two radii, and also outputs its two focus points. The
 * ellipse takes the radii as given, while the foci are computed from their absolute values. The
 * focal offset is sqrt(a² − b²) along whichever plane axis carries the larger radius. Equal radii
 * place both foci at the plane origin. The focus outputs are hidden from the preview by default.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
	public class Component_Ellipse : GH_Component
	{
		public Component_Ellipse()
			: base("Ellipse", "Ellipse", "Create an ellipse defined by base plane and two radii.", "Curve", "Primitive")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddPlaneParameter("Plane", "P", "Base plane of ellipse", GH_ParamAccess.item, Plane.WorldXY);
			pManager.AddNumberParameter("Radius 1", "R1", "Radius in {x} direction", GH_ParamAccess.item, 1.0);
			pManager.AddNumberParameter("Radius 2", "R2", "Radius in {y} direction", GH_ParamAccess.item, 1.0);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
      pManager.AddCurveParameter("Ellipse", "E", "Resulting ellipse", GH_ParamAccess.item);
      pManager.AddPointParameter("Focus 1", "F1", "First focus point", GH_ParamAccess.item);
      pManager.AddPointParameter("Focus 2", "F2", "Second focus point", GH_ParamAccess.item);
      // Both focus outputs are hidden so only the ellipse draws in the viewport by default.
      pManager.HideParameter(1);
      pManager.HideParameter(2);
    }

		protected override void SolveInstance(IGH_DataAccess DA)
		{
      Plane plane = Plane.Unset;
      double radius0 = double.NaN;
      double radius1 = double.NaN;

      if (!DA.GetData(0, ref plane)) { return; }
      if (!DA.GetData(1, ref radius0)) { return; }
      if (!DA.GetData(2, ref radius1)) { return; }

      if (!plane.IsValid) { return; }
      if (!Rhino.RhinoMath.IsValidDouble(radius0)) { return; }
      if (!Rhino.RhinoMath.IsValidDouble(radius1)) { return; }

      // The ellipse is built before the radii are made absolute, so it receives the signed input
      // values.
      var ellipse = new Ellipse(plane, radius0, radius1);
      radius0 = Math.Abs(radius0);
      radius1 = Math.Abs(radius1);

      Point3d focus0;
      Point3d focus1;
      // Equal radii give a circle, and both foci fall on the center.
      if (radius0 == radius1)
      {
        focus0 = plane.Origin;
        focus1 = focus0;
      }
      else
      {
        // hyp and opp are the semi-axis lengths along the plane's x and y axes, measured in world
        // space.
        var hyp = plane.Origin.DistanceTo(plane.PointAt(radius0, 0.0));
        var opp = plane.Origin.DistanceTo(plane.PointAt(0.0, radius1));
        if (radius0 > radius1)
        {
          // With radii 5 and 3, adj = sqrt(25 − 9) = 4, so the foci lie at x = −4 and x = +4 on
          // the plane's x-axis.
          var adj = Math.Sqrt(hyp * hyp - opp * opp);
          focus0 = plane.PointAt(-adj, 0.0);
          focus1 = plane.PointAt(adj, 0.0);
        }
        else
        {
          // When the y radius is larger the foci lie on the plane's y-axis, with focus0 on the
          // positive side.
          var adj = Math.Sqrt(opp * opp - hyp * hyp);
          focus0 = plane.PointAt(0.0, adj);
          focus1 = plane.PointAt(0.0, -adj);
        }
      }

      DA.SetData(0, ellipse);
      DA.SetData(1, focus0);
      DA.SetData(2, focus1);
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
				return new Guid("{46B5564D-D3EB-4bf1-AE16-15ED132CFD88}");
			}
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.Ellipse_24x24;
			}
		}
	}
}
