/*
 * Grasshopper component that approximates a surface offset by moving each NURBS control point
 * along the surface normal at its Greville point, then optionally re-applies the original trims.
 * It makes two NURBS copies of the first face: one is read for positions and normals and the other
 * is written. This way each normal is measured on the unmodified surface.
 */
using System;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;

namespace SurfaceComponents.SurfaceComponents
{
  public class Component_OffsetSurfaceLoose : GH_Component, IGH_InitCodeAware
  {
    public Component_OffsetSurfaceLoose() : base("Offset Loose", "Offset", "Offset a surface by moving the control points.", "Surface", "Util") { }
    public void SetInitCode(string code) => AssignInitCodeToInputParameter(1, code);
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddSurfaceParameter("Surface", "S", "Base surface", GH_ParamAccess.item);
      pManager.AddNumberParameter("Distance", "D", "Offset distance", GH_ParamAccess.item, 0.0);
      pManager.AddBooleanParameter("Retrim", "T", "Retrim offset", GH_ParamAccess.item, true);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager) => pManager.AddSurfaceParameter("Surface", "S", "Offset result", GH_ParamAccess.item);
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      GH_Surface iSrf = null;
      double d = double.NaN;
      bool retrim = true;
      if (!DA.GetData(0, ref iSrf))
        return;
      if (!DA.GetData(1, ref d))
        return;
      if (!DA.GetData(2, ref retrim))
        return;
      if (!RhinoMath.IsValidDouble(d))
        return;

      if (d == 0.0)
      {
        DA.SetData(0, iSrf);
        return;
      }

      var nurbsOrig = iSrf.Value.Faces[0].ToNurbsSurface();
      if (nurbsOrig is null)
        return;

      // A reversed face orientation negates the sampled normal, so a positive distance moves along
      // the face's visible normal.
      int sign = Utility.TernaryIf<int>(iSrf.Face.OrientationIsReversed, -1, 1);
      var nurbsNew = iSrf.Value.Faces[0].ToNurbsSurface();
      if (nurbsNew is null)
        return;

      for (int i = 0; i <= nurbsOrig.Points.CountU - 1; i++)
      {
        for (int j = 0; j <= nurbsOrig.Points.CountV - 1; j++)
        {
          var cp = nurbsOrig.Points.GetControlPoint(i, j);
          var gp = nurbsOrig.Points.GetGrevillePoint(i, j);
          // Control points whose Greville point or normal is invalid are left in place.
          if (!gp.IsValid)
            continue;
          var normal = nurbsOrig.NormalAt(gp.X, gp.Y) * sign;
          if (!normal.IsValid)
            continue;
          // Each point moves by the normal times d; e.g. a unit normal (0,0,1) with d = 2 lifts a
          // point at z 0 to z 2.
          cp.Location = cp.Location + normal * d;
          nurbsNew.Points.SetControlPoint(i, j, cp);
        }
      }

      Brep result = null;
      // Trimmed input with Retrim set gets the original face trims applied to the moved surface;
      // otherwise the whole untrimmed surface is returned.
      if (!iSrf.Value.IsSurface && retrim)
        result = Brep.CreateTrimmedSurface(iSrf.Face, nurbsNew, DocumentTolerance());
      else
        result = nurbsNew.ToBrep();

      DA.SetData(0, result);
    }
    public override GH_Exposure Exposure => GH_Exposure.quarternary | GH_Exposure.obscure;
    public override Guid ComponentGuid => new Guid("{E7E43403-F913-4d83-8AFF-5B1C7A7F9FBC}");
    protected override System.Drawing.Bitmap Icon => global::SurfaceComponents.Resources.SurfaceOffsetLoose_24x24;
  }
}
