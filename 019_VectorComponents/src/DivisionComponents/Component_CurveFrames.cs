using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;


namespace VectorComponents.DivisionComponents {
	/// <summary>
	/// Provides a grasshopper component for obtaining equally spaced frames
	/// along a curve
	/// </summary>
	public class Component_CurveFrames : GH_Component, IGH_InitCodeAware {
		/// <summary>
		/// Provides an empty constructor for this component, which passes
		/// the required evaluation information to the base constructor
		/// </summary>
		public Component_CurveFrames( )
			: base("Curve Frames", "Frames",
				"Generate a number of equally spaced curve frames.",
				"Curve","Division") {
		}

		#region initcode interface

		public void SetInitCode(string code) {
			// setting init code for the number parameter (divisions, index 1)
			AssignInitCodeToInputParameter(1, code);
		}
		#endregion

		#region GH_Component Registration

		/// <summary>
		/// Registers the parameters necessary as input for the component definition
		/// itself and for the updating of the solution
		/// </summary>
		protected override void RegisterInputParams(
			GH_Component.GH_InputParamManager pManager ) {
			pManager.AddCurveParameter(		"Curve",		"C",
				"Curve to divide",
				GH_ParamAccess.item);
			pManager.AddIntegerParameter(	"Count",	"N",
				"Number of segments", GH_ParamAccess.item, 10 );
		}

		/// <summary>
		/// Registers the parameters which will be written by to the solution and provided
		/// to output
		/// </summary>
		protected override void RegisterOutputParams(
			GH_Component.GH_OutputParamManager pManager ) {
			pManager.AddPlaneParameter("Frames","F",
				"Curve frames",GH_ParamAccess.list );
			pManager.AddNumberParameter( "Parameters","t",
				"Parameter values at division points",
				GH_ParamAccess.list);
		}

		#endregion

		#region functional core

		/// <summary>
		/// Implements the core solution of the component with actual input values, updating
		/// the output lists accordingly
		/// </summary>
		protected override void SolveInstance(IGH_DataAccess DA ) {
			// predefine containers for Grasshopper data pass-in
			Curve ghCurve = null;
			int divisions = -1;

			if (! DA.GetData(0, ref ghCurve) )
				return;
			if (! DA.GetData(1, ref divisions) )
				return;

			if (divisions <= 0)
				return;

			// to obtain all divisions by number of segments, we use first the
			// 'DivideByCount' function in Rhino::Curve, obtaining a list of intermediate
			// parameters, and then reconstruct the frames individually
			double[] parameters = ghCurve.DivideByCount(divisions, true);

			// A null result ends the solution with no output.
			if (parameters == null)
				return;

			// output container; list of frames
			List<Plane> frames = new List<Plane>();
			List<double> prms = new List<double>();
			foreach (var param in parameters) {
				Plane f;

				// evaluate frame with default method; use tangent vector if fails
				if (ghCurve.FrameAt(param, out f)) {
					frames.Add(f);
					prms.Add(param);
				}
				else {
					Vector3d tgn = ghCurve.TangentAt(param);
					Vector3d d = new Vector3d(0, 0, 1);
					// Exact equality only catches a tangent that is the world Z axis to the last
					// bit; any other near-vertical tangent keeps Z and gives a very short cross
					// product.
					if (d == tgn) d = new Vector3d(1, 0, 0);
					// The cross product is perpendicular to the tangent, so the plane's X axis
					// follows the curve and its Y axis is perpendicular to it.
					d = Vector3d.CrossProduct(tgn, d);
					d.Unitize();
					Plane basePl = new Plane(ghCurve.PointAt(param), tgn, d);

					frames.Add(basePl);
					prms.Add(param);
				}
			} // foreach

			// output frames and corresponding parameters
			DA.SetDataList(0, frames);
			DA.SetDataList(1, prms);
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
				return Resources.CurveFrames_24x24;
			}
		}

		/// <summary>
		/// Assigns the unique component GUID to the component instance
		/// </summary>
		public override Guid ComponentGuid {
			get { return new Guid("{0E94542A-2E46-4793-9F98-2200B06B28F4}"); }
		}
		#endregion
	} // class
} // namespace
