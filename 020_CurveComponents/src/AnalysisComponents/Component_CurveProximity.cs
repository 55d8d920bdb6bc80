using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace AnalysisComponents
{
    /// <summary>
    /// Given two curves, find their closest points.
    /// </summary>
    public class Component_CurveProximity : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_CurveProximity class.
        /// </summary>
        public Component_CurveProximity()
          : base("Curve Proximity", "CrvProx",
              "Find the pair of closest points between two curves.", "Curve", "Analysis")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Index 0 is curve A and index 1 curve B; output A and B follow the same order.
            pManager.AddCurveParameter("Curve A", "A", "First curve", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve B", "B", "Second curve", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Point A", "A", "Point on curve A closest to curve B", GH_ParamAccess.item);
            pManager.AddPointParameter("Point B", "B", "Point on curve B closest to curve A", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance", "D", "Smallest distance between two curves", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve A = null;
            Curve B = null;
            if (!DA.GetData(0, ref A)) { return; }
            if (!DA.GetData(1, ref B)) { return; }

            Point3d pt0, pt1;
            // On failure neither point is meaningful, so all outputs are left empty instead of
            // writing unset points.
            if (!A.ClosestPoints(B, out pt0, out pt1))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve closest points operation failed");
                return;
            }

            DA.SetData(0, pt0);
            DA.SetData(1, pt1);
            // The distance is measured between the two returned points, so it is zero where the
            // curves touch or cross.
            DA.SetData(2, pt0.DistanceTo(pt1));
        }

        #region Menu Items

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }

        #endregion

        #region Unique ID

        /// <summary>
        /// This Guid identifies the component in saved definitions and must never change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{6B7BA278-5C9D-42F1-A61D-6209CBD44907}"); } }

        #endregion

        // Custom icon.
        protected override Bitmap Icon { get { return CurveComponents.Properties.Resources.CurveCC_24x24; } }
    }
}
