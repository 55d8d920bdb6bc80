/*
 * Evaluates a curve at parameter t and returns the point, the tangent and the arc length measured
 * from the start of the domain up to t. Inputs are read in order, and the solve stops silently on
 * a missing curve, a missing parameter or an invalid number. It is marked obsolete and hidden from
 * the toolbar, but it still registers its own fixed GUID.
 */
using System;

using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace AnalysisComponents {
    /// <summary>
    /// Represents a component that evaluates curves and returns
    /// information about the point and tangent vector at a certain
    /// parameter.
    /// </summary>
    [Obsolete]
    public class Component_EvaluateCurve_OBSOLETE_AS_WELL : GH_Component {
        /// <summary>
        /// Initializes a new instance of the <see cref="Component_EvaluateCurve_OBSOLETE_AS_WELL"/> class.
        /// </summary>
        public Component_EvaluateCurve_OBSOLETE_AS_WELL()
          : base("Evaluate Curve", "Eval", 
            "Evaluate a curve at the specified parameter.",
            "Curve", "Analysis") {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddCurveParameter("Curve", "C", "Curve to evaluate", GH_ParamAccess.item);
            pManager.AddNumberParameter("Parameter", "t", "Parameter on curve domain to evaluate", GH_ParamAccess.item);
            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddPointParameter("Point", "P", "Point on the curve at {t}", GH_ParamAccess.item);
            pManager.AddVectorParameter("Tangent", "T", "Tangent vector at {t}", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "L", "Length along the curve from the start to {t}", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            Curve C = null;
            if (!DA.GetData(0, ref C))
                return;

            double t = double.NaN;
            if (!DA.GetData(1, ref t))
                return;
            if (!RhinoMath.IsValidDouble(t))
                return;
            // A parameter outside the domain by more than 1e-10 only raises a warning; all three
            // outputs are still computed.
            if (t < C.Domain.Min - 1e-10 || t > C.Domain.Max + 1e-10)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,"Parameter is outside the curve domain, results may be unpredictable.");

            // The length is taken over the sub-domain from Domain.Min to t; for example, on a
            // domain from 0 to 1, t = 1 measures the whole curve.
            double length = C.GetLength(new Interval(C.Domain.Min, t));

            DA.SetData(0, C.PointAt(t));
            DA.SetData(1, C.TangentAt(t));
            DA.SetData(2, length);
        }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar while the class stays a loadable
        /// component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        public override Guid ComponentGuid { get { return new Guid("{FDF09135-FAE5-4e5f-B427-B1F384CA3009}"); } }

        protected override System.Drawing.Bitmap Icon {
            get { return CurveComponents.Properties.Resources.CurveEvaluate_24x24; }
        }
    }
}
