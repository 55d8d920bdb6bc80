/*
 * Turns a list of Grasshopper values and a normalised parameter into a single blended value.
 * SolveInstance drops null items, settles on one common quick-cast type (booleans widen to
 * integers and integers to numbers, and points mix with vectors), and converts the items into a
 * typed list. It then calls the matching Interpolate overload. Each overload scales the parameter
 * to a segment index and samples that segment with one of the four Sample helpers. The helper is
 * chosen by m_algorithm, which the context-menu handlers change, Write and Read persist, and
 * UpdateMessage shows under the component.
 */
using System;
using System.Collections.Generic;
using MathComponents.Properties;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;

namespace MathComponents.SetComponents
{
	public class Component_InterpolateData : GH_Component
	{
		/// <summary>
		/// The explicit numbers are what Write stores and what Read maps back, so renumbering a
		/// member changes how files saved earlier are read.
		/// </summary>
		enum Interpolation
		{
			Block = 1,
			Linear = 2,
			Cubic = 3,
			Catmull = 4,
		}

		/// <summary>
		/// Shared state read by every Interpolate overload; only the menu handlers and Read change
		/// it.
		/// </summary>
		private Interpolation m_algorithm = Interpolation.Linear;

		public Component_InterpolateData()
			: base( "Interpolate data", "Interp", "Interpolate a collection of data.", "Maths", "Util" )
		{
			// Sets the label for the default Linear mode so it shows before any menu click or file
			// read.
			UpdateMessage();
		}


		public override GH_Exposure Exposure
		{
			get
			{
				return GH_Exposure.tertiary;
			}
		}

		public override Guid ComponentGuid
		{
			get
			{
				// Grasshopper identifies the component by this value in saved documents, so it has
				// to stay fixed.
				return new Guid( "{E168FF6B-E5C0-48f1-B831-F6996BF3B459}" );
			}
		}

		protected override Bitmap Icon
		{
			get
			{
				return Resources.InterpolateData_24x24;
			}
		}


		protected override void RegisterInputParams( GH_InputParamManager pManager )
		{
			// List access hands the whole list to one solve; items may be of different types and
			// are reconciled in SolveInstance.
			pManager.AddGenericParameter( "Data", "D", "Data to interpolate (simple data types only).", GH_ParamAccess.list );
			pManager.AddNumberParameter( "Parameter", "t", "Normalised interpolation parameter.", GH_ParamAccess.item );
		}

		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddGenericParameter( "Value", "V", "Interpolated value.", GH_ParamAccess.item );
		}


