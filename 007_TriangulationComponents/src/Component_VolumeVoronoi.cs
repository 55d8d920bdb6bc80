using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Geometry.Delaunay;
using Rhino.Geometry;
using Grasshopper.Kernel.Geometry;
using Rhino.Collections;
using System.Drawing;
using Grasshopper.Kernel.Geometry.Voronoi;

namespace TriangulationComponents
{
	/// <summary>
	/// This component represents a volumetric (3D) Voronoi (power) diagram
	/// </summary>
	public class Component_VolumeVoronoi : GH_Component
	{
		/// <summary>
		/// Each implementation of GH_Component must provide a public 
		/// constructor without any arguments.
		/// Category represents the Tab in which the component will appear, 
		/// Subcategory the panel. If you use non-existing tab or panel names, 
		/// new tabs/panels will automatically be created.
		/// </summary>
		public Component_VolumeVoronoi()
			: base( "Voronoi 3D", "Voronoi³",
					"Volumetric voronoi diagram for a collection of points",
					"Mesh", "Triangulation" )
		{ }

		protected override Bitmap Icon {
			get {
				return Resources.Voronoi3D_24x24;
			}
		}

		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

		public override Guid ComponentGuid
		{
			get { return new Guid("{BA9BB57A-61CF-4207-A1C4-994E371BA4F9}"); }
		}

		/// <summary>
		/// This is the ordered place to register all input parameters for this component
		/// </summary>
		protected override void RegisterInputParams( GH_Component.GH_InputParamManager pManager )
		{
			pManager.AddPointParameter( "Points", "P", "Points for Voronoi diagram", GH_ParamAccess.list );
			pManager.AddBoxParameter( "Box", "B", "Optional diagram boundary", GH_ParamAccess.item );

			pManager[1].Optional = true;
		}

		/// <summary>
		/// This is the ordered place to register all output parameters for this component
		/// </summary>
		protected override void RegisterOutputParams( GH_Component.GH_OutputParamManager pManager )
		{
			pManager.AddBrepParameter( "Cells", "C", "Cells of the 3D Voronoi diagram", GH_ParamAccess.list );
			pManager.AddBooleanParameter( "Boundary", "B", "List of boolean values indicating for each cell whether " +
																				"it is part of the original boundary", GH_ParamAccess.list );
		}

		/// <summary>
		/// This is the method that actually does the work
		/// </summary>
		protected override void SolveInstance( IGH_DataAccess DA )
		{
			// Retrieve input data
			var points = new List<Point3d>();
			GH_Box boxInput = null;

			if ( !DA.GetDataList( 0, points ) )
				return;

			DA.GetData( 1, ref boxInput );


			// Verify all input
			for ( int i = points.Count - 1 ; i >= 0 ; i-- ) {
				Point3d p = points[i];
				if ( !p.IsValid ) {
					points.RemoveAt( i );
					continue;
				}
			}

			if ( points.Count == 0) {
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "At least a single valid point must be supplied");
				return;
			}

			// Default bounding box to that of the input points
			var box = Box.Unset;
			if (boxInput != null)
				box = boxInput.Value;
			else {
				var pl = new Point3dList(points);
				box = new Box( pl.BoundingBox);

				// A flat bounding box, for example from coplanar points, gets a small thickness so
				// that the cells have volume.
				if ( box.Volume == 0 )
					box.Inflate( 0.01, 0.01, 0.01 );
			}
				

			// Solve individual Voronoi cells in intersection mode
			var cells = new List<GH_Brep>();
			var bounds = new List<GH_Boolean>();

			// Outputs are index-aligned with the cleaned point list, not the raw input, because
			// invalid points were removed above.
			for (int i = 0; i < points.Count; i++)
			{
				var cell = new Cell3(points[i], box);

				try
				{
					var operside = new List<Point3d>(points.Count - 1);
					for (int j = 0; j < points.Count; j++)
					{
						if (i == j)
							continue;

						// Near-coincident pairs are skipped with a fixed 1e-6 distance, not the
						// document tolerance. The warning repeats once for each direction of the
						// pair.
						if (points[i].DistanceTo(points[j]) < 0.000001)
						{
							AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Two coincident points were ignored");
							continue;
						}

						operside.Add(points[j]);
					}

					cell.Slice(operside);
					if (cell.Facets.Count == 0)
					{
						cells.Add(null);
						bounds.Add(null);
					}
					else
					{
						var brep = cell.ToBrep();
						if ( brep != null && !brep.IsSolid) {
							// Cap planar holes
							var bcap = brep.CapPlanarHoles( DocumentTolerance() );
							if ( bcap != null )
								brep = bcap;
						}
						cells.Add( new GH_Brep( brep ) );
						// True when at least one face of the cell comes from the boundary box
						// rather than from a neighbour.
						bounds.Add( new GH_Boolean( cell.BoundaryCount > 0 ) );
					}
				}
				catch (Exception) {
					cells.Add( null );
					bounds.Add( null );
				}
			}

			DA.SetDataList( 0, cells );
			DA.SetDataList( 1, bounds );
		}
	}
}
