using System;

using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry.Collections;

using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
	/// <summary>
	/// Each Grasshopper Component must derive from the GH_Component base class.
	/// </summary>
	public class Component_4PointSurface : GH_Component
	{
		/// <summary>
		/// Each implementation of GH_Component must provide a public 
		/// constructor without any arguments.
		/// Category represents the Tab in which the component will appear, 
		/// Subcategory the panel. If you use non-existing tab or panel names, 
		/// new tabs/panels will automatically be created.
		/// </summary>
		public Component_4PointSurface() : base(
			"4Point Surface",
			"Srf4Pt",
			"Create a surface connecting three or four corner points.",
			"Surface",
			"Freeform" )
		{
		}

		/// <summary>
		/// Registers all the input parameters for this component.
		/// </summary>
		protected override void RegisterInputParams( GH_InputParamManager pManager )
		{
			pManager.AddPointParameter( "Corner A", "A", "First corner", GH_ParamAccess.item );
			pManager.AddPointParameter( "Corner B", "B", "Second corner", GH_ParamAccess.item );
			pManager.AddPointParameter( "Corner C", "C", "Third corner", GH_ParamAccess.item );
			pManager.AddPointParameter( "Corner D", "D", "Optional fourth corner", GH_ParamAccess.item );

			// Only the fourth corner may be missing; without it a triangular surface is made from
			// three points.
			pManager[3].Optional = true;
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddSurfaceParameter( "Surface", "S", "Resulting surface", GH_ParamAccess.item );
		}

		/// <summary>
		/// Gets the data, computes the requested data and sets the resulting outputs.
		/// </summary>
		/// <param name="iData"></param>
		protected override void SolveInstance( IGH_DataAccess iData )
		{
			Point3d a = Point3d.Unset;
			Point3d b = Point3d.Unset;
			Point3d c = Point3d.Unset;
			Point3d d = Point3d.Unset;

			if( !iData.GetData( 0, ref a ) )
				return;

			if( !iData.GetData( 1, ref b ) )
				return;

			if( !iData.GetData( 2, ref c ) )
				return;

			// The result is ignored on purpose: d stays Point3d.Unset when nothing is supplied,
			// and the IsValid test below selects the three point branch.
			iData.GetData( 3, ref d );

			if( !a.IsValid ) return;
			if( !b.IsValid ) return;
			if( !c.IsValid ) return;

			if( d.IsValid )
			{
				LineCurve edgeA = new LineCurve( a, b );
				// The second edge runs d to c so both rulings start on the a-d side, which keeps
				// the surface untwisted for corners given in loop order a, b, c, d.
				LineCurve edgeB = new LineCurve( d, c );
				NurbsSurface srf = NurbsSurface.CreateRuledSurface( edgeA, edgeB );
				iData.SetData( 0, srf );
			}
			else
			{
				// Outputs a Brep on a surface parameter, unlike the NurbsSurface in the four point
				// branch.
				Brep bRep = Brep.CreateFromCornerPoints( a, b, c, DocumentTolerance() );
				iData.SetData( 0, bRep );
			}
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.secondary; }
		}

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid
		{
			get
			{
				return new Guid( "{C77A8B3B-C569-4d81-9B59-1C27299A1C45}" );
			}
		}

		/// <summary>
		/// Gets the icon used to represent this component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon
		{
			get { return Resources.SrfCorners_24x24; }
		}
	}
}
