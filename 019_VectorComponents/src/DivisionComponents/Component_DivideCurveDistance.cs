using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;



namespace VectorComponents.DivisionComponents {
	/// <summary>
	/// Provides a grasshopper component for obtaining equidistant division points
	/// from a curve
	/// </summary>
	public class Component_DivideCurveDistance : GH_Component, IGH_InitCodeAware {
		/// <summary>
		/// Provides an empty constructor for this component, which passes
		/// the required evaluation information to the base constructor
		/// </summary>
		public Component_DivideCurveDistance( )
			: base("Divide Distance", "DivDist",
				"Divide a curve with a preset distance between points",
				"Curve","Division") {
		}

		#region initcode interface

		public void SetInitCode(string code) {
			// setting init code for the distance parameter (index 1)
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
			pManager.AddNumberParameter( "Distance", "D",
				"Distance between points", GH_ParamAccess.item );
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
			// NaN makes an unread or invalid distance fail the IsValidDouble check below.
			double distance  = double.NaN;

			if (! DA.GetData(0, ref ghCurve) ) return;
			if (! DA.GetData(1, ref distance) ) return;
			if (! RhinoMath.IsValidDouble(distance))
				return;

			// sanity check: zero distance gives problems, and would be silly, too.
			if (distance < DocumentTolerance( ) ) {
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error,
					"Division distance too small");
				return;
			}

			// to obtain all divisions by equal distances, we have to to some more work...
			Interval parRange = ghCurve.Domain;

			// containers to ouput
			List<GH_Point> pts = new List<GH_Point>();
			List<GH_Vector> tgs = new List<GH_Vector>();
			List<GH_Number> prms = new List<GH_Number>();

			// add start point as division
			pts.Add(new GH_Point(ghCurve.PointAt(parRange.T0)));
			tgs.Add(new GH_Vector(ghCurve.TangentAt(parRange.T0)));
			prms.Add(new GH_Number(parRange.T0));

			while (true) {
				// construct a temporary sphere and convert to surface for
				// assuring underlying spline representation
				Sphere tmpSphere = new Sphere(
					ghCurve.PointAt(parRange.T0), distance);
				NurbsSurface surf = tmpSphere.ToNurbsSurface();

				// obtain the ball-curve intersection (in range between current domain)
				CurveIntersections intsecs = Intersection.CurveSurface(ghCurve, parRange, surf,
					1e-5, 1e-5);
				if (intsecs == null) // error in finding intersection
					break;
				// No hit means the rest of the curve stays inside the sphere, so the leftover end
				// piece gets no point.
				if (intsecs.Count == 0) // curve may have left the sphere, therefore no more intersections
					break;

				// fetch new parameter to store and check validity
				double uPar = intsecs[0].ParameterA;
				// The first hit may be the centre point itself at the current start, so a hit that
				// does not move forward is skipped and the second hit is tried.
				if (uPar > (parRange.T0 + 1e-60)) {
					parRange.T0 = uPar;
				} else {
					if (intsecs.Count > 1) {
						uPar = intsecs[1].ParameterA;
						if (uPar > (parRange.T0 + 1e-60)) {
							parRange.T0 = uPar;
						} else {
							AddRuntimeMessage( GH_RuntimeMessageLevel.Warning,
								"One of the distance divisions failed on the second attempt. " +
								"Entire sequence aborted.");
							break;
						}
					} else {
						AddRuntimeMessage( GH_RuntimeMessageLevel.Warning,
							"One of the distance divisions failed on the first attempt. " +
							"Entire sequence aborted.");
						break;
					}
				} // if

				// store location indicators in list
				pts.Add(new GH_Point(ghCurve.PointAt(uPar)));
				tgs.Add(new GH_Vector(ghCurve.TangentAt(uPar)));
				prms.Add(new GH_Number(uPar));

				// break when exiting the curve domain
				if (parRange.Length < 1e-8)
					break;
			} // while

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
				return ( GH_Exposure.obscure | GH_Exposure.primary );
			}
		}

		/// <summary>
		/// Assigns the unique component GUID to the component instance
		/// </summary>
		public override Guid ComponentGuid {
			get { return new Guid("{1E531C08-9C80-46d6-8850-1B50D1DAE69F}"); }
		}
		/// <summary>
		/// Implements the association of the component icon to the instance
		/// of this component
		/// </summary>
		protected override System.Drawing.Bitmap Icon {
			get {
				return Resources.DivideDistance_24x24;
			}
		}
		#endregion
	} // class
} // namespace
