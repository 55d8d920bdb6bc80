using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;


namespace VectorComponents.DivisionComponents {
	/// <summary>
	/// Provides a grasshopper component for obtaining the frame of a curve
	/// at a given parameter
	/// </summary>
	public class Component_CurveFrame : GH_Component {
		/// <summary>
		/// Provides an empty constructor for this component, which passes
		/// the required evaluation information to the base constructor
		/// </summary>
		public Component_CurveFrame( )
			: base("Curve Frame", "Frame", "Get the curvature frame of a curve at a specified parameter.",
				"Curve", "Analysis") {
		}

		#region GH_Component Registration

		/// <summary>
		/// Registers the parameters necessary as input for the component definition
		/// itself and for the updating of the solution
		/// </summary>
		protected override void RegisterInputParams(
			GH_Component.GH_InputParamManager pManager ) {
			pManager.AddCurveParameter(		"Curve",		"C",
				"Curve to evaluate",	GH_ParamAccess.item);
			pManager.AddNumberParameter(	"Parameter",	"t",
				"Parameter on curve domain to evaluate", GH_ParamAccess.item );
		}

		/// <summary>
		/// Registers the parameters which will be written by to the solution and provided
		/// to output
		/// </summary>
		protected override void RegisterOutputParams(
			GH_Component.GH_OutputParamManager pManager ) {
			pManager.AddPlaneParameter( "Frame","F",
				"Curve frame at {t}", GH_ParamAccess.item );
		}

		#endregion

		#region functional core

		/// <summary>
		/// Implements the core solution of the component with actual input values, updating
		/// the output accordingly
		/// </summary>
		protected override void SolveInstance(IGH_DataAccess iData ) {
			// predefine containers for Grasshopper data pass-in
			Curve ghCurve = null;
			double param = double.NaN;

			if (! iData.GetData(0, ref ghCurve) )
				return;
			if (! iData.GetData(1, ref param) )
				return;

			// Non-finite or NaN parameters end the solution without output; values outside the
			// domain are passed on to FrameAt.
			if (! RhinoMath.IsValidDouble(param) )
				return;

			// evaluate frame with default method; use tangent vector if fails
			Plane f;
			// FrameAt fails where curvature is zero, e.g. on a straight line; the frame is then
			// built from the tangent.
			if (ghCurve.FrameAt(param, out f)) {
				iData.SetData(0, f);
			} else {
				Vector3d tgn = ghCurve.TangentAt(param);
				Vector3d d = new Vector3d(0,0,1);
				// Any parallel or antiparallel result switches the helper axis to world X, so the
				// cross product below does not collapse to zero.
				if (tgn.IsParallelTo(d) != 0) d = new Vector3d(1, 0, 0);
				d = Vector3d.CrossProduct(tgn, d);
				d.Unitize();
				// The X axis follows the tangent and the Y axis is perpendicular to it, so the
				// frame stays oriented along the curve.
				Plane basePl = new Plane( ghCurve.PointAt(param), tgn, d);
				iData.SetData(0,basePl);
			} // if
		}

		#endregion

		#region overrides
		/// <summary>
		/// Determines the default position of the new component on the canvas
		/// </summary>
		public override GH_Exposure Exposure {
			get {
				return GH_Exposure.tertiary | GH_Exposure.obscure;
			}
		}
		/// <summary>
		/// Implements the association of the component icon to the instance
		/// of this component
		/// </summary>
		protected override System.Drawing.Bitmap Icon {
			get {
				return Resources.CurveFrame_24x24;
			}
		}

		/// <summary>
		/// Assigns the unique component GUID to the component instance
		/// </summary>
		public override Guid ComponentGuid {
			get { return new Guid("{6B2A5853-07AA-4329-BA84-0A5D46B51DBD}"); }
		}
		#endregion
	} // class
} // namespace
