using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Drawing;
using Grasshopper.Kernel.Geometry.Voronoi;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel.Geometry;
using Plane = Rhino.Geometry.Plane;
using Rhino.Collections;

namespace TriangulationComponents
{
	/// <summary>
	/// This component creates a facetted dome from points
	/// </summary>
	public class Component_FacetDome : GH_Component
	{
		/// <summary>
		/// Each implementation of GH_Component must provide a public 
		/// constructor without any arguments.
		/// Category represents the Tab in which the component will appear, 
		/// Subcategory the panel. If you use non-existing tab or panel names, 
		/// new tabs/panels will automatically be created.
		/// </summary>
		public Component_FacetDome()
			: base( "Facet Dome", "Facet",
					"Create a facetted dome",
					"Mesh", "Triangulation" )
		{ }

		public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }

		public override Guid ComponentGuid
		{
			// Changing this GUID makes Grasshopper treat the component as a different one, so
			// saved definitions no longer find it.
			get { return new Guid( "{190C0070-8CBF-4347-94C2-D84BBB488D55}" ); }
		}

		protected override Bitmap Icon {
			get {
				return Resources.FacetDome_24x24;
			}
		}

		/// <summary>
		/// This is the ordered place to register all input parameters for this component
		/// </summary>
		protected override void RegisterInputParams( GH_Component.GH_InputParamManager pManager )
		{
			pManager.AddPointParameter( "Points", "P", "Points on dome that describe the facet centers", GH_ParamAccess.list );
			pManager.AddBoxParameter( "Box", "B", "Optional bounding box for facet boundary", GH_ParamAccess.item);
            pManager.AddNumberParameter( "Radius", "R", "Optional radius for facets", GH_ParamAccess.item);
			// Box and Radius are optional; when left empty their local defaults in SolveInstance
			// stay in place.
			pManager[1].Optional = true;
			pManager[2].Optional = true;
		}

		/// <summary>
		/// This is the ordered place to register all output parameters for this component
		/// </summary>
		protected override void RegisterOutputParams( GH_Component.GH_OutputParamManager pManager )
		{
			pManager.AddCurveParameter( "Pattern", "P", "Complete facet pattern", GH_ParamAccess.list );
            pManager.AddSurfaceParameter( "Dome", "D", "dome surface", GH_ParamAccess.item );
			pManager.HideParameter( 1 );
		}