		protected override void SolveInstance( IGH_DataAccess DA )
		{
			List<IGH_QuickCast> d = new List<IGH_QuickCast>();
			double t = 0.0;

			// If either input yields no data the solve ends and the output stays empty.
			if( !DA.GetDataList( 0, d ) ) { return; }
			if( !DA.GetData( 1, ref t ) ) { return; }

			// Walks backwards so that RemoveAt does not shift items that have not been visited
			// yet.
			for( int i=d.Count-1; i>=0; i-- )
			{
				if( d[i] == null )
					d.RemoveAt( i );
			}

			// This also catches a list whose items were all null.
			if( d.Count == 0 )
			{
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Interpolation data must consist of at least one value" );
				return;
			}
			// With one value there is no segment to blend, so the value is passed through
			// unchanged, whatever the parameter.
			if( d.Count == 1 )
			{
				AddRuntimeMessage( GH_RuntimeMessageLevel.Warning, "A single value cannot be interpolated" );
				DA.SetData( 0, d[0] );
				return;
			}

			// Booleans are widened at once so they are sampled as 0 and 1 integers. For example,
			// [true, 2, 3.5] starts as int, stays int at 2 and widens to num at 3.5.
			GH_QuickCastType qt = d[0].QC_Type;
			if( qt == GH_QuickCastType.@bool ) { qt = GH_QuickCastType.@int; }

			for( int i=1; i<d.Count; i++ )
			{
				GH_QuickCastType ct = d[i].QC_Type;

				if( ct == qt ) { continue; }

				switch( qt )
				{
				case GH_QuickCastType.@bool:    // Mismatch after boolean? Upgrade to integer or number
					if( ct == GH_QuickCastType.@int ) { qt = GH_QuickCastType.@int; continue; }
					if( ct == GH_QuickCastType.num ) { qt = GH_QuickCastType.num; continue; }
					break;

				case GH_QuickCastType.@int:     // Mismatch after integer? Upgrade to number
					if( ct == GH_QuickCastType.@bool ) { continue; }
					if( ct == GH_QuickCastType.num ) { qt = GH_QuickCastType.num; continue; }
					break;

				case GH_QuickCastType.num:      // Mismatch after number? Booleans and integers fit
					if( ct == GH_QuickCastType.@bool ) { continue; }
					if( ct == GH_QuickCastType.@int ) { continue; }
					break;

				// qt keeps the first item's kind, so a list that starts with a point turns later
				// vectors into points through QC_Pt, and the reverse when it starts with a vector.
				case GH_QuickCastType.pt:       // Points and vectors mix
					if( ct == GH_QuickCastType.vec ) { continue; }
					break;

				case GH_QuickCastType.vec:      // Vectors and points mix
					if( ct == GH_QuickCastType.pt ) { continue; }
					break;
				}

				// Any pairing the switch above does not accept ends the solve with no output.
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Only lists of similar data types can be interpolated" );
				return;
			}

			// A common type with no case here, such as text, leaves the output unset without a
			// message.
			switch( qt )
			{
			case GH_QuickCastType.@int:     // Interpolate integers
				List<int> ints = new List<int>();
				// QC_Int also serves the booleans and integers that were accepted under the int
				// type.
				foreach( var i in d ) { ints.Add( i.QC_Int() ); }
				DA.SetData( 0, Interpolate( ints, t ) );
				break;

			case GH_QuickCastType.num:      // Interpolate numbers
				List<double> nums = new List<double>();
				foreach( var n in d ) { nums.Add( n.QC_Num() ); }
				DA.SetData( 0, Interpolate( nums, t ) );
				break;

			case GH_QuickCastType.interval: // Interpolate intervals
				List<Interval> intervals = new List<Interval>();
				foreach( var i in d ) { intervals.Add( i.QC_Interval() ); }
				DA.SetData( 0, Interpolate( intervals, t ) );
				break;

			case GH_QuickCastType.pt:       // Interpolate points
				List<Point3d> points = new List<Point3d>();
				foreach( var p in d ) { points.Add( p.QC_Pt() ); }
				DA.SetData( 0, Interpolate( points, t ) );
				break;

			case GH_QuickCastType.vec:      // Interpolate vectors
				List<Vector3d> vectors = new List<Vector3d>();
				foreach( var v in d ) { vectors.Add( v.QC_Vec() ); }
				DA.SetData( 0, Interpolate( vectors, t ) );
				break;

			case GH_QuickCastType.col:      // Interpolate colors
				List<Color> colors = new List<Color>();
				foreach( var c in d ) { colors.Add( c.QC_Col() ); }
				DA.SetData( 0, Interpolate( colors, t ) );
				break;
			}
		}


		#region Interpolation

		/// <summary>
		/// Sample block value between two endpoints
		/// </summary>
		/// <param name="v0">X start point</param>
		/// <param name="v1">Y end point</param>
		/// <param name="t">Sample location [0.0,1.0]</param>
		/// <returns>Interpolated value</returns>

		double SampleBlock( double v0, double v1, double t )
		{
			// A local parameter of exactly 0.5 still returns the start value, so the switch to v1
			// happens only past the midpoint.
			if( t <= 0.5 ) { return v0; } else { return v1; }
		}

		/// <summary>
		/// Sample linear value between two endpoints
		/// </summary>
		/// <param name="v0">X start point</param>
		/// <param name="v1">Y end point</param>
		/// <param name="t">Sample location [0.0,1.0]</param>
		/// <returns>Interpolated value</returns>

