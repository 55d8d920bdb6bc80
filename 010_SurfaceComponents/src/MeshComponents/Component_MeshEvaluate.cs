/*
 * Evaluates a mesh at a mesh parameter, such as the one produced by Mesh Closest Point, and
 * returns the point, normal and colour there. The parameter carries a face index and four values
 * in T, which go in order to PointAt, NormalAt and ColorAt. The face index is checked against the
 * mesh before these three evaluations run.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshEvaluate : GH_Component
  {
    public Component_MeshEvaluate()
      : base("Mesh Eval", "MEval", "Evaluate a mesh at a given parameter", "Mesh", "Analysis")
    { }

    protected override System.Drawing.Bitmap Icon => Resources.EvaluateMesh_24x24;

    public override GH_Exposure Exposure => GH_Exposure.tertiary;

    public override Guid ComponentGuid => new Guid("{B2DC090F-B022-4264-8889-87E22979336E}");

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to evaluate", GH_ParamAccess.item);
      pManager.AddParameter(new GH_MeshPointParameter() { Name = "Parameter", NickName = "P", Description = "Mesh parameter for evaluation" } );
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddPointParameter("Point", "P", "Point at mesh parameter", GH_ParamAccess.item);
      pManager.AddVectorParameter("Normal", "N", "Normal vector at mesh parameter", GH_ParamAccess.item);
      pManager.AddColourParameter("Colour", "C", "Colour at mesh parameter", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh mesh = null;
      GH_MeshPoint meshPoint = null;

      if (!DA.GetData(0, ref mesh)) { return; }
      if (!DA.GetData(1, ref meshPoint)) { return; }

      var face_index = meshPoint.Index;
      var s = meshPoint.T[0];
      var t = meshPoint.T[1];
      var u = meshPoint.T[2];
      var v = meshPoint.T[3];

      // A parameter taken from a different mesh can name a face this mesh lacks; for a mesh with
      // 10 faces, only indices 0 to 9 pass.
      if (face_index < 0 || face_index >= mesh.Faces.Count)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Mesh parameter has an invalid face index");
        return;
      }

      var pt = new Point3d();
      var vec = new Vector3d();
      var col = new System.Drawing.Color();
      // Exceptions thrown by any of the three evaluations, and an invalid point, are all turned
      // into one error message with no output.
      try
      {
        pt = mesh.PointAt(face_index, s, t, u, v);
        vec = mesh.NormalAt(face_index, s, t, u, v);
        col = mesh.ColorAt(face_index, s, t, u, v);
        if (!pt.IsValid) { throw new Exception("Mesh parameter is not valid"); }
      }
      catch (Exception ex)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
        return;
      }

      DA.SetData(0, pt);
      DA.SetData(1, vec);

      // A Transparent colour is output as no data rather than as a colour.
      if (col == System.Drawing.Color.Transparent) { DA.SetData(2, null); }
      else { DA.SetData(2, col); }
    }
  }
}
