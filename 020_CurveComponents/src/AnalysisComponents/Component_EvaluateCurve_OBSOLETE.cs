using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using System;
using System.Linq;
namespace AnalysisComponents
{
    /// <summary>
    /// Kept so that files saved with this component still load. Hidden exposure keeps it off the
    /// toolbar, and the Guid below must never change.
    /// </summary>
    [Obsolete]
    public class Component_EvaluateCurve_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_EvaluateCurve class.
        /// </summary>
        public Component_EvaluateCurve_OBSOLETE()
          : base("Evaluate Curve", "Eval",
              "Evaluate a curve at the specified parameter.",
              "Curve", "Analysis")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Base curve", GH_ParamAccess.item);
            pManager.AddNumberParameter("Parameter", "t", "Curve parameter to evaluate", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point on the curve at {t}", GH_ParamAccess.item);
            pManager.AddVectorParameter("Tangent", "T", "Tangent vector at {t}", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve C = null;
            var fT = Double.NaN;

            if (!DA.GetData(0, ref C))
                return;
            // An invalid curve ends the solve with no outputs and no message.
            if (!C.IsValid)
                return;
            if (!DA.GetData(1, ref fT))
                return;
            if (!RhinoMath.IsValidDouble(fT))
                return;

            // Values within 1e-10 of either end count as inside the domain, so rounding noise
            // raises no warning. Values further out are still evaluated, with only a warning.
            if (fT < C.Domain.Min - 1e-10 || fT > C.Domain.Max + 1e-10)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Parameter is outside the curve domain, results may be unpredictable");
            
            DA.SetData(0, C.PointAt(fT));
            DA.SetData(1, C.TangentAt(fT));
        }

        /// <summary>
        /// Saved files refer to the component by this Guid, so changing it would break loading of
        /// existing documents.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{164D0429-E5F5-4292-AA80-3F88D43CDAC2}");

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => CurveComponents.Properties.Resources.CurveEvaluate_24x24;
    }
}
