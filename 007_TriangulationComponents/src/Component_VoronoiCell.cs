using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.Delaunay;
using Rhino.Geometry;
using Rhino.Collections;
using System.Drawing;
using Grasshopper.Kernel.Geometry.Voronoi;

namespace TriangulationComponents
{
	/// <summary>
	/// This component represents a single cell of a regular 3D Voronoi (power diagram)
	/// </summary>
	public class Component_VoronoiCell : GH_Component
	{
		/// <summary>
		/// Each implementation of GH_Component must provide a public 
		/// constructor without any arguments.
		/// Category represents the Tab in which the component will appear, 
		/// Subcategory the panel. If you use non-existing tab or panel names, 
		/// new tabs/panels will automatically be created.
		/// </summary>
		public Component_VoronoiCell()
			: base( "Voronoi Cell", "VCell",
					"Compute a single 3D Voronoi cell",
					"Mesh", "Triangulation" )
		{ }

		protected override Bitmap Icon {
			get {
				return Resources.Voronoi3DCell_24x24;
			}
		}

		public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }

		public override Guid ComponentGuid
		{
			get { return new Guid("{7B181BE1-30E7-4a97-915A-1B461741AEF8}"); }
		}

		/// <summary>
		/// This is the ordered place to register all input parameters for this component
		/// </summary>
		protected override void RegisterInputParams( GH_Component.GH_InputParamManager pManager )
		{
			pManager.AddPointParameter( "Point", "P", "Seed point for voronoi cell", GH_ParamAccess.item );
			pManager.AddPointParameter( "Neighbours", "N", "Neighbour points", GH_ParamAccess.list );
			pManager.AddBoxParameter( "Box", "B", "Optional cell boundary", GH_ParamAccess.item );

			pManager[2].Optional = true;
		}

		/// <summary>
		/// This is the ordered place to register all output parameters for this component
		/// </summary>
		protected override void RegisterOutputParams( GH_Component.GH_OutputParamManager pManager )
		{
			pManager.AddBrepParameter( "Cell", "C", "Voronoi 3D cell", GH_ParamAccess.item );
		}

		/// <summary>
		/// This is the method that actually does the work
		/// </summary>
		protected override void SolveInstance( IGH_DataAccess DA )
		{
			// Retrieve input data
			var seed = Point3d.Unset;
			var neighbours = new List<Point3d>();
			GH_Box boxInput = null;

			// Point and Neighbours are required, so the method stops quietly when either of them
			// has no data.
			if ( !DA.GetData( 0, ref seed ) )
				return;
			if ( !DA.GetDataList( 1, neighbours ) )
				return;

			DA.GetData( 2, ref boxInput );


			// Verify all input
			if ( !seed.IsValid )
				return;

			// The loop runs backwards so that RemoveAt does not shift indices still to be visited.
			// The warning index refers to the list after invalid points later in the list have
			// already been removed.
			for ( int i = neighbours.Count - 1 ; i >= 0 ; i-- ) {
				Point3d p = neighbours[i];
				if ( !p.IsValid ) {
					neighbours.RemoveAt( i );
					continue;
				}

				// An exact duplicate of the seed is dropped, since it would give no usable
				// bisecting plane.
				if ( neighbours[i] == seed ) {
					AddRuntimeMessage( GH_RuntimeMessageLevel.Warning, string.Format( "Coincident point was found at index {0}.", i ) );
					neighbours.RemoveAt( i );
				}
			}

			if ( neighbours.Count == 0 ) {
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "At least a single valid neighbour must be supplied");
				return;
			}

			// Default bounding box to that of the input points
			var box = Box.Unset;
			if ( boxInput != null )
				box = boxInput.Value;
			else {
				var pl = new Point3dList(neighbours);
				// The default box covers the neighbours only, so a seed outside their bounds may
				// produce an empty cell.
				box = new Box( pl.BoundingBox);

				// Coplanar or collinear neighbours give a flat bounding box; a small inflation
				// gives it volume.
				if ( box.Volume == 0 )
					box.Inflate( 0.01, 0.01, 0.01 );
			}
				
			// Solve individual Voronoi cell
			var cell = new Cell3( seed, box);
			
			cell.Slice(neighbours);

			if (cell.Facets.Count == 0) {
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Voronoi cell is empty");
				return;
			}

			var brep = cell.ToBrep();

			// When capping fails, the uncapped brep is rebuilt and output as an open brep rather
			// than nothing.
			if (brep != null && !brep.IsSolid) {
				// Cap planar holes
				var bcap = brep.CapPlanarHoles(DocumentTolerance());
				if (bcap != null)
					brep = bcap;
				else
					brep = cell.ToBrep();
			}

			DA.SetData( 0, brep );
		}
	}
}