		double SampleLinear( double v0, double v1, double t )
		{
			// At t = 0 this gives v0 and at t = 1 it gives v1; for example, v0 = 2, v1 = 6, t =
			// 0.25 gives 1.5 + 1.5 = 3.
			return (v0 * (1.0 - t)) + (v1 * (t));
		}

		/// <summary>
		/// Sample cubic value between four endpoints(first and final ones)
		/// </summary>
		/// <param name="v00">First endpoint value</param>
		/// <param name="v0">Start value</param>
		/// <param name="v1">End value</param>
		/// <param name="v11">Final endpoint value</param>
		/// <param name="t">Sample location [0.0,1.0]</param>
		/// <returns>Interpolated value</returns>

		double SampleCubic( double v00, double v0, double v1, double v11, double t )
		{
			// The polynomial gives v0 at t = 0 and a0+a1+a2+a3 = v1 at t = 1. For example,
			// v00..v11 = 0,1,2,3 give a0 = 2, a1 = -3, a2 = 2, a3 = 1, so t = 0.5 yields 0.25 -
			// 0.75 + 1 + 1 = 1.5.
			double a0 = v11 - v1 - v00 + v0;
			double a1 = v00 - v0 - a0;
			double a2 = v1 - v00;
			double a3 = v0;
			return ((a0 * (t * t * t)) + (a1 * (t * t)) + (a2 * (t)) + (a3));
		}

		/// <summary>
		/// Sample catmull value between four endpoints(first and final ones)
		/// </summary>
		/// <param name="v00">First endpoint value</param>
		/// <param name="v0">Start value</param>
		/// <param name="v1">End value</param>
		/// <param name="v11">Final endpoint value</param>
		/// <param name="t">Sample location [0.0,1.0]</param>
		/// <returns>Interpolated value</returns>

		double SampleCatmull( double v00, double v0, double v1, double v11, double t )
		{
			// These are the Catmull-Rom coefficients, with a tangent at v0 of (v1 - v00)/2. For
			// evenly spaced 0,1,2,3, a0 and a1 are 0 and a2 is 1, so t = 0.5 yields 1.5.
			double a0 = (-0.5 * v00) + (+1.5 * v0) + (-1.5 * v1) + (+0.5 * v11);
			double a1 = (+1.0 * v00) + (-2.5 * v0) + (+2.0 * v1) + (-0.5 * v11);
			double a2 = (-0.5 * v00) + (+0.0 * v0) + (+0.5 * v1) + (+0.0 * v11);
			double a3 = v0;
			return ((a0 * (t * t * t)) + (a1 * (t * t)) + (a2 * (t)) + (a3));
		}

		#endregion


		#region Values

		/// <summary>
		/// Interpolate a list of numbers along a bezier curve
		/// </summary>
		/// <param name="values">Values to interpolate between</param>
		/// <param name="parameter">Normalised interpolation parameter</param>
		/// <returns>Interpolated value</returns>

		double Interpolate( List<double> values, double parameter )
		{
			// Maps the normalised parameter onto segment space. For example, 5 values give n = 4,
			// and parameter 0.3 gives t = 1.2, which lies in segment u = 1 at local position 0.2.
			int n = values.Count - 1;
			double 
			t = parameter * n;

			// A scaled parameter outside the int range, or NaN, makes Convert.ToInt32 throw an
			// OverflowException.
			int u = Convert.ToInt32( Math.Floor( t ) );
			// Parameters below 0 clamp to the first value, and 1 or more clamps to the last. This
			// keeps u + 1 inside the list in every case below.
			if( u < 0 ) return values[0];
			if( u >= n ) return values[n];

			switch( m_algorithm )
			{
			case Interpolation.Block:
				// t - u is the position inside the segment, in the range [0, 1).
				double v0 = values[u];
				double v1 = values[u + 1];
				return SampleBlock( v0, v1, t - u );

			case Interpolation.Linear:
				double v2 = values[u];
				double v3 = values[u + 1];
				return SampleLinear( v2, v3, t - u );

			case Interpolation.Cubic:
			{
				double v4 = values[u];
				double v5 = values[u + 1];

				double v6 = 0.0, v7 = 0.0;
				// A missing neighbour at either end is mirrored through the end sample. For values
				// [1, 3] this gives v6 = 1 - 2 = -1 and v7 = 3 + 2 = 5, so the end segment keeps
				// its slope.
				if( u <= 0 ) v6 = v4 - (v5 - v4); else v6 = values[u - 1];
				if( u >= n - 1 ) v7 = v5 - (v4 - v5); else v7 = values[u + 2];

				return SampleCubic( v6, v4, v5, v7, t - u );
			}

			case Interpolation.Catmull:
			{
				double v4 = values[u];
				double v5 = values[u + 1];

				double v6 = 0.0, v7 = 0.0;
				if( u <= 0 ) v6 = v4 - (v5 - v4); else v6 = values[u - 1];
				if( u >= n - 1 ) v7 = v5 - (v4 - v5); else v7 = values[u + 2];

				return SampleCatmull( v6, v4, v5, v7, t - u );
			}

			// Reached only if m_algorithm holds a value outside the enum.
			default:
				return 0.0;
			}
		}

