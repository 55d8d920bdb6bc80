/*
 * Grasshopper component that outputs the Euclidean distance between two points and produces
 * nothing when either input is missing or invalid.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
    public class Component_Distance : GH_Component
    {
        #region Public constructors

        public Component_Distance() : base
        (
        "Distance",
        "Dist",
        "Compute Euclidean distance between two point coordinates.",
        "Vector",
        "Point"
        )
        { }

        #endregion Public constructors

        #region Event handlers

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point A", "A",
                "First point",
                GH_ParamAccess.item
                );

            pManager.AddPointParameter("Point B", "B",
                "Second point",
                GH_ParamAccess.item
                );
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Distance", "D",
                "Distance between A and B",
                GH_ParamAccess.item
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d pointA = Point3d.Unset;
            Point3d pointB = Point3d.Unset;

            // Each early return leaves the Distance output empty for this iteration rather than
            // reporting a number.
            if (! DA.GetData(0, ref pointA)) { return; }
            if (! DA.GetData(1, ref pointB)) { return; }
            if (! pointA.IsValid) { return; }
            if (! pointB.IsValid) { return; }

            // DistanceTo gives the straight-line length; for A at (0,0,0) and B at (3,4,0) the
            // output is 5.
            DA.SetData(0, pointA.DistanceTo(pointB));
        }
        #endregion Event handlers

        public override GH_Exposure Exposure
        {
            // Secondary exposure places it in the second group of the Point panel.
            get { return GH_Exposure.secondary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.Distance_24x24; }
        }

        public override Guid ComponentGuid
        {
            // The GUID identifies this component in saved definitions, so it has to stay fixed.
            get { return new Guid("{93B8E93D-F932-402c-B435-84BE04D87666}"); }
        }
    }
}
