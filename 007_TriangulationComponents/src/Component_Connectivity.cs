/*
 * Builds the Delaunay adjacency of a point list and outputs it in two forms: an integer tree with
 * one branch per point listing its neighbour indices, and a list of lines with one line per
 * neighbouring pair. Nulls are stripped from the points, the points are mapped onto a base plane
 * into a Node2List, and the result goes to the Grasshopper Delaunay connectivity solver. Both
 * outputs are read from the same solver result. Each failure along the way stops the solve with a
 * runtime error.
 */
using System;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Plane = Rhino.Geometry.Plane;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace TriangulationComponents
{
    public class Component_Connectivity : GH_Component
    {
        #region Constructor

        public Component_Connectivity()
          : base("Delaunay Edges", "Con",
            "Delaunay connectivity",
            "Mesh", "Triangulation")
        {
        }

        #endregion

        #region Properties

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary | GH_Exposure.obscure; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.Connectivity_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{DB2A4D25-23FA-4887-8983-EE5293CC82C0}"); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Points", "P", "Points for triangulate", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Plane", "Pl", "Optional base plane. If no plane is provided, then the best-fit plane will be used."
                , GH_ParamAccess.item, Plane.WorldXY);
            pManager[1].Optional = true;
        }
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter("Connectivity", "C", "Topological Connectivity diagram", GH_ParamAccess.tree);
            pManager.AddLineParameter("Edges", "E", "Edges of the connectivity diagram", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_Point> pts = new List<GH_Point>();
            Plane base_plane = Plane.Unset;
            if (!DA.GetDataList(0, pts)) return;
            DA.GetData(1, ref base_plane);
            // Nulls are removed before the count check, so four inputs with two nulls leave two
            // points and fail the three-point minimum.
            if (DA.Util_CountNullRefs(pts) > 0) pts = DA.Util_RemoveNullRefs(pts);
            if (pts.Count < 3)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for triangulation. You need at least 3.");
                return;
            }

            Transform PtoW = default(Transform), WtoP = default(Transform);
            Node2List point_list = null;
            // base_plane is passed by reference, so any change the mapping makes to it is kept. A
            // false return is reported with TwoDUtil.LastError.
            if (!TwoDUtil.MapPointsToPlane(pts, ref base_plane, ref PtoW, ref WtoP, ref point_list))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TwoDUtil.LastError);
                return;
            }

            Grasshopper.Kernel.Geometry.Delaunay.Connectivity links = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Connectivity(point_list, 0.001, false);
            if (links == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Connectivity could not be solved");
                return;
            }

            DataTree<GH_Integer> indice = new DataTree<GH_Integer>();
            GH_Path tree_path = DA.ParameterTargetPath(0);
            // Each point u gets the branch {target path;u}. EnsurePath creates that branch even
            // when u has no connections, so the tree keeps one branch per point, in point order.
            for (int u = 0; u < links.Count; u++)
            {
                GH_Path this_path = tree_path.AppendElement(u);
                indice.EnsurePath(this_path);
                List<int> connect = links.GetConnections(u);
                if (connect != null)
                    for (int v = 0; v < connect.Count; v++)
                        indice.Add(new GH_Integer(connect[v]), this_path);
            }
            DA.SetDataTree(0, indice);

            List<GH_Line> m_edges = new List<GH_Line>();
            for (int u = 0; u < links.Count; u++)
            {
                List<int> connect = links.GetConnections(u);
                if (connect == null || connect.Count == 0) continue;
                for (int v = 0; v < connect.Count; v++)
                {
                    // A line is added only when u is smaller than the neighbour index. A pair
                    // listed from both ends, such as 2→5 and 5→2, therefore yields a single line
                    // from point 2 to point 5.
                    if (u >= connect[v]) continue;
                    // Solver indices are used directly as indices into pts, so the line endpoints
                    // are the original world-space points and not their plane-mapped copies.
                    m_edges.Add(new GH_Line(new Line(pts[u].Value, pts[connect[v]].Value)));
                }
            }
            DA.SetDataList(1, m_edges);
        }

        #endregion
    }
}
