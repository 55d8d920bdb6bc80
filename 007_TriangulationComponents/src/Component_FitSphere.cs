using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Rhino.Collections;

namespace TriangulationComponents
{
	/// <summary>
	/// This component fits a sphere to a collection of points
	/// </summary>
	public class Component_FitSphere : GH_Component
	{
		/// <summary>
		/// Each implementation of GH_Component must provide a public 
		/// constructor without any arguments.
		/// Category represents the Tab in which the component will appear, 
		/// Subcategory the panel. If you use non-existing tab or panel names, 
		/// new tabs/panels will automatically be created.
		/// </summary>
		public Component_FitSphere()
			: base( "Sphere Fit", "SFit",
					"Fit a sphere to a 3D collection of points",
					"Surface", "Primitive" )
		{ }

		/// <summary>
		/// This is the ordered place to register all input parameters for this component
		/// </summary>
		protected override void RegisterInputParams( GH_InputParamManager pManager )
		{
			pManager.AddPointParameter( "Points", "P", "Points to fit", GH_ParamAccess.list );
		}

		/// <summary>
		/// This is the ordered place to register all output parameters for this component
		/// </summary>
		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddPointParameter( "Center", "C", "Center of fitted sphere", GH_ParamAccess.item );
			pManager.AddNumberParameter( "Radius", "R", "Radius of fitted sphere", GH_ParamAccess.item );
			pManager.AddSurfaceParameter( "Sphere", "S", "Sphere surface", GH_ParamAccess.item );
		}

		public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }

		protected override System.Drawing.Bitmap Icon { get { return Resources.SphereFit_24x24; } }

		public override Guid ComponentGuid { get { return new Guid( "{E7FFB3AF-2D77-4804-A260-755308BF8285}" ); } }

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
			// Three is the minimum accepted here, while the facet dome asks for four.
			if ( cleanPoints.Count < 3 ) {
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Insufficient points for sphere fit. You need at least three." );
				return;
			}

			var pointlist = new Point3dList( cleanPoints.Count );

			// Iterates the original list and skips nulls, which gives the same points as
			// cleanPoints.
			foreach ( var pt in points ) {
				if ( pt == null )
					continue;
				pointlist.Add( pt.Value );
			}

			var sphere = Sphere.FitSphereToPoints( pointlist );
			if ( sphere.IsValid ) {
				// A fit may come back valid but degenerate; this guard keeps all three outputs
				// unset in that case.
				if (sphere.Radius < RhinoMath.SqrtEpsilon) {
					AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Sphere fit has invalid radius" );
				} else {
					DA.SetData( 0, sphere.Center );
					DA.SetData( 1, sphere.Radius );
					DA.SetData( 2, sphere );
				}
			} else {
				AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Sphere could not be fitted" );
			}
		}
	}
}
