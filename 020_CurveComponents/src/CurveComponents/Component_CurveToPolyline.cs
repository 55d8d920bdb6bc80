/*
 * Turns one curve per solution into a PolylineCurve with RhinoCommon's Curve.ToPolyline and
 * reports how many spans it has. BeforeSolveInstance reads whether the angle input is set to
 * degrees into m_degrees once per solution, and SolveInstance then uses that flag for every data
 * item. Inputs are cleaned before conversion. A missing curve or tolerance stops the item,
 * negative values are clamped to zero, and a given MaxEdge below MinEdge raises an error instead
 * of converting.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Collections;

using DefCurve = CurveComponents.Properties.Resources;
using System.Drawing;

namespace CurveComponents
{
    public class Component_CurveToPolyline : GH_Component
    {
        /// <summary>
        /// True when the angle input is shown in degrees; it is set in BeforeSolveInstance and only
        /// read afterwards, in SolveInstance.
        /// </summary>
        bool m_degrees;

        public Component_CurveToPolyline()
          : base( "Curve To Polyline", "ToPoly", "Convert a curve to a polyline.", "Curve", "Util" )
        {
        }

        protected override void RegisterInputParams( GH_InputParamManager pManager )
        {
            pManager.AddCurveParameter( "Curve", "C", "Curve to simplify", GH_ParamAccess.item );
            pManager.AddNumberParameter( "Tolerance (distance)", "Td", "Deviation tolerance", GH_ParamAccess.item, 0.0 );
            pManager.AddAngleParameter( "Tolerance (angle)", "Ta", "Angle tolerance in radians", GH_ParamAccess.item, 0.0 );
            pManager.AddNumberParameter( "MinEdge", "E-", "Optional minimum allowed segment length", GH_ParamAccess.item );
            pManager.AddNumberParameter( "MaxEdge", "E+", "Optional maximum allowed segment length", GH_ParamAccess.item );

            pManager[3].Optional = true;
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams( GH_OutputParamManager pManager )
        {
            pManager.AddCurveParameter( "Polyline", "P", "Converted curve", GH_ParamAccess.item );
            pManager.AddIntegerParameter( "Segments", "S", "Number of polyline segments", GH_ParamAccess.item );
        }

        protected override void BeforeSolveInstance()
        {
            m_degrees = false;
            // Input 2 is the angle tolerance; if it is not a Param_Number, the flag stays false
            // and angles are taken as radians.
            Param_Number p = Params.Input[2] as Param_Number;
            if (p != null)
                m_degrees = p.UseDegrees;
        }

        protected override void SolveInstance( IGH_DataAccess DA )
        {
            Curve crv = null;
            double tdist = 0.0;
            double tang = 0.0;
            double min = 0.0;
            double max = 0.0;

            //Get data
            if( !DA.GetData( 0, ref crv ) )
                return;

            if( !DA.GetData( 1, ref tdist ) )
                return;

            if( !DA.GetData( 2, ref tang ) )
                return;

            // MinEdge is optional, so a missing value leaves min at 0 and the item carries on.
            DA.GetData( 3, ref min );

            // An empty MaxEdge leaves max at 0, which ToPolyline treats as unlimited, so max < min
            // is only checked when MaxEdge is given.
            bool hasMax = DA.GetData( 4, ref max );

            if( m_degrees )
            {
                // Example: Ta = 45 with degrees enabled becomes about 0.785 radians before
                // ToPolyline sees it.
                tang = RhinoMath.ToRadians( tang );
            }

            // Negative inputs are clamped to 0, e.g. Td = -0.5 becomes 0. The max/min check below
            // runs on the clamped values, so MaxEdge = -2 with MinEdge = 1 becomes 0 < 1 and is
            // rejected.
            if( tdist <= 0.0 )
                tdist = 0.0;
            if( tang <= 0.0 )
                tang = 0.0;
            if( min <= 0.0 )
                min = 0.0;
            if( max <= 0.0 )
                max = 0.0;

            if( hasMax && max < min )
            {
                AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "Maximum edge length must be larger than minimum edge length" );
                return;
            }

            //Convert
            int minSegs = 0, maxSegs = 0;
            double dist_error = 0.0, angle_error = 0.0;
            // Arguments are positional: minSegs and maxSegs fill the two segment-count slots, tang
            // the angle slot, dist_error and angle_error the next two slots, tdist the tolerance,
            // min and max the edge lengths, and true keeps the start point.
            PolylineCurve poly_crv = crv.ToPolyline(minSegs, maxSegs, tang, dist_error, angle_error, tdist, min, max, true);

            //Output
            if( poly_crv == null )
            {
              // A failed conversion still writes both outputs, null for the curve and 0 for the
              // segment count.
              DA.SetData( 0, null );
              DA.SetData( 1, 0 );
            }
            else
            {
              DA.SetData( 0, poly_crv );
              // SpanCount is the number of straight segments; a closed square polyline, for
              // example, reports 4.
              DA.SetData( 1, poly_crv.SpanCount);
            }
        }

        public override IEnumerable<string> Keywords
        {
          get
          {
            // An extra search term, so the component is found when searching for Convert.
            return new string[] { "Convert" };
          }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        public override Guid ComponentGuid
        {
            // Grasshopper matches saved components by this id, so it must not change.
            get { return new Guid( "{2956D989-3599-476F-BC92-1D847AFF98B6}" ); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return DefCurve.CurveToPolyline_24x24;
            }
        }

    }
}
