/*
 * Smooths a mesh by repeatedly moving each vertex toward the average of its connected vertices,
 * scaled by strength, with an optional cap on how far any vertex may end up from its starting
 * position. Each iteration reads the previous positions and writes into a fresh array, so updates
 * within one pass do not affect each other. The final positions are written back into the mesh
 * vertices as single-precision points, normals are recomputed, and the same mesh object is output.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;

using Rhino.Geometry;

namespace TriangulationComponents
{
  public class Component_SmoothMesh : GH_Component
  {
    #region (de)construction

    public Component_SmoothMesh() : base("Smooth Mesh", "MSmooth", "Smooth the vertices of a mesh", "Mesh", "Util")
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to smooth", GH_ParamAccess.item);
      pManager.AddNumberParameter("Strength", "S", "Smoothing strength (0.0=none, 1.0=max)", GH_ParamAccess.item, 0.5);
      pManager.AddBooleanParameter("Skip Naked", "N", "Skip naked vertices", GH_ParamAccess.item, true);
      pManager.AddIntegerParameter("Iterations", "I", "Number of successive smoothing steps", GH_ParamAccess.item, 1);
      pManager.AddNumberParameter("Limit", "L", "Optional maximum displacement per point", GH_ParamAccess.item);

      pManager[4].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Smoothed mesh", GH_ParamAccess.item);
    }

    public override GH_Exposure Exposure { get { return GH_Exposure.secondary | GH_Exposure.obscure; } }
    public override Guid ComponentGuid { get { return new Guid("{E45AA4A0-E40D-421c-A335-5185DD131836}"); } }
    protected override Bitmap Icon { get { return Resources.MeshSmooth_24x24; } }

    #endregion

    #region solution
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh mesh = null;
      double strength = 0.0;
      bool skipnaked = true;
      int iterations = 1;
      // double.MaxValue marks "no limit supplied", since the optional input leaves this default
      // when empty.
      double limit = double.MaxValue;

      // Access input data

      if (!DA.GetData(0, ref mesh)) return;
      if (!DA.GetData(1, ref strength)) return;
      if (!DA.GetData(2, ref skipnaked)) return;
      if (!DA.GetData(3, ref iterations)) return;
      DA.GetData(4, ref limit);

      // Check input validity:

      if (iterations < 1)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Iteration count must be at least 1");
        iterations = 1;
      }
      // A non-positive limit is turned into -1 with a warning, which switches limiting off instead
      // of freezing every vertex.
      if (limit <= 0.0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Limit must be omitted or larger than zero");
        limit = -1;
      }
      // Both the absent limit and the rejected one become -1; SmoothPoint applies a limit only
      // when it is above zero.
      if (limit == double.MaxValue)
        limit = -1;

      // Run smooth algorithm:

      var naked = mesh.GetNakedEdgePointStatus();
      var oldpoints = mesh.Vertices.ToPoint3dArray();
      // Anchors keep the original positions, so the limit caps the total displacement over all
      // iterations, not the step made in each one.
      var anchors = (Point3d[])oldpoints.Clone();
      
      for (int itr = 1; itr <= iterations; itr++)
      {
        // Starting from a copy means skipped vertices, such as naked or isolated ones, keep their
        // previous position.
        var newpoints = (Point3d[])oldpoints.Clone();
        for (int i = 0; i <= oldpoints.Length - 1; i++)
        {
          // naked is indexed by mesh vertex index, matching the order of the ToPoint3dArray
          // positions.
          if (skipnaked & naked[i]) continue;
          var vi = mesh.Vertices.GetConnectedVertices(i);
          if (vi == null) continue;
          // A vertex with no connected vertices is left where it is, which also keeps AveragePoint
          // from dividing by zero.
          if (vi.Length == 0) continue;

          var avg = AveragePoint(oldpoints, vi);
          newpoints[i] = SmoothPoint(oldpoints[i], avg, anchors[i], strength, limit);
        }
        // The new array becomes the read-only input for the next pass.
        oldpoints = newpoints;
      }

      // Update mesh

      for (int i = 0; i <= oldpoints.Length - 1; i++)
      {
        float x, y, z;

        x = Convert.ToSingle(oldpoints[i].X);
        y = Convert.ToSingle(oldpoints[i].Y);
        z = Convert.ToSingle(oldpoints[i].Z);

        // Positions are narrowed to float because mesh vertices store single-precision
        // coordinates.
        mesh.Vertices[i] = new Point3f(x, y, z);
      }

      // Normals are recomputed because the moved vertices make the old ones stale.
      mesh.Normals.ComputeNormals();

      // Set output data

      DA.SetData(0, mesh);
    }

    /// <summary>
    /// Sums the referenced vertices and divides by their count; neighbours (0,0,0), (2,0,0) and
    /// (1,3,0) give (1,1,0). The caller ensures vi is not empty.
    /// </summary>
    private Point3d AveragePoint(Point3d[] vertices, int[] vi)
    {
      Point3d avg = Point3d.Origin;

      for (int i = 0; i <= vi.Length - 1; i++)
        avg += vertices[vi[i]];

      avg /= Convert.ToDouble(vi.Length);

      return avg;
    }
    /// <summary>
    /// Moves location toward target by the fraction strength, then clamps it to within limit of
    /// anchor. For example, location (0,0,0), target (2,0,0) and strength 0.5 give (1,0,0). With
    /// anchor (0,0,0) and limit 0.4, that result is pulled back to (0.4,0,0). Strength 1 lands
    /// exactly on the average.
    /// </summary>
    private Point3d SmoothPoint(Point3d location, Point3d target, Point3d anchor, double strength, double limit)
    {
      var delta = strength * (target - location);
      location += delta;

      if (limit > 0.0)
      {
        var v = location - anchor;
        if (v.Length > limit)
        {
          // The offset from the anchor is rescaled to exactly limit, keeping its direction.
          v.Unitize();
          v *= limit;

          location = anchor + v;
        }
      }

      return location;
    }

    #endregion
  }
}