		/// <summary>
		/// Interpolate a list of number along a bezier curve
		/// </summary>
		/// <param name="values">Values to interpolate between</param>
		/// <param name="parameter">Normalised interpolation parameter</param>
		/// <returns>Interpolated value</returns>

		int Interpolate( List<int> values, double parameter )
		{
			// Samples in double and rounds with Convert.ToInt32, which rounds halves to even.
			// Linear [1, 2] at 0.5 gives 1.5, which rounds to 2, while [2, 3] gives 2.5, which
			// rounds to 2.
			int n = values.Count - 1;
			double
			t = parameter * n;

			int u = Convert.ToInt32( Math.Floor( t ) );
			if( u < 0 ) return values[0];
			if( u >= n ) return values[n];

			switch( m_algorithm )
			{
			case Interpolation.Block:
				double v0 = values[u];
				double v1 = values[u + 1];
				return Convert.ToInt32( SampleBlock( v0, v1, t - u ) );

			case Interpolation.Linear:
				double v2 = values[u];
				double v3 = values[u + 1];
				return Convert.ToInt32( SampleLinear( v2, v3, t - u ) );

			case Interpolation.Cubic:
			{
				double v4 = values[u];
				double v5 = values[u + 1];

				double v6 = 0.0, v7 = 0.0;
				if( u <= 0 ) v6 = v4 - (v5 - v4); else v6 = values[u - 1];
				if( u >= n - 1 ) v7 = v5 - (v4 - v5); else v7 = values[u + 2];

				return Convert.ToInt32( SampleCubic( v6, v4, v5, v7, t - u ) );
			}

			case Interpolation.Catmull:
			{
				double v4 = values[u];
				double v5 = values[u + 1];

				double v6 = 0.0, v7 = 0.0;
				if( u <= 0 ) v6 = v4 - (v5 - v4); else v6 = values[u - 1];
				if( u >= n - 1 ) v7 = v5 - (v4 - v5); else v7 = values[u + 2];

				return Convert.ToInt32( SampleCatmull( v6, v4, v5, v7, t - u ) );
			}

			default:
				return 0;
			}
		}

		#endregion


		#region Geometry

		/// <summary>
		/// Interpolate a list of points along a bezier curve
		/// </summary>
		/// <param name="values">Values to interpolate between</param>
		/// <param name="parameter">Normalised interpolation parameter</param>
		/// <returns>Interpolated value</returns>

