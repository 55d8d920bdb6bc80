using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;


namespace VectorComponents.DivisionComponents {
	/// <summary>
	/// Provides a grasshopper component for obtaining equally spaced, horizontally
	/// aligned frames along a curve
	/// </summary>
	public class Component_CurveFramesHorizontal : GH_Component {
		/// <summary>
		/// Provides an empty constructor for this component, which passes
		/// the required evaluation information to the base constructor
		/// </summary>
		public Component_CurveFramesHorizontal( )
			: base("Horizontal Frames", "HFrames",
				"Generate a number of equally spaced, horizontally aligned curve frames.",
				"Curve","Division") {
		}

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
				"Curvature frames",GH_ParamAccess.list );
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

			// output container; list of frames
			List<GH_Plane> frames   = new List<GH_Plane>();
			List<GH_Number> prms = new List<GH_Number>();
			// currently construct frames from tangents only
			if (parameters != null) {
				foreach (double param in parameters) {
					// Frames are built from the tangent alone, so curvature has no effect on these
					// frames.
					Vector3d tgnVec = ghCurve.TangentAt(param);
					// flatten this guy down
					tgnVec.Z = 0;
					// try to unitize... if we can't, skip this parameter
					if (!tgnVec.Unitize()) continue;
					// else: construct normal
					Vector3d binVec = Vector3d.CrossProduct(Vector3d.ZAxis, tgnVec);

					// construct plane and add to list of frames
					Plane basePl = new Plane(ghCurve.PointAt(param),
						tgnVec, binVec);
					frames.Add(new GH_Plane(basePl));
					prms.Add(new GH_Number(param));
				} // foreach
			} // if
			// output frames and corresponding parameters
			DA.SetDataList(0, frames);
			// Frames and parameters are skipped together, so index i in both lists refers to the
			// same place on the curve.
			DA.SetDataList(1, prms);
		}

		#endregion

		#region overrides
		/// <summary>
		/// Determines the default position of the new component on the canvas
		/// </summary>
		public override GH_Exposure Exposure {
			get {
				return GH_Exposure.tertiary;
			}
		}
		/// <summary>
		/// Implements the association of the component icon to the instance
		/// of this component
		/// </summary>
		protected override System.Drawing.Bitmap Icon {
			get {
				return Resources.CurveFramesHorizontal_24x24;
			}
		}

		/// <summary>
		/// Assigns the unique component GUID to the component instance
		/// </summary>
		public override Guid ComponentGuid {
			get { return new Guid("{8D058945-CE47-4e7c-82AF-3269295D7890}"); }
		}
		#endregion
	} // class
} // namespace
