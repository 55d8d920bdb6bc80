/*
 * Triangulates a point list in a base plane and returns a mesh whose vertices are the original
 * world-space points. Nulls are removed and at least three points are required. The points are
 * then mapped to the plane into a Node2List and passed to the Grasshopper Delaunay face solver,
 * with a tolerance tied to the document tolerance. The face indices the solver returns are written
 * straight into the mesh face list.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Geometry;
using Plane = Rhino.Geometry.Plane;
using Grasshopper.Kernel.Types;

namespace TriangulationComponents
{
    public class Component_Delaunay : GH_Component
    {
        #region Constructor

        public Component_Delaunay()
          : base("Delaunay Mesh", "Del",
            "Delaunay triangulation",
            "Mesh", "Triangulation")
        {
        }

        #endregion

        #region Properties

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.Delaunay_24x24;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{1EB4F6FF-3547-4184-BEAD-1B01E7CFD668}"); }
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
            pManager.AddMeshParameter("Mesh", "M", "Mesh", GH_ParamAccess.item);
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
            if (DA.Util_CountNullRefs(pts) > 0) pts = DA.Util_RemoveNullRefs(pts);
            if (pts.Count < 3)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Insufficient points for triangulation. You need at least 3.");
                return;
            }

            Transform PtoW = Transform.Unset, WtoP = Transform.Unset;
            Node2List point_list = null;
            if (!TwoDUtil.MapPointsToPlane(pts, ref base_plane, ref PtoW, ref WtoP, ref point_list))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TwoDUtil.LastError);
                return;
            }

            // The tolerance passed is a tenth of the document tolerance; for example, 0.001 when
            // the document tolerance is 0.01.
            List<Grasshopper.Kernel.Geometry.Delaunay.Face> faces = Grasshopper.Kernel.Geometry.Delaunay.Solver.Solve_Faces(point_list, 0.1 * DocumentTolerance());
            // A null result is treated as a failure and reported as an error. An empty face list
            // is only a warning. In both cases the output stays empty.
            if (faces == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Triangulation could not be solved");
                return;
            }
            if (faces.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Triangulation resulted in an empty mesh");
                return;
            }

            Mesh mesh = new Mesh();
            // Vertex i is point i of the null-free list, so face indices A, B and C from the
            // solver must refer to positions in that same list.
            for (int i = 0; i < pts.Count; i++)
                mesh.Vertices.SetVertex(i, pts[i].Value);
            for (int i = 0; i < faces.Count; i++)
                mesh.Faces.SetFace(i, faces[i].A, faces[i].B, faces[i].C);
            // Normals are computed only after all faces are set, because vertex normals depend on
            // the faces around each vertex.
            mesh.Normals.ComputeNormals();
            DA.SetData(0, mesh);
        }

        #endregion
    }
}
