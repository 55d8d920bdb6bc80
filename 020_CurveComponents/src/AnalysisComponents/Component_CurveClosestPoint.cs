using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AnalysisComponents
{
    /// <summary>
    /// Given a base curve and a point in space, will return the closest location on the curve.
    /// </summary>
    public class Component_CurveClosestPoint : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_CurveClosestPoint class.
        /// </summary>
        public Component_CurveClosestPoint() : base("Curve Closest Point", "Crv CP",
            "Find the closest point on a curve.", "Curve", "Analysis")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input order fixes the access index: index 0 is the point and index 1 the curve, as
            // read in SolveInstance.
            pManager.AddPointParameter("Point", "P", "Point to project onto curve", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "C", "Curve to project onto", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Output indices 0, 1 and 2 are point, parameter and distance; SolveInstance writes
            // them by these positions.
            pManager.AddPointParameter("Point", "P", "Point on the curve closest to the base point", GH_ParamAccess.item);
            pManager.AddNumberParameter("Parameter", "t", "Parameter on curve domain of closest point", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "D", "Distance between base point and curve", GH_ParamAccess.item);
        }

        /// <summary>
        /// Additional search keywords for this component.
        /// </summary>
        public override IEnumerable<string> Keywords { get { return new string[] { "CP", "Nearest" }; } }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var pt = Point3d.Unset;
            // An invalid or missing point ends the solve with no outputs, before the curve is
            // read.
            if (!DA.GetData(0, ref pt)) { return; }
            if (!pt.IsValid) { return; }

            Curve crv = null;
            if (!DA.GetData(1, ref crv)) { return; }
            
            var t = double.NaN;
            // ClosestPoint searches the whole curve domain, so t always lies within crv.Domain
            // when it succeeds.
            if (!crv.ClosestPoint(pt, out t))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve projection failed.");
                return;
            }

            // Evaluating at t again gives the output point, so point and parameter always agree.
            var prpt = crv.PointAt(t);
            
            DA.SetData(0, prpt);
            DA.SetData(1, t);
            DA.SetData(2, pt.DistanceTo(prpt));
        }

        #region Menu Items

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        #endregion

        #region Unique ID

        /// <summary>
        /// This Guid identifies the component in saved definitions and must never change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{2DC44B22-B1DD-460a-A704-6462D6E91096}"); } }

        #endregion

        // Custom icon.
        protected override Bitmap Icon { get { return CurveComponents.Properties.Resources.CurveClosestPoint_24x24; } }
    }
}
