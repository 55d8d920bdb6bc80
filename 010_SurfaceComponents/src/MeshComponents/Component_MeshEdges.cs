/*
 * Sorts every topological edge of a mesh into three output lists by how many faces touch it: one
 * face for naked edges, two for interior edges, and three or more for non-manifold edges. Each
 * edge's line is read from the mesh topology and wrapped as a GH_Line, so the outputs hold
 * geometry, not indices. An edge with no connected face produces a warning and appears in no list.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using Rhino.Collections;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;


namespace SurfaceComponents.MeshComponents
{
    public class Component_MeshEdges : GH_Component
    {
        public Component_MeshEdges()
          : base("Mesh Edges", "MEdges",
              "Get all the edges of a mesh",
              "Mesh", "Analysis")
        { }


        protected override System.Drawing.Bitmap Icon
        {
            get { return Resources.MeshEdges_24x24; }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }


        public override Guid ComponentGuid
        {
            get { return new Guid("{2B9BF01D-5FE5-464c-B0B3-B469EB5F2EFB}"); }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "M", "Mesh for edge extraction", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("Naked Edges", "E1", "Edges with valence 1 (a single adjacent face)", GH_ParamAccess.list);
            pManager.AddLineParameter("Interior Edges", "E2", "Edges with valence 2 (two adjacent faces)", GH_ParamAccess.list);
            pManager.AddLineParameter("Non-Manifold Edges", "E3", "Edges with valence 3 or higher", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            if (!DA.GetData(0, ref mesh))
                return;

            List<GH_Line> E1 = new List<GH_Line>();
            List<GH_Line> E2 = new List<GH_Line>();
            List<GH_Line> E3 = new List<GH_Line>();

            // Extract all topological edges
            for (int i = 0; i <= mesh.TopologyEdges.Count - 1; i++)
            {
                Line L = mesh.TopologyEdges.EdgeLine(i);
                int[] faces = mesh.TopologyEdges.GetConnectedFaces(i);

                // The number of connected faces is the edge valence. For example, an edge on the
                // open border of a single quad returns one face index and goes to E1.
                switch (faces.Length)
                {
                    case 0:
                        // The warning is raised once for each such edge, and the edge is dropped
                        // from every output.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "An isolated edge was found in this mesh");
                        break;

                    case 1:
                        E1.Add(new GH_Line(L));
                        break;

                    case 2:
                        E2.Add(new GH_Line(L));
                        break;

                    // Any valence above two is counted as non-manifold, whether three faces meet
                    // there or more.
                    default:
                        E3.Add(new GH_Line(L));
                        break;
                }
            }

            // Set outputs
            DA.SetDataList(0, E1);
            // The three lists are filled in topology-edge order, so within each list the items
            // keep their relative edge order.
            DA.SetDataList(1, E2);
            DA.SetDataList(2, E3);
        }
    }
}
