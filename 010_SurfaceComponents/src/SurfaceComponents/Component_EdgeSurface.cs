using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
	/// <summary>
	/// Each Grasshopper Component must derive from the GH_Component base class.
	/// </summary>
	public class Component_EdgeSurface : GH_Component
	{
		/// <summary>
		/// Each implementation of GH_Component must provide a public 
		/// constructor without any arguments.
		/// Category represents the Tab in which the component will appear, 
		/// Subcategory the panel. If you use non-existing tab or panel names, 
		/// new tabs/panels will automatically be created.
		/// </summary>
		public Component_EdgeSurface() : base(
			"Edge Surface",
			"EdgeSrf",
			"Create a surface from two, three or four edge curves.",
			"Surface",
			"Freeform" )
		{
		}

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams( GH_InputParamManager pManager )
		{
			pManager.AddCurveParameter( "Curve A", "A", "First curve", GH_ParamAccess.item );
			pManager.AddCurveParameter( "Curve B", "B", "Second curve", GH_ParamAccess.item );
			// Two to four curves are accepted; missing optional curves stay null and are simply
			// not added.
			pManager.AddCurveParameter( "Curve C", "C", "Optional Third curve", GH_ParamAccess.item );
			pManager.AddCurveParameter( "Curve D", "D", "Optional Fourth curve", GH_ParamAccess.item );

			( pManager )[2].Optional = true;
			( pManager )[3].Optional = true;
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddBrepParameter( "Surface", "S", "Brep representing the edge-surface", GH_ParamAccess.item );
		}

		/// <summary>
		/// Gets the data, computes the requested data and sets the resulting outputs.
		/// </summary>
		/// <param name="DA"></param>
		protected override void SolveInstance( IGH_DataAccess DA )
		{
			Rhino.Geometry.Curve curve1 = null;
			Rhino.Geometry.Curve curve2 = null;

			if( !DA.GetData( 0, ref curve1 ) )
				return;

			if( !DA.GetData( 1, ref curve2 ) )
				return;

			Rhino.Geometry.Curve curve3 = null;
			Rhino.Geometry.Curve curve4 = null;

			DA.GetData( 2, ref curve3 );
			DA.GetData( 3, ref curve4 );

			var crvList = new List<Rhino.Geometry.Curve>();
			crvList.Add( curve1 );
			// The list order follows input order A, B, C, D, and the edge surface is built from
			// that order.
			crvList.Add( curve2 );

			if( curve3 != null )
				crvList.Add( curve3 );

			if( curve4 != null )
				crvList.Add( curve4 );

			var bRep = Brep.CreateEdgeSurface( crvList );
			// A failed edge surface leaves the output empty with no message.
			if( bRep == null )
				return;

			bRep.Faces.SplitKinkyFaces();
			DA.SetData( 0, bRep );
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
		}

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid
		{
			get
			{
				return new Guid( "{36132830-E2EF-4476-8EA1-6A43922344F0}" );
			}
		}

		/// <summary>
		/// Gets the icon used to represent this component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon
		{
			get { return Resources.EdgeSurface_24x24; }
		}
	}
}