		Point3d Interpolate( List<Point3d> values, double parameter )
		{
			int n = values.Count - 1;
			double
			t = parameter * n;

			int u = Convert.ToInt32( Math.Floor( t ) );
			if( u < 0 ) return values[0];
			if( u >= n ) return values[n];

			switch( m_algorithm )
			{
			case Interpolation.Block:
				Point3d p0 = values[u];
				Point3d p1 = values[u + 1];
				// Each coordinate is sampled independently with the same local parameter, so every
				// axis switches at the same place.
				double x0 = SampleBlock( p0.X, p1.X, t - u );
				double y0 = SampleBlock( p0.Y, p1.Y, t - u );
				double z0 = SampleBlock( p0.Z, p1.Z, t - u );
				return new Point3d( x0, y0, z0 );

			case Interpolation.Linear:
				Point3d p2 = values[u];
				Point3d p3 = values[u + 1];
				double x1 = SampleLinear( p2.X, p3.X, t - u );
				double y1 = SampleLinear( p2.Y, p3.Y, t - u );
				double z1 = SampleLinear( p2.Z, p3.Z, t - u );
				return new Point3d( x1, y1, z1 );

			case Interpolation.Cubic:
			{
				Point3d p4 = values[u];
				Point3d p5 = values[u + 1];

				Point3d p6 = Point3d.Origin, p7 = Point3d.Origin;
				// Point minus point gives a vector, and point minus vector gives the mirrored
				// point, 2*p4 - p5.
				if( u <= 0 ) p6 = p4 - (p5 - p4); else p6 = values[u - 1];
				if( u >= n - 1 ) p7 = p5 - (p4 - p5); else p7 = values[u + 2];

				double x2 = SampleCubic( p6.X, p4.X, p5.X, p7.X, t - u );
				double y2 = SampleCubic( p6.Y, p4.Y, p5.Y, p7.Y, t - u );
				double z2 = SampleCubic( p6.Z, p4.Z, p5.Z, p7.Z, t - u );
				return new Point3d( x2, y2, z2 );
			}

			case Interpolation.Catmull:
			{
				Point3d p4 = values[u];
				Point3d p5 = values[u + 1];

				Point3d p6 = Point3d.Origin, p7 = Point3d.Origin;
				if( u <= 0 ) p6 = p4 - (p5 - p4); else p6 = values[u - 1];
				if( u >= n - 1 ) p7 = p5 - (p4 - p5); else p7 = values[u + 2];

				double x2 = SampleCatmull( p6.X, p4.X, p5.X, p7.X, t - u );
				double y2 = SampleCatmull( p6.Y, p4.Y, p5.Y, p7.Y, t - u );
				double z2 = SampleCatmull( p6.Z, p4.Z, p5.Z, p7.Z, t - u );
				return new Point3d( x2, y2, z2 );
			}

			default:
				return Point3d.Origin;
			}
		}


		/// <summary>
		/// Interpolate a list of vectors along a bezier curve
		/// </summary>
		/// <param name="values">Values to interpolate between</param>
		/// <param name="parameter">Normalised interpolation parameter</param>
		/// <returns>Interpolated value</returns>

		Vector3d Interpolate( List<Vector3d> values, double parameter )
		{
			int n = values.Count - 1;
			double
			t = parameter * n;

			int u = Convert.ToInt32( Math.Floor( t ) );
			if( u < 0 ) return values[0];
			if( u >= n ) return values[n];

			switch( m_algorithm )
			{
			case Interpolation.Block:
				Vector3d v0 = values[u];
				Vector3d v1 = values[u + 1];
				double x0 = SampleBlock( v0.X, v1.X, t - u );
				double y0 = SampleBlock( v0.Y, v1.Y, t - u );
				double z0 = SampleBlock( v0.Z, v1.Z, t - u );
				return new Vector3d( x0, y0, z0 );

			case Interpolation.Linear:
				Vector3d v2 = values[u];
				Vector3d v3 = values[u + 1];
				double x1 = SampleLinear( v2.X, v3.X, t - u );
				double y1 = SampleLinear( v2.Y, v3.Y, t - u );
				double z1 = SampleLinear( v2.Z, v3.Z, t - u );
				return new Vector3d( x1, y1, z1 );

			case Interpolation.Cubic:
			{
				Vector3d v4 = values[u];
				Vector3d v5 = values[u + 1];

				Vector3d v6 = Vector3d.Zero, v7 = Vector3d.Zero;
				// Same mirroring as for points, done with vector arithmetic.
				if( u <= 0 ) v6 = v4 - (v5 - v4); else v6 = values[u - 1];
				if( u >= n - 1 ) v7 = v5 - (v4 - v5); else v7 = values[u + 2];

				double x2 = SampleCubic( v6.X, v4.X, v5.X, v7.X, t - u );
				double y2 = SampleCubic( v6.Y, v4.Y, v5.Y, v7.Y, t - u );
				double z2 = SampleCubic( v6.Z, v4.Z, v5.Z, v7.Z, t - u );
				return new Vector3d( x2, y2, z2 );
			}

			case Interpolation.Catmull:
			{
				Vector3d v4 = values[u];
				Vector3d v5 = values[u + 1];

				Vector3d v6 = Vector3d.Zero, v7 = Vector3d.Zero;
				if( u <= 0 ) v6 = v4 - (v5 - v4); else v6 = values[u - 1];
				if( u >= n - 1 ) v7 = v5 - (v4 - v5); else v7 = values[u + 2];

				double x2 = SampleCatmull( v6.X, v4.X, v5.X, v7.X, t - u );
				double y2 = SampleCatmull( v6.Y, v4.Y, v5.Y, v7.Y, t - u );
				double z2 = SampleCatmull( v6.Z, v4.Z, v5.Z, v7.Z, t - u );
				return new Vector3d( x2, y2, z2 );
			}

			default:
				return Vector3d.Zero;
			}
		}


