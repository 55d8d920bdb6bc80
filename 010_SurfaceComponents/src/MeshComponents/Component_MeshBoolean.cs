/*
 * Wraps the RhinoCommon mesh boolean operations as three Grasshopper components: a union of one
 * list, and a difference and an intersection of list A against list B. Each SolveInstance reads
 * its list inputs, strips null entries, and stops without output if a needed list is left empty.
 * It then passes the lists to the matching Mesh.CreateBoolean call. A null or empty result counts
 * as failure, but each component reports it differently: union passes its cleaned inputs through
 * with a warning, difference outputs null with an error, and intersection outputs null with a
 * warning.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshBooleanUnion : GH_Component
  {
    public Component_MeshBooleanUnion()
      : base("Mesh Union", "MUnion", "Perform a solid union on a set of meshes", "Intersect", "Shape")
    { }

    protected override System.Drawing.Bitmap Icon => Resources.MeshBooleanUnion_24x24;

    public override Guid ComponentGuid => new Guid("{88060A82-0BF7-46bb-9AF8-BDC860CF7E1D}");

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Meshes", "M", "Meshes to union", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Result", "R", "Mesh solid union result", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var meshes = new List<Mesh>();
      DA.GetDataList(0, meshes);
      // An empty or unconnected input leaves the output empty and adds no message.
      if (meshes.Count == 0) { return; }

      // Nulls are removed back to front so RemoveAt never shifts an index the loop has yet to
      // visit; a list holding only nulls ends up empty and returns at the next check.
      for (int i = meshes.Count - 1; i >= 0; i--)
        if (meshes[i] == null) meshes.RemoveAt(i);
      if (meshes.Count == 0) { return; }

      // All remaining meshes are unioned together in a single call.
      var result = Mesh.CreateBooleanUnion(meshes);
      // On failure the output is the null-free input list rather than nothing, so downstream
      // components still receive geometry while the warning flags the problem.
      if (result == null || result.Length == 0) {
        DA.SetDataList(0, meshes);
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Mesh Union failed");
      } else {
        DA.SetDataList(0, result);
      }
    }
  }


  public class Component_MeshBooleanDifference : GH_Component
  {
    public Component_MeshBooleanDifference()
      : base("Mesh Difference", "MDif", "Perform a solid difference on two sets of meshes", "Intersect", "Shape")
    { }

    protected override System.Drawing.Bitmap Icon => Resources.MeshBooleanDifference_24x24;

    public override Guid ComponentGuid => new Guid("{4F3147F4-9FCD-4a7e-BE0E-B1841CAA5F97}");

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Meshes A", "A", "First mesh set", GH_ParamAccess.list);
      pManager.AddMeshParameter("Meshes B", "B", "Second mesh set", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Result", "R", "Difference result of A-B", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var a = new List<Mesh>();
      var b = new List<Mesh>();
      DA.GetDataList(0, a);
      DA.GetDataList(1, b);
      // This first check returns before cleaning when either list is empty; the check after
      // cleaning also catches lists that held only nulls.
      if (a.Count == 0 || b.Count == 0) { return; }

      for (int i = a.Count - 1; i >= 0; i--)
        if (a[i] == null) a.RemoveAt(i);
      for (int i = b.Count - 1; i >= 0; i--)
        if (b[i] == null) b.RemoveAt(i);
      if (a.Count == 0 || b.Count == 0) { return; }

      // The a set is the one kept and the b set the one removed, matching the A-B description of
      // the output.
      var result = Mesh.CreateBooleanDifference(a, b);
      if (result == null || result.Length == 0) {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Mesh Difference failed");
        // Unlike union, a failed difference outputs null, which leaves the Result output without
        // data.
        DA.SetDataList(0, null);
      }else {
        DA.SetDataList(0, result);
      }
    }
  }


  public class Component_MeshBooleanIntersection : GH_Component
  {
    public Component_MeshBooleanIntersection()
      : base("Mesh Intersection", "MInt", "Perform a solid intersection on a set of meshes", "Intersect", "Shape")
    { }

    protected override System.Drawing.Bitmap Icon => Resources.MeshBooleanIntersection_24x24;

    public override Guid ComponentGuid => new Guid("{95AEF4F6-66FC-477e-B8F8-32395A837831}");

    public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Meshes A", "A", "First mesh set", GH_ParamAccess.list);
      pManager.AddMeshParameter("Meshes B", "B", "Second mesh set", GH_ParamAccess.list);
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Result", "R", "Intersection result of A&B", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var a = new List<Mesh>();
      var b = new List<Mesh>();
      DA.GetDataList(0, a);
      DA.GetDataList(1, b);

      // With no empty-list check before cleaning, an empty input simply passes through these loops
      // and returns at the check that follows.
      for (int i = a.Count - 1; i >= 0; i--)
        if (a[i] == null) a.RemoveAt(i);
      for (int i = b.Count - 1; i >= 0; i--)
        if (b[i] == null) b.RemoveAt(i);
      if (a.Count == 0 || b.Count == 0) { return; }

      var result = Mesh.CreateBooleanIntersection(a, b);
      if (result == null || result.Length == 0)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Mesh Intersection failed");
        // A failed intersection raises only a warning, yet it still outputs null rather than the
        // inputs.
        DA.SetDataList(0, null);
      }
      else
      {
        DA.SetDataList(0, result);
      }
    }
  }
}
