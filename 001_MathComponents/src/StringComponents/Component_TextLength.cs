/*
 * Grasshopper component that takes one text item and outputs its character count as an integer;
 * when the text arrives as null, it outputs 0 instead of a count.
 */
using System;
using MathComponents.Properties;
using Grasshopper.Kernel;

namespace MathComponents.StringComponents
{
	public class Component_TextLength : GH_Component
	{
		public Component_TextLength()
			: base( "Text Length", "Len", "Get the length (character count) of some text", "Sets", "Text" )
		{
		}

		public override GH_Exposure Exposure
		{
			// The obscure flag is combined with primary on the same panel section.
			get { return GH_Exposure.primary | GH_Exposure.obscure; }
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Resources.StringLength_24x24;
			}
		}

		public override Guid ComponentGuid
		{
			get
			{
				// Grasshopper identifies the component by this value in saved documents.
				return new Guid( "{DCA05F6F-E3D9-42e3-B3BB-EB20363FB335}" );
			}
		}

		protected override void RegisterInputParams( GH_InputParamManager pManager )
		{
			pManager.AddTextParameter( "Text", "T", "Text to measure.", GH_ParamAccess.item );
		}

		protected override void RegisterOutputParams( GH_OutputParamManager pManager )
		{
			pManager.AddIntegerParameter( "Length", "L", "Number of characters", GH_ParamAccess.item );
		}

		protected override void SolveInstance( IGH_DataAccess DA )
		{
			string s = null;
			if( !DA.GetData<string>( 0, ref s ) ) { return; }

			// A null string yields 0, so the output still gets a value.
			if( s == null ) { DA.SetData( 0, 0 ); return; }

			// Length counts UTF-16 code units, so a character outside the Basic Multilingual Plane
			// counts as 2.
			DA.SetData( 0, s.Length );
		}
	}
}