		/// <summary>
		/// Interpolate a list of intervals along a bezier curve, preserving domain sizes
		/// </summary>
		/// <param name="values">Values to interpolate between</param>
		/// <param name="parameter">Normalised interpolation parameter</param>
		/// <returns>Interpolated value</returns>

		Interval Interpolate( List<Interval> values, double parameter )
		{
			int n = values.Count - 1;
			double
			t = parameter * n;

			int u = Convert.ToInt32( Math.Floor( t ) );
			if( u < 0 ) return values[0];
			if( u >= n ) return values[n];

			switch( m_algorithm )
			{
			case Interpolation.Block:
				Interval i0 = values[u];
				Interval i1 = values[u + 1];
				// Start and end are blended separately, so the result can be a decreasing interval
				// if the samples cross.
				double a0 = SampleBlock( i0.T0, i1.T0, t - u );
				double b0 = SampleBlock( i0.T1, i1.T1, t - u );
				return new Interval( a0, b0 );

			case Interpolation.Linear:
				Interval i2 = values[u];
				Interval i3 = values[u + 1];
				double a1 = SampleLinear( i2.T0, i3.T0, t - u );
				double b1 = SampleLinear( i2.T1, i3.T1, t - u );
				return new Interval( a1, b1 );

			case Interpolation.Cubic:
			{
				Interval i4 = values[u];
				Interval i5 = values[u + 1];

				Interval i6, i7;
				// Both ends of the missing neighbour are mirrored separately, in the same way as
				// for numbers.
				if( u <= 0 )
					i6 = new Interval( i4.T0 - (i5.T0 - i4.T0), i4.T1 - (i5.T1 - i4.T1) );
				else
					i6 = values[u - 1];
				if( u >= n - 1 )
					i7 = new Interval( i5.T0 - (i4.T0 - i5.T0), i5.T1 - (i4.T1 - i5.T1) );
				else
					i7 = values[u + 2];

				double a2 = SampleCubic( i6.T0, i4.T0, i5.T0, i7.T0, t - u );
				double b2 = SampleCubic( i6.T1, i4.T1, i5.T1, i7.T1, t - u );
				return new Interval( a2, b2 );
			}

			case Interpolation.Catmull:
			{
				Interval i4 = values[u];
				Interval i5 = values[u + 1];

				Interval i6, i7;
				if( u <= 0 )
					i6 = new Interval( i4.T0 - (i5.T0 - i4.T0), i4.T1 - (i5.T1 - i4.T1) );
				else
					i6 = values[u - 1];
				if( u >= n - 1 )
					i7 = new Interval( i5.T0 - (i4.T0 - i5.T0), i5.T1 - (i4.T1 - i5.T1) );
				else
					i7 = values[u + 2];

				double a2 = SampleCatmull( i6.T0, i4.T0, i5.T0, i7.T0, t - u );
				double b2 = SampleCatmull( i6.T1, i4.T1, i5.T1, i7.T1, t - u );
				return new Interval( a2, b2 );
			}

			default:
				return new Interval( 0.0, 0.0 );
			}
		}

