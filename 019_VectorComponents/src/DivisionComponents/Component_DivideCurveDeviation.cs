using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;


namespace VectorComponents.DivisionComponents {
	/// <summary>
	/// Provides a grasshopper component for obtaining division points
	/// from a curve together with the deviation of each segment
	/// </summary>
	public class Component_DivideCurveDeviation : GH_Component, IGH_InitCodeAware {
		/// <summary>
		/// Provides an empty constructor for this component, which passes
		/// the required evaluation information to the base constructor
		/// </summary>
		public Component_DivideCurveDeviation( )
			: base("Divide By Deviation", "DivideDev",
				"Divide a curve into segments with equal deviation",
				"Curve",
				"Division") {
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
			pManager.AddPointParameter( "Points",	"P",
				"Division points",	GH_ParamAccess.list);
			pManager.AddVectorParameter( "Tangents", "T",
				"Tangent vectors at division points",	GH_ParamAccess.list);
			pManager.AddNumberParameter( "Parameters","t",
				"Parameter values at division points",
				GH_ParamAccess.list);
			pManager.AddNumberParameter( "Deviation","d",
				"Maximum deviation from segment to curve",
				GH_ParamAccess.list);
		}

		#endregion

		#region Segment deviation structure

		private class Segment {
			/// <summary>
			/// Stores both end parameters and points of one chord between neighbouring division
			/// parameters and measures how far the curve runs from it.
			/// </summary>
			public Segment( Curve @base, double t0, double t1 ) {
				this.t0 = t0;
				this.t1 = t1;

				p0 = @base.PointAt( t0 );
				p1 = @base.PointAt( t1 );

				Curve segment = new LineCurve( p0, p1 );
				double maximumDistance, maximumParameterA, maximumParameterB;
				double minimumDistance, minimumParameterA, minimumParameterB;
				// The call searches only the span t0..t1 of the base curve, so d is the
				// greatest distance between that span and this chord.
				Curve span = @base.Trim( t0, t1 );
				Curve.GetDistancesBetweenCurves( span, segment, 1e-4,
				                                 out maximumDistance, out maximumParameterA, out maximumParameterB,
				                                 out minimumDistance, out minimumParameterA, out minimumParameterB );

				// Only the maximum is kept; the minimum results are discarded.
				this.d = maximumDistance;
			}

			public readonly double t0;
			public readonly double t1;
			public readonly Point3d p0;
			public readonly Point3d p1;
			public readonly double d;
			public Line Line {
				get { return new Line( p0, p1 );}
			}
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
			
			if (! DA.GetData(0, ref ghCurve) ) return;
			if (! DA.GetData(1, ref divisions) ) return;

			// Fewer than two segments is rejected, so the segment list below is never empty for
			// the final index access.
			if (divisions < 2) {
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Count must be larger than one");
				return;
			}

			// N segments give N+1 parameters and so N chords; point i is the start of chord i.
			var t = ghCurve.DivideByCount(divisions, true);
			var segments = new List<Segment>(t.Length);
			for (int i = 0; i <= t.Length - 2; ++i) {
				segments.Add(new Segment(ghCurve, t[i], t[i+1]));
			}

			var pts		= new List<Point3d>();
			var tgs		= new List<Vector3d>();
			var pars	= new List<double>();
			var devs	= new List<double>();
			foreach (var seg in segments) {
				pts.Add(seg.p0);
				tgs.Add(ghCurve.TangentAt(seg.t0));
				pars.Add(seg.t0);
				devs.Add(seg.d);
			}
			// The loop emits only chord starts, so the last chord end is appended here. Points,
			// tangents and parameters have N+1 entries while deviations have N.
			pts.Add(segments[segments.Count - 1].p1);
			tgs.Add(ghCurve.TangentAt(segments[segments.Count - 1].t1));
			pars.Add(segments[segments.Count - 1].t1);

			DA.SetDataList(0, pts);
			DA.SetDataList(1, tgs);
			DA.SetDataList(2, pars);
			DA.SetDataList(3, devs);
		}

		#endregion

		#region overrides
		/// <summary>
		/// Determines the default position of the new component on the canvas
		/// </summary>
		public override GH_Exposure Exposure {
			get {
				return GH_Exposure.hidden;
			}
		}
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
			get { return new Guid("{6E9C0577-AE4A-4B21-8880-0EC3DAF3EB4D}"); }
		}
		#endregion
	} // class
} // namespace
