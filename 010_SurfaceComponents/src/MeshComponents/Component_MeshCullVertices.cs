using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
  /// <summary>
  /// Component to cull vertices from a triangular or quadrangular mesh.
  /// </summary>
  public class Component_MeshCullVertices : GH_Component
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="Component_MeshCullVertices" /> class.
    /// </summary>
    public Component_MeshCullVertices()
      : base("Cull Vertices", "CullV", "Cull vertices from a mesh", "Mesh", "Util") { }

    /// <summary>
    /// Gets the Exposure of this instance, which is Secondary and obscure.
    /// </summary>
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    /// <summary>
    /// Gets the unique ID for this component. Do not change this ID after release.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid(0x9D50BF9B, 0x46BC, 0x403a, 0x9E, 0xC9, 0x10, 0x52, 0xF5, 0x1D, 0xD6, 0xB6);  }
    }

    /// <summary>
    /// Gets the icon.
    /// </summary>
    /// <value>
    /// The icon.
    /// </value>
    protected override Bitmap Icon
    {
      get { return Resources.MeshVertexCull_24x24; }
    }

    /// <summary>
    /// Registers the input parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh for vertex culling", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Pattern", "P", "Vertex culling pattern", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Shrink", "S", "Shrink quads, if true, quads will become triangles if possible", GH_ParamAccess.item, true);
    }

    /// <summary>
    /// Registers the output parameters.
    /// </summary>
    /// <param name="pManager">The p manager.</param>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh with all indicated vertices removed", GH_ParamAccess.item);
    }

    /// <summary>
    /// This is the method that actually does the work.
    /// </summary>
    /// <param name="DA">The DA object can be used to retrieve data from input parameters and
    /// to store data in output parameters.</param>
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh M = null;
      if (!DA.GetData(0, ref M))
        return;

      List<bool> P = new List<bool>();
      if (!DA.GetDataList(1, P))
        return;

      bool S = false;
      if (!DA.GetData(2, ref S))
        return;

      // Indices of the vertices to remove, gathered in one pass so the mesh is changed by a single
      // removal call.
      List<int> indices = new List<int>();
      // Starts at -1 so the first increment points at pattern entry 0 for vertex 0.
      int patternCounter = -1;
      for (int i = 0; i <= M.Vertices.Count - 1; ++i)
      {
        ++patternCounter;
        // The pattern repeats over the vertex list. For example, with pattern [true, false] and 5
        // vertices, vertices 0, 2 and 4 are culled.
        if (patternCounter >= P.Count)
          patternCounter = 0;

        // An empty pattern list would make this index out of range. The loop relies on GetDataList
        // having supplied at least one entry.
        if (P[patternCounter])
          indices.Add(i);
      }

      // S is passed as the shrink flag, so quads that lose a corner may become triangles. The
      // component outputs the same mesh instance it received.
      M.Vertices.Remove(indices, S);
      DA.SetData(0, M);
    }
  }
}
