using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;


namespace VectorComponents.DivisionComponents {
	/// <summary>
	/// Provides a grasshopper component for obtaining equidistant division points
	/// from a curve
	/// </summary>
	public class Component_DivideCurveLength : GH_Component, IGH_InitCodeAware {
		/// <summary>
		/// Provides an empty constructor for this component, which passes
		/// the required evaluation information to the base constructor
		/// </summary>
		public Component_DivideCurveLength( )
			: base("Divide Length", "DivLength",
				"Divide a curve into segments with a preset length",
				"Curve","Division") {
		}

		#region initcode interface

		public void SetInitCode(string code) {
			// setting init code for the length parameter (index 1)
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
			pManager.AddNumberParameter("Length", "L",
				"Length of segments", GH_ParamAccess.item
			);
		}

		/// <summary>
		/// Registers the parameters which will be written by to the solution and provided
		/// to output
		/// </summary>
		protected override void RegisterOutputParams(
			GH_Component.GH_OutputParamManager pManager ) {
			pManager.AddPointParameter( "Points",	"P",
				"Division points",
				GH_ParamAccess.list);
			pManager.AddVectorParameter( "Tangents", "T",
				"Tangent vectors at division points",
				GH_ParamAccess.list);
			pManager.AddNumberParameter( "Parameters","t",
				"Parameter values at division points",
				GH_ParamAccess.list );
		}

		#endregion

		#region functional core

		/// <summary>
		/// Implements the core solution of the component with actual input values, updating
		/// the output lists accordingly
		/// </summary>
		protected override void SolveInstance(IGH_DataAccess DA ) {
			// predefine containers for Grasshopper data pass-in
			Curve ghCurve	 = null;
			// NaN makes an unread or invalid length fail the IsValidDouble check below.
			double segLength = double.NaN;

			if (! DA.GetData(0, ref ghCurve) )
				return;
			if (! DA.GetData(1, ref segLength) )
				return;
			if (! RhinoMath.IsValidDouble(segLength))
				return;

			double crvLength = ghCurve.GetLength();
			// The limit is relative to the curve: a 100-unit curve rejects lengths below 0.001,
			// which would mean more than 100000 segments. Zero and negative lengths fail here too.
			if (segLength < 1e-5 * crvLength) {
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error,
					"Division length too small, operation aborted" );
				return;
			}

			// to obtain all divisions by segment length, we use first the
			// 'DivideByLength' function in Rhino::Curve, obtaining a list of intermediate
			// parameters, and then reconstruct the points and tangents individually
			// Note: when there are leftover length (i.e, the curve ends without containing
			// a preset t*length), the method returns null (!)
			double[] parameters = ghCurve.DivideByLength(segLength, true);
			// With no division possible, e.g. a length longer than the curve, the output is the
			// single start point rather than nothing.
			if (parameters == null) {
				parameters = new double[] { ghCurve.Domain.T0 };
			}

			List<GH_Point> pts		= new List<GH_Point>();
			List<GH_Vector> tgs		= new List<GH_Vector>();
			List<GH_Number> prms	= new List<GH_Number>();
			for (int p = 0; p <= parameters.Length - 1; ++p) {
				// construct containers
				pts.Add(new GH_Point(ghCurve.PointAt(parameters[p])));
				tgs.Add(new GH_Vector(ghCurve.TangentAt(parameters[p])));
				prms.Add(new GH_Number(parameters[p]));
			}
			// output division results
			DA.SetDataList(0, pts);
			DA.SetDataList(1, tgs);
			DA.SetDataList(2, prms);
		}

		#endregion

		#region overrides
		/// <summary>
		/// Determines the default position of the new component on the canvas
		/// </summary>
		public override GH_Exposure Exposure {
			get {
				// Obscure hides the component from the toolbar panel while keeping it in the
				// primary group.
				return ( GH_Exposure.obscure | GH_Exposure.primary );
			}
		}
		/// <summary>
		/// Implements the association of the component icon to the instance
		/// of this component
		/// </summary>
		protected override System.Drawing.Bitmap Icon {
			get {
				return Resources.DivideCurveLength_24x24;
			}
		}

		/// <summary>
		/// Assigns the unique component GUID to the component instance
		/// </summary>
		public override Guid ComponentGuid {
			get { return new Guid("{FDC466A9-D3B8-4056-852A-09DBA0F74ACA}"); }
		}
		#endregion
	} // class
} // namespace
