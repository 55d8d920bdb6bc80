/*
 * Finds the point on a mesh nearest to a given point and reports it three ways: as a 3D location,
 * as the index of the face it lies on, and as a mesh parameter. The parameter output wraps the
 * whole MeshPoint result, so it can be fed to the Parameter input of the Mesh Eval component.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshClosestPoint : GH_Component
  {
    public Component_MeshClosestPoint()
      : base("Mesh Closest Point", "MeshCP", "Finds the closest point on a mesh", "Mesh", "Analysis")
    { }

    protected override System.Drawing.Bitmap Icon => Resources.MeshClosestPoint_24x24;

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    public override Guid ComponentGuid => new Guid("{A559FEE2-4B76-4370-8042-C7440CD75049}");

    public override IEnumerable<string> Keywords => new string[] { "CP", "Nearest" };

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Point to search from", GH_ParamAccess.item);
      pManager.AddMeshParameter("Mesh", "M", "Mesh to search for closest point", GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Location on mesh closest to search point", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Index", "I", "Face index of closest point", GH_ParamAccess.item);

      var param = new GH_MeshPointParameter();
      pManager.AddParameter(param, "Parameter", "P", "Mesh parameter for closest point", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      var point = Point3d.Origin;
      // If either input is missing, the solve stops without output.
      if (!DA.GetData(0, ref point)) { return; }

      Mesh mesh = null;
      if (!DA.GetData(1, ref mesh)) { return; }

      // A maximum distance of 0.0 puts no limit on how far the search may reach, so a null result
      // means the search itself failed, not that the point was too far away.
      var result = mesh.ClosestMeshPoint(point, 0.0);
      if (result == null)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Closest point could not be solved");
        return;
      }

      DA.SetData(0, result.Point);
      DA.SetData(1, result.FaceIndex);
      DA.SetData(2, new GH_MeshPoint(result));
    }
  }
}
