/*
 * Lengthens or shortens a curve at each end by signed distances and outputs the result.
 * SolveInstance reads the curve, the extension style and the two lengths, and rejects lengths
 * whose sum cancels the whole curve. It then calls the private Extend helper once per end, feeding
 * the result of the first call into the second. Extend grows an end with RhinoCommon's
 * Curve.Extend for positive lengths and trims the curve by arc length for negative ones. Init code
 * typed when placing the component is applied to both length inputs.
 */
using System;
using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Expressions;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using DefCurve = CurveComponents.Properties.Resources;
using System.Windows.Forms;

namespace CurveComponents
{
    public class Component_ExtendCurve : GH_Component, IGH_InitCodeAware
    {
        public Component_ExtendCurve()
            : base("Extend Curve", "Ext", "Extend a curve by a specified distance.", "Curve", "Util")
        {
        }

        /// <summary>
        /// Assigns the same init code to Start (input 2) and End (input 3), so both ends receive
        /// the same length.
        /// </summary>
        void IGH_InitCodeAware.SetInitCode( string code )
        {
            base.AssignInitCodeToInputParameter( 2, code );
            base.AssignInitCodeToInputParameter( 3, code );
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve to extend", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Type", "T", "Type of extension (0=Line, 1=Arc, 2=Smooth)", GH_ParamAccess.item, 0 );
            pManager.AddNumberParameter("Start", "L0", "Extension length at start of curve", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("End", "L1", "Extension length at end of curve", GH_ParamAccess.item, 0.0 );

            // Named values let the Type input show Line, Arc or Smooth in place of the raw 0, 1 or
            // 2.
            Param_Integer extend_type = pManager[1] as Param_Integer;
            if( extend_type != null )
            {
                extend_type.AddNamedValue( "Line", 0 );
                extend_type.AddNamedValue( "Arc", 1 );
                extend_type.AddNamedValue( "Smooth", 2 );
            }
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Extended curve", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            if (!DA.GetData(0, ref crv))
                return;

            int type = 0;
            if (!DA.GetData(1, ref type))
                return;

            double length0 = 0.0;
            double length1 = 0.0;
            if (!DA.GetData(2, ref length0))
                return;
            if (!DA.GetData(3, ref length1))
                return;

            double length = crv.GetLength();
            // Rejects a net length of zero or below; a curve of length 10 with L0 = -6 and L1 = -4
            // sums to 0 and is refused here.
            if (length + length0 + length1 <= 1e-64)
            {
                AddRuntimeMessage( GH_RuntimeMessageLevel.Error, "The negative extension length is longer than the curve" );
                return;
            }

            // Any type other than 1 or 2, e.g. 5 or -1, falls back to a line extension.
            CurveExtensionStyle style = CurveExtensionStyle.Line;
            if (type == 1) style = CurveExtensionStyle.Arc;
            if (type == 2) style = CurveExtensionStyle.Smooth;

            Curve rc = crv;
            // When only the start is shortened, the end is extended first and the start trim then
            // acts on the lengthened curve. Example: length 10 with L0 = -3 and L1 = 2 extends to
            // about 12, then cuts 3 from the start, leaving about 9.
            if (length0 < 0.0 && length1 >= 0.0)
            {
                rc = Extend(rc, length1, 1, style);
                rc = Extend(rc, length0, 0, style);
            }
            else
            {
                rc = Extend(rc, length0, 0, style);
                rc = Extend(rc, length1, 1, style);
            }

            // rc is null only if an Extend call returned null, e.g. from Trim; the second call
            // then passes that null straight through.
            if (rc == null)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve extend failed for unknown reasons");
            else
                DA.SetData(0, rc);
        }

        /// <summary>
        /// Returns crv extended (length &gt; 0) or trimmed (length &lt; 0), at the start when end
        /// is 0 and at the end otherwise. Near-zero lengths, failed length lookups and failed
        /// extensions all return crv unchanged.
        /// </summary>
        private Curve Extend(Curve crv, double length, int end, CurveExtensionStyle style)
        {
            if (crv == null)
                return null;

            // Lengths below 1e-32 in magnitude count as zero and leave the curve as it is.
            if (Math.Abs(length) < 1e-32)
                return crv;

            if (length < 0.0)
            {
                //https://developer.rhino3d.com/api/RhinoCommon/html/M_Rhino_Geometry_Curve_LengthParameter.htm
                //"Compute curve parameter at a distance from start of curve."
                //https://developer.rhino3d.com/api/RhinoCommon/html/M_Rhino_Geometry_Curve_Trim.htm
                //"Returns a new curve. The orientation of the returned curve is the same as the original curve."
                if (end == 0)
                {
                    double crv_length = crv.GetLength();
                    if (length >= crv_length)
                        return null;

                    double t;
                    // Shortening the start by -length keeps the part from that arc-length point to
                    // the domain end; e.g. length -3 finds the parameter 3 units along from the
                    // start.
                    if (!crv.LengthParameter(-length, out t))
                        return crv;

                    return crv.Trim(t, crv.Domain.T1);
                }
                else
                {
                    double crv_length = crv.GetLength();
                    if (length >= crv_length)
                        return null;

                    double t;
                    // crv_length + length is the distance from the start where the kept part ends;
                    // e.g. 10 + (-3) keeps the first 7 units.
                    if (!crv.LengthParameter(crv_length + length, out t))
                        return crv;

                    return crv.Trim(crv.Domain.T0, t);
                }
            }

            CurveEnd curveEnd = CurveEnd.Start;
            if (end != 0)
                curveEnd = CurveEnd.End;

            //https://developer.rhino3d.com/api/RhinoCommon/html/M_Rhino_Geometry_Curve_Extend.htm
            Curve rc0 = crv.Extend(curveEnd, length, style);
            // A failed extension is not reported; the unextended curve is returned so the other
            // end can still be processed.
            if (rc0 == null)
                return crv;

            return rc0;
        }


        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{62CC9684-6A39-422e-AEFA-ED44643557B9}"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return DefCurve.ExtendCurve_24x24;
            }
        }

    }
}
