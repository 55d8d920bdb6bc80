/*
 * Refits one curve per solution to a new curve with RhinoCommon's Curve.Fit and outputs it. Degree
 * and tolerance are optional. When they are absent, the input curve's own degree and the document
 * tolerance are used.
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
    public class Component_FitCurve : GH_Component
    {
        public Component_FitCurve()
          : base( "Fit Curve", "Fit", "Fit a curve along another curve.", "Curve", "Util" )
        {
        }

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddCurveParameter( "Curve", "C", "Curve to fit", GH_ParamAccess.item );
            pManager.AddIntegerParameter( "Degree", "D", "Optional degree of curve (if omitted, input degree is used)", GH_ParamAccess.item );
            pManager.AddNumberParameter( "Tolerance", "Ft", "Tolerance for fitting (if omitted, document tolerance is used)", GH_ParamAccess.item );

            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
            pManager.AddCurveParameter( "Curve", "C", "Fitted curve", GH_ParamAccess.item );
        }

        protected override void SolveInstance( IGH_DataAccess DA )
        {
            //Get data
            Curve curve = null;
            if (!DA.GetData( 0, ref curve ))
                return;

            // Defaults are set before GetData because an omitted optional input leaves the
            // variable unchanged; e.g. with D omitted on a degree-3 curve, degree stays 3.
            int degree = curve.Degree;
            DA.GetData( 1, ref degree );

            double tol = Grasshopper.Kernel.GH_Component.DocumentTolerance();
            // Fit is then called with this degree, this tolerance and -1 as its last argument. Its
            // result goes to the output without a null check.
            DA.GetData( 2, ref tol );

            //Fit curve
            Curve fitcrv = curve.Fit( degree, tol, -1 );

            //Output
            DA.SetData( 0, fitcrv );
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid( "{A3F9F19E-3E6C-4ac7-97C3-946DE32C3E8E}" ); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return DefCurve.FitCrv_24x24;
            }
        }

    }
}
