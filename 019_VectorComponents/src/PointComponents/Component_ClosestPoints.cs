/*
 * Grasshopper component that finds up to N points of a list nearest to a search point and outputs
 * them nearest first, with their list indices and distances. SolveInstance keeps two parallel
 * arrays of length N: minDist, sorted ascending, and minIdx, holding the matching list positions,
 * both seeded with sentinels. Each valid cloud point is placed into minDist by binary search,
 * later entries shift one slot toward the end, and the last one falls off. If the cloud holds
 * fewer than N valid points, the outputs are shorter than N.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace VectorComponents.PointComponents
{
    public class Component_ClosestPoints : GH_Component
    {
        #region Public constructors

        public Component_ClosestPoints() : base
        (
            "Closest Points",
            "CPs",
            "Find closest points in a point collection.",
            "Vector",
            "Point"
        )
        { }

        #endregion Public constructors

        #region Event handlers

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Point", "P",
                "Point to search from",
                GH_ParamAccess.item
                );

            pManager.AddPointParameter("Cloud", "C",
                "Cloud of points to search",
                GH_ParamAccess.list
                );

            // Defaults to 3 when nothing is connected.
            pManager.AddIntegerParameter("Count", "N",
                "Number of closest points to find",
                GH_ParamAccess.item, 3
                );
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("Closest Point", "P",
                "Point in [C] closest to [P]",
                GH_ParamAccess.list
                );

            pManager.AddIntegerParameter("CP Index", "i",
                "Index of closest point",
                GH_ParamAccess.list
                );

            pManager.AddNumberParameter("Distance", "D",
                "Distance between [P] and [C](i)",
                GH_ParamAccess.list
                );
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d point = Point3d.Unset;
            List<GH_Point> cloud = new List<GH_Point>();
            int n = 0;

            if (! DA.GetData(0, ref point)) { return; }
            if (! DA.GetDataList(1, cloud)) { return; }
            if (! DA.GetData(2, ref n)) { return; }

            // check properties
            if (! point.IsValid) { return; }
            if (cloud.Count == 0) { return; }

            // N sizes the arrays below, so zero or negative values are refused with an error.
            if (n < 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Count must be a positive integer");
                return;
            }

            // find closest points
            int[] minIdx = new int[n];
            double[] minDist = new double[n];
            // Sentinels of -1 and double.MaxValue sort after every finite distance, so filled
            // slots stay packed at the front.
            for (int i = 0; i < minIdx.Length; ++i)
            {
                minIdx[i] = -1;
                minDist[i] = double.MaxValue;
            }

            for (int i = 0; i < cloud.Count; ++i)
            {
                if (cloud[i] == null) { continue; } // skip point without data
                if (! cloud[i].IsValid) { continue; }//skip invalid points
                double currDist = point.DistanceTo(cloud[i].Value);
                // Worked trace for N=3 and distances 5, 2, 7, 1: minDist goes [5,Max,Max],
                // [2,5,Max], [2,5,7], then [1,2,5] with 7 dropped, and minIdx ends as [3,1,0].
                int pos = Array.BinarySearch(minDist, currDist);
                // A negative result is the bitwise complement of the insertion point, which ~
                // turns back into an index.
                if (pos < 0)
                {
                    pos = ~pos;
                }

                // An insertion point at or past the end means the distance is not smaller than any
                // kept one, so it is discarded.
                if (pos >= minIdx.Length)
                {
                    continue;
                }

                // Shifts from the back so each slot is copied before it is overwritten.
                for (int j = minIdx.Length - 1; j >= pos + 1; j--)
                {
                    minIdx[j] = minIdx[j - 1];
                    minDist[j] = minDist[j - 1];
                }

                minIdx[pos] = i;
                minDist[pos] = currDist;
            }

            // output
            List<GH_Point> cpoint = new List<GH_Point>(n);
            List<int> cpidx = new List<int>(n);
            List<double> dist = new List<double>(n);

            for (int i = 0; i < minIdx.Length; ++i)
            {
                // The first -1 marks the end of the filled part, because filled slots are packed
                // at the front.
                if (minIdx[i] < 0)
                {
                    break;
                }

                cpoint.Add(cloud[minIdx[i]]);
                cpidx.Add(minIdx[i]);
                dist.Add(minDist[i]);
            }

            DA.SetDataList(0, cpoint);
            DA.SetDataList(1, cpidx);
            DA.SetDataList(2, dist);
        }
        #endregion Event handlers

        #region IGH_Component Members

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.PointSetCPMultiple_24x24; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{446014C4-C11C-45a7-8839-C45DC60950D6}"); }
        }

        #endregion IGH_Component Members
    }
}
