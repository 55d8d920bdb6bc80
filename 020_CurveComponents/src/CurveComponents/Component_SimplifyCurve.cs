/*
 * Simplifies one curve per solution with RhinoCommon's Curve.Simplify using every simplification
 * option, and reports whether anything changed. Both tolerances are optional and fall back to the
 * document's distance and angle tolerances. A null result from Simplify is read as no change, so
 * the original curve goes out with S set to false.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using DefCurve = CurveComponents.Properties.Resources;
using System.Drawing;

namespace CurveComponents
{
    public class Component_SimplifyCurve : GH_Component
    {
        public Component_SimplifyCurve()
          : base( "Simplify Curve", "Simplify", "Simplify a curve.", "Curve", "Util" )
        {
        }

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddCurveParameter( "Curve", "C", "Curve to simplify", GH_ParamAccess.item );
            pManager.AddNumberParameter( "Tolerance", "t", "Optional deviation tolerance (if omitted, the current document tolerance is used)", GH_ParamAccess.item );
            pManager.AddNumberParameter( "Angle Tolerance", "a", "Optional angle tolerance (if omitted, the current document tolerance is used)", GH_ParamAccess.item );

            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
            pManager.AddCurveParameter( "Curve", "C", "Simplified curve", GH_ParamAccess.item );
            pManager.AddBooleanParameter( "Simplified", "S", "True if curve was modified in any way", GH_ParamAccess.item );
        }

        protected override void SolveInstance( IGH_DataAccess DA )
        {
            //Get data
            Curve crv = null;
            if( !DA.GetData( 0, ref crv ) )
                return;

            // Document defaults are assigned first; GetData overwrites them only when the optional
            // input has a value.
            double tol = Grasshopper.Kernel.GH_Component.DocumentTolerance();
            DA.GetData( 1, ref tol );

            double angle_tol = Grasshopper.Kernel.GH_Component.DocumentAngleTolerance();
            // The same pattern applies to the angle, so leaving both inputs empty simplifies with
            // the document's own tolerances.
            DA.GetData( 2, ref angle_tol );

            //Simplify curve
            Curve simple_crv = crv.Simplify( CurveSimplifyOptions.All, tol, angle_tol );

            //Output
            if( simple_crv == null )
            {
                // Passing the input through keeps the curve output filled even when Simplify
                // returned nothing.
                DA.SetData( 0, crv );
                DA.SetData( 1, false );
            }
            else
            {
                // Any non-null result counts as modified, so S is true whenever Simplify returned
                // a curve.
                DA.SetData( 0, simple_crv );
                DA.SetData( 1, true );
            }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            // Grasshopper identifies this component in saved files by this id.
            get { return new Guid( "{922DC7E5-0F0E-4c21-AE4B-F6A8654E63F6}" ); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return DefCurve.SimplifyCurve_24x24;
            }
        }

    }
}
