/*
 * Traces lines where a surface's mean curvature changes sign. SolveInstance splits the surface
 * domain into a grid of cells and builds an InflectionDomain for each one. Each cell samples mean
 * curvature at its four corners and keeps splitting into quadrants while the corner signs disagree
 * and the cell is still larger than the tolerance. It then collects one or two line segments from
 * every leaf cell that is still inflected.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;

using Rhino.Geometry;

namespace SurfaceComponents.AnalysisComponents
{
	/// <summary>
	/// Each Grasshopper Component must derive from the GH_Component base class.
	/// </summary>
	public class Component_SurfaceInflection : GH_Component
	{
		public Component_SurfaceInflection() : base(
			"Surface Inflection",
			"SInf",
			"Compute the inflection curves for a surface",
			"Surface",
			"Analysis" )
		{
		}

		/// <summary>
		/// Gets the exposure of this component.
		/// </summary>
		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.hidden;
			}
		}

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid
		{
			get
			{
				return new Guid( @"0EFD7F0C-F63D-446D-970E-9FB0E636EA41" );
			}
		}

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams( GH_InputParamManager pManager )
		{
			pManager.AddSurfaceParameter( "Surface", "S", "Surface to analyse", GH_ParamAccess.item );
			pManager.AddNumberParameter( "Tolerance", "T", "Sampling tolerance", GH_ParamAccess.item );
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddLineParameter( "Curves", "C", "Inflection curves", GH_ParamAccess.list );
		}

		/// <summary>
		/// This is the method that actually does the work.
		/// </summary>
		/// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
		protected override void SolveInstance( IGH_DataAccess DA )
		{
			Surface surface = null;

			// If either input is missing, the component returns without setting any output.
			if( !DA.GetData( 0, ref surface ) )
				return;

			double tolerance = 0.0;
			if( !DA.GetData( 1, ref tolerance ) )
				return;

			if( tolerance <= 0.0 )
			{
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Tolerance must be a positive number" );
				return;
			}

			// Compares the tolerance with the bounding box diagonal, for example a 100-unit
			// diagonal warns below 0.1, because a small tolerance causes deep recursion. This is
			// only a warning, so the solve still runs.
			if( tolerance < 1e-3 * surface.GetBoundingBox( false ).Diagonal.Length )
				AddRuntimeMessage( GH_RuntimeMessageLevel.Warning, "Tolerance is very small for this surface" );

			var lines = new List<Line>();

			Interval uDomain = surface.Domain( 0 );
			Interval vDomain = surface.Domain( 1 );
			// Uses two cells per span in each direction, so a surface with 3 u-spans and 2 v-spans
			// is seeded with 6 × 4 = 24 root cells.
			int uCount = surface.SpanCount( 0 ) * 2;
			int vCount = surface.SpanCount( 1 ) * 2;

			for( int u = 0; u <= uCount - 1; ++u )
				for( int v = 0; v <= vCount - 1; ++v )
				{
					// Maps the normalized cell interval onto the real domain, so with a domain of
					// [0,10], uCount 4 and u = 1 the cell covers [2.5,5].
					var uDomainFrac = uDomain.ParameterIntervalAt( new Interval( (double)u / uCount, (double)( u + 1 ) / uCount ) );
					var vDomainFrac = vDomain.ParameterIntervalAt( new Interval( (double)v / vCount, (double)( v + 1 ) / vCount ) );

					var root = new InflectionDomain( uDomainFrac, vDomainFrac, surface );
					root.Subdivide( tolerance );
					root.AppendSegments( lines );
				}

			DA.SetDataList( 0, lines );
		}

		#region domain subdivision class

		/// <summary>
		/// Represents a surface domain whose parent surface has known curvature evaluations at the four corners.
		/// </summary>
		private class InflectionDomain
		{
			#region fields and constructors

			private readonly Surface Surface;

			private readonly Interval U;
			private readonly Interval V;

			private readonly double C0;
			private readonly double C1;
			private readonly double C2;
			private readonly double C3;

			private readonly bool D0;
			private readonly bool D1;
			private readonly bool D2;
			private readonly bool D3;

			private InflectionDomain[] Branches;

			public InflectionDomain( Interval uDomain, Interval vDomain, Surface surface )
			{
				U = uDomain;
				V = vDomain;
				Surface = surface;

				SurfaceCurvature curvature = null;

				// A null curvature counts as zero, so that corner is treated as non-negative.
				curvature = surface.CurvatureAt( U.T0, V.T0 );
				C0 = curvature == null ? 0.0 : curvature.Mean;
				D0 = C0 < 0.0;

				curvature = surface.CurvatureAt( U.T1, V.T0 );
				C1 = curvature == null ? 0.0 : curvature.Mean;
				D1 = C1 < 0.0;

				curvature = surface.CurvatureAt( U.T1, V.T1 );
				C2 = curvature == null ? 0.0 : curvature.Mean;
				D2 = C2 < 0.0;

				curvature = surface.CurvatureAt( U.T0, V.T1 );
				C3 = curvature == null ? 0.0 : curvature.Mean;
				D3 = C3 < 0.0;
			}

			#endregion


			#region methods

			/// <summary>
			/// Determine if this surface domain is inflected.
			/// </summary>
			public bool IsInflected
			{
				get
				{
					// The cell is inflected only when its corners do not all share the same sign
					// flag.
					if( D0 && D1 && D2 && D3 )
						return false;

					if( !D0 && !D1 && !D2 && !D3 )
						return false;

					return true;
				}
			}

			public void Subdivide( double tolerance )
			{
				if( !IsInflected )
					return;

				var p0 = Surface.PointAt( U.T0, V.T0 );
				var p2 = Surface.PointAt( U.T1, V.T1 );
				// Stops when the chord between opposite corners is shorter than the tolerance,
				// which limits the recursion depth.
				if( p0.DistanceTo( p2 ) < tolerance )
					return;

				// The child quadrants follow the same corner order as the parent. Each child
				// samples its own corners again, including the corners it shares with the parent.
				Branches = new InflectionDomain[4];
				Branches[0] = new InflectionDomain( new Interval( U.T0, U.Mid ), new Interval( V.T0, V.Mid ), Surface );
				Branches[1] = new InflectionDomain( new Interval( U.Mid, U.T1 ), new Interval( V.T0, V.Mid ), Surface );
				Branches[2] = new InflectionDomain( new Interval( U.Mid, U.T1 ), new Interval( V.Mid, V.T1 ), Surface );
				Branches[3] = new InflectionDomain( new Interval( U.T0, U.Mid ), new Interval( V.Mid, V.T1 ), Surface );

				for( int i = 0; i <= 3; ++i )
					Branches[i].Subdivide( tolerance );
			}

			public void AppendSegments( List<Line> lines )
			{
				// Only leaf cells produce segments, so a parent passes the call down to its
				// children.
				if( Branches != null )
				{
					foreach( var branch in Branches )
						branch.AppendSegments( lines );
					return;
				}

				if( !IsInflected )
					return;

				Point3d[] pts = new Point3d[4];
				int count = 0;

				if( D0 != D1 )
				{
					// Finds the zero by linear interpolation along the edge. For C0 = -1 and C1 =
					// 3 the fraction is 0.25. The denominator cannot be zero because one value is
					// negative and the other is not.
					double fraction = -C0 / ( C1 - C0 );

					double u = U.ParameterAt( fraction );
					double v = V.T0;

					pts[count] = Surface.PointAt( u, v );
					++count;
				}

				if( D1 != D2 )
				{
					double fraction = -C1 / ( C2 - C1 );

					double u = U.T1;
					double v = V.ParameterAt( fraction );

					pts[count] = Surface.PointAt( u, v );
					++count;
				}

				if( D2 != D3 )
				{
					double fraction = -C2 / ( C3 - C2 );

					// This edge runs from U.T1 back to U.T0, so the fraction is measured from the
					// far end.
					double u = U.ParameterAt( 1.0 - fraction );
					double v = V.T1;

					pts[count] = Surface.PointAt( u, v );
					++count;
				}

				if( D3 != D0 )
				{
					double fraction = -C3 / ( C0 - C3 );

					double u = U.T0;
					double v = V.ParameterAt( 1.0 - fraction );

					pts[count] = Surface.PointAt( u, v );
					++count;
				}

				switch( count )
				{
					case 0:
					case 1:
						break;

					case 2:
						lines.Add( new Line( pts[0], pts[1] ) );
						break;

					case 3:
						return;

					// Four crossings are joined in edge order: the first two points form one
					// segment and the last two form the other.
					case 4:
						lines.Add( new Line( pts[0], pts[1] ) );
						lines.Add( new Line( pts[2], pts[3] ) );
						break;
				}
			}

			#endregion
		}

		#endregion
	}
}
