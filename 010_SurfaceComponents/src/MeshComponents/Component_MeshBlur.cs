/*
 * Smooths a mesh's vertex colours by repeatedly replacing each vertex colour with the average of
 * itself and its edge-connected neighbours. SolveInstance reads the mesh and the pass count,
 * builds a per-vertex neighbour table with TopologyFaces, runs the blur passes on a colour list,
 * then writes the result back into the mesh's vertex colours. TopologyFaces fills the table
 * through InsertEdge, which works on the same table, count and capacity arrays and keeps each
 * neighbour listed once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshBlur : GH_Component
  {
    public Component_MeshBlur()
      : base("Blur Mesh", "MBlur", "Blur the colours on a mesh", "Mesh", "Util")
    {
    }

    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Resources.BlurMesh_24x24;
      }
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary | GH_Exposure.obscure; }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid("{48A9FA10-8D3C-4767-ACA6-81232271F6E0}"); }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to blur", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Iterations", "I", "Number of consecutive blurring iterations", GH_ParamAccess.item, 1);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh with blurred vertex colours", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh mesh = null;
      if (!DA.GetData(0, ref mesh))
      {
        return;
      }

      // If the mesh does not have vertex colours, there is nothing we can do.
      if (mesh.VertexColors.Count == 0)
      {
        // Without colours the mesh is passed through unchanged, so the output still carries data.
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Mesh does not have vertex colours");
        DA.SetData(0, mesh);
        return;
      }

      int iterations = 0;
      if (!DA.GetData(1, ref iterations))
      {
        return;
      }

      // If there are 0 iterations, there is nothing to do.
      if (iterations <= 0)
      {
        // Zero or negative counts also pass the mesh through unchanged; the input defaults to one
        // pass.
        DA.SetData(0, mesh);
        return;
      }

      // Timing reset
      System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
      timer.Reset();
      timer.Start();

      // Calculate topology
      int[][] topology = TopologyFaces(mesh);

      // Get time
      timer.Stop();

      // Get vertex colours
      List<Color> colours = new List<Color>();
      // This list is indexed by vertex index, so the blur relies on the mesh holding one colour
      // per vertex.
      for (int v = 0; v <= mesh.VertexColors.Count - 1; v++)
      {
        colours.Add(mesh.VertexColors[v]);
      }

      // Iterate colours
      for (int count = 0; count < iterations; count++)
      {
        // Each pass reads only the previous pass's colours and fills a fresh list, so the result
        // does not depend on the order in which vertices are visited.
        List<Color> new_colours = new List<Color>();
        for (int i = 0; i <= System.Linq.Enumerable.Count(topology) - 1; i++)
        {
          double r = colours[i].R;
          double g = colours[i].G;
          double b = colours[i].B;
          for (int j = 0; j <= topology[i].Length - 1; j++)
          {
            r += colours[topology[i][j]].R;
            g += colours[topology[i][j]].G;
            b += colours[topology[i][j]].B;
          }
          // The vertex itself counts as one sample: a red of 100 with neighbours of 200 and 0
          // gives (100 + 200 + 0) / 3 = 100.
          r /= System.Linq.Enumerable.Count(topology[i]) + 1;
          g /= System.Linq.Enumerable.Count(topology[i]) + 1;
          b /= System.Linq.Enumerable.Count(topology[i]) + 1;

          // Each channel is passed as a fraction of 255.
          new_colours.Add(GH_GraphicsUtil.ColourARGB(r / 255.0, g / 255.0, b / 255.0));
        }
        colours = new_colours;
      }

      for (int i = 0; i <= mesh.VertexColors.Count - 1; i++)
      {
        mesh.VertexColors[i] = colours[i];
      }

      DA.SetData(0, mesh);
    }

    /// <summary> Return N² topology </summary>
    private int[][] TopologyRC(Mesh mesh)
    {
      int pc = System.Linq.Enumerable.Count(mesh.Vertices);
      int[][] topology = new int[pc][];
      for (int i = 0; i <= pc - 1; i++)
      {
        topology[i] = mesh.Vertices.GetConnectedVertices(i);
      }
      return topology;
    }

    /// <summary> Return N topology </summary>
    private int[][] TopologyFaces(Mesh mesh)
    {
      int pc = System.Linq.Enumerable.Count(mesh.Vertices);
      int fc = System.Linq.Enumerable.Count(mesh.Faces);
      // Each vertex starts with room for four neighbours; topoCount tracks how many slots are
      // filled and topoCapacity the array length.
      int[][] topology = new int[pc][];
      int[] topoCount = new int[pc];
      int[] topoCapacity = new int[pc];
      for (int i = 0; i <= pc - 1; i++)
      {
        topology[i] = new int[4];
        topoCapacity[i] = 4;
        topoCount[i] = 0;
      }

      // Every face edge is recorded: three for a triangle and four for a quad, each closing back
      // to face.A.
      for (int i = 0; i <= fc - 1; i++)
      {
        MeshFace face = mesh.Faces[i];
        InsertEdge(face.A, face.B, topology, topoCount, topoCapacity);
        InsertEdge(face.B, face.C, topology, topoCount, topoCapacity);

        if (face.IsTriangle)
        {
          InsertEdge(face.C, face.A, topology, topoCount, topoCapacity);
        }
        else
        {
          InsertEdge(face.C, face.D, topology, topoCount, topoCapacity);
          InsertEdge(face.D, face.A, topology, topoCount, topoCapacity);
        }
      }

      // Arrays are trimmed to their filled length so callers can use Length as the neighbour
      // count; a vertex on no face ends with an empty array.
      for (int i = 0; i <= pc - 1; i++)
      {
        if (topoCount[i] < topoCapacity[i])
        {
          System.Array.Resize(ref topology[i], topoCount[i]);
        }
      }
      return topology;
    }

    /// <summary> Mesh Topology Lib V5 Insert edge - makes sure that vertices have NO double ups </summary>
    private void InsertEdge(int v0, int v1, int[][] topology, int[] count, int[] capacity)
    {
      // With the pair ordered, the duplicate check only scans the lower vertex, because each
      // insertion adds both directions, so finding v1 there means v0 is already in v1's list.
      if (v0 > v1)
      {
        int t = v0;
        v0 = v1;
        v1 = t;
      }
      int[] top_A = topology[v0];
      int[] top_B = topology[v1];

      for (int i = 0; i <= count[v0] - 1; i++)
        if (top_A[i] == v1)
          return;

      // A full array doubles, for example from 4 to 8 on a fifth neighbour; Array.Resize returns a
      // new array, so it is stored back into topology.
      if (count[v0] >= capacity[v0])
      {
        capacity[v0] *= 2;
        System.Array.Resize(ref top_A, capacity[v0]);
        topology[v0] = top_A;
      }
      if (count[v1] >= capacity[v1])
      {
        capacity[v1] *= 2;
        System.Array.Resize(ref top_B, capacity[v1]);
        topology[v1] = top_B;
      }

      top_A[count[v0]] = v1;
      top_B[count[v1]] = v0;

      count[v0]++;
      count[v1]++;
    }
  }
}
