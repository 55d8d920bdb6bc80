using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Collections;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
	/// <summary>
	/// Each Grasshopper Component must derive from the GH_Component base class.
	/// </summary>
	public class Component_BoundarySurfaces : GH_Component
	{
		/// <summary>
		/// Each implementation of GH_Component must provide a public 
		/// constructor without any arguments.
		/// Category represents the Tab in which the component will appear, 
		/// Subcategory the panel. If you use non-existing tab or panel names, 
		/// new tabs/panels will automatically be created.
		/// </summary>
		public Component_BoundarySurfaces() : base(
			"Boundary Surfaces",
			"Boundary",
			"Create planar surfaces from a collection of boundary edge curves.",
			"Surface",
			"Freeform" )
		{
		}

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams( GH_InputParamManager pManager )
		{
			pManager.AddCurveParameter( "Edges", "E", "Boundary curves", GH_ParamAccess.list );
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddSurfaceParameter( "Surfaces", "S", "Resulting boundary surfaces", GH_ParamAccess.list );
		}

		/// <summary>
		/// Gets the data, computes the requested data and sets the resulting outputs.
		/// </summary>
		/// <param name="DA"></param>
		protected override void SolveInstance( IGH_DataAccess DA )
		{
			#region input

			List<Grasshopper.Kernel.Types.GH_Curve> crvList = new List<Grasshopper.Kernel.Types.GH_Curve>();

			if( !DA.GetDataList( 0, crvList ) )
				return;

			if( crvList == null )
				return;

			if( crvList.Count == 0 )
				return;

			CurveList curves = new CurveList();

			foreach( var curve in crvList )
			{
				if( curve == null )
					continue;

				// Null entries are skipped, so the list can end up shorter than the input.
				curves.Add( curve.Value );
			}

			if( curves.Count == 0 )
			{
				AddRuntimeMessage( GH_RuntimeMessageLevel.Warning, "All curves failed to load" );
				return;
			}

			#endregion

			// A single closed convex 3 or 4 sided polyline becomes a corner point surface instead
			// of a trimmed planar Brep; anything else, or a failed build, falls through to
			// CreatePlanarBreps.
			if( curves.Count == 1 )
			{
				Polyline pl = ToPolyline( curves[0] );
				if( pl != null )
				{
					switch( pl.SegmentCount )
					{
						case 3:
							var b3 = Brep.CreateFromCornerPoints( pl[0], pl[1], pl[2], DocumentTolerance() );
							if( b3 != null )
							{
								DA.SetDataList( 0, new[] { b3 } );
								return;
							}
							break;

						case 4:
							var b4 = Brep.CreateFromCornerPoints( pl[0], pl[1], pl[2], pl[3], DocumentTolerance() );
							if( b4 != null )
							{
								DA.SetDataList( 0, new[] { b4 } );
								return;
							}
							break;
					}
				}
			}

			var breps = Brep.CreatePlanarBreps( curves );
			if( breps == null )
			{
				AddRuntimeMessage( GH_RuntimeMessageLevel.Warning, "Planar surface routine returned no results" );
				return;
			}

			DA.SetDataList( 0, breps );
		}

		private Polyline ToPolyline( Rhino.Geometry.Curve curve )
		{
			if( curve == null )
				return null;

			var plane = Plane.WorldXY;
			// Planarity is checked at twice the document tolerance, looser than the segment
			// reduction below.
			if( !curve.TryGetPlane( out plane, 2 * DocumentTolerance() ) )
				return null;

			Polyline pl = null;
			if( !curve.TryGetPolyline( out pl ) )
				return null;

			if( !pl.IsClosed )
				return null;

			// Projecting onto the fitted plane removes small out-of-plane drift before corners are
			// counted.
			pl.Transform( Rhino.Geometry.Transform.PlanarProjection( plane ) );
			// Collinear segments within a tenth of the tolerance are merged, so a square with a
			// midpoint vertex counts as 4 segments.
			pl.ReduceSegments( 0.1 * DocumentTolerance() );

			if( pl.SegmentCount < 3 )
				return null;

			if( pl.SegmentCount > 4 )
				return null;

			List<Int32> optimalIndices = new List<Int32>();
			Grasshopper.Kernel.Geometry.Node2List nodes = new Grasshopper.Kernel.Geometry.Node2List();
			// The last point repeats the first on a closed polyline and is left out.
			for( int i = 0; i <= pl.Count - 2; i++ )
			{
				double u = 0.0;
				double v = 0.0;

				plane.ClosestParameter( pl[i], out u, out v );
				nodes.Append( new Grasshopper.Kernel.Geometry.Node2( u, v ) );
			}

			if( !Grasshopper.Kernel.Geometry.ConvexHull.Solver.Compute( nodes, optimalIndices ) )
				return null;

			// Every vertex must lie on the convex hull; a concave quad has 3 hull points against 4
			// segments and is rejected.
			if( optimalIndices.Count != pl.SegmentCount )
				return null;

			return pl;
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.tertiary; }
		}

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid
		{
			get
			{
				return new Guid( "{D51E9B65-AA4E-4fd6-976C-CEF35D421D05}" );
			}
		}

		/// <summary>
		/// Gets the icon used to represent this component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon
		{
			get { return Resources.PlanarSrf_24x24; }
		}

		/// <summary>
		/// Gets a collection of unlocalized keywords that can help users find this object.
		/// </summary>
		public override IEnumerable<string> Keywords
		{
			get
			{
				return new[] { "Planar", "Srf" };
			}
		}
	}
}
