using System;
using System.Linq;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.DivisionComponents {
	/// <summary>
	/// Provides a grasshopper component for obtaining equidistant division points
	/// from a curve
	/// </summary>
	public class Component_DivideCurve_OBSOLETE : GH_Component {
		/// <summary>
		/// Provides an empty constructor for this component, which passes
		/// the required evaluation information to the base constructor
		/// </summary>
		public Component_DivideCurve_OBSOLETE( )
			: base("Divide curve [OBSOLETE]", "Div",
				"[OBSOLETE; Replaced by new Divide Component]",
				"Curve","Util") {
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
			pManager.AddIntegerParameter(	"Number",	"N",
				"Number of segments", GH_ParamAccess.item, 10 );
		}

		/// <summary>
		/// Registers the parameters which will be written by to the solution and provided
		/// to output
		/// </summary>
		protected override void RegisterOutputParams(
			GH_Component.GH_OutputParamManager pManager ) {
			pManager.AddPointParameter( "Points",	"P",	"Division points",
				GH_ParamAccess.item);
			pManager.AddVectorParameter( "Tangents", "T",
				"Tangent vectors at division points",	GH_ParamAccess.item);
			pManager.AddNumberParameter( "Parameters","t",
				"Parameter values at division points",
				GH_ParamAccess.item);
		}

		#endregion

		#region functional core

		/// <summary>
		/// Implements the core solution of the component with actual input values, updating
		/// the output lists accordingly
		/// </summary>
		protected override void SolveInstance(IGH_DataAccess iData ) {
			// predefine containers for Grasshopper data pass-in
			Grasshopper.Kernel.Types.GH_Curve ghCurve = null;
			// The -1 start value means an unconnected or failed count read never reaches
			// DivideByCount; anything up to zero returns before use.
			int divisions = -1;

			if (! iData.GetData(0, ref ghCurve) )
				return;
			if (! iData.GetData(1, ref divisions) )
				return;

			// Zero or negative counts end the solution silently, with no runtime message and no
			// output.
			if ( (ghCurve == null) || divisions <= 0)
				return;

			Curve rCurve = ghCurve.Value;
			if (rCurve == null) {
				AddRuntimeMessage(
					GH_RuntimeMessageLevel.Error,
					"Curve object could not be reconstructed"
					);
				return;
			} // if


			// to obtain all divisions by number of segments, we use first the
			// 'DivideByCount' function in Rhino::Curve, obtaining a list of intermediate
			// parameters, and then reconstruct the points and tangents individually
			double[] parameters = rCurve.DivideByCount(divisions, true);
			// DivideByCount with endpoints included yields divisions+1 parameters, e.g. 10
			// segments give 11 values.
			if (parameters != null && parameters.Length > 0) {
				List<Point3d> points = new List<Point3d>();
				List<Vector3d> tangents = new List<Vector3d>();
				List<double> values = new List<double>();
				foreach (double param in parameters) {
					// evaluate point and tangent based on parameter
					points.Add(rCurve.PointAt( param )); // point
					tangents.Add(rCurve.TangentAt( param )); // tangent
					values.Add(param); // parameter
				} // foreach
				iData.SetDataList(0, points);
				iData.SetDataList(1, tangents);
				iData.SetDataList(2, values);
			} // if
		}

		#endregion

		#region overrides
		/// <summary>
		/// Implements the association of the component icon to the instance
		/// of this component
		/// </summary>
		protected override System.Drawing.Bitmap Icon {
			get {
				return null;
			}
		}

		/// <summary>
		/// Assigns the unique component GUID to the component instance
		/// </summary>
		public override Guid ComponentGuid {
			// This GUID identifies the component in saved files and must stay fixed for existing
			// definitions to load.
			get { return new Guid("{93B1066F-060E-440d-A638-AAE8CBE7ACB7}"); }
		}

		/// <summary>
		/// Determines the default position of the new component on the canvas
		/// </summary>
		public override GH_Exposure Exposure {
			get {
				// Hidden keeps the obsolete component off the toolbar while documents that already
				// contain it still load.
				return ( GH_Exposure.hidden |
						 GH_Exposure.obscure | GH_Exposure.tertiary );
			}
		}
		#endregion
	} // class
} // namespace
