using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;


namespace VectorComponents.DivisionComponents {
	/// <summary>
	/// Provides a grasshopper component for obtaining equidistant division points
	/// from a curve
	/// </summary>
	public class Component_DivideCurve : GH_Component, IGH_InitCodeAware {
		/// <summary>
		/// Provides an empty constructor for this component, which passes
		/// the required evaluation information to the base constructor
		/// </summary>
		public Component_DivideCurve( )
			: base("Divide Curve", "Divide",
				"Divide a curve into equal length segments",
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
			pManager.AddBooleanParameter(	"Kinks",	"K",
				"Split segments at kinks", GH_ParamAccess.item, false );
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
			// A count of zero or below skips the even division, so with kinks enabled the output
			// holds only the kink points.
			int divisions = -1;
			bool breakAtKinks = false;

			if (! DA.GetData(0, ref ghCurve) ) return;

			if (! DA.GetData(1, ref divisions) ) return;
			if (! DA.GetData(2, ref breakAtKinks) ) return;

			List<DivisionItem> dds = new List<DivisionItem>();

			// to obtain all divisions by number of segments, we use first the
			// 'DivideByCount' function in Rhino::Curve, obtaining a list of intermediate
			// parameters, and then reconstruct the points and tangents individually
			double[] parameters = null;
			if (divisions > 0) { // we use 'equal distance along curve' method
				// With endpoints included this returns divisions+1 parameters, e.g. a count of 4
				// on domain 0..1 gives 0, 0.25, 0.5, 0.75, 1.
				parameters = ghCurve.DivideByCount( divisions, true );
				foreach ( double p in parameters ) {
					DivisionItem dd = new DivisionItem();
					dd.m_Param = p;
					dd.m_P = ghCurve.PointAt(p);
					dd.m_T = ghCurve.TangentAt(p);
					dds.Add(dd);
				}
			}

			// kinks are another source for having segments; we add them no matter
			// how the count is set
			if (breakAtKinks) {
				double t = 0.0;
				double t0, t1 = 0.0;
				// Each search runs from the last kink found to the domain end, so kinks are
				// reported in increasing order.
				t0 = ghCurve.Domain[0];
				t1 = ghCurve.Domain[1];
				t = t0;
				// C1 means only tangent breaks are treated as kinks; smooth curvature changes are
				// not reported.
				Continuity c = Continuity.C1_continuous;
				// iteratively find new kinks
				while(true) {
					// break when routine returns false or parameter reached the domain end
					if (! ghCurve.GetNextDiscontinuity(c, t0, t1, out t))
						break;
					// A discontinuity reported at the domain end is the curve end itself, which
					// the count division already adds, so it stops the search.
					if (Math.Abs(t - t1) < 4.9407e-320)
						break;

					DivisionItem dd = new DivisionItem();
					dd.m_Param = t;
					dd.m_P = ghCurve.PointAt(t);
					dd.m_T = ghCurve.TangentAt(t);
					dds.Add(dd);
					// Moving the start to the found kink makes the next call look past it; without
					// this the loop would return the same kink forever.
					t0 = t;
				} // while
				// sort list after inserting kinks (we don't know where exactly they ranged
				// before, i.e., where kink parameter t was)
				dds.Sort();
			} // if

			// output divisions to list-form after sorting
			List<GH_Point> pts = new List<GH_Point>();
			List<GH_Vector> tgs = new List<GH_Vector>();
			List<GH_Number> prms = new List<GH_Number>();
			foreach (DivisionItem d in dds) {
				pts.Add(new GH_Point(d.m_P));
				tgs.Add(new GH_Vector(d.m_T));
				prms.Add(new GH_Number(d.m_Param));
			} // foreach
			// output division results
			DA.SetDataList(0, pts);
			DA.SetDataList(1, tgs);
			DA.SetDataList(2, prms);
		}

		// structure to encapsulate division items and allow for
		// sorting by parameter value (used for adding kinks)
		protected class DivisionItem : IComparable<DivisionItem> {
			/// <summary>
			/// Sort key; CompareTo orders items by this parameter only.
			/// </summary>
			public double m_Param;
			public Point3d m_P;
			public Vector3d m_T;

			public DivisionItem() {
			}
			public int CompareTo(DivisionItem other) {
				return m_Param.CompareTo(other.m_Param);
			}
		} // class
		#endregion

		#region overrides
		/// <summary>
		/// Determines the default position of the new component on the canvas
		/// </summary>
		public override GH_Exposure Exposure {
			get {
				return GH_Exposure.primary;
			}
		}
		/// <summary>
		/// Implements the association of the component icon to the instance
		/// of this component
		/// </summary>
		protected override System.Drawing.Bitmap Icon {
			get {
				return Resources.DivideCurve_24x24;
			}
		}

		/// <summary>
		/// Assigns the unique component GUID to the component instance
		/// </summary>
		public override Guid ComponentGuid {
			get { return new Guid("{2162E72E-72FC-4bf8-9459-D4D82FA8AA14}"); }
		}
		#endregion
	} // class
} // namespace