		#endregion


		#region Colors

		/// <summary>
		/// Interpolate a list of colors along a bezier curve
		/// </summary>
		/// <param name="values">Values to interpolate between</param>
		/// <param name="parameter">Normalised interpolation parameter</param>
		/// <returns>Interpolated value</returns>

		Color Interpolate( List<Color> values, double parameter )
		{
			int n = values.Count - 1;
			double
			t = parameter * n;

			int u = Convert.ToInt32( Math.Floor( t ) );
			if( u < 0 ) return values[0];
			if( u >= n ) return values[n];

			switch( m_algorithm )
			{
			case Interpolation.Block:
				Color c0 = values[u];
				Color c1 = values[u + 1];
				// Alpha, red, green and blue are each sampled as doubles and rounded back into one
				// colour by Col.
				double a0 = SampleBlock( c0.A, c1.A, t - u );
				double r0 = SampleBlock( c0.R, c1.R, t - u );
				double g0 = SampleBlock( c0.G, c1.G, t - u );
				double b0 = SampleBlock( c0.B, c1.B, t - u );
				return Col( a0, r0, g0, b0 );

			case Interpolation.Linear:
				Color c2 = values[u];
				Color c3 = values[u + 1];
				double a1 = SampleLinear( c2.A, c3.A, t - u );
				double r1 = SampleLinear( c2.R, c3.R, t - u );
				double g1 = SampleLinear( c2.G, c3.G, t - u );
				double b1 = SampleLinear( c2.B, c3.B, t - u );
				return Col( a1, r1, g1, b1 );

			case Interpolation.Cubic:
			{
				Color c4 = values[u];
				Color c5 = values[u + 1];

				Color c6, c7;
				// Colours duplicate the end sample for a missing neighbour instead of mirroring
				// it, which keeps that channel's curve flatter at the list ends.
				if( u <= 0 )
					c6 = c4;
				else
					c6 = values[u - 1];
				if( u >= n - 1 ) 
					c7 = c5;
				else
					c7 = values[u + 2];

				// Cubic and Catmull can overshoot past 0 or 255 between samples; Col clamps the
				// result.
				double a2 = SampleCubic( c6.A, c4.A, c5.A, c7.A, t - u );
				double r2 = SampleCubic( c6.R, c4.R, c5.R, c7.R, t - u );
				double g2 = SampleCubic( c6.G, c4.G, c5.G, c7.G, t - u );
				double b2 = SampleCubic( c6.B, c4.B, c5.B, c7.B, t - u );
				return Col( a2, r2, g2, b2 );
			}

			case Interpolation.Catmull:
			{
				Color c4 = values[u];
				Color c5 = values[u + 1];

				Color c6, c7;
				if( u <= 0 )
					c6 = c4;
				else
					c6 = values[u - 1];
				if( u >= n - 1 )
					c7 = c5;
				else
					c7 = values[u + 2];

				double a2 = SampleCatmull( c6.A, c4.A, c5.A, c7.A, t - u );
				double r2 = SampleCatmull( c6.R, c4.R, c5.R, c7.R, t - u );
				double g2 = SampleCatmull( c6.G, c4.G, c5.G, c7.G, t - u );
				double b2 = SampleCatmull( c6.B, c4.B, c5.B, c7.B, t - u );
				return Col( a2, r2, g2, b2 );
			}

			default:
				return Color.Transparent;
			}
		}


		Color Col( double a, double r, double g, double b )
		{
			// Rounds each channel, then clamps it to 0..255. For example, r = 263.4 becomes 263
			// and then 255, and r = -3.6 becomes -4 and then 0.
			double aa= Math.Min( Math.Max( Convert.ToInt32( a ), 0 ), 255 );
			double rr = Math.Min( Math.Max( Convert.ToInt32( r ), 0 ), 255 );
			double gg = Math.Min( Math.Max( Convert.ToInt32( g ), 0 ), 255 );
			double bb = Math.Min( Math.Max( Convert.ToInt32( b ), 0 ), 255 );
			return Color.FromArgb( (int) aa, (int) rr, (int) gg, (int) bb );
		}

