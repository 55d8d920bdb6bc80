using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace AnalysisComponents
{
    /// <summary>
    /// Determine if a point is within a curve boundary.
    /// </summary>
    [Obsolete]
    public class Component_PointInRegion_OBSOLETE : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_PointInRegion_OBSOLETE class.
        /// </summary>
        public Component_PointInRegion_OBSOLETE()
          : base("Containment", "Con",
              "Test a point for curve region containment.", "Curve", "Analysis")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point for region inclusion test", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "C", "Boundary region (closed curves only)", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The codes here differ from Component_PointInRegion: 0 is coincident and 2 is
            // outside.
            pManager.AddIntegerParameter("Relationship", "R", "Point/Region relationship (0 = coincident, 1 = inside, 2 = outside)", GH_ParamAccess.item);
            pManager.AddPointParameter("Point", "P'", "Point projected on region plane.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var pt = Point3d.Unset;
            if (!DA.GetData(0, ref pt)) { return; }

            Curve crv = null;
            if (!DA.GetData(1, ref crv)) { return; }

            // The point is checked only after both inputs are read, so a missing curve also ends
            // the solve.
            if (!pt.IsValid) { return; }

            // The bounding box diagonal sets the planarity tolerance, so the test scales with
            // curve size; a curve 10 units across accepts deviation up to about 10 units.
            var bbox = crv.GetBoundingBox(false);
            var pln = Plane.WorldXY;
            if (!crv.TryGetPlane(out pln, bbox.Min.DistanceTo(bbox.Max)))
            { pln = Plane.WorldXY; } // Set world XY if the crv is nonplanar

            // The point is projected onto the curve plane first, so containment is judged in 2D
            // within that plane.
            pt = pln.ClosestPoint(pt);
            DA.SetData(1, pt);

            // The mapping below must keep the 0/1/2 codes listed in the output description.
            var rl = crv.Contains(pt, pln, DocumentTolerance());
            if (rl == PointContainment.Inside) { DA.SetData(0, 1); }
            else if (rl == PointContainment.Coincident) { DA.SetData(0, 0); }
            else if (rl == PointContainment.Outside) { DA.SetData(0, 2); }
            else { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve Point relationship cannot be determined."); }
        }

        #region Menu Items

        /// <summary>
        /// Hidden keeps old definitions that use this component loading while it stays off the
        /// toolbar.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        #endregion

        #region Unique ID

        /// <summary>
        /// This Guid identifies the component in saved definitions and must never change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{C076845A-1A09-4a95-BDCB-CB31C0936C99}"); } }

        #endregion

        // Custom icon.
        protected override Bitmap Icon { get { return CurveComponents.Properties.Resources.CurvePointRelation_24x24; } }
    }

    /// <summary>
    /// Determine if a point is within a curve boundary.
    /// </summary>
    public class Component_PointInRegion : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_PointInRegion class.
        /// </summary>
        public Component_PointInRegion()
          : base("Point In Curve", "InCurve",
              "Test a point for closed curve containment.", "Curve", "Analysis")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point for region inclusion test", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curve", "C", "Boundary region (closed curves only)", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The codes rise with closeness to the inside: outside 0, coincident 1, inside 2.
            pManager.AddIntegerParameter("Relationship", "R", "Point/Region relationship (0 = outside, 1 = coincident, 2 = inside)", GH_ParamAccess.item);
            pManager.AddPointParameter("Point", "P'", "Point projected on region plane.", GH_ParamAccess.item);
            // The projected point is still output, only its preview is hidden.
            pManager.HideParameter(1);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var pt = Point3d.Unset;
            if (!DA.GetData(0, ref pt)) { return; }

            Curve crv = null;
            if (!DA.GetData(1, ref crv)) { return; }

            if (!pt.IsValid) { return; }
            
            var bbox = crv.GetBoundingBox(false);
            var pln = Plane.WorldXY;
            // The diagonal length is the planarity tolerance, so larger curves accept more
            // deviation; nonplanar curves fall back to world XY.
            if (!crv.TryGetPlane(out pln, bbox.Min.DistanceTo(bbox.Max)))
            { pln = Plane.WorldXY; } // Set world XY if the crv is nonplanar

            pt = pln.ClosestPoint(pt);
            DA.SetData(1, pt);

            // Unset gives only an error message and no relationship value.
            switch (crv.Contains(pt, pln, DocumentTolerance()))
            {
                case Rhino.Geometry.PointContainment.Inside: DA.SetData(0, 2); break;
                case Rhino.Geometry.PointContainment.Coincident: DA.SetData(0, 1); break;
                case Rhino.Geometry.PointContainment.Outside: DA.SetData(0, 0); break;
                case Rhino.Geometry.PointContainment.Unset: AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve Point relationship cannot be determined."); break;
            }
        }

        #region Menu Items

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary | GH_Exposure.obscure; } }

        #endregion

        #region Unique ID

        /// <summary>
        /// This Guid identifies the component in saved definitions and must never change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{A72B0BD3-C7A7-458e-875D-09AE1624638C}"); } }

        #endregion

        // Custom icon.
        protected override Bitmap Icon { get { return CurveComponents.Properties.Resources.CurvePointRelation_24x24; } }
    }
}
