/*
 * Splits one mesh with a list of splitter meshes and outputs the pieces. With no splitters, the
 * input mesh is returned unchanged as a one-item list, so the output is still a list.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshMeshSplit : GH_Component
  {
    public Component_MeshMeshSplit()
      : base("Mesh Split", "MSplit", "Mesh Mesh split", "Intersect", "Shape")
    { }

    public override Guid ComponentGuid => new Guid("{AFBF2FE0-4965-48d2-8470-9E991540093B}");

    protected override System.Drawing.Bitmap Icon => Resources.MeshSplit_24x24;

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to split", GH_ParamAccess.item);
      pManager.AddMeshParameter("Splitters", "S", "Meshes to split with", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Result", "R", "Result of mesh split", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh mesh = null;
      var splitters = new List<Mesh>();

      // The return values are ignored; an unset mesh input shows up as null and stops the solve
      // below.
      DA.GetData(0, ref mesh);
      DA.GetDataList(1, splitters);

      if (mesh == null) { return; }
      if (splitters.Count == 0) 
      {
        DA.SetDataList(0, new Mesh[] { mesh} );
        return; 
      }

      // All splitters are passed together in one call.
      var result = mesh.Split(splitters);
      DA.SetDataList(0, result);
    }
  }
}
