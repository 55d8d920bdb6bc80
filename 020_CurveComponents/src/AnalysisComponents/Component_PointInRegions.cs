using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace AnalysisComponents
{
    /// <summary>
    /// Determine if a point is within a curve boundary.
    /// </summary>
    public class Component_PointInRegions : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the Component_PointInRegions class.
        /// </summary>
        public Component_PointInRegions()
          : base("Point in Curves", "InCurves",
              "Test a point for multiple closed curve containment.", "Curve", "Analysis")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P", "Point for inclusion test", GH_ParamAccess.item);
            pManager.AddCurveParameter("Curves", "C", "Boundary regions (closed curves only)", GH_ParamAccess.list);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Same code scheme as Component_PointInRegion, so outputs of the two can be compared.
            pManager.AddIntegerParameter("Relationship", "R", "Point/Region relationship (0 = outside, 1 = coincident, 2 = inside)", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Index", "I", "Index of first region that contains the point", GH_ParamAccess.item);
            pManager.AddPointParameter("Point", "P'", "Point projected on region plane.", GH_ParamAccess.item);
            pManager.HideParameter(2);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var pt = Point3d.Unset;
            var boundaries = new List<Curve>();

            if (!DA.GetData(0, ref pt)) { return; }
            if (!DA.GetDataList(1, boundaries)) { return; }

            if (!pt.IsValid) { return; }
            // An empty list counts as outside: code 0, index -1, and the unprojected point.
            if (boundaries.Count == 0)
            {
                DA.SetData(0, 0);
                DA.SetData(1, -1);
                DA.SetData(2, pt);
                return;
            }

            for (int i = 0; i < boundaries.Count; i++)
            {
                // Null boundaries are skipped, but the index keeps counting so it still matches
                // the input list.
                if (null == boundaries[i])
                { continue; }

                var bbox = boundaries[i].GetBoundingBox(false);
                var pln = Plane.WorldXY;
                // Each boundary gets its own plane, so curves in different planes are each tested
                // in their own plane.
                if (!boundaries[i].TryGetPlane(out pln, bbox.Min.DistanceTo(bbox.Max)))
                    pln = Plane.WorldXY; // Set world XY if the curve is nonplanar

                var projpt = pln.ClosestPoint(pt);

                // Contains is passed the original point, not projpt; projpt is only reported as
                // output.
                switch (boundaries[i].Contains(pt, pln, DocumentTolerance()))
                {
                    case Rhino.Geometry.PointContainment.Inside:
                        DA.SetData(0, 2);
                        DA.SetData(1, i);
                        DA.SetData(2, projpt);
                        // The first boundary that is inside or coincident wins, so list order
                        // decides the index for overlapping regions.
                        return;
                    case Rhino.Geometry.PointContainment.Coincident:
                        DA.SetData(0, 1);
                        DA.SetData(1, i);
                        DA.SetData(2, projpt);
                        return;
                }
            }

            // Reached only when no boundary contained or touched the point; the output is the
            // unprojected point.
            DA.SetData(0, 0);
            DA.SetData(1, -1);
            DA.SetData(2, pt);
        }

        #region Menu Items

        public override GH_Exposure Exposure { get { return GH_Exposure.quinary | GH_Exposure.obscure; } }

        #endregion

        #region Unique ID

        /// <summary>
        /// This Guid identifies the component in saved definitions and must never change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{0B04E8B9-00D7-47a7-95C3-0D51E654FE88}"); } }

        #endregion

        // Custom icon.
        protected override Bitmap Icon { get { return CurveComponents.Properties.Resources.CurvesPointRelation_24x24; } }
    }
}
