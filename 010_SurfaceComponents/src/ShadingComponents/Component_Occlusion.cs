/*
 * Counts, for each sample point, how many view directions are blocked by a set of obstruction
 * meshes, and records a true or false hit flag for each direction. SolveInstance merges the
 * obstructions with CreateMasterMesh and reverses and unitizes the views. It then casts one ray
 * per point and view, writing the counts to a list and the flags to a tree with one branch per
 * sample. Component_Exposure also uses CreateMasterMesh to build its blocking mesh.
 */
using System;
using System.Collections.Generic;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel;

namespace SurfaceComponents.ShadingComponents
{
  public class Component_Occlusion : GH_Component
  {
    public Component_Occlusion()
      : base("Occlusion", "Occ", "Solve occlusion for a collection of view rays and obstructions.", "Mesh", "Util")
    { }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.OcclusionSimple_24x24; }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("{1583BD7E-4AB7-4439-B922-D6F8CD63C399}"); }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quinary; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Samples", "S", "Sample points for occlusion testing", GH_ParamAccess.list);
      pManager.AddMeshParameter("Obstructions", "O", "Obstructing geometry", GH_ParamAccess.list);
      pManager.AddVectorParameter("Rays", "R", "View rays", GH_ParamAccess.list);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddIntegerParameter("Hits", "H", "Number of occluded rays per sample.", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Occlusion", "O", "Occlusion topology for every individual sample.", GH_ParamAccess.tree);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      //Get and create master mesh.
      List<Mesh> mmeshes = new List<Mesh>();
      DA.GetDataList(1, mmeshes);
      // If obstructions, samples or views are missing, the solve ends before any output is set.
      if (mmeshes.Count == 0) return;
      Mesh MasterMesh = CreateMasterMesh(mmeshes);

      //Get Points
      List<Point3d> pts = new List<Point3d>();
      DA.GetDataList(0, pts);
      if (pts.Count == 0) return;

      //Get vectors
      List<Vector3d> views = new List<Vector3d>();
      DA.GetDataList(2, views);
      if (views.Count == 0) return;
      for (int dex = 0; dex <= (views.Count - 1); dex++)
      {
        Vector3d tmp = views[dex];
        // Each ray leaves the sample opposite to the supplied vector, with unit length so that the
        // tolerance offset below is a true distance.
        tmp.Reverse();
        tmp.Unitize();
        views[dex] = tmp;
      }

      List<int> iResults = new List<int>();
      GH_Structure<GH_Boolean> sResults = new GH_Structure<GH_Boolean>();

      double t = GH_Component.DocumentTolerance();
      for (int pdex = 0; pdex <= pts.Count - 1; pdex++)
      {
        List<GH_Boolean> vResults = new List<GH_Boolean>();
        // Each sample gets its own branch, indexed by its position; for example, the fourth point
        // gets {0;3} when the target path is {0}.
        GH_Path rPath = DA.ParameterTargetPath(1).AppendElement(pdex);

        // An invalid sample still gets a zero count and an empty branch, so the list and the tree
        // stay aligned with the sample order.
        if (pts[pdex].IsValid == false)
        {
          iResults.Add(0);
          sResults.EnsurePath(rPath);
          continue;
        }

        int vhits = 0;
        for (int vdex = 0; vdex <= views.Count - 1; vdex++)
        {
          // A zero-length view is recorded as not occluded and is not counted.
          if (views[vdex].IsZero == true)
          {
            vResults.Add(new GH_Boolean(false));
            continue;
          }

          // The origin is nudged along the ray by the document tolerance, so a sample lying on an
          // obstruction is not counted as hitting it.
          Ray3d ray = new Ray3d(pts[pdex] + views[vdex] * t, views[vdex]);
          double rr = Intersection.MeshRay(MasterMesh, ray);

          // A negative return means the ray has no intersection with the merged mesh.
          if (rr < 0)
          {
            vResults.Add(new GH_Boolean(false));
            continue;
          }

          vResults.Add(new GH_Boolean(true));
          vhits++;
        }

        iResults.Add(vhits);
        sResults.AppendRange(vResults, rPath);
      }

      DA.SetDataList(0, iResults);
      DA.SetDataTree(1, sResults);
    }

    /// <summary>
    /// A single input mesh is returned as the same object rather than a new mesh; with two or more,
    /// every non-null one is appended into a new mesh. Returns null for a null or empty list, a
    /// lone null entry, or a result without vertices.
    /// </summary>
    internal static Mesh CreateMasterMesh(List<Mesh> data)
    {
      if (data == null) return null;
      if (data.Count == 0) return null;
      if (data.Count == 1)
      {
        if (data[0] == null) return null;
        return data[0];
      }

      Mesh output = new Mesh();
      for (int dex = 0; dex <= (data.Count - 1); dex++)
      {
        if (data[dex] == null) continue;
        output.Append(data[dex]);
      }

      if (output.Vertices.Count == 0) return null;
      return output;
    }
  }
}