		/// <summary>
		/// This is the method that actually does the work
		/// </summary>
		protected override void SolveInstance( IGH_DataAccess DA )
		{
			// Retrieve input data
			var points = new List<GH_Point>();
			if ( !DA.GetDataList( 0, points ) )
				return;

			// Remove any null references from points input
			var cleanPoints = DA.Util_RemoveNullRefs( points );
			// The count is taken after nulls are removed, so a list with many nulls and only three
			// real points is still rejected.
			if ( cleanPoints.Count < 4 ) {
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Insufficient points for pattern. You need at least four." );
				return;
			}

			// Produce a dome
			var pointlist = new Point3dList( points.Count );

			// The sphere is fitted to the non-null points only, but the planes and cells below are
			// indexed over the full input list.
			foreach ( var pt in points )
				if ( pt != null )
					pointlist.Add( pt.Value );

			var dome = Rhino.Geometry.Sphere.FitSphereToPoints(pointlist );
			if ( !dome.IsValid ) {
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Dome could not be fitted" );
				return;
			}

			// A valid sphere can still have a near-zero radius, which would make the surface
			// projection below meaningless.
			if (dome.Radius < RhinoMath.SqrtEpsilon) {
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Dome fit has invalid radius" );
				return;
			}

			var nurbsdome = dome.ToNurbsSurface();
			DA.SetData(1, nurbsdome);

			// Default bounding box to that of the input points
			var box = Box.Unset;
			DA.GetData(1, ref box);
			// With no box supplied, the box is the point bounds grown by its own diagonal, and
			// then by 10 more for each side shorter than 10. For example, a 3 by 4 by 0 extent has
			// a diagonal of 5 and becomes 13 by 14 by 10 before the side checks; every side is
			// then under 10, so the box is inflated three more times.
			if (!box.IsValid) {
				var poi = new Point3dList(points.Count);
				for (int i = 0; i < points.Count; i++)
					if (points[i] != null)
						poi.Add(points[i].Value);
				box = new Box(poi.BoundingBox);
				var diag = box.PointAt(0,0,0).DistanceTo(box.PointAt(1,1,1));
				box.Inflate(diag);
				if (box.X.Length < 10)
					box.Inflate(10);
				if (box.Y.Length < 10)
					box.Inflate(10);
				if (box.Z.Length < 10)
					box.Inflate(10);
			}

			// MinValue stays in place when no radius is given, and SolvePattern reads any negative
			// radius as "straight polyline edges".
			var radius = double.MinValue;
			DA.GetData(2, ref radius);
			
			var planes = new List<Plane>(points.Count);
			// Every input index gets a plane, with an invalid default for null or failed points,
			// so planes[i] always lines up with points[i].
			for ( var i = 0 ; i < points.Count ; i++ ) {
				if ( points[i] == null ) {
					planes.Add( new Plane() );
					continue;
				}

				double u, v;
				if (!nurbsdome.ClosestPoint(points[i].Value, out u, out v)) {
					AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Facet projection onto dome failed");
					planes.Add(new Plane());
					continue;
				}
				var o = nurbsdome.PointAt(u, v);
				var z = nurbsdome.NormalAt(u, v);
				planes.Add(new Plane(o, z));			
			}

			// Solve individual Voronoi cells
			var cells = new List<GH_Curve>();
			// One output per input point, with null entries kept, so Pattern stays index-aligned
			// with Points.
			for ( var i = 0 ; i < points.Count ; i++ ) {

				var cell = SolvePattern( planes, i, box, radius);
	
				if ( cell == null )
					cells.Add( null );
				else
					cells.Add( new GH_Curve( cell ) );
			}

			DA.SetDataList( 0, cells );
		}

		/// <summary>
		/// Builds the cell for planes[index] in that plane's local XY frame. Each other valid plane
		/// is intersected with it, and the 2D cell is sliced by the resulting line. Returns null
		/// when the plane is invalid.
		/// </summary>
		protected Curve SolvePattern( List<Plane> planes, int index, Box box , double radius)
		{
			var plane = planes[index];
			if ( !plane.IsValid )
				return null;

			// Maps world geometry into the local frame of this facet plane, so the cutting lines
			// become 2D.
			var xform = Transform.ChangeBasis(Plane.WorldXY, planes[index]);

			// Build boundary polygon
			var boundary = Component_PlanarVoronoi_OBSOLETE.BoxPlaneBoundary( box, plane );
			var cell2 = new Cell2( new Node2( 0, 0 ), boundary.InternalList );
			var line = new Rhino.Geometry.Line();

			// Cut with neighbours
			for ( var i = 0 ; i < planes.Count ; i++ ) {

				// Don't cut with self
				if ( i == index )
					continue;

				// Ignore invalid planes
				var p = planes[i];
				if ( !p.IsValid )
					continue;

				var operplane = planes[i];
				operplane.Transform(xform);
				// Parallel planes have no intersection line and do not cut this cell.
				if (!Intersection.PlanePlane(Plane.WorldXY, operplane, out line))
					continue;

				var l2 = new Line2(line.From.X, line.From.Y, line.To.X, line.To.Y);

				cell2.Slice(l2);
			}

			Curve cell = null;
			// MaxValue is treated like "no radius", the same as a negative value.
			if (radius < 0 || radius == double.MaxValue)
			{
				cell = new Rhino.Geometry.PolylineCurve(cell2.ToPolyline());
			}
			else
			{
				cell = cell2.ToPolyCurve(radius);
			}

			// This is the inverse mapping, which puts the finished 2D cell back onto the facet
			// plane in world space.
			var xform2 = Transform.ChangeBasis(plane, Plane.WorldXY);
			cell.Transform(xform2);

			return cell;
		}
	}
}
