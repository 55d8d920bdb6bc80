using System;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
	/// <summary>
	/// Each Grasshopper Component must derive from the GH_Component base class.
	/// </summary>
	public class Component_SumSurface : GH_Component
	{
		/// <summary>
		/// Each implementation of GH_Component must provide a public 
		/// constructor without any arguments.
		/// Category represents the Tab in which the component will appear, 
		/// Subcategory the panel. If you use non-existing tab or panel names, 
		/// new tabs/panels will automatically be created.
		/// </summary>
		public Component_SumSurface() : base(
			"Sum Surface",
			"SumSrf",
			"Create a sum surface from two edge curves.",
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
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddBrepParameter( "Surface", "S", "BRep representing the sum-surface", GH_ParamAccess.item );
		}

		/// <summary>
		/// Gets the data, computes the requested data and sets the resulting outputs.
		/// </summary>
		/// <param name="DA"></param>
		protected override void SolveInstance( IGH_DataAccess DA )
		{
			Curve a = null;
			Curve b = null;

			if( !DA.GetData( 0, ref a ) )
				return;

			if( !DA.GetData( 1, ref b ) )
				return;

			var sumSrf = SumSurface.Create( a, b );
			// A failed sum surface leaves the output empty with no message.
			if( sumSrf == null )
				return;

			var bRep = sumSrf.ToBrep();
			// Splits faces at creases so each face stays smooth when either curve has kinks.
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
				return new Guid( "{5E33C760-ADCD-4235-B1DD-05CF72EB7A38}" );
			}
		}

		/// <summary>
		/// Gets the icon used to represent this component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon
		{
			get { return Resources.SumSurface_24x24; }
		}
	}
}
