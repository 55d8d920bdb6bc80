/*
 * Computes how much energy reaches each vertex of a mesh from a set of ray directions. The shape
 * and any optional obstruction meshes are treated together as the blocker. SolveInstance reads the
 * inputs, merges the meshes through Component_Occlusion.CreateMasterMesh, and reverses and
 * unitizes the ray directions. It then casts one test ray per vertex and direction against the
 * merged mesh. Each unblocked direction adds its energy to the vertex total, optionally weighted
 * by the Lambert term, and the smallest and largest totals form the Range output.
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
  public class Component_Exposure : GH_Component
  {
    public Component_Exposure()
      : base("Exposure", "Exposure", "Solve mesh exposure for a collection of energy rays and obstructions.", "Mesh", "Util")
    { }

    protected override System.Drawing.Bitmap Icon
    {
      get { return Resources.OcclusionAdvanced_24x24; }
    }
    /// <summary>
    /// Returned as a constant so that saved definitions can find this component again; changing it
    /// would detach instances that already exist.
    /// </summary>
    public override Guid ComponentGuid
    {
      get { return new Guid("{A78E3FBC-D199-4bd9-8DF0-FC4C2743EB31}"); }
    }
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.quinary; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Shape", "S", "Mesh for exposure solution", GH_ParamAccess.item);
      pManager.AddMeshParameter("Obstructions", "O", "Optional additional obstructing geometry", GH_ParamAccess.list);
      pManager.AddVectorParameter("Rays", "R", "Light ray directions", GH_ParamAccess.list);
      pManager.AddNumberParameter("Energy", "E", "Optional Energy values for each ray", GH_ParamAccess.list);
      pManager.AddBooleanParameter("Lambert", "L", "If true, Lambertian shading will be applied,", GH_ParamAccess.item, false);

      // Obstructions and Energy may be left empty, and Lambert falls back to its default of false,
      // so only Shape and Rays must be supplied.
      pManager[1].Optional = true;
      pManager[3].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddNumberParameter("Exposure", "E", "Combined exposure for every individual mesh vertex.", GH_ParamAccess.list);
      pManager.AddIntervalParameter("Range", "R", "Exposure Range for the entire mesh.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh main = null;
      DA.GetData(0, ref main);
      // Without a shape, only Range is set, to the zero interval, and Exposure is left empty.
      if (main == null)
      {
        DA.SetData(1, new Interval(0.0, 0.0));
        return;
      }

      //Get and create master mesh.
      List<Mesh> mmeshes = new List<Mesh>();
      mmeshes.Add(main);
      DA.GetDataList(1, mmeshes);
      Mesh MasterMesh = global::SurfaceComponents.ShadingComponents.Component_Occlusion.CreateMasterMesh(mmeshes);

      bool lambert = false;
      DA.GetData(4, ref lambert);

      //Get vectors
      List<Vector3d> vectors = new List<Vector3d>();
      DA.GetDataList(2, vectors);
      if (vectors.Count == 0)
      {
        DA.SetData(1, new Interval(0.0, 0.0));
        return;
      }

      //Get Energy
      List<double> energy = new List<double>();
      DA.GetDataList(3, energy);
      // An energy list is used only when it has exactly one value per ray; otherwise it is dropped
      // with a remark. For example, 3 rays and 2 energies end up as three weights of 1.0 after the
      // fill below.
      if (energy.Count != 0 && energy.Count != vectors.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "You need to supply the same number of exposure values and rays");
        energy.Clear();
      }
      if (energy.Count == 0)
      {
        for (int dex = 0; dex <= (vectors.Count - 1); dex++)
          energy.Add(1.0);
      }

      for (int dex = 0; dex <= (vectors.Count - 1); dex++)
      {
        Vector3d tmp = vectors[dex];
        // Invalid directions become zero vectors so that they keep their index in step with the
        // energy list; the ray loop then skips them.
        if (tmp.IsValid == false)
        {
          tmp = Vector3d.Zero;
        }
        else
        {
          // Reversing turns each supplied direction around, so the test ray leaves the vertex
          // opposite to the way the input vector points.
          tmp.Reverse();
          tmp.Unitize();
        }
        vectors[dex] = tmp;
      }


      List<double> results = new List<double>();

      // These start at opposite extremes so that the first vertex result sets both bounds.
      double min = System.Double.MaxValue;
      double max = System.Double.MinValue;
      double t = GH_Component.DocumentTolerance();
      for (int pdex = 0; pdex <= (main.Vertices.Count - 1); pdex++)
      {
        double result = 0.0;
        Point3d point = new Point3d(main.Vertices[pdex]);
        Vector3d normal = new Vector3d(main.Normals[pdex]);

        for (int vdex = 0; vdex <= (vectors.Count - 1); vdex++)
        {
          Vector3d vec = vectors[vdex];
          if (vec.IsZero == true) continue;

          // The origin is lifted off the surface by the document tolerance along the vertex
          // normal, so the ray does not immediately hit the face it starts on.
          Ray3d ray = new Ray3d(point + normal * t, vec);
          double rr = Intersection.MeshRay(MasterMesh, ray);

          // A negative return means the ray met nothing, so this direction contributes. For
          // example, with energies 2 and 3 and only the first ray unblocked, the total is 2
          // without Lambert, or 1 with Lambert if that ray's dot product with the normal is 0.5.
          if (rr < 0)
          {
            double t2 = 1.0;
            if (lambert) { t2 = vec * normal; }
            result += t2 * energy[vdex];
            continue;
          }
        }

        results.Add(result);
        min = Math.Min(min, result);
        max = Math.Max(max, result);
      }


      DA.SetDataList(0, results);
      // min keeps its start value only when the mesh has no vertices, and in that case the range
      // is reported as zero.
      if (min == System.Double.MaxValue)
      {
        DA.SetData(1, new Interval(0.0, 0.0));
      }
      else
      {
        DA.SetData(1, new Interval(min, max));
      }
    }
  }
}
