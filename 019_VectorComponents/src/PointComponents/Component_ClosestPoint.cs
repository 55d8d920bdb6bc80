/*
 * Grasshopper component that scans a list of points for the one nearest to a single search point,
 * then outputs that point, its list index and the distance. SolveInstance reads both inputs and
 * stops early on missing or invalid data. It then makes one linear pass, keeping the smallest
 * Euclidean distance seen so far. Null or invalid entries are skipped but still count toward the
 * index, so the reported index matches the position in the input list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
    public class Component_ClosestPoint : GH_Component
    {
        #region Public constructors

        public Component_ClosestPoint() : base
        (
            "Closest Point",
            "CP",
            "Find closest point in a point collection.",
            "Vector",
            "Point"
        )
        { }

        #endregion Public constructors

        #region Event handlers

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Item access on the search point and list access on the cloud mean each solve pairs
            // one point with the whole cloud.
            pManager.AddPointParameter("Point", "P",
                "Point to search from",
                GH_ParamAccess.item
                );

            pManager.AddPointParameter("Cloud", "C",
                "Cloud of points to search",
                GH_ParamAccess.list
                );
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Closest Point", "P",
                "Point in [C] closest to [P]",
                GH_ParamAccess.item
                );

            pManager.AddIntegerParameter("CP Index", "i",
                "Index of closest point",
                GH_ParamAccess.item
                );

            pManager.AddNumberParameter("Distance", "D",
                "Distance between [P] and [C](i)",
                GH_ParamAccess.item
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d point = Point3d.Unset;
            List<GH_Point> cloud = new List<GH_Point>();

            // A failed read leaves all three outputs empty for this iteration.
            if (! DA.GetData(0, ref point)) { return; }
            if (! DA.GetDataList(1, cloud)) { return; }

            // check properties
            if (! point.IsValid) { return; }
            if (cloud.Count == 0) { return; }

            // find closest point
            int minIdx = -1;
            // Starting at double.MaxValue lets the first valid, finite distance replace it.
            double minDist = double.MaxValue;

            for (int i = 0; i < cloud.Count; ++i)
            {
                if (cloud[i] == null) { continue; } // skip point without data
                if (!cloud[i].IsValid) { continue; }
                double currDist = point.DistanceTo(cloud[i].Value);
                // Strict less-than keeps the earliest index on ties; distances 2, 1, 1 give index
                // 1.
                if (currDist < minDist)
                {
                    minDist = currDist;
                    minIdx = i;
                }
            }

            // output
            if (minIdx < 0)
            {
                // Reached when every entry was null or invalid, so minIdx never moved off -1.
                DA.SetData(0, null);
                DA.SetData(1, null);
                DA.SetData(2, null);
            }
            else
            {
                DA.SetData(0, cloud[minIdx]);
                DA.SetData(1, minIdx);
                DA.SetData(2, minDist);
            }
        }
        #endregion Event handlers

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.PointSetCP_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{571CA323-6E55-425a-BF9E-EE103C7BA4B9}"); }
        }
    }
}
