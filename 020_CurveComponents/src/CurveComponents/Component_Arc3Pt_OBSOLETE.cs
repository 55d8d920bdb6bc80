/*
 * Builds an arc that passes through a start point, an interior point and an end point. It outputs
 * the arc as a curve, together with its plane and radius. The component is hidden from the toolbar
 * but still loads for existing definitions through its fixed GUID.
 */
using System;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace CurveComponents
{
	public class Component_Arc3Pt_OBSOLETE : GH_Component
	{
		public Component_Arc3Pt_OBSOLETE()
			: base("Arc 3Pt [OBSOLETE]", "Arc", "Create an arc through three points.", "Curve", "Primitive")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddPointParameter("Point A", "A", "Start point of arc", GH_ParamAccess.item);
			pManager.AddPointParameter("Point B", "B", "Point on arc interior", GH_ParamAccess.item);
			pManager.AddPointParameter("Point C", "C", "End point of arc", GH_ParamAccess.item);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
      pManager.AddCurveParameter("Arc", "A", "Resulting arc", GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Arc plane", GH_ParamAccess.item);
      pManager.AddNumberParameter("Radius", "R", "Arc radius", GH_ParamAccess.item);
      // The plane output is hidden so the viewport does not preview it.
      pManager.HideParameter(1);
    }

		/// <summary>
		/// Hidden exposure keeps the component out of the ribbon while saved files that use it
		/// still open.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.hidden;

  protected override void SolveInstance(IGH_DataAccess DA)
		{
      Point3d start = Point3d.Unset, middle = Point3d.Unset, end = Point3d.Unset;

      if (!DA.GetData(0, ref start)) { return; }
      if (!DA.GetData(1, ref middle)) { return; }
      if (!DA.GetData(2, ref end)) { return; }

      // Unset or otherwise invalid points stop the solve before any arc is built.
      if (!start.IsValid) { return; }
      if (!middle.IsValid) { return; }
      if (!end.IsValid) { return; }

      // The three-point Arc constructor fits the arc from start, through middle, to end.
      var arc = new Arc(start, middle, end);

      DA.SetData(0, arc);
      // Plane and radius are read from the finished arc, so they describe the fitted geometry and
      // not the inputs.
      DA.SetData(1, arc.Plane);
      DA.SetData(2, arc.Radius);
    }

		public override Guid ComponentGuid
		{
			get
			{
				return new Guid("{32C57B97-B653-47dd-B78F-121E89FDD01C}");
			}
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.Arc3Pt_24x24;
			}
		}
	}
}
