/*
 * Splits a mesh with an infinite plane and sorts the pieces into those above the plane and those
 * below it. Each piece is classified by IsAbove, which looks at the signed distances of the
 * piece's vertices from the plane.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace SurfaceComponents.MeshComponents
{
  public class Component_MeshSplitPlane : GH_Component
  {
    public Component_MeshSplitPlane()
      : base("Mesh Split Plane", "MSplit", "Split a mesh with an infinite plane.", "Mesh", "Util")
    { }

    protected override System.Drawing.Bitmap Icon => Resources.MeshPlaneSplit_24x24;

    public override Guid ComponentGuid => new Guid("{330EB9C9-0098-4375-9078-E00A419D49FB}");

    public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddMeshParameter("Mesh", "M", "Mesh to split",
        GH_ParamAccess.item);
      pManager.AddPlaneParameter("Plane", "P", "Splitting plane",
        GH_ParamAccess.item, Plane.WorldXY);
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddMeshParameter("Above", "A", "Pieces above the plane.",
        GH_ParamAccess.list);
      pManager.AddMeshParameter("Below", "B", "Pieces below the plane.",
        GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      Mesh mesh = null;
      var plane = Plane.Unset;

      if (!DA.GetData(0, ref mesh)) { return; }
      if (!DA.GetData(1, ref plane)) { return; }

      if (!plane.IsValid) return;
      if (mesh == null) return;

      Mesh[] pieces = mesh.Split(plane);
      // If the split yields nothing, both outputs stay empty.
      if (pieces == null || pieces.Length == 0)
      {
        return;
      }

      var above = new List<Mesh>();
      var below = new List<Mesh>();
      for (int i = 0; i < pieces.Length; i++)
      {
        if (IsAbove(pieces[i], plane))
          above.Add(pieces[i]);
        else
          below.Add(pieces[i]);
      }

      DA.SetDataList(0, above);
      DA.SetDataList(1, below);
    }

    /// <summary>
    /// Ignores vertices within a tenth of the document tolerance of the plane and decides by the
    /// first vertex farther away: a positive distance means above. If every vertex is that close,
    /// the sign of the first nonzero near distance decides, and a piece lying exactly on the plane
    /// counts as above. For example, with a tolerance of 0.01 the cutoff is 0.001, so distances of
    /// -0.0005 and then 0.2 return true, because 0.2 decides.
    /// </summary>
    private bool IsAbove(Mesh mesh, Plane plane)
    {
      var state = 0; // 0 = Unset, -1 = Below, +1 = Above
      var tol = 0.1 * GH_Component.DocumentTolerance();
      for (int i = 0; i < mesh.Vertices.Count; i++)
      {
        var vertex = mesh.Vertices[i];
        var d = plane.DistanceTo(new Point3d(vertex));
        if (Math.Abs(d) < tol)
        {
          if (d < 0)
          {
            if (state == 0)
              state = -1;
          }
          else if (d > 0)
          {
            if (state == 0)
              state = +1;
          }
          continue;
        }
        return d > 0;
      }
      return state >= 0;
    }

  }
}