		#endregion


		protected override void AppendAdditionalComponentMenuItems( System.Windows.Forms.ToolStripDropDown menu )
		{
			// Adds one checkable item per algorithm; the item that matches m_algorithm shows as
			// checked.
			var bi = Menu_AppendItem( menu, "Block", Menu_BlockClicked, true, m_algorithm == Interpolation.Block );
			bi.ToolTipText = "Block interpolation takes on the value of the nearest sample point";

			var li = Menu_AppendItem( menu, "Linear", Menu_LinearClicked, true, m_algorithm == Interpolation.Linear );
			li.ToolTipText = "Linear interpolation blends between adjacent sample points with constant speed";

			var ci = Menu_AppendItem( menu, "Cubic", Menu_CubicClicked, true, m_algorithm == Interpolation.Cubic );
			ci.ToolTipText = "Cubic interpolation blends between sample points with smooth continuity across samples";

			var ki = Menu_AppendItem( menu, "Catmull", Menu_CatmullClicked, true, m_algorithm == Interpolation.Catmull );
			ki.ToolTipText = "Catmull interpolation is similar to Cubic but overshoots less between samples";
		}

		private void Menu_BlockClicked( object sender, EventArgs e )
		{
			// Clicking the current mode does nothing, so no empty undo step is recorded and no
			// recompute is triggered.
			if( m_algorithm == Interpolation.Block ) { return; }
			// The undo record is taken before the field changes, so undoing restores the previous
			// algorithm.
			RecordUndoEvent( "Interpolation Algorithm" );

			m_algorithm = Interpolation.Block;
			UpdateMessage();
			// Expiring the solution makes Grasshopper rerun SolveInstance with the new algorithm.
			ExpireSolution( true );
		}

		private void Menu_LinearClicked( object sender, EventArgs e )
		{
			if( m_algorithm == Interpolation.Linear ) { return; }
			RecordUndoEvent( "Interpolation Algorithm" );

			m_algorithm = Interpolation.Linear;
			UpdateMessage();
			ExpireSolution( true );
		}

		private void Menu_CubicClicked( object sender, EventArgs e )
		{
			if( m_algorithm == Interpolation.Cubic ) { return; }
			RecordUndoEvent( "Interpolation Algorithm" );

			m_algorithm = Interpolation.Cubic;
			UpdateMessage();
			ExpireSolution( true );
		}

		private void Menu_CatmullClicked( object sender, EventArgs e )
		{
			if( m_algorithm == Interpolation.Catmull ) { return; }
			RecordUndoEvent( "Interpolation Algorithm" );

			m_algorithm = Interpolation.Catmull;
			UpdateMessage();
			ExpireSolution( true );
		}

		private void UpdateMessage()
		{
			// Message is the text shown beneath the component on the canvas.
			switch( m_algorithm )
			{
			case Interpolation.Block:
				Message = "Block";
				break;
			case Interpolation.Linear:
				Message = "Linear";
				break;
			case Interpolation.Cubic:
				Message = "Cubic";
				break;
			case Interpolation.Catmull:
				Message = "Catmull";
				break;

			default:
				Message = null;
				break;
			}
		}

		public override bool Write( GH_IWriter writer )
		{
			// Stores the enum's number, which Read translates back.
			writer.SetInt32( "Interpolation", (int) m_algorithm );
			return base.Write( writer );
		}

		public override bool Read( GH_IReader reader )
		{
			// Starts from Linear, so a stored 2 or any unrecognised number ends up as Linear.
			m_algorithm = Interpolation.Linear;
			switch( reader.GetInt32( "Interpolation" ) )
			{
			case 1: m_algorithm = Interpolation.Block; break;
			case 3: m_algorithm = Interpolation.Cubic; break;
			case 4: m_algorithm = Interpolation.Catmull; break;
			}
			// Refreshes the label, because the mode read from the file can differ from the one set
			// in the constructor.
			UpdateMessage();
			return base.Read( reader );
		}
	}
}
