/*
 * Builds an arc from a start point, an end point and a tangent direction at the start, and outputs
 * the arc with its plane and radius. Construction is delegated to the static helper ARC_SED on
 * Component_PolyArc. The component is hidden from the toolbar and keeps its fixed GUID so older
 * definitions still load it.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
	public class Component_ArcSED_OBSOLETE : GH_Component
	{
		public Component_ArcSED_OBSOLETE()
			: base("Arc SED [OBSOLETE]", "Arc", "Create an arc defined by start point, end point and a tangent vector.", "Curve", "Primitive")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddPointParameter("Start", "S", "Start point of arc", GH_ParamAccess.item);
			pManager.AddPointParameter("End", "E", "End point of arc", GH_ParamAccess.item);
			pManager.AddVectorParameter("Direction", "D", "Direction (tangent) at start", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
      pManager.AddCurveParameter("Arc", "A", "Resulting arc", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Arc plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Arc radius", GH_ParamAccess.item);
      // The plane output is hidden so it does not draw in the viewport preview.
      pManager.HideParameter(1);
    }

		public override GH_Exposure Exposure => GH_Exposure.hidden;

  protected override void SolveInstance(IGH_DataAccess DA)
		{
      Point3d start = Point3d.Unset, end = Point3d.Unset;
      Vector3d direction = Vector3d.Unset;

      if (!DA.GetData(0, ref start)) { return; }
      if (!DA.GetData(1, ref end)) { return; }
      if (!DA.GetData(2, ref direction)) { return; }

      // Every input must be valid before the helper is called.
      if (!start.IsValid) { return; }
      if (!end.IsValid) { return; }
      if (!direction.IsValid) { return; }

      // The arc comes from the shared helper rather than from an Arc constructor here.
      var arc = Component_PolyArc.ARC_SED(start, end, direction);
      // An invalid helper result ends the solve and leaves every output empty.
      if (!arc.IsValid) { return; }

      DA.SetData(0, arc);
      // Plane and radius are both taken from the resulting arc.
      DA.SetData(1, arc.Plane);
      DA.SetData(2, arc.Radius);
    }

		public override Guid ComponentGuid
		{
			get
			{
				return new Guid("{F17C37AE-B44A-481a-BD65-B4398BE55EC8}");
			}
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.ArcSED_24x24;
			}
		}
	}
}
